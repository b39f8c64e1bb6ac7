/*
 * Drives a ragdoll stick figure built from StickmanPart children. Awake collects the parts with
 * spine1 first and initialises each with a break force. StartSimulate welds holder points to
 * nearby bodies, switches physics on and fires the launch impulse. Each FixedUpdate then reads the
 * spine1 body to drive game state changes and air, flip and distance scoring, and picks a joint
 * spring preset (vehicle, defence, relax or flying). Parts report hits and tears back through
 * PartOnHit and PartOnTear, which score, record broken or torn bones and can start slow motion. A
 * broken head destroys the holder joints, which Update then notices and uses to let go of the
 * vehicle for good.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Stickman : MonoBehaviour
{
    [SerializeField]
    public Transform ArrowStart;
    [SerializeField]
    public Transform ArrowEnd;
    [SerializeField]
    public Transform[] Holders;

    public AudioSource ScreamSound;

    public RandomAudio OuchSound;

    /// <summary>
    /// Every StickmanPart found under this object, depth first, with the spine1 part moved to index
    /// 0; much of the class reads _parts[0] as the root body, and indexing it throws if no part was
    /// found.
    /// </summary>
    List<StickmanPart> _parts = new List<StickmanPart>();
    /// <summary>
    /// FixedJoints created by JoiningHolder; an entry compares equal to null once its joint breaks
    /// or is destroyed, which CheckHolders relies on.
    /// </summary>
    List<Joint> _holdersJoints = new List<Joint>();

    /// <summary>
    /// Names of parts whose scaled hit damage passed the break threshold, each at most once; a head
    /// entry makes IsAlive false.
    /// </summary>
    List<string> _brokenParts = new List<string>();

    public List<string> BrokenParts
    {
        get { return _brokenParts; }
        set { _brokenParts = value; }
    }

    /// <summary>
    /// Names of torn parts as reported by PartOnTear; a name here stops that part from also being
    /// listed as broken, and a torn head silences Scream.
    /// </summary>
    List<string> _tearedParts = new List<string>();

    public List<string> TearedParts
    {
        get { return _tearedParts; }
        set { _tearedParts = value; }
    }

    /// <summary>
    /// Air scoring state: _startAirTime is the time of the last payout or takeoff, and _airCount is
    /// the number of payouts since takeoff.
    /// </summary>
    float _startAirTime;
    int _airCount = 0;
    float _rotation = 0;
    int _flipCount = 0;

    float _totalMeters = 0;
    float _maxVelo = 0;

    bool _leftVehicle = false;


    /// <summary>
    /// Airborne screams pick their pitch uniformly in this range.
    /// </summary>
    float _screamMinPitch = 0.75f;
    float _screamMaxPitch = 1f;

    /// <summary>
    /// Real-time seconds that slow motion lasts.
    /// </summary>
    float _slowMoTime = 1f;

    /// <summary>
    /// Index 0 must match a part name exactly; index 1 matches any name containing it, so spine1,
    /// spine2 and spine3 all qualify.
    /// </summary>
    string[] _bonesToSlowmo = { "head", "spine" };

    public float MaxVelo
    {
        get { return _maxVelo; }
    }

    private const string Head = "head";
    private const string Spine1 = "spine1";
    private const string Spine2 = "spine2";
    private const string Spine3 = "spine3";

    private const string ArmLU = "armLU";
    private const string ArmLL = "armLL";

    private const string ArmRU = "armRU";
    private const string ArmRL = "armRL";

    private const string LegLU = "legLU";
    private const string LegLL = "legLL";

    private const string LegRU = "legRU";
    private const string LegRL = "legRL";

    private const string FootR = "footR";
    private const string FootL = "footL";

    

    /// <summary>
    /// Wraps the global Time.timeScale, so setting it slows or speeds the whole game, not just this
    /// figure.
    /// </summary>
    public float TimeScale
    {
        get
        {
            return Time.timeScale;
        }
        set
        {
            Time.timeScale = value;
        }
    }

    /// <summary>
    /// Count of broken bones; the setter is empty, so the value only changes through PartOnHit.
    /// </summary>
    public int TotalBoneBreaksCount
    {
        get
        {
            return _brokenParts.Count;
        }
        private set
        {
        }
    }

    public int TotalFlipCount
    {
        get
        {
            return _flipCount;
        }
        private set
        {
            _flipCount = value;
        }
    }

    float _totalAirTime = 0;

    public float TotalAirTime
    {
        // Kept apart from the air payout counter, which restarts at each takeoff.
        get { return _totalAirTime; }
        private set { _totalAirTime = value; }
    }

    public float TotalMeters
    {
        get { return _totalMeters; }
        private set { _totalMeters = value; }
    }

    /// <summary>
    /// Preset last applied by SetBehaviour; it starts at -1 so that the first call with any other
    /// value applies a preset.
    /// </summary>
    private int _bevID = -1;

    /// <summary>
    /// Starts true so that the first airborne step counts as a takeoff.
    /// </summary>
    public bool IsGrounded { get; set; }
    /// <summary>
    /// Set only by StartSimulate; it gates hits, the arrow impulse, holder release and every
    /// physics-step update.
    /// </summary>
    public bool IsSimulating { get; private set; }

    bool _isHoldVehicle = false;

    public bool IsHoldVehicle
    {
        get
        {
            return _isHoldVehicle;
        }
        set
        {
            _isHoldVehicle = value;
        }
    }

    /// <summary>
    /// Alive until the head is recorded as broken; a torn head alone does not change this.
    /// </summary>
    public bool IsAlive
    {
        get
        {
            return !_brokenParts.Contains(Head);
        }
    }

    /// <summary>
    /// The spine1 part when present, since FindParts puts it first.
    /// </summary>
    public Transform TransformToFollow
    {
        get
        {
            return _parts[0].transform;
        }
        private set { }
    }


    /// <summary>
    /// Must run before anything touches _parts; each part gets this controller as its owner plus
    /// the shared break force.
    /// </summary>
    private void Awake()
    {
        name = "Player";
        IsGrounded = true;

        _leftVehicle = false;

        FindParts(transform);

        for (int i = 0; i < _parts.Count; i++)
        {
            _parts[i].Init(this, GlobalParameters.STICK_BREAK_FORCE);
        }
    }

    /// <summary>
    /// Speed below which the run counts as ending; it is also the head speed that switches a
    /// grounded body from relax to defence.
    /// </summary>
    float _checkVelocityEnd = 3f;


    /// <summary>
    /// Latches once the figure has let go of the vehicle; nothing here clears it, so the release
    /// below happens only once.
    /// </summary>
    bool _isHoldOutAll = false;
    private void Update()
    {
        if (IsSimulating && !_isHoldOutAll)
        {
            // Releases the vehicle as soon as every holder joint is gone or IsHoldVehicle has been
            // cleared, for example after a head break destroyed the joints.
            if (!CheckHolders() || !IsHoldVehicle)
            {
                _isHoldOutAll = true;
                IsHoldVehicle = false;
                GameplayController.instance.HideEject();
                if (GameplayController.instance.Vehicle != null)
                {
                    GameplayController.instance.Vehicle.EngineBroken = true;
                }
            }
        }
    }

    private void FixedUpdate()
    {
        // Any exception from the state check is swallowed and the step continues to the simulation
        // checks.
        try
        {
            if (GameplayController.instance.CheckState(GameState.State.PREPARE) || GameplayController.instance.CheckState(GameState.State.ENDGAME))
            {
                return;
            }
        }
        catch (System.Exception)
        {
        }

        if (!IsSimulating)
        {
            return;
        }

        // A slow spine1 ends the run while in SIMULATING; speeding up again during COUNTENDGAME
        // resumes it.
        if (_parts[0].RigidBody.velocity.magnitude < _checkVelocityEnd)
        {
            if (GameplayController.instance.CheckState(GameState.State.SIMULATING))
            {
                GameplayController.instance.EndMove();
            }
        }
        else
        {
            if (GameplayController.instance.CheckState(GameState.State.COUNTENDGAME))
            {
                GameplayController.instance.StartMove();
            }
        }

        bool IsGroundedPrev = IsGrounded;

        IsGrounded = _parts[0].CheckForGrounded();

        // Takeoff is the step where grounded turns false; it restarts both the payout timer and
        // the payout multiplier.
        if (IsGroundedPrev && !IsGrounded)
        {
            _startAirTime = Time.time;
            _airCount = 0;
        }

        // Pays every 0.5 s of air with a growing multiplier: 0, 1 and 2 payouts since takeoff give
        // 1x, 2x and 3x STICK_AIR_SCORE, rounded.
        if (!IsGrounded && Time.time - _startAirTime > 0.5f)
        {
            _startAirTime = Time.time;
            GameplayController.instance.addScore(Mathf.RoundToInt(GlobalParameters.STICK_AIR_SCORE * (1 + _airCount)), PlayerScore.ScoreType.Air);
            _airCount++;
            // Integer Random.Range excludes the max, so this is 2 or 3, drawn anew each payout;
            // the scream may fire on the second or third payout of a flight, or not at all.
            if (_airCount == Random.Range(2, 4))
            {
                Scream(Random.Range(_screamMinPitch, _screamMaxPitch));
            }
        }

        // Unlike the payouts, total air time and the air goal add the fixed delta of each airborne
        // step.
        if (!IsGrounded)
        {
            TotalAirTime += Time.fixedDeltaTime;
            GameplayController.instance.AddGoal(Time.fixedDeltaTime, GoalType.Air);
        }

        // Sums the z angular velocity once per step without scaling by step time; when the
        // absolute sum passes 360 it resets and pays STICK_FLIP_SCORE times one more than the
        // flips so far, so the third flip pays 3x.
        _rotation += _parts[0].RigidBody.angularVelocity.z;
        if (Mathf.Abs(_rotation) > 360)
        {
            _rotation = 0;
            GameplayController.instance.addScore(Mathf.RoundToInt(GlobalParameters.STICK_FLIP_SCORE * (1 + TotalFlipCount)), PlayerScore.ScoreType.Flip);
            TotalFlipCount++;
            GameplayController.instance.AddGoal(1f, GoalType.Flips);
        }
        // Distance adds spine1 speed divided by 250 each step; at a speed of 10 that is 0.04 per
        // step.
        TotalMeters += _parts[0].RigidBody.velocity.magnitude / 250;
        GameplayController.instance.AddGoal(_parts[0].RigidBody.velocity.magnitude / 250, GoalType.Meters);

        if (_parts[0].RigidBody.velocity.magnitude > _maxVelo)
        {
            _maxVelo = _parts[0].RigidBody.velocity.magnitude;
        }


        // Vehicle springs apply while holding on, or while the vehicle's timeSimulate is below 5
        // even after letting go.
        if (IsHoldVehicle || (GameplayController.instance.Vehicle != null && GameplayController.instance.Vehicle.timeSimulate < 5))
        {
            SetBehaviour(BehaviourType.Vehicle);
        }
        else
        {
            if (IsGrounded)
            {
                // A grounded body whose head still moves faster than the end-speed threshold gets
                // the stiff defensive preset; otherwise it gets the loose relax one.
                var defenceLimitVelocity = _checkVelocityEnd;
                if (getStickPart(Head).RigidBody.velocity.magnitude > defenceLimitVelocity)
                {
                    SetBehaviour(BehaviourType.Defence);
                }
                else
                {
                    SetBehaviour(BehaviourType.Relax);
                }
            }
            else
            {
                SetBehaviour(BehaviourType.Flying);
            }
        }
    }

    /// <summary>
    /// Applies a preset only when it differs from the current one, so calling it every step costs
    /// little.
    /// </summary>
    void SetBehaviour(int type)
    {
        if (type == _bevID)
        {
            return;
        }

        _bevID = type;

        // Every spring is cleared first, so parts a preset skips are left without one, as
        // SetSpringFly does with the head and feet.
        for (int i = 0; i < _parts.Count; i++)
        {
            _parts[i].ClearSpring();
        }

        switch (type)
        {
            case BehaviourType.Relax:
                {
                    SetSpringRelax();
                    break;
                }
            case BehaviourType.Defence:
                {
                    SetSpringDefence();
                    break;
                }
            case BehaviourType.Flying:
                {
                    SetSpringFly();
                    break;
                }
            case BehaviourType.Vehicle:
                {
                    SetSpringVehicle();
                    break;
                }
        }

    }
    /// <summary>
    /// Joins the holders first, then turns off kinematic on every part, and only then applies the
    /// launch impulse to the now dynamic bodies.
    /// </summary>
    public void StartSimulate(float amount)
    {
        IsSimulating = true;

        JoiningHolder();
        for (int i = 0; i < _parts.Count; i++)
        {
            _parts[i].RigidBody.isKinematic = !IsSimulating;
        }

        AddArrowForce(amount);
        _startAirTime = Time.time;
    }

    /// <summary>
    /// Fires once: the arrow end is hidden afterwards, and a missing or inactive arrow end makes
    /// this a no-op.
    /// </summary>
    private void AddArrowForce(float amount)
    {
        if (!IsSimulating || ArrowEnd == null || !ArrowEnd.gameObject.activeSelf)
        {
            return;
        }
        // Every collider within 1 unit of the arrow tip shares the impulse, including colliders
        // without a StickmanPart, which dilute it without receiving any.
        var stickParts = Physics.OverlapSphere(ArrowEnd.position, 1f);
        if(stickParts.Length == 0)
        {
            return;
        }

        // Lerp clamps amount to 0..1; for example, 0.5 picks the midpoint of the force range, a
        // random 0.9 to 1.1 factor follows, and four colliders would each get a quarter.
        var arrowSpeed = Random.Range(0.9f, 1.1f) * Mathf.Lerp(GlobalParameters.MIN_SIMULATE_FORCE, GlobalParameters.MAX_SIMULATE_FORCE, amount) / stickParts.Length;
        for (int i = 0; i < stickParts.Length; i++)
        {
            var _part = stickParts[i].GetComponent<StickmanPart>();
            if (_part != null)
            {
                // The direction is not normalised, so a longer arrow from start to end gives a
                // proportionally stronger impulse.
                var Dir = ArrowEnd.position - ArrowStart.position;
                _part.RigidBody.AddForceAtPosition(Dir * arrowSpeed, ArrowEnd.position, ForceMode.Impulse);
            }
        }
        ArrowEnd.gameObject.SetActive(false);
    }


    /// <summary>
    /// Welds each holder point to the first non-stickman body found within 0.15 units; holders that
    /// find none are skipped.
    /// </summary>
    private void JoiningHolder()
    {
        foreach (var holder in Holders)
        {
            var coll = Physics.OverlapSphere(holder.transform.position, 0.15f);
            Rigidbody holderBody = null;
            foreach (var item in coll)
            {
                // A collider without an attached Rigidbody still ends the search, yielding null,
                // so that holder is skipped.
                if (item.GetComponent<StickmanPart>() == null)
                {
                    holderBody = item.attachedRigidbody;
                    break;
                }
            }

            if (holderBody == null)
            {
                continue;
            }

            // The joint lives on the holder's parent part, is anchored at the holder's local
            // offset, and breaks when force or torque passes HOLDER_BREAK_FORCE.
            var fixedJoint = holder.parent.gameObject.AddComponent<FixedJoint>();
            fixedJoint.anchor = holder.localPosition;
            fixedJoint.connectedBody = holderBody;
            fixedJoint.breakTorque = fixedJoint.breakForce = GlobalParameters.HOLDER_BREAK_FORCE;
			fixedJoint.enablePreprocessing = false;
			
            _holdersJoints.Add(fixedJoint);

            // One joined holder is enough to count as holding the vehicle.
            IsHoldVehicle = true;
        }
    }

    /// <summary>
    /// Descends only through children that carry a StickmanPart, so parts below a plain transform
    /// are not found.
    /// </summary>
    private void FindParts(Transform parent)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            StickmanPart _part = parent.GetChild(i).GetComponent<StickmanPart>();

            if (_part != null)
            {
                // Keeps spine1 at index 0; if several parts had that name, the last one found
                // would end up first.
                if (_part.Name == Spine1)
                {
                    _parts.Insert(0, _part);
                }
                else
                {
                    _parts.Add(_part);
                }

                FindParts(_part.transform);
            }
        }
    }

    /// <summary>
    /// Writes a stored pose onto the bones and the arrow tip; Transform.Find looks the bones up by
    /// name as direct children, and rotations are set before positions.
    /// </summary>
    public void SetPose(StickManPose pose)
    {
        // Left and right sides are pushed apart along z on top of the pose's own positions: legs
        // and feet by 0.5 either way, arms by 1.
        Vector3 xOffsetL = new Vector3(0.0f, 0f, 0.5f);
        Vector3 xOffsetR = new Vector3(0.0f, 0f, -0.5f);

        Vector3 xOffsetUpperL = new Vector3(0.0f, 0f, 1f);
        Vector3 xOffsetUpperR = new Vector3(0.0f, 0f, -1f);

        ArrowEnd.transform.localPosition = pose.arrowEnd;

        transform.Find(Head).localEulerAngles = pose.Head;
        transform.Find(Spine1).localEulerAngles = pose.spine1;
        transform.Find(Spine2).localEulerAngles = pose.spine2;
        transform.Find(Spine3).localEulerAngles = pose.spine3;

        transform.Find(ArmLU).localEulerAngles = pose.ArmLU;
        transform.Find(ArmLL).localEulerAngles = pose.ArmLL;

        transform.Find(ArmRU).localEulerAngles = pose.ArmRU;
        transform.Find(ArmRL).localEulerAngles = pose.ArmRL;

        transform.Find(LegLU).localEulerAngles = pose.LegLU;
        transform.Find(LegLL).localEulerAngles = pose.LegLL;
        transform.Find(FootL).localEulerAngles = pose.FootL;

        transform.Find(LegRU).localEulerAngles = pose.LegRU;
        transform.Find(LegRL).localEulerAngles = pose.LegRL;
        transform.Find(FootR).localEulerAngles = pose.FootR;

        transform.Find(Head).localPosition = pose.HeadT;
        transform.Find(Spine1).localPosition = pose.spine1T;
        transform.Find(Spine2).localPosition = pose.spine2T;
        transform.Find(Spine3).localPosition = pose.spine3T;


        transform.Find(ArmLU).localPosition = pose.ArmLUT + xOffsetUpperL;
        transform.Find(ArmLL).localPosition = pose.ArmLLT + xOffsetUpperL;
        transform.Find(LegLU).localPosition = pose.LegLUT + xOffsetL;
        transform.Find(LegLL).localPosition = pose.LegLLT + xOffsetL;
        transform.Find(FootL).localPosition = pose.FootLT + xOffsetL;


        transform.Find(ArmRU).localPosition = pose.ArmRUT + xOffsetUpperR;
        transform.Find(ArmRL).localPosition = pose.ArmRLT + xOffsetUpperR;
        transform.Find(LegRU).localPosition = pose.LegRUT + xOffsetR;
        transform.Find(LegRL).localPosition = pose.LegRLT + xOffsetR;
        transform.Find(FootR).localPosition = pose.FootRT + xOffsetR;
    }

    public Vector3[] stickPos;

    /// <summary>
    /// Called by parts on impact; while simulating, the raw score is always added, but breaking and
    /// slow motion use the score divided by the part's DamageMultiplier.
    /// </summary>
    public void PartOnHit(StickmanPart stickPart, int damageScore)
    {
        if (!IsSimulating)
        {
            return;
        }

        float multyDamage = damageScore / stickPart.DamageMultiplier;
        GameplayController.instance.addScore(damageScore, PlayerScore.ScoreType.Damage);
        // The raw score decides this effect, while the checks below use the scaled one, so a part
        // with a multiplier of 2 needs twice the raw damage to break.
        if (damageScore > GlobalParameters.STICK_DAMAGE_TO_BREAK)
        {
            GameplayController.instance.RungRungRung();
        }

        if (multyDamage > GlobalParameters.STICK_DAMAGE_TO_BREAK)
        {
            // Slow motion runs for the head or any spine part, even one that is already broken or
            // torn.
            if (stickPart.Name == _bonesToSlowmo[0] || stickPart.Name.Contains(_bonesToSlowmo[1]))
            {
                SlowMo();
            }
        }

        // Each part is recorded as broken at most once, and never after being torn.
        if (multyDamage > GlobalParameters.STICK_DAMAGE_TO_BREAK && !TearedParts.Contains(stickPart.Name) && !_brokenParts.Contains(stickPart.Name))
        {
            _brokenParts.Add(stickPart.Name);

            // A broken head cuts the scream and destroys every holder joint, which lets Update
            // release the vehicle on its next frame.
            if (stickPart.Name == Head)
            {
                StopScream();
                for (int i = 0; i < _holdersJoints.Count; i++)
                {
                    Destroy(_holdersJoints[i]);
                }
            }
        }
    }

    /// <summary>
    /// Records a tear and pays more for each one: with a DamageMultiplier of 1, the first tear pays
    /// 75 * 5 = 375 and the second 75 * 6 = 450; the product is truncated to int.
    /// </summary>
    public void PartOnTear(StickmanPart stickPart)
    {
        TearedParts.Add(stickPart.Name);

        var tearedScore = stickPart.DamageMultiplier * 75f * (4 + TearedParts.Count);

        GameplayController.instance.addScore((int)tearedScore, PlayerScore.ScoreType.Tear);
    }

    /// <summary>
    /// Stops any running slow motion before starting a new one, so a second big hit restarts the
    /// full duration instead of overlapping two coroutines.
    /// </summary>
    public void SlowMo()
    {
        if (!GameConfig.instance.slowMo)
        {
            return;
        }

        base.StopCoroutine("StartSlowMo");
        base.StartCoroutine("StartSlowMo", _slowMoTime);
    }

    /// <summary>
    /// Does nothing when sound is disabled, while a scream is already playing, or once the head is
    /// torn.
    /// </summary>
    public void Scream(float pitch = 1f)
    {
        if (!GameConfig.instance.sound)
        {
            return;
        }


        if (ScreamSound.isPlaying)
        {
            return;
        }

        if (TearedParts.Contains(Head))
        {
            return;
        }

        ScreamSound.pitch = pitch;
        ScreamSound.Play();
    }

    public void StopScream()
    {
        if (!ScreamSound.isPlaying)
        {
            return;
        }

        ScreamSound.Stop();
    }

    /// <summary>
    /// Destroys every holder joint and pushes the root part up and along +x with a single call in
    /// the default force mode.
    /// </summary>
    public void Eject()
    {
        for (int i = 0; i < _holdersJoints.Count; i++)
        {
            Destroy(_holdersJoints[i]);
        }

        _parts[0].Rigidbody.AddForce(new Vector3(5000, 25000));
    }

    /// <summary>
    /// WaitForSecondsRealtime keeps the wait in real seconds even though the scale is 0.3;
    /// afterwards the scale is set to 1, not to whatever it was before.
    /// </summary>
    IEnumerator StartSlowMo(float duration)
    {
        TimeScale = 0.3f;
        yield return new WaitForSecondsRealtime(duration);
        TimeScale = 1;
    }


    /// <summary>
    /// Linear search by part name; returns null when no part has that name.
    /// </summary>
    StickmanPart getStickPart(string nameFind)
    {
        for (int i = 0; i < _parts.Count; i++)
        {
            if (_parts[i].Name == nameFind)
            {
                return _parts[i];
            }
        }

        return null;

    }

    /// <summary>
    /// Loose springs of 40 with no damping: upper arms toward -180, feet toward -90 and the head
    /// toward -30, with everything else straight.
    /// </summary>
    void SetSpringRelax()
    {
        getStickPart(ArmLU).SetSpring(new JointSpring() { spring = 40f, damper = 0f, targetPosition = -180 });
        getStickPart(ArmLL).SetSpring(new JointSpring() { spring = 40, damper = 0, targetPosition = 0 });

        getStickPart(ArmRU).SetSpring(new JointSpring() { spring = 40f, damper = 0f, targetPosition = -180 });
        getStickPart(ArmRL).SetSpring(new JointSpring() { spring = 40, damper = 0, targetPosition = 0 });

        getStickPart(LegLU).SetSpring(new JointSpring() { spring = 40f, damper = 0f, targetPosition = 0 });
        getStickPart(LegLL).SetSpring(new JointSpring() { spring = 40, damper = 0, targetPosition = 0 });

        getStickPart(LegRU).SetSpring(new JointSpring() { spring = 40f, damper = 0f, targetPosition = 0 });
        getStickPart(LegRL).SetSpring(new JointSpring() { spring = 40, damper = 0, targetPosition = 0 });

        getStickPart(FootL).SetSpring(new JointSpring() { spring = 40f, damper = 0f, targetPosition = -90 });
        getStickPart(FootR).SetSpring(new JointSpring() { spring = 40f, damper = 0f, targetPosition = -90 });

        getStickPart(Spine2).SetSpring(new JointSpring() { spring = 40f, damper = 0f, targetPosition = 0 });
        getStickPart(Spine3).SetSpring(new JointSpring() { spring = 40f, damper = 0f, targetPosition = 0 });

        getStickPart(Head).SetSpring(new JointSpring() { spring = 40f, damper = 0, targetPosition = -30f });
    }

    /// <summary>
    /// Much stiffer, damped springs that bend shoulders, elbows, hips, knees and spine toward set
    /// targets; the two hips use slightly different targets, 125 and 115.
    /// </summary>
    void SetSpringDefence()
    {
        getStickPart(ArmLU).SetSpring(new JointSpring() { spring = 150f, damper = 3f, targetPosition = -90 });
        getStickPart(ArmLL).SetSpring(new JointSpring() { spring = 100, damper = 3, targetPosition = 120 });

        getStickPart(ArmRU).SetSpring(new JointSpring() { spring = 150f, damper = 3f, targetPosition = -90 });
        getStickPart(ArmRL).SetSpring(new JointSpring() { spring = 100, damper = 3, targetPosition = 120 });

        getStickPart(LegLU).SetSpring(new JointSpring() { spring = 200f, damper = 3f, targetPosition = 125 });
        getStickPart(LegLL).SetSpring(new JointSpring() { spring = 200, damper = 3, targetPosition = -120 });

        getStickPart(LegRU).SetSpring(new JointSpring() { spring = 200f, damper = 3f, targetPosition = 115 });
        getStickPart(LegRL).SetSpring(new JointSpring() { spring = 200, damper = 3, targetPosition = -120 });

        getStickPart(FootL).SetSpring(new JointSpring() { spring = 50f, damper = 3f, targetPosition = -90 });
        getStickPart(FootR).SetSpring(new JointSpring() { spring = 50f, damper = 3f, targetPosition = -90 });

        getStickPart(Spine2).SetSpring(new JointSpring() { spring = 300f, damper = 3f, targetPosition = -25 });
        getStickPart(Spine3).SetSpring(new JointSpring() { spring = 300f, damper = 3f, targetPosition = -25 });

        getStickPart(Head).SetSpring(new JointSpring() { spring = 200f, damper = 3, targetPosition = -25 });

    }

    /// <summary>
    /// Base values that SetSpringVehicle scales per limb.
    /// </summary>
    float _springForce = 10f;
    float _damper = 1f;

    /// <summary>
    /// Sets stiffness and damping only, with no targets: arms 100/1, legs, feet and head 200/2, and
    /// spine 300/3.
    /// </summary>
    void SetSpringVehicle()
    {
        getStickPart(ArmLU).SetSpring(_springForce * 10f, _damper * 1f);
        getStickPart(ArmLL).SetSpring(_springForce * 10, _damper * 1);

        getStickPart(ArmRU).SetSpring(_springForce * 10f, _damper * 1f);
        getStickPart(ArmRL).SetSpring(_springForce * 10, _damper * 1f);

        getStickPart(LegLU).SetSpring(_springForce * 20f, _damper * 2);
        getStickPart(LegLL).SetSpring(_springForce * 20, _damper * 2);

        getStickPart(LegRU).SetSpring(_springForce * 20f, _damper * 2);
        getStickPart(LegRL).SetSpring(_springForce * 20, _damper * 2);

        getStickPart(FootL).SetSpring(_springForce * 20f, _damper * 2);
        getStickPart(FootR).SetSpring(_springForce * 20f, _damper * 2);

        getStickPart(Spine2).SetSpring(_springForce * 30f, _damper * 3);
        getStickPart(Spine3).SetSpring(_springForce * 30f, _damper * 3);

        getStickPart(Head).SetSpring(_springForce * 20f, _damper * 2);
    }

    /// <summary>
    /// Each limb gets two presets weighted 0.5 each, mirrored between left and right; the head and
    /// feet get none and stay cleared, and presets without targetPosition use 0.
    /// </summary>
    void SetSpringFly()
    {
        getStickPart(ArmLU).SetSpring(
            new JointSpring[] {
            new JointSpring() { spring = 20, damper = 4, targetPosition = 0 },
            new JointSpring() { spring = 20, damper = 4f, targetPosition = -120 }
            },
            new float[] { 0.5f, 0.5f });

        getStickPart(ArmLL).SetSpring(
            new JointSpring[] {
                new JointSpring() { spring = 20, damper = 4, targetPosition = 60 },
                new JointSpring() { spring = 20, damper = 4 }
            },
            new float[] { 0.5f, 0.5f });

        getStickPart(ArmRU).SetSpring(
            new JointSpring[] {
                new JointSpring() { spring = 20, damper = 4, targetPosition = -120 },
                new JointSpring() { spring = 20, damper = 4, targetPosition = 0 }
            },
            new float[] { 0.5f, 0.5f });

        getStickPart(ArmRL).SetSpring(
            new JointSpring[] {
                new JointSpring() { spring = 20, damper = 4},
                new JointSpring() { spring = 20, damper = 4, targetPosition = 60 }
            },
            new float[] { 0.5f, 0.5f });

        getStickPart(LegLU).SetSpring(
            new JointSpring[] {
                new JointSpring() { spring = 30, damper = 6, targetPosition = -25 },
                new JointSpring() { spring = 30, damper = 6, targetPosition = 75 }
            },
            new float[] { 0.5f, 0.5f });

        getStickPart(LegLL).SetSpring(
            new JointSpring[] {
                new JointSpring() { spring = 30, damper = 6},
                new JointSpring() { spring = 30, damper = 6, targetPosition = -60 },
            },
            new float[] { 0.5f, 0.5f });

        getStickPart(LegRU).SetSpring(
            new JointSpring[] {
                new JointSpring() { spring = 30, damper = 6, targetPosition = 75 },
                new JointSpring() { spring = 30, damper = 6, targetPosition = -25 }
            },
            new float[] { 0.5f, 0.5f });

        getStickPart(LegRL).SetSpring(
            new JointSpring[] {
                new JointSpring() { spring = 30, damper = 6, targetPosition = -60 },
                new JointSpring() { spring = 30, damper = 6}
            },
            new float[] { 0.5f, 0.5f });

        getStickPart(Spine2).SetSpring(new JointSpring() { spring = 30f, damper = 6f, targetPosition = -10 });
        getStickPart(Spine3).SetSpring(new JointSpring() { spring = 30f, damper = 6f, targetPosition = -10 });
    }

    /// <summary>
    /// True while at least one holder joint still exists; false if none were created or all have
    /// broken or been destroyed, since destroyed Unity objects compare equal to null.
    /// </summary>
    bool CheckHolders()
    {
        if (_holdersJoints.Count == 0)
        {
            return false;
        }

        foreach (var item in _holdersJoints)
        {
            if (item != null)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Stops every part dead, both linear and angular, without changing its kinematic state.
    /// </summary>
    public void ZeroVelocity()
    {
        for (int i = 0; i < _parts.Count; i++)
        {
            _parts[i].Rigidbody.velocity = Vector3.zero;
            _parts[i].Rigidbody.angularVelocity = Vector3.zero;
        }
    }
}
