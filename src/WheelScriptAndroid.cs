/*
 * Drives one WheelCollider from device tilt and a brake flag, and keeps a visual wheel mesh in
 * step with it. Update reads breakController.is_break to set the shared braked flag and the sign
 * of acceleration, then places and spins the mesh. FixedUpdate applies torque, steering, hand
 * brake and reverse friction according to typeOfWheel. Speed and braked state live on the
 * CarControleScript of the root object, so every wheel reads and writes the same flag. Start must
 * run first, since it caches the collider, the car script and the wheel's own friction stiffness.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("CarPhys/Scripts/Wheel Script")]
public class WheelScriptAndroid : MonoBehaviour
{
    /// <summary>
    /// Multiplier on maxTorque; Update switches it between 0.7 forward and -0.7 reverse.
    /// </summary>
    public float acceleration;
    public carControl breakController;
    public wheelTypes typeOfWheel;
    public bool handBreakable;
    public bool invertSteer;
    public Transform wheelTransform;
    private float speedFactor;
    private WheelCollider wheelCollider;
    private CarControleScript carScript;
    private float mySidewayFriction;
    private float myForwardFriction;
    private float slipSidewayFriction;
    private float slipForwardFriction;
    private bool break_reverse;

    public WheelScriptAndroid()
    {
        this.acceleration = 0.7f;
    }

    public virtual void Start()
    {
        this.wheelCollider = (WheelCollider)this.gameObject.GetComponent(typeof(WheelCollider));
        this.carScript = (CarControleScript)this.transform.root.gameObject.GetComponent("CarControleScript");
        this.SetValues();
    }

    public virtual void SetValues()
    {
        // Caches the collider's own stiffness so HandBrake and ReverseSlip can restore it after
        // applying the slip values.
        this.myForwardFriction = this.wheelCollider.forwardFriction.stiffness;
        this.mySidewayFriction = this.wheelCollider.sidewaysFriction.stiffness;
        this.slipForwardFriction = 0.05f;
        this.slipSidewayFriction = 0.085f;
    }

    public virtual void Update()
    {
        if (this.breakController.is_break)
        {
            this.carScript.braked = true;
            // Below speed 10, holding brake turns into reverse: acceleration goes negative and
            // braked is cleared so TorqueControle still applies torque.
            if (this.carScript.currentSpeed < 10)
            {
                this.acceleration = -0.7f;
                this.carScript.braked = false;
            }
        }
        else
        {
            this.carScript.braked = false;
            this.acceleration = 0.7f;
        }
        this.WheelPosition();
        // rpm / 60 gives revolutions per second, and times 360 and deltaTime gives degrees this
        // frame, e.g. 120 rpm at 0.02 s turns the mesh 14.4 degrees.
        this.wheelTransform.Rotate(this.wheelCollider.rpm / 60 * 360 * Time.deltaTime, 0, 0);
        if (this.typeOfWheel == wheelTypes.Steer || this.typeOfWheel == wheelTypes.SteerAndMotor)
        {
            float steerY = this.wheelCollider.steerAngle - this.wheelTransform.localEulerAngles.z;
            Vector3 eulerAngles = this.wheelTransform.localEulerAngles;
            eulerAngles.y = steerY;
            this.wheelTransform.localEulerAngles = eulerAngles;
        }
    }

    public virtual void FixedUpdate()
    {
        if (this.typeOfWheel == wheelTypes.Motor || this.typeOfWheel == wheelTypes.SteerAndMotor)
        {
            this.TorqueControle();
        }
        if (this.typeOfWheel == wheelTypes.Steer || this.typeOfWheel == wheelTypes.SteerAndMotor)
        {
            this.SteerControle();
        }
        if (this.handBreakable)
        {
            this.HandBrake();
        }
        this.ReverseSlip();
    }

    public virtual void WheelPosition()
    {
        RaycastHit hit;
        Vector3 position;
        // Casts down the suspension's full reach; on a hit the mesh sits one radius above the
        // contact, otherwise it hangs at full suspension extension.
        if (Physics.Raycast(this.transform.position, -this.transform.up, out hit, this.wheelCollider.radius + this.wheelCollider.suspensionDistance))
        {
            position = hit.point + this.transform.up * this.wheelCollider.radius;
        }
        else
        {
            position = this.transform.position - this.transform.up * this.wheelCollider.suspensionDistance;
        }
        this.wheelTransform.position = position;
    }

    public virtual void SteerControle()
    {
        // speedFactor is body speed over lowestSteerAtSpeed, and Mathf.Lerp clamps it to 0..1,
        // e.g. speed 10 with lowestSteerAtSpeed 50 steers 20% of the way to the high-speed angle,
        // and at or above 50 uses that angle fully.
        this.speedFactor = this.transform.parent.root.rigidbody.velocity.magnitude / this.carScript.lowestSteerAtSpeed;
        var steerAngle = Mathf.Lerp(this.carScript.lowSpeedSteerAngel, this.carScript.highSpeedSteerAngel, this.speedFactor);
        if (this.invertSteer)
        {
            // Tilt on x scales the angle; invertSteer flips the sign of the tilt.
            steerAngle *= -Input.acceleration.x;
        }
        else
        {
            steerAngle *= Input.acceleration.x;
        }
        this.wheelCollider.steerAngle = steerAngle;
    }

    public virtual void TorqueControle()
    {
        // Torque is applied only while speed is below topSpeed, above -maxReverseSpeed and not
        // braked; otherwise it is zeroed and the wheel coasts.
        if (this.carScript.currentSpeed < this.carScript.topSpeed && this.carScript.currentSpeed > -this.carScript.maxReverseSpeed && !this.carScript.braked)
        {
            this.wheelCollider.motorTorque = this.carScript.maxTorque * this.acceleration;
        }
        else
        {
            this.wheelCollider.motorTorque = 0;
        }
    }

    public virtual void HandBrake()
    {
        if (this.carScript.braked)
        {
            // For speeds from 0 to 1 neither branch runs, so rear stiffness keeps its previous
            // values.
            if (this.carScript.currentSpeed > 1)
            {
                this.SetRearSlip(this.slipForwardFriction, this.slipSidewayFriction);
            }
            else if (this.carScript.currentSpeed < 0)
            {
                this.SetRearSlip(1, 1);
            }
            // WheelFrictionCurve is a struct, so it is copied, edited and assigned back for the
            // change to reach the collider.
            WheelFrictionCurve brakedFriction = this.wheelCollider.sidewaysFriction;
            brakedFriction.extremumValue = 300;
            this.wheelCollider.sidewaysFriction = brakedFriction;
            this.wheelCollider.brakeTorque = this.carScript.maxBrakeTorque;
            this.wheelCollider.motorTorque = 0;
            // The back light shows the idle material when speed is between -1 and 1 and the brake
            // material otherwise.
            if (this.carScript.currentSpeed < 1 && this.carScript.currentSpeed > -1)
            {
                this.carScript.backLightObject.renderer.material = this.carScript.idleLightMaterial;
            }
            else
            {
                this.carScript.backLightObject.renderer.material = this.carScript.brakeLightMaterial;
            }
        }
        else
        {
            WheelFrictionCurve releasedFriction = this.wheelCollider.sidewaysFriction;
            releasedFriction.extremumValue = 10000;
            this.wheelCollider.sidewaysFriction = releasedFriction;
            this.wheelCollider.brakeTorque = 0;
            this.SetRearSlip(this.myForwardFriction, this.mySidewayFriction);
        }
    }

    public virtual void ReverseSlip()
    {
        if (this.carScript.currentSpeed < 0)
        {
            this.SetFrontSlip(this.slipForwardFriction, this.slipSidewayFriction);
        }
        else
        {
            this.SetFrontSlip(this.myForwardFriction, this.mySidewayFriction);
        }
    }

    public virtual void SetRearSlip(float currentForwardFriction, float currentSidewayFriction)
    {
        // Motor wheels take the new stiffness every time, SteerAndMotor wheels only while not
        // braked.
        if (this.typeOfWheel == wheelTypes.Motor || (this.typeOfWheel == wheelTypes.SteerAndMotor && !this.carScript.braked))
        {
            WheelFrictionCurve forward = this.wheelCollider.forwardFriction;
            forward.stiffness = currentForwardFriction;
            this.wheelCollider.forwardFriction = forward;
            WheelFrictionCurve sideways = this.wheelCollider.sidewaysFriction;
            sideways.stiffness = currentSidewayFriction;
            this.wheelCollider.sidewaysFriction = sideways;
        }
    }

    public virtual void SetFrontSlip(float currentForwardFriction, float currentSidewayFriction)
    {
        // Steer wheels take the new stiffness every time, SteerAndMotor wheels only while not
        // braked.
        if (this.typeOfWheel == wheelTypes.Steer || (this.typeOfWheel == wheelTypes.SteerAndMotor && !this.carScript.braked))
        {
            WheelFrictionCurve forward = this.wheelCollider.forwardFriction;
            forward.stiffness = currentForwardFriction;
            this.wheelCollider.forwardFriction = forward;
            WheelFrictionCurve sideways = this.wheelCollider.sidewaysFriction;
            sideways.stiffness = currentSidewayFriction;
            this.wheelCollider.sidewaysFriction = sideways;
        }
    }

    public virtual void Main()
    {
    }
}
