/*
 * A wheel part turned by its HingeJoint motor. InitWheel sets the base torque and a fixed target
 * speed, and NoMotor turns the motor off. Vehicle calls SpeedUp or SpeedDown each physics step to
 * set the motor force to 1.5 times or 1 times that base. Update shows a blurred sprite while the
 * wheel moves faster than 1, and ground contact above speed 10 emits dust.
 */
using UnityEngine;
using UnityEngine.UI;

public class VehicleWheel : VehiclePart
{
    public HingeJoint HingeJoint { get; private set; }
    SpriteRenderer _spriteRenderer;
    public Sprite _normal;
    public Sprite _blured;

    bool _isStarted;

    protected override void Awake()
    {
        base.Awake();
        _spriteRenderer = GetComponent<SpriteRenderer>();
        HingeJoint = GetComponent<HingeJoint>();
        // Shows the normal sprite until the wheel first moves.
        StopMove();
    }

    float _baseMotorForce;

    public VehicleWheel()
    {
    }

    private void OnCollisionStay(Collision other)
    {
        if (other.gameObject.GetComponent<Ground>() != null)
        {
            if (GetComponent<Rigidbody>().velocity.magnitude > 10)
            {
                // Dust appears at the first contact point of the ground collision.
                ShowDust(other.contacts[0].point);
            }
        }
    }

    private void Update()
    {
        if (Rigidbody.velocity.magnitude > 1)
        {
            // The flag latches once speed first passes 1; from then on the sprite follows speed
            // every frame.
            if (!_isStarted)
            {
                _isStarted = true;
            }
        }

        if (!_isStarted) return;

        if (GetComponent<Rigidbody>().velocity.magnitude > 1)
        {
            StartMove();
        }
        else
        {
            StopMove();
        }
    }

    void ShowDust(Vector3 pos)
    {
        GameplayController.instance.particleCtrller.EmitSmokeParticle(null, pos, 7f);
    }

    public void StartMove()
    {
        _spriteRenderer.sprite = _blured;
    }

    public void StopMove()
    {
        _spriteRenderer.sprite = _normal;
    }

    public void NoMotor()
    {
        if (HingeJoint != null)
            HingeJoint.useMotor = false;
    }

    public void InitWheel(float torque, float speed)
    {
        HingeJoint.useMotor = true;

        _baseMotorForce = torque;

        // Target velocity is the speed scaled by 1000 and negated, e.g. speed 20 gives −20000.
        HingeJoint.motor = new JointMotor()
        {
            force = torque,
            targetVelocity = -(speed * 1000),
            freeSpin = true
        };
    }

    public void SpeedUp()
    {
        if (!HingeJoint)
            return;

        HingeJoint.useMotor = true;

        // Mathf.Lerp clamps its factor to 1, so a factor of 2 sets the force straight to 1.5 times
        // the base, e.g. 20 becomes 30.
        HingeJoint.motor = new JointMotor()
        {
            force = Mathf.Lerp(HingeJoint.motor.force, _baseMotorForce * 1.5f, 2),
            targetVelocity = HingeJoint.motor.targetVelocity,
            freeSpin = true,
        };
    }

    public void SpeedDown()
    {
        if (!HingeJoint)
            return;

        HingeJoint.useMotor = true;

        // Same clamp: the force returns at once to the base torque.
        HingeJoint.motor = new JointMotor()
        {
            force = Mathf.Lerp(HingeJoint.motor.force, _baseMotorForce, 2),
            targetVelocity = HingeJoint.motor.targetVelocity,
            freeSpin = true,
        };
    }
}
