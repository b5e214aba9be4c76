/*
 * xUnit makes a new JobTests, and so a new Scene, for each test; the constructor clears the static
 * tilt and touches and calls Start. Tests then run frames through Scene.Run or Drag, or call one
 * script method by hand after forcing a value a frame would overwrite. They check colliders, wheel
 * meshes, back light, camera and effect against Scene's settings.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// One class, so that the engine's static input runs one test at a time.
public class JobTests
{
    private readonly Scene scene = new Scene();

    public JobTests()
    {
        Input.acceleration = new Vector3(0, 0, 0);
        Input.touches = new Touch[0];
        // PlayerPrefs is not cleared, so Start sees whatever sound setting an earlier test left.
        this.scene.Start();
    }

    private (float, float) Stiffness(int wheel) => (this.scene.colliders[wheel].forwardFriction.stiffness, this.scene.colliders[wheel].sidewaysFriction.stiffness);

    [Fact]
    public void BrakeButtonBrakesFromSpeedTenAndReversesBelow()
    {
        this.scene.button.breakss();
        // With the button held, a frame at speed 10 is expected to set braked. At 9 the car is
        // expected to drop it and drive the rear wheel backwards, then forwards once the button is
        // released.
        this.scene.Run(10, 1);
        Assert.True(this.scene.carScript.braked);
        this.scene.Run(9, 2);
        Assert.False(this.scene.carScript.braked);
        Assert.Equal(-70, this.scene.colliders[2].motorTorque, 3);
        this.scene.button.race();
        this.scene.Run(9, 2);
        Assert.Equal(70, this.scene.colliders[2].motorTorque, 3);
    }

    [Theory]
    [InlineData(49.9f, false, 70)]
    [InlineData(50, false, 0)]
    [InlineData(-9.9f, false, 70)]
    [InlineData(-10, false, 0)]
    [InlineData(5, true, 0)]
    public void TorqueOnlyInsideTheSpeedLimitsAndUnbraked(float speed, bool braked, float torque)
    {
        this.scene.Run(speed, 1);
        // braked is forced after the frame, since a frame may set it itself, and TorqueControle is
        // rerun to use it. The rows expect torque only strictly inside 50 forward and 10 reverse.
        this.scene.carScript.braked = braked;
        this.scene.wheels[2].TorqueControle();
        Assert.Equal(torque, this.scene.colliders[2].motorTorque, 3);
    }

    [Theory]
    [InlineData(false, 10)]
    [InlineData(true, -10)]
    public void SteeringFollowsTiltBetweenLowAndHighSpeedAngles(bool invertSteer, float angle)
    {
        Input.acceleration = new Vector3(0.5f, 0, 0);
        this.scene.wheels[0].invertSteer = invertSteer;
        this.scene.Run(10, 1);
        // A tilt of 0.5 at speed 10 is expected to give 10 degrees, negated when invertSteer is
        // set.
        Assert.Equal(angle, this.scene.colliders[0].steerAngle, 3);
    }

    [Fact]
    public void WheelMeshesSitOnTheGroundRollAndSteer()
    {
        Input.acceleration = new Vector3(0.5f, 0, 0);
        this.scene.wheels[1].transform.position = new Vector3(1, 2, 1.5f);
        this.scene.Run(5, 1);
        Transform grounded = this.scene.wheels[0].wheelTransform;
        // Wheel 0 at height 0.5 is expected to rest its mesh one radius, 0.4, above the ground.
        // Wheel 1, raised to 2, is expected at its height less the 0.2 suspension distance.
        Assert.Equal(0.4f, grounded.position.y, 3);
        Assert.Equal(1.8f, this.scene.wheels[1].wheelTransform.position.y, 3);
        // One frame of roll: 5 / (2π·0.4) = 1.99 turns a second, × 360 × 0.02 s ≈ 14.32 degrees.
        Assert.Equal(5 / (2 * MathF.PI * 0.4f) * 360 * 0.02f, grounded.localEulerAngles.x, 3);
        Assert.Equal(12.5f, grounded.localEulerAngles.y, 3);
        Assert.Equal(0, this.scene.wheels[2].wheelTransform.localEulerAngles.y);
    }

    [Fact]
    public void HandBrakeSlipsTheRearWheelsUntilReleased()
    {
        Renderer backLight = this.scene.carScript.backLightObject.renderer;
        this.scene.button.breakss();
        this.scene.Run(15, 2);
        Assert.Equal((0.05f, 0.085f), this.Stiffness(2));
        Assert.Equal((1f, 1f), this.Stiffness(0));
        Assert.Equal((500f, 0f), (this.scene.colliders[2].brakeTorque, this.scene.colliders[2].motorTorque));
        Assert.Same(this.scene.carScript.brakeLightMaterial, backLight.material);
        // Set and called by hand, without a frame, because FixedUpdate would recompute
        // currentSpeed from the velocity of 15.
        this.scene.carScript.currentSpeed = 0.5f;
        this.scene.wheels[2].HandBrake();
        Assert.Same(this.scene.carScript.idleLightMaterial, backLight.material);
        Assert.Equal((0.05f, 0.085f), this.Stiffness(2));
        this.scene.carScript.currentSpeed = -1;
        this.scene.wheels[2].HandBrake();
        Assert.Equal((1f, 1f), this.Stiffness(2));
        Assert.Same(this.scene.carScript.brakeLightMaterial, backLight.material);
        this.scene.button.race();
        this.scene.Run(15, 2);
        Assert.Equal((1f, 1f), this.Stiffness(2));
        Assert.Equal(0, this.scene.colliders[2].brakeTorque);
    }

    [Fact]
    public void FrontWheelsSlipWhileReversing()
    {
        this.scene.Run(-3, 1);
        Assert.Equal((0.05f, 0.085f), this.Stiffness(0));
        Assert.Equal((1f, 1f), this.Stiffness(2));
        this.scene.Run(3, 1);
        Assert.Equal((1f, 1f), this.Stiffness(0));
    }

    [Fact]
    public void CameraFollowsEachDragWithinItsTiltLimits()
    {
        this.scene.Drag(new Vector3(100, 100, 0), new Vector3(500, 400, 0), 0);
        this.scene.Drag(new Vector3(0, 480, 0), new Vector3(400, 0, 0), 0);
        Assert.Equal(new Vector3(20, 45, 0), this.scene.cameraScript.transform.rotation.eulerAngles);
    }

    [Theory]
    [InlineData(1, true)]
    [InlineData(0, false)]
    public void EffectPlaysItsClipOnlyWithSoundOn(int sound, bool plays)
    {
        StringWriter speaker = new StringWriter();
        // Output is captured from here on, so only this second Start call is checked.
        Console.SetOut(speaker);
        PlayerPrefs.SetInt("sound", sound);
        this.scene.effect.Start();
        Assert.Equal(plays, speaker.ToString().Contains("horn"));
    }

    [Fact]
    public void EffectIsDestroyedOnceItsTimeHasPassed()
    {
        Time.deltaTime = 0.25f;
        // At 0.25 s a frame, three frames make 0.75 s, short of destroyAfter 1; the fourth reaches
        // exactly 1 s.
        this.scene.Run(0, 3);
        Assert.True(this.scene.effect.gameObject);
        this.scene.Run(0, 1);
        Assert.False(this.scene.effect.gameObject);
    }

    [Fact]
    public void CarSpeedIsSignedAlongItsForwardAxis()
    {
        this.scene.carScript.rigidbody.velocity = new Vector3(3, 0, -4);
        // Called by hand, since Run would overwrite this velocity.
        this.scene.carScript.FixedUpdate();
        Assert.Equal(-4, this.scene.carScript.currentSpeed);
    }
}
