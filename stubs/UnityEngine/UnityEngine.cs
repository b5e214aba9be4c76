// A stand-in for the Unity engine: only the members that the scripts and their host call.
// Nothing is simulated; the host sets what the engine would report. The world's one collider
// is level ground at height 0.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

    public class Object
    {
        public string name;
        private bool destroyed;
        /// <summary>
        /// Destroy flags the object at once, so it tests false straight away, unlike Unity, which
        /// destroys it after the current frame's updates. Destroying a GameObject here also leaves
        /// its components unflagged.
        /// </summary>
        public static void Destroy(Object obj) => obj.destroyed = true;
        public static implicit operator bool(Object obj) => obj != null && !obj.destroyed;
    }

    public class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();
        public readonly Transform transform;
        public GameObject(string name) { this.name = name; this.transform = this.AddComponent<Transform>(); }
        /// <summary>
        /// Only constructs and attaches the component, unlike Unity, which calls Awake and OnEnable
        /// on a new script right away; here nothing runs until the host calls it.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            this.components.Add(component);
            return component;
        }
        public Component GetComponent(Type type) => this.components.Find(type.IsInstanceOfType);
        public Component GetComponent(string type) => this.components.Find(c => c.GetType().Name == type);
        public AudioSource audio => (AudioSource)this.GetComponent(typeof(AudioSource));
        public Renderer renderer => (Renderer)this.GetComponent(typeof(Renderer));
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => this.gameObject.transform;
        public Rigidbody rigidbody => (Rigidbody)this.gameObject.GetComponent(typeof(Rigidbody));
    }

    public class MonoBehaviour : Component { }

    public class Transform : Component
    {
        public Transform parent;
        public Vector3 position, localEulerAngles;
        public Transform root => this.parent == null ? this : this.parent.root;
        /// <summary>
        /// up and forward are fixed world axes whatever the rotation, unlike Unity, where they turn
        /// with the transform.
        /// </summary>
        public Vector3 up => new Vector3(0, 1, 0);
        public Vector3 forward => new Vector3(0, 0, 1);
        public Quaternion rotation { get => Quaternion.Euler(this.localEulerAngles.x, this.localEulerAngles.y, this.localEulerAngles.z); set => this.localEulerAngles = value.eulerAngles; }
        public void Rotate(float x, float y, float z) => this.localEulerAngles += new Vector3(x, y, z);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public float magnitude => MathF.Sqrt(Dot(this, this));
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
        public static Vector3 operator -(Vector3 a) => a * -1;
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({this.x:0.##}, {this.y:0.##}, {this.z:0.##})";
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
    }

    public struct WheelFrictionCurve { public float stiffness, extremumValue; }

    public class WheelCollider : Component
    {
        public WheelFrictionCurve forwardFriction, sidewaysFriction;
        public float rpm, steerAngle, radius, suspensionDistance, motorTorque, brakeTorque;
    }

    public struct RaycastHit { public Vector3 point; }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
        {
            Vector3 unit = direction * (1 / direction.magnitude);
            float distance = unit.y < 0 ? origin.y / -unit.y : -1;
            hit = new RaycastHit { point = origin + unit * distance };
            return distance >= 0 && distance <= maxDistance;
        }
    }

    public class Rigidbody : Component { public Vector3 velocity; }
    public class Renderer : Component { public Material material; }
    public class Material : Object { }
    public class AudioClip : Object { }
    public class AudioSource : Component { public void PlayOneShot(AudioClip clip) => Console.WriteLine("sound: " + clip.name); }

    public enum TouchPhase { Began, Moved }
    public struct Touch { public TouchPhase phase; public Vector3 position; }

    public static class Input
    {
        public static Vector3 acceleration;
        public static Touch[] touches = new Touch[0];
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
    }

    public static class Screen { public static int width, height; }
    public static class Time { public static float deltaTime; }
    public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        public static int GetInt(string key) => values.GetValueOrDefault(key);
        public static void SetInt(string key, int value) => values[key] = value;
    }
}
