/*
 * Builds a car with a brake button, four wheels, a camera and a timed sound effect, and wires
 * their fields together. It keeps the scripts in the order they were added, so Start, FixedUpdate
 * and Update reach them in that order. Run writes the car's velocity and each wheel's rpm at the
 * top of every frame, before any script reads them, and Drag feeds touches through Run. Program
 * and the tests call Start once before any frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// The scene that a Unity scene would hold, and Unity's player loop over it. The host stands for
// the physics engine (the car's velocity, the wheels' rpm) and the phone (tilt, touches).
public class Scene
{
    public readonly GameObject car = new GameObject("Car");
    public readonly CarControleScript carScript;
    public readonly carControl button;
    public readonly WheelScriptAndroid[] wheels = new WheelScriptAndroid[4];
    public readonly WheelCollider[] colliders = new WheelCollider[4];
    public readonly rorateCamera cameraScript;
    public readonly DestroyTimerScript effect;
    /// <summary>
    /// Only scripts added through Add are listed, in the order car, button, wheels 0 to 3, camera,
    /// effect. Plain components such as the colliders get no calls.
    /// </summary>
    private readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();

    public Scene()
    {
        // The Rigidbody must exist before any frame, because CarControleScript.FixedUpdate and Run
        // both reach it through rigidbody, which is null without it.
        this.car.AddComponent<Rigidbody>();
        this.carScript = this.Add<CarControleScript>(this.car);
        this.carScript.topSpeed = 50;
        this.carScript.maxReverseSpeed = 10;
        this.carScript.maxTorque = 100;
        this.carScript.maxBrakeTorque = 500;
        this.carScript.lowestSteerAtSpeed = 20;
        this.carScript.lowSpeedSteerAngel = 30;
        this.carScript.highSpeedSteerAngel = 10;
        this.carScript.backLightObject = new GameObject("BackLight");
        this.carScript.idleLightMaterial = new Material { name = "idle light" };
        this.carScript.backLightObject.AddComponent<Renderer>().material = this.carScript.idleLightMaterial;
        this.carScript.brakeLightMaterial = new Material { name = "brake light" };
        this.button = this.Add<carControl>(new GameObject("BrakeButton"));
        for (int i = 0; i < 4; i++)
        {
            GameObject wheel = new GameObject("Wheel" + i);
            wheel.transform.parent = this.car.transform;
            // Even indices sit on the left (x -1) and odd ones on the right; 0 and 1 are the front
            // (z 1.5) and steer, while 2 and 3 drive. For example, wheel 3 sits at (1, 0.5, -1.5).
            wheel.transform.position = new Vector3(i % 2 == 0 ? -1 : 1, 0.5f, i < 2 ? 1.5f : -1.5f);
            this.colliders[i] = wheel.AddComponent<WheelCollider>();
            this.colliders[i].radius = 0.4f;
            this.colliders[i].suspensionDistance = 0.2f;
            this.colliders[i].forwardFriction.stiffness = 1;
            this.colliders[i].sidewaysFriction.stiffness = 1;
            this.wheels[i] = this.Add<WheelScriptAndroid>(wheel);
            this.wheels[i].wheelTransform = new GameObject("WheelMesh" + i).transform;
            this.wheels[i].breakController = this.button;
            this.wheels[i].typeOfWheel = i < 2 ? wheelTypes.Steer : wheelTypes.Motor;
            this.wheels[i].handBreakable = i >= 2;
        }
        this.cameraScript = this.Add<rorateCamera>(new GameObject("Camera"));
        this.cameraScript.y_min = -10;
        this.cameraScript.y_max = 30;
        GameObject effectObject = new GameObject("Effect");
        effectObject.AddComponent<AudioSource>();
        this.effect = this.Add<DestroyTimerScript>(effectObject);
        this.effect.play_audio = new AudioClip { name = "horn" };
        this.effect.destroyAfter = 1;
        // Screen and Time are static, so each new Scene resets them, which undoes a test's change
        // to deltaTime.
        Screen.width = 800;
        Screen.height = 480;
        Time.deltaTime = 0.02f;
    }

    private T Add<T>(GameObject gameObject) where T : MonoBehaviour, new()
    {
        T script = gameObject.AddComponent<T>();
        this.scripts.Add(script);
        return script;
    }

    public virtual void Start()
    {
        this.Call("Start");
    }

    // Runs frames with the car moving forward at speed and the wheels rolling with it.
    public virtual void Run(float speed, int frames)
    {
        for (int frame = 0; frame < frames; frame++)
        {
            this.carScript.rigidbody.velocity = new Vector3(0, 0, speed);
            foreach (WheelCollider collider in this.colliders)
            {
                // Rolling without slip: speed 5 on a 0.4 m radius is 5 / 2.513 = 1.99 turns a
                // second, about 119.4 rpm.
                collider.rpm = speed / (2 * MathF.PI * collider.radius) * 60;
            }
            // FixedUpdate comes first, so any Update reads the currentSpeed computed this frame.
            this.Call("FixedUpdate");
            this.Call("Update");
        }
    }

    // A finger dragged across the screen, one frame touching down and one moved, as the phone reports it.
    public virtual void Drag(Vector3 from, Vector3 to, float speed)
    {
        Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = from } };
        this.Run(speed, 1);
        Input.touches = new[] { new Touch { phase = TouchPhase.Moved, position = to } };
        this.Run(speed, 1);
        // Clearing the touches keeps later Run calls from seeing the last drag again.
        Input.touches = new Touch[0];
    }

    private void Call(string method)
    {
        foreach (MonoBehaviour script in this.scripts)
        {
            if (script.gameObject)
            {
                // GetMethod with only a name finds public methods, and ?. skips scripts that lack
                // the method.
                script.GetType().GetMethod(method)?.Invoke(script, null);
            }
        }
    }
}
