/*
 * Drives one physics body part of a ragdoll stickman. Awake caches its sprite, a hidden bone
 * sprite and two sound players; Init then ties it to its Stickman and sets the hinge joint's break
 * limits. Collisions turn impact speed into integer damage, and Damage turns that into sounds, a
 * color fade and, on heavy hits, a bone flash, particles, score and goal updates before reporting
 * to the Stickman. The spring methods either replace the hinge spring or cycle through timed
 * springs in the coroutine kept in coro, and every one of them first stops a running cycle.
 */
using UnityEngine;
using System.Collections;

// This script containes all information about stickman parts.
public class StickmanPart : GroundDedector
{
    private Color _color;
    private SpriteRenderer _sprite;
    private Color _boneColor;
    private SpriteRenderer _boneSprite;
    private HingeJoint _hingeJoint;
    private RandomAudio _bodyHit;
    private RandomAudio _boneBreak;
    private Stickman _stickman;
    private Rigidbody _rigidBody;
    private JointSpring _spring;
    private Coroutine coro;

    private float _damageMultiplier = 1f;
    public float DamageMultiplier { get => _damageMultiplier; set => _damageMultiplier = value; }
    public string Name = string.Empty;
    public HingeJoint HingeJoint { get => _hingeJoint; set => _hingeJoint = value; }
    public Stickman Stickman { get => _stickman; set => _stickman = value; }
    public Rigidbody RigidBody { get => _rigidBody; set => _rigidBody = value; }
    public bool IsBroken { get; set; }

    protected override void Awake()
    {
        base.Awake();
        IsBroken = false;
        _rigidBody = GetComponent<Rigidbody>();
        _sprite = GetComponent<SpriteRenderer>();
        _color = _sprite.color;
        // Awake depends on child order: child 0 holds the two sound objects and child 1 is the
        // bone sprite, which stays hidden until ShowBone.
        _boneSprite = transform.GetChild(1).GetComponent<SpriteRenderer>();
        _boneSprite.gameObject.SetActive(false);
        _boneColor = _boneSprite.color;
        Transform sounds = transform.GetChild(0);
        _bodyHit = sounds.GetChild(0).GetComponent<RandomAudio>();
        _boneBreak = sounds.GetChild(1).GetComponent<RandomAudio>();
    }

    /// <summary>
    /// Until Init runs, _stickman and _hingeJoint are unset, so collisions, Damage and every spring
    /// method return early.
    /// </summary>
    public void Init(Stickman stickman, float breakForce)
    {
        _stickman = stickman;
        transform.parent = _stickman.transform;
        _hingeJoint = GetComponent<HingeJoint>();
        SetJoint(breakForce);
    }

    private void SetJoint(float breakForce)
    {
        if (!_hingeJoint) return;
        _hingeJoint.breakForce = breakForce;
        _hingeJoint.breakTorque = breakForce;
        _hingeJoint.enableCollision = false;
        _hingeJoint.enablePreprocessing = false;
        // Keeps the joint's starting spring so that ClearSpring can restore it later.
        _spring = _hingeJoint.spring;
    }

    void OnJointBreak(float breakForce)
    {
        // Unity sends this message when the joint snaps; the part is flagged broken only if the
        // force reached STICK_BREAK_FORCE.
        if(breakForce >= GlobalParameters.STICK_BREAK_FORCE)
            IsBroken = true;
    }

    protected override void OnCollisionEnter(Collision collision)
    {
        base.OnCollisionEnter(collision);
        if (_stickman == null)
            return;

        // Damage is impact speed times 1.5, cut toward zero; a relative speed of 20 gives 30.
        int damage = (int)(collision.relativeVelocity.magnitude * 1.5f);
        // The if/else-if below forms the body of this unbraced if, so only the effects depend on
        // the threshold; Damage at the end runs for every hit.
        if (damage > GlobalParameters.MIN_STICKMAN_DAMAGE)
            if (collision.gameObject.GetComponent<Ground>() != null)
            {
                GameplayController.instance.particleCtrller.EmitSmokeParticle(null, collision.contacts[0].point, 7);
            }
            else if (collision.gameObject.GetComponent<VehiclePart>() != null)
            {
                Debug.Log(collision.gameObject.name);
                collision.gameObject.GetComponent<VehiclePart>().HitAudio.Play(1f);
            }

        Damage(damage);
    }

    public void Damage(int damage)
    {
        if (_stickman == null)
            return;

        // Volume rises linearly, 50 damage giving 0.6; 8 damage gives 0.096 and stays silent. This
        // check comes before the minimum-damage return, so small hits can still be heard.
        float soundVolume = damage * 0.6f / 50;
        if(soundVolume > 0.1f)
            _bodyHit.Play(soundVolume);

        if (damage < GlobalParameters.MIN_STICKMAN_DAMAGE) return;

        ShowDamage();
        // When the part breaks, its Name is added to BrokenParts, so later heavy hits on it skip
        // this block.
        if (damage > GlobalParameters.STICK_DAMAGE_TO_BREAK && !_stickman.TearedParts.Contains(Name)
            && !_stickman.BrokenParts.Contains(Name))
        {
            _boneBreak.Play(damage * 0.4f / 50);
            ShowBone();
            GameplayController.instance.addScore(damage, PlayerScore.ScoreType.Break);
            Stickman.BrokenParts.Add(Name);
            ShowTear();
            Stickman.PartOnTear(this);
            // Only breaking hits are scaled, and only after the score is added: with 80 damage and
            // a multiplier of 2, the score gets 80 and PartOnHit gets 160.
            damage = Mathf.RoundToInt(damage * _damageMultiplier);
            GameplayController.instance.AddGoal(1, GoalType.Bones);
        }
        _stickman.PartOnHit(this, damage);
    }

    private void ShowDamage()
    {
        // Sets the dark tint at once, then fades back to the original color over _hitFadeTime.
        _sprite.color = _damageColor;
        TweenSpriteColor(_damageColor, _color, _hitFadeTime);
        
    }

    private void ShowBone()
    {
        if (_boneSprite == null) return;
        _boneSprite.color = _boneColor;
        // The blink was started by name, so it must be stopped by name; a new hit then restarts
        // the full blink time.
        StopCoroutine("StartShowBone");
        StartCoroutine("StartShowBone", _hitBlinkTime);
        if (Name == "head") _stickman.StopScream();
    }

    private void ShowTear()
    {
        GameplayController.instance.particleCtrller.EmitBloodTearParticle(null, gameObject.transform.position, 1.5f);
    }

    public void ShowBloodTrail(StickmanPart partConnect, Vector3 localPos)
    {
        GameplayController.instance.particleCtrller.EmitBloodTrailParticle(partConnect.transform, localPos, 12);
    }

    private IEnumerator StartShowBone(float hitBlinkTime)
    {
        _boneSprite.gameObject.SetActive(true);
        yield return new WaitForSeconds(hitBlinkTime);
        _boneSprite.gameObject.SetActive(false);
    }

    //color changing stuff
    private float _hitBlinkTime = 0.5f;
    private float _hitFadeTime = 2f;
    private Color _damageColor = new Color(0.5f, 0.2f, 0.2f);

    private void TweenSpriteColor(Color fromColor, Color toColor, float duration)
    {
        Hashtable arg = new Hashtable();
        arg.Add("from", fromColor);
        arg.Add("to", toColor);
        arg.Add("time", duration);
        // iTween calls OnColorUpdated by name on the sprite's object, which is this part's own
        // object.
        arg.Add("onupdate", "OnColorUpdated");
        iTween.ValueTo(_sprite.gameObject, arg);
    }


    void OnColorUpdated(Color color)
    {
        _sprite.color = color;
    }

    public void ClearSpring()
    {
        if (_hingeJoint == null) return;
        // A running spring cycle would overwrite the restored spring on its next step, so it is
        // stopped first.
        if (coro != null)
        {
            StopCoroutine(coro);
        }

        _hingeJoint.useSpring = true;
        _hingeJoint.spring = _spring;
    }

    public void SetSpring(float springForce, float damper = 0)
    {
        if (_hingeJoint == null) return;
        if (coro != null)
        {
            StopCoroutine(coro);
        }

        // The target is the current angle, so the spring holds the part in its present pose rather
        // than pulling it elsewhere.
        _hingeJoint.spring = new JointSpring
        {
            spring = springForce,
            damper = damper,
            targetPosition = _hingeJoint.angle
        };
        _hingeJoint.useSpring = true;
    }

    public void SetSpring(JointSpring spring)
    {
        if (_hingeJoint == null) return;
        if (coro != null)
        {
            StopCoroutine(coro);
        }
        _hingeJoint.useSpring = true;
        _hingeJoint.spring = spring;
    }

    public void SetSpring(JointSpring[] springs, float[] springsDurations)
    {
        if (_hingeJoint == null) return;
        if (coro != null)
        {
            StopCoroutine(coro);
        }

        // On a length mismatch, any earlier cycle has already been stopped, so the joint keeps its
        // last spring.
        if (springs.Length != springsDurations.Length)
        {
            Debug.LogWarning("Springs count not equals durations count!");
            return;
        }

        coro = StartCoroutine(SpringsCoroutine(springs, springsDurations));
    }

    /// <summary>
    /// Cycles with wraparound: with three springs the order is 0, 1, 2, 0, each held for its
    /// matching duration. The loop ends only when the joint is destroyed or the coroutine is
    /// stopped.
    /// </summary>
    IEnumerator SpringsCoroutine(JointSpring[] springs, float[] springsDurations)
    {
        int currentIndex = 0;
        _hingeJoint.useSpring = true;
        
        while (_hingeJoint != null)
        {
            _hingeJoint.spring = springs[currentIndex];
            var duration = springsDurations[currentIndex];
            currentIndex++;
            if (currentIndex >= springs.Length)
            {
                currentIndex = 0;
            }
            yield return new WaitForSeconds(duration);
        }
    }
}
