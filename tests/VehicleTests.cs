/*
 * Rides the shopping cart and places props, checking the rider's grip, the wheel motors and engine
 * sound, the crash into the wall, ejecting, and how the fan, pendulum and fit ball props move.
 * RideCart marks the cart owned and selects it before the tests that need it, and Place runs the
 * click, buy, confirm and select steps for one prop place. Each test steps frames with waits or
 * RunUntil and then reads the cart's bodies, joints, sprites and audio.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class VehicleTests : GameTest
{
    static Vehicle Cart => UnityEngine.Object.FindObjectOfType<Vehicle>();
    static VehicleWheel[] Wheels => Cart.GetComponentsInChildren<VehicleWheel>();
    static float X(Component c) => c.transform.position.x;

    // Owns the shopping cart, as a saved game would, and rides it.
    void RideCart()
    {
        Load();
        PlayerData.Vehicles = new byte[] { 1, 0, 0 };
        Do("tap StartVehicle", "tap Vehicle0");
    }

    /// <summary>
    /// The first prop tap opens the buy confirm; once the prop is bought, the second tap places it.
    /// </summary>
    void Place(int place, int prop) => Do("click PropPlace" + place, "tap Prop" + prop, "tap ConfirmUnlock", "tap Prop" + prop);

    [Fact]
    public void TheRiderGripsTheCartAndItsWheelsDriveIt()
    {
        RideCart();
        var audio = Cart.GetComponent<AudioSource>();
        // Before launch the wheels show their normal sprite; launch switches them to the blurred
        // one.
        Assert.All(Wheels, w => Assert.Same(w._normal, w.GetComponent<SpriteRenderer>().sprite));

        Launch(0.3f);
        // The rider grips the cart's Handle with two fixed joints, and every wheel motor drives at
        // target velocity -20000.
        var grips = Man.GetComponentsInChildren<FixedJoint>();
        Assert.Equal(2, grips.Length);
        Assert.All(grips, j => Assert.Equal("Handle", j.connectedBody.name));
        Assert.True(Man.IsHoldVehicle);
        Assert.True(Shown("Eject"));
        Assert.All(Wheels, w => Assert.True(w.HingeJoint.useMotor && w.HingeJoint.motor.force > 0 && w.HingeJoint.motor.targetVelocity == -20000));
        Assert.All(Wheels, w => Assert.Same(w._blured, w.GetComponent<SpriteRenderer>().sprite));

        // In 0.3 s the cart and rider move more than a unit, and the engine pitch rises above both
        // its start value and 1.
        float x = X(Cart.PushBody), pitch = audio.pitch;
        Do("wait 0.3");
        Assert.True(X(Cart.PushBody) > x + 1);
        Assert.True(audio.pitch > pitch && audio.pitch > 1);
        Assert.False(audio.mute);
        Assert.True(X(Man.TransformToFollow) > x + 1);
        NoErrors();
    }

    [Fact]
    public void TheCartCrashesIntoTheWallBreakingPartsThatScore()
    {
        // The goal type is set before loading so that the goal counts broken cart parts.
        PlayerData.CurrentLevelProgress = (byte)GoalType.VehicleParts;
        RideCart();
        var parts = Cart.GetComponentsInChildren<VehiclePart>();
        Launch(0.3f);
        // A Gear clone appears at the crash within 5 s, before the cart passes x 60; each broken
        // part has a sound clip.
        Assert.True(RunUntil(() => Find<Transform>("Gear(Clone)") != null, 5));
        Assert.True(X(Cart.PushBody) < 60);
        var broken = parts.Where(p => p.IsBroken).ToArray();
        Assert.NotEmpty(broken);
        Assert.All(broken, p => Assert.NotNull(p.GetComponent<AudioSource>().clip));

        // The end panel and the goal progress report the same broken-part count; the engine ends
        // broken and muted, and the rider has let go.
        var end = Do("wait 20");
        int n = Cart.GetBrokenPartsCount();
        Assert.Equal(broken.Length, n);
        Assert.Contains(end, l => System.Text.RegularExpressions.Regex.IsMatch(l, $@"EndVehicle: [1-9]\d* \({n} parts\)"));
        Assert.Contains(end, l => l.EndsWith("GoalProgress: (" + n + "/1)"));
        Assert.True(Cart.EngineBroken && Cart.GetComponent<AudioSource>().mute);
        Assert.False(Man.IsHoldVehicle);
        NoErrors();
    }

    [Fact]
    public void EjectBeforeTheCrashThrowsTheRiderClear()
    {
        RideCart();
        Launch(0.3f);
        // Ejecting drops both grip joints, hides the button and throws the rider up and forward,
        // so the rider is still above y 10 when the cart crashes.
        Do("tap Eject", "wait 0.05");
        Assert.Empty(Man.GetComponentsInChildren<FixedJoint>());
        Assert.False(Shown("Eject"));
        var root = Man.TransformToFollow.GetComponent<Rigidbody>();
        Assert.True(root.velocity.y > 20 && root.velocity.x > 5);
        Assert.True(RunUntil(() => Find<Transform>("Gear(Clone)") != null, 5));
        Assert.True(Man.TransformToFollow.position.y > 10);
        NoErrors();
    }

    [Fact]
    public void KeyAEjectsToo()
    {
        RideCart();
        Launch(0.3f);
        Do("key A", "wait 0.05");
        Assert.Empty(Man.GetComponentsInChildren<FixedJoint>());
        Assert.True(Man.TransformToFollow.GetComponent<Rigidbody>().velocity.y > 20);
    }

    [Fact]
    public void EngineSoundIsMutedAndKeepsItsPitchWithSoundOff()
    {
        RideCart();
        // With sound off the engine stays muted and its pitch stays at 1, even at speed.
        GameConfig.instance.sound = false;
        Launch(0.3f);
        Do("wait 0.3");
        Assert.True(Cart.PushBody.velocity.x > 5);
        Assert.True(Cart.GetComponent<AudioSource>().mute);
        Assert.Equal(1f, Cart.GetComponent<AudioSource>().pitch);
    }

    [Fact]
    public void FanTurnsPendulumSwingsAndFitBallBounces()
    {
        Load();
        PlayerData.Coin = 5000;
        Do("tap StartProp");
        // Props 6, 8 and 3 go to places 0, 1 and 2; the next 300 frames record the pendulum's
        // angle range, the ball's height and the fan's turn.
        Place(0, 6);
        Place(1, 8);
        Place(2, 3);
        Do("tap DoneProp");
        var blades = Find<Fan>("Blades").transform;
        var pivot = UnityEngine.Object.FindObjectOfType<Pendulum>().transform;
        var ball = UnityEngine.Object.FindObjectOfType<FitBallBouncy>().transform;
        float min = 0, max = 0, top = 0, fan = blades.eulerAngles.z, t = Time.time;
        int rises = 0;
        bool up = false;
        for (int i = 0; i < 300; i++)
        {
            Engine.Frame();
            // Maps the euler angle from 0..360 to -180..180 so that a swing to the left reads as
            // negative.
            float z = pivot.localEulerAngles.z > 180 ? pivot.localEulerAngles.z - 360 : pivot.localEulerAngles.z;
            min = Math.Min(min, z);
            max = Math.Max(max, z);
            top = Math.Max(top, ball.position.y);
            // up flips whenever the ball crosses height 3, and only flips to above count as rises.
            if (up != ball.position.y > 3 && (up = !up))
                rises++;
        }
        // The fan turns at 200 degrees per second; both sides are compared modulo 360 to within
        // half a degree.
        Assert.InRange((blades.eulerAngles.z - fan + 360) % 360 - 200 * (Time.time - t) % 360, -0.5f, 0.5f);
        Assert.InRange(min, -30.1f, -29);
        Assert.InRange(max, 29, 30.1f);
        Assert.True(rises >= 2 && top > 4);

        var audio = Find<TimeScaleDependedAudio>("Blades").AudioSource;
        Launch(0.6f);
        // The fan sound's pitch follows the time scale: 0.3 in slow motion, then back to 1.
        Assert.True(RunUntil(() => audio.pitch == 0.3f, 20));
        Assert.True(RunUntil(() => audio.pitch == 1f, 5));
        NoErrors();
    }

    [Fact]
    public void BricksSoundWhenTheCartHitsThem()
    {
        RideCart();
        PlayerData.Coin = 200;
        Do("tap StartProp");
        Place(0, 0);
        Do("tap DoneProp", "wait 0.5");
        var sound = UnityEngine.Object.FindObjectOfType<Bricks>().brickSound.GetComponent<AudioSource>();
        // The brick sound stays silent until the cart hits the wall, which happens within 3 s of
        // launch.
        Assert.False(sound.isPlaying);

        Launch(0.3f);
        Assert.True(RunUntil(() => sound.isPlaying, 3));
        NoErrors();
    }
}
