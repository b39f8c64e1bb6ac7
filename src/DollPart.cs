/*
 * Represents one limb of the ragdoll. On wake it caches its sprite color, hides its bone sprite
 * and weakens its hinge joint, and Doll.Init later links it to its owner and reparents it. Start
 * places two blood effects at the hinge, one on this limb and one on the connected body.
 * FixedUpdate notices when the hinge has broken and raises Tear once. The SetSpring overloads
 * replace the hinge spring, and ClearSpring restores the values read at wake.
 */
using System;
using System.Collections;
using UnityEngine;

public class DollPart : GroundDedector
{
    private Color _color;
    private SpriteRenderer _spriteRenderer;
    private HingeJoint _joint;
    private bool _useSpring;
    private JointSpring _spring;
    private string _path;

    public Doll Doll { get; private set; }

    private float _damageMultiplier = 1f;
    private float _breakForce = GlobalParameters.STICK_BREAK_FORCE;

    public float DamageMultiplier
    {
        get { return _damageMultiplier; }
    }

    public event Action<DollPart> Tear;

    protected override void Awake()
    {
        base.Awake();

        _spriteRenderer = GetComponent<SpriteRenderer>();
        _color = _spriteRenderer.color;
        // Expects the bone sprite as the second child, and GetChild throws if there are fewer than
        // two children.
        Bone = transform.GetChild(1).GetComponent<SpriteRenderer>();
        _bone.gameObject.SetActive(false);
        _joint = GetComponent<HingeJoint>();
        // Limbs without a hinge skip the joint setup, and every spring method below returns early
        // for them.
        if (_joint == null)
        {
            return;
        }
        _useSpring = _joint.useSpring;
        _spring = _joint.spring;
        // Both limits are 85% of the global break force. For example, a value of 1000 gives 850.
        _joint.breakForce = _breakForce * 0.85f;
        _joint.breakTorque = _breakForce * 0.85f;
        _joint.enableCollision = false;
        _joint.enablePreprocessing = false;
    }

    private ParticleSystem _tearBlood;
    private ParticleSystem _parentTearBlood;

    void Start()
    {
        // Runs after Doll.Init, which every part receives in the doll's Awake, so Doll is already
        // set here.
        if (_joint == null || Doll.TearBloodPrefab == null)
        {
            return;
        }

        _tearBlood = Instantiate(Doll.TearBloodPrefab);
        _tearBlood.name = "tear blood";
        _tearBlood.transform.position = transform.position;
        _tearBlood.transform.SetParent(transform);

        _parentTearBlood = Instantiate(Doll.TearBloodPrefab);
        _parentTearBlood.name = name + " tear blood";
        _parentTearBlood.transform.position = transform.position;
        _parentTearBlood.transform.SetParent(_joint.connectedBody.transform);
    }

    private bool _teared;
    private float _avTime;

    void FixedUpdate()
    {
        // Unity destroys a broken joint, and the destroyed reference tests false. This check
        // therefore passes only once the hinge has broken during simulation and the blood effect
        // exists, and _teared then stops any repeats.
        if (!Doll.IsSimulating || !_tearBlood || _teared || _joint)
        {
            return;
        }

        _teared = true;
        if (Doll.TearBloodPrefab == null)
        {
            return;
        }

        if (Tear != null)
        {
            Tear(this);
        }
    }

    void OnDestroy()
    {
    }

    private SpriteRenderer _bone;

    public SpriteRenderer Bone
    {
        get { return _bone; }
        set { _bone = value; }
    }

    protected override void OnCollisionEnter(Collision collision)
    {
        base.OnCollisionEnter(collision);

        // Collisions can arrive before Init assigns Doll.
        if (Doll == null)
        {
            return;
        }

        Vector3[] collisionVectors = new Vector3[collision.contacts.Length];
        for (int i = 0; i < collisionVectors.Length; i++)
        {
            collisionVectors[i] = collision.contacts[i].point;
        }
    }

    public void Init(Doll doll)
    {
        Doll = doll;
        transform.parent = Doll.transform;
    }

    public void ClearColorAndBoneVisibility()
    {
        _spriteRenderer.color = _color;
        _bone.gameObject.SetActive(false);
    }

    public void SetSpring(float springForce, float damper = 0)
    {
        if (_joint == null)
        {
            return;
        }
        // Stopping coroutines cancels any running spring sequence so it cannot overwrite this
        // spring.
        StopAllCoroutines();
        _joint.useSpring = true;
        // Using the current angle as the target makes the spring hold the limb in its present pose
        // rather than pull it back.
        _joint.spring = new JointSpring { spring = springForce, damper = damper, targetPosition = _joint.angle };
    }

    public void SetSpring(JointSpring spring)
    {
        if (_joint == null)
        {
            return;
        }
        StopAllCoroutines();
        _joint.useSpring = true;
        _joint.spring = spring;
    }

    public void SetSpring(JointSpring[] springs, float[] springsDurations)
    {
        if (_joint == null)
        {
            return;
        }

        if (springs.Length != springsDurations.Length)
        {
            print("error");
        }
        else
        {
            StartCoroutine(SpringsCoroutine(springs, springsDurations));
        }
    }

    public void ClearSpring()
    {
        if (_joint == null)
        {
            return;
        }
        StopAllCoroutines();
        _joint.useSpring = _useSpring;
        _joint.spring = _spring;
    }

    private IEnumerator SpringsCoroutine(JointSpring[] springs, float[] springsDurations)
    {
        yield return new WaitForSeconds(1);
    }
}
