/*
 * Drives a physics vehicle. Awake registers every VehiclePart child with a shared break force.
 * StartSimulate later frees the parts and powers the wheels, after which FixedUpdate raises or
 * lowers wheel motor force depending on whether every wheel touches ground. Update tracks
 * simulation time and marks the engine broken when any wheel breaks. Once the engine is broken and
 * more than five seconds have passed, it cuts all wheel motors; it also ties engine sound to the
 * sound setting and the push body's speed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Vehicle : MonoBehaviour
{
    public Rigidbody _pushBody;

    public Rigidbody PushBody
    {
        get => _pushBody;
        set => _pushBody = value;
    }

    private Vector2 _pushBodyForce;
    private bool _engineBroken;

    public bool EngineBroken
    {
        get => _engineBroken;
        set => _engineBroken = value;
    }


    /// <summary>
    /// Empty until StartSimulate fills it, so before then every wheel loop does nothing.
    /// </summary>
    List<VehicleWheel> _wheels = new List<VehicleWheel>();

    /// <summary>
    /// Filled in Awake; wheels are included because VehicleWheel derives from VehiclePart.
    /// </summary>
    List<VehiclePart> _parts = new List<VehiclePart>();

    [Range(0, 2)]
    public float forceMultiple = 1;

    [SerializeField]
    private int _pushForce = 50;

    [SerializeField]
    private int _speed = 20;

    [SerializeField]
    private int _maxTorque = 20;

    private AudioSource _audioEngine;
    public int vehicleID;
    public Vector3[] stickPos;

    public int TotalBreakCount { get; set; }
    public RandomAudio VehicleHitPrefab;

    void Awake()
    {
        TotalBreakCount = 0;

        _pushBodyForce = Vector2.right * _pushForce;

        _audioEngine = GetComponent<AudioSource>();

        var parts = GetComponentsInChildren<VehiclePart>();
        for (int i = 0; i < parts.Length; i++)
        {
            // Every part shares GlobalParameters.VEHICLE_BREAK_FORCE as joint break force and
            // torque, and gets its own copy of the hit audio prefab.
            parts[i].InitPart(this, GlobalParameters.VEHICLE_BREAK_FORCE, VehicleHitPrefab);
            _parts.Add(parts[i]);
        }
    }

    public float timeSimulate;
    bool simulating;

    void Update()
    {
        if (simulating)
        {
            timeSimulate += Time.deltaTime;
        }

        for (int i = 0; i < _wheels.Count; i++)
        {
            if (_wheels[i].IsBroken)
                _engineBroken = true;
        }

        if (_engineBroken)
        {
            // The motor cut waits until more than five seconds of simulation; before that a broken
            // engine only stops FixedUpdate from changing motor force.
            if (timeSimulate > 5)
            {
                for (int j = 0; j < _wheels.Count; j++)
                    _wheels[j].NoMotor();
            }
        }

        if (_audioEngine == null)
            return;

        if (GameConfig.instance.sound == true)
        {
            _audioEngine.mute = false;
        }
        else
        {
            _audioEngine.mute = true;
            return;
        }

        if (_engineBroken == true)
        {
            _audioEngine.mute = true;
        }
        else
        {
            _audioEngine.mute = false;
        }

        // Pitch rises with speed, e.g. 25 units per second gives 1 + 25 / 50 = 1.5.
        _audioEngine.pitch = 1f + _pushBody.velocity.magnitude / 50;
    }

    void FixedUpdate()
    {
        if (_engineBroken == true)
            return;

        if (checkAllWheelGrounded() == true)
        {
            for (int i = 0; i < _wheels.Count; i++)
            {
                _wheels[i].SpeedUp();
            }
        }
        else
        {
            for (int i = 0; i < _wheels.Count; i++)
            {
                _wheels[i].SpeedDown();
            }
        }
    }

    /// <summary>
    /// With no wheels registered the loop is skipped and this returns true.
    /// </summary>
    private bool checkAllWheelGrounded()
    {
        for (int i = 0; i < _wheels.Count; i++)
        {
            if (_wheels[i].TouchGround == false)
                return false;
        }

        return true;
    }

    public void StartSimulate(float amount)
    {
        // Without a push body nothing is started and simulating stays false.
        if (_pushBody == null)
            return;

        var wheels = GetComponentsInChildren<VehicleWheel>();

        for (int i = 0; i < wheels.Length; i++)
        {
            // Each wheel gets its own random factor, e.g. 1.05 × 20 × amount 1 × forceMultiple 1
            // gives torque 21.
            wheels[i].InitWheel(Random.Range(0.9f, 1.1f) * _maxTorque * amount * forceMultiple, _speed);
            _wheels.Add(wheels[i]);
        }

        for (int i = 0; i < _parts.Count; i++)
        {
            // Turning kinematic off hands the parts to the physics engine so their joints can take
            // load and break.
            _parts[i].GetComponent<Rigidbody>().isKinematic = false;
        }

        for (int i = 0; i < _wheels.Count; i++)
        {
            _wheels[i].StartMove();
        }

        simulating = true;
    }

    /// <summary>
    /// Counts parts whose joint has broken, wheels included.
    /// </summary>
    public int GetBrokenPartsCount()
    {
        int brokenCount = 0;
        for (int i = 0; i < _parts.Count; i++)
        {
            if (_parts[i].IsBroken == true)
            {
                brokenCount++;
            }
        }
        return brokenCount;
    }

    private IEnumerator Push(Vector3 force, int frames)
    {

        yield return null;
    }
}
