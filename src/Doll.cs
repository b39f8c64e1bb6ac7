/*
 * Drives a ragdoll built from DollPart children. Awake collects the parts recursively, initializes
 * each one and listens for tears. StartSimulate pins holder points to nearby rigidbodies with
 * breakable joints, makes every body dynamic and pushes the parts at the arrow tip. While the doll
 * simulates, Update watches those joints and raises BreakHolders once none remain. SetPose writes
 * stored local rotations and positions onto parts by name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Doll : MonoBehaviour
{
    //private containers
    private readonly Dictionary<string, DollPart> _parts =
        new Dictionary<string, DollPart>();

    /// <summary>
    /// Holds the joints created by StartSimulate. Unity destroys a joint when it breaks, so its
    /// entry here tests as null instead of being removed.
    /// </summary>
    private readonly List<Joint> _holdersJoints =
        new List<Joint>();

    //serialize fields
    [SerializeField] public Transform ArrowStart;
    [SerializeField] public Transform ArrowEnd;
    [SerializeField] public Transform[] Holders;
    [SerializeField] public AudioSource ScreamSound;
    [SerializeField] public RandomAudio OuchSound;
    [SerializeField] public ParticleSystem TearBloodPrefab;
    [SerializeField] public int HoldersBreakForce = 100;

    //public fields
    public float TimeScale
    {
        get { return Time.timeScale; }
        set { Time.timeScale = value; }
    }

    //private fields
    private int _airCount;
    public string Name { get; private set; }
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

    public Dictionary<string, int> BrokenBones { get; private set; }
    public List<string> TearedParts { get; private set; }
    public int TotalBoneBreaksCount { get; private set; }
    public int TotalFlipCount { get; private set; }
    public float TotalAirTime { get; private set; }
    public float TotalMeters { get; private set; }
    public bool IsGrounded { get; private set; }
    public bool IsSimulating { get; private set; }
    public bool IsHoldVehicle { get; private set; }
    public bool IsAlive
    {
        get { return !BrokenBones.ContainsKey(Head); }
    }
    private float _rotation;

    public event Action BreakHolders;

    public float ScreamSoundMinPitch = 0.75f;
    public float ScreamSoundMaxPitch = 1f;

    public string BloodParticlesName = "Blood";
    public float BloodStrenght = 1f;

    public Color DamageColor = new Color(0.5f, 0.2f, 0.2f);

    public int MinForce = 50;
    public int MaxForce = 600;

    public int MinDamage = 20;
    public int DamageToBrake = 100;

    public float HitBlinkTime = 0.5f;
    public float HitFadeTime = 2f;

    public string[] BonesToSlowmo = new[] { "Head", "Spine" };
    public int AirScore = 100;
    public int FlipScore = 200;

    public bool IsUseBehaviour = true;
    public bool IsUseSlowMo = true;

    public Transform TransformToFollow { get; private set; }

    #region Unity methods

    void Awake()
    {
        // Name keeps the prefab name without the instantiation suffix, and then the object itself
        // gets a fixed name.
        Name = name.Replace("(Clone)", string.Empty);
        name = "Doll";
        BrokenBones = new Dictionary<string, int>();
        TearedParts = new List<string>();

        FindParts(transform);

        foreach (DollPart p in _parts.Values)
        {
            p.Init(this);
            // Tear is subscribed only here, and FakeAwake re-runs Init without subscribing, so
            // repeated calls add no duplicate handlers.
            p.Tear += PartOnTear;
        }
    }

    public void FakeAwake()
    {
        // Clearing first is required because FindParts uses Dictionary.Add, which throws on a name
        // already present.
        _parts.Clear();
        FindParts(transform);
        foreach (DollPart p in _parts.Values)
        {
            p.Init(this);
        }
    }

    void Start()
    {
    }

    private float _screamPitch;

    // Update is called once per frame
    void Update()
    {
        // Scales the chosen scream pitch by the time scale so the sound slows with slow motion.
        // For example, pitch 1 at time scale 0.2 plays at 0.2. The comparison avoids rewriting the
        // pitch every frame.
        if (ScreamSound.pitch != Time.timeScale * _screamPitch)
        {
            ScreamSound.pitch = Time.timeScale * _screamPitch;
        }

        if (IsSimulating)
        {
            if (IsHoldVehicle)
            {
                if (!CheckHolders())
                {
                    // Clearing the flag before raising the event makes BreakHolders fire once per
                    // run, when the last holder joint has broken.
                    IsHoldVehicle = false;
                    if (BreakHolders != null)
                    {
                        BreakHolders();
                    }
                };
            }
        }
    }

    private bool _sleep;

    void FixedUpdate()
    {
    }

    void OnDrawGizmos()
    {
    }

    void OnDestroy()
    {
    }

    #endregion

    #region Public methods

    private bool _leftVehicle;
    private string _path;

    public void StartSimulate(float amount)
    {
        IsSimulating = true;

        foreach (Transform holder in Holders)
        {
            // Looks within 0.15 units of each holder for a collider that is not one of the doll's
            // parts.
            Collider[] colliders = Physics.OverlapSphere(holder.transform.position, 0.15f);

            Rigidbody rigidbody = null;
            foreach (Collider c in colliders)
            {
                DollPart dollPart = c.GetComponent<DollPart>();
                if (dollPart == null)
                {
                    // Stops at the first non-part collider even if it has no attached rigidbody,
                    // and in that case this holder gets no joint.
                    rigidbody = c.attachedRigidbody;
                    break;
                }
            }

            if (rigidbody != null)
            {
                var j = holder.parent.gameObject.AddComponent<FixedJoint>();
                // The joint sits on the holder's parent, so the holder's local position is the
                // anchor in that body's space. Force and torque limits both use HoldersBreakForce.
                j.anchor = holder.localPosition;
                j.connectedBody = rigidbody;
                j.breakTorque = j.breakForce = HoldersBreakForce;
                _holdersJoints.Add(j);

                IsHoldVehicle = true;
            }
        }

        foreach (DollPart p in _parts.Values)
        {
            // Parts stay kinematic until simulation starts, and switching them here hands the
            // posed doll to physics before the impulse is applied.
            p.GetComponent<Rigidbody>().isKinematic = !IsSimulating;
        }
        GetComponent<Rigidbody>().isKinematic = !IsSimulating;

        AddArrowForce(amount);
    }

    public void Eject()
    {
    }

    public void SlowMo()
    {
        if (!IsUseSlowMo)
        {
            return;
        }
        // Changes the global Time.timeScale, which slows everything in the game and not just this
        // doll. Nothing in this class restores it.
        TimeScale = 0.2f;
    }

    public void Scream(float pitch = 1f)
    {
        // A scream that is already playing keeps its pitch. A new pitch is applied by Update on
        // the next frame, scaled by the time scale.
        if (ScreamSound.isPlaying)
        {
            return;
        }
        _screamPitch = pitch;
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

    public void ClearPartsColor()
    {
        foreach (DollPart part in _parts.Values)
        {
            part.ClearColorAndBoneVisibility();
        }
    }

    #endregion

    private void AddArrowForce(float amount)
    {
        // Fires at most once per activation, because the arrow end is deactivated after the push
        // and a missing or inactive arrow end skips the method.
        if (!IsSimulating || ArrowEnd == null || !ArrowEnd.gameObject.activeSelf)
        {
            return;
        }

        Collider[] colliders = Physics.OverlapSphere(ArrowEnd.position, 0.1f);
        if (colliders.Length == 0)
        {
            return;
        }
        // The total force is lerped by amount (clamped to 0..1), varied by ±10% and divided over
        // all hit colliders, parts or not. For example, amount 0.5 with the defaults gives 325, so
        // with 5 colliders each part gets about 65.
        float additionalForce = UnityEngine.Random.Range(0.9f, 1.1f) * Mathf.Lerp(MinForce, MaxForce, amount) / colliders.Length;

        for (int i = 0; i < colliders.Length; i++)
        {
            DollPart dollPart = colliders[i].GetComponent<DollPart>();
            if (dollPart == null)
            {
                continue;
            }

            // The direction is not normalized, so a longer arrow gives a proportionally stronger
            // impulse.
            Vector3 arrowDirection = ArrowEnd.position - ArrowStart.position;
            dollPart.GetComponent<Rigidbody>().AddForceAtPosition(arrowDirection * additionalForce, ArrowEnd.position, ForceMode.Impulse);
        }

        ArrowEnd.gameObject.SetActive(false);
    }

    private void PartOnTear(DollPart dollPart)
    {
        TearedParts.Add(dollPart.name);
        // Later tears score more because the count already includes this part. With multiplier 1,
        // the first tear scores 75 × 5 = 375 and the second scores 75 × 6 = 450.
        float score = dollPart.DamageMultiplier * 75f * (4 + TearedParts.Count);
        Debug.Log(dollPart.name + " tear score " + score);
    }

    private void FindParts(Transform trnsfrm)
    {
        // Recurses only below DollPart children, so any other child and everything under it is
        // skipped. Part names must be unique or Dictionary.Add throws.
        for (int i = 0; i < trnsfrm.childCount; i++)
        {
            DollPart part = trnsfrm.GetChild(i).GetComponent<DollPart>();
            if (part == null)
            {
                continue;
            }
            _parts.Add(part.name, part);
            FindParts(part.transform);
        }
    }

    private bool CheckHolders()
    {
        foreach (Joint joint in _holdersJoints)
        {
            if (joint != null)
            {
                // Any surviving joint keeps the doll held, because a destroyed joint compares
                // equal to null in Unity.
                return true;
            }
        }
        return false;
    }

    public void SetPose(StickManPose pose)
    {
        // Transform.Find searches only direct children. It works because Init reparents every part
        // directly under the doll. A missing name makes Find return null, and the assignment then
        // throws.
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

        transform.Find(ArmLU).localPosition = pose.ArmLUT;
        transform.Find(ArmLL).localPosition = pose.ArmLLT;

        transform.Find(ArmRU).localPosition = pose.ArmRUT;
        transform.Find(ArmRL).localPosition = pose.ArmRLT;

        transform.Find(LegLU).localPosition = pose.LegLUT;
        transform.Find(LegLL).localPosition = pose.LegLLT;

        transform.Find(FootL).localPosition = pose.FootLT;

        transform.Find(LegRU).localPosition = pose.LegRUT;
        transform.Find(LegRL).localPosition = pose.LegRLT;

        transform.Find(FootR).localPosition = pose.FootRT;
    }
}
