/*
 * A vehicle piece held by a joint. InitPart links it to its Vehicle, sets the joint's break force
 * and torque, and attaches a child copy of a hit sound. When Unity breaks the joint, OnJointBreak
 * marks the part broken, updates the vehicle's break count and engine state, records a goal, adds
 * a score and plays crash audio and particles. InitPart must run before any joint breaks, since
 * OnJointBreak uses Vehicle.
 */
using UnityEngine;

public class VehiclePart : GroundDedector
{
    private RandomAudio _crashAudio;
    private RandomAudio _hitAudio;

    public RandomAudio HitAudio
    {
        get => _hitAudio;
        set => _hitAudio = value;
    }

    public Vehicle Vehicle { get; set; }
    public bool IsBroken { get; private set; }

    private Vector3 _startPos;

    public bool IsEngine = false;
    protected override void Awake()
    {
        base.Awake();
        _crashAudio = GetComponent<RandomAudio>();
        var joint = GetComponent<Joint>();

        if (joint == null)
            return;
    }

    void ShowCrash()
    {
        GameplayController.instance.particleCtrller.EmitGearParticle(null, transform.position, 1f);
    }

    private void OnJointBreak(float breakForce)
    {
        IsBroken = true;
        Vehicle.TotalBreakCount++;

        if (IsEngine)
        {
            Vehicle.EngineBroken = true;
        }

        GameplayController.instance.AddGoal(1, GoalType.VehicleParts);

        // Only force above 110 × 10^7 counts, e.g. breakForce 1.2e9 and mass 4 give (120 − 110) ×
        // 2 + 1 = 21, added as 2100 points and passed to the crash sound as 5.25.
        var score = Mathf.Clamp((breakForce / 10000000f - 110f), 0, float.MaxValue) * 2f +
                    GetComponent<Rigidbody>().mass * 0.25f;

        GameplayController.instance.addScore(Mathf.RoundToInt(score * 100f), PlayerScore.ScoreType.Vehicle);

        if (_crashAudio != null)
            _crashAudio.Play(score * 0.25f);

        ShowCrash();
    }

    public void InitPart(Vehicle vehicle, float breakForce, RandomAudio vecHit)
    {
        AddHitComponent(vecHit);
        Vehicle = vehicle;

        var joint = GetComponent<Joint>();

        // A part without a joint keeps only its vehicle link and hit audio.
        if (joint == null)
            return;

        joint.breakForce = breakForce;
        joint.breakTorque = breakForce;
    }

    void AddHitComponent(RandomAudio audioR)
    {
        var audioInstance = Instantiate(audioR);
        audioInstance.transform.parent = transform;
        audioInstance.transform.localPosition = Vector3.zero;
        _hitAudio = audioInstance;
    }
}
