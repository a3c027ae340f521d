// A plain stand-in for the Unity engine: the members the game scripts call, and SendMessage and Application.quitting
// for the host. Vector math is real; renderers, animator and audio only keep what they are told.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public class Object {
    public string name;

    // A destroyed component leaves its object; a destroyed object is no longer active.
    public static void Destroy(Object obj) {
        if (obj is Component component) component.gameObject.components.Remove(component);
        else if (obj is GameObject gameObject) gameObject.SetActive(false);
    }

    // Only one scene is ever loaded.
    public static void DontDestroyOnLoad(Object target) { }
}

public class GameObject : Object {
    internal readonly List<Component> components = new List<Component>();
    public Transform transform { get; }
    public bool activeSelf { get; private set; } = true;

    public GameObject(string name) {
        this.name = name;
        transform = AddComponent<Transform>();
    }

    /// <summary>
    /// Unity runs Awake as soon as a script is added to an active object; this stub calls nothing,
    /// and the host sends Awake and Start itself.
    /// </summary>
    public T AddComponent<T>() where T : Component, new() {
        T component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => (T)(object)components.Find(c => c is T);

    /// <summary>
    /// Only the flag changes here; Unity would also run OnEnable or OnDisable on the object's
    /// scripts.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;

    // Calls the named method, public or not, on each component that has it.
    public void SendMessage(string methodName, object value = null) {
        // A method no component has is skipped silently, while Unity by default logs an error when
        // a message finds no receiver.
        foreach (Component component in components.ToArray()) {
            MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
        }
    }
}

public class Component : Object {
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Behaviour : Component {
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour { }

public class Transform : Component {
    public Vector3 position;
    public Quaternion rotation = Quaternion.identity;
    public Transform parent;
    public Vector3 up => rotation * Vector3.up;
}

public class Collider : Component { }

public class Rigidbody : Component {
    /// <summary>
    /// Only stored: no physics moves the body, as Unity's would on each physics step.
    /// </summary>
    public Vector3 velocity;
}

public class Material : Object { }

public class Renderer : Component {
    public bool enabled = true;
    public Material material;
}

public class MeshRenderer : Renderer { }

public class LineRenderer : Renderer {
    private Vector3[] positions = new Vector3[0];
    public int positionCount {
        get => positions.Length;
        set => Array.Resize(ref positions, value);
    }
    public void SetPosition(int index, Vector3 position) => positions[index] = position;
    public Vector3 GetPosition(int index) => positions[index];
}

public class Animator : Behaviour {
    private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
    public void SetFloat(string name, float value) => floats[name] = value;
    public float GetFloat(string name) => floats.TryGetValue(name, out float value) ? value : 0f;
    /// <summary>
    /// Empty here, where Unity would set the trigger parameter.
    /// </summary>
    public void SetTrigger(string name) { }
}

public class AudioClip : Object {
    public float length;
}

public class AudioSource : Behaviour {
    public float volume = 1f;
    public AudioClip clip;
    public bool isPlaying;
    // the DSP time the clip was last scheduled for
    public double scheduledTime;
    /// <summary>
    /// isPlaying is never cleared here; in Unity it turns false once a non-looping clip has
    /// finished.
    /// </summary>
    public void Play() => isPlaying = true;
    public void PlayScheduled(double time) {
        scheduledTime = time;
        Play();
    }
}

// The host advances the clocks between frames.
public static class AudioSettings {
    public static double dspTime;
}

public static class Time {
    public static float deltaTime;
}

public static class Random {
    public static float value => (float)System.Random.Shared.NextDouble();
}

public static class Debug {
    public static void Log(object message) => Console.WriteLine(message);
}

public static class Application {
    // Whoever runs the game listens here to end it.
    public static event Action quitting;
    public static void Quit() => quitting?.Invoke();
}

public static class Mathf {
    public static int CeilToInt(float f) => (int)Math.Ceiling(f);
    public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
}

public struct Color {
    public float r, g, b, a;
    public Color(float r, float g, float b, float a) {
        this.r = r; this.g = g; this.b = b; this.a = a;
    }
}

public class RequireComponent : Attribute {
    /// <summary>
    /// Unity adds the required component automatically; this attribute does nothing.
    /// </summary>
    public RequireComponent(Type type) { }
}

public class SerializeField : Attribute { }

public struct Vector3 {
    public float x, y, z;
    public Vector3(float x, float y, float z) {
        this.x = x; this.y = y; this.z = z;
    }

    public static Vector3 zero => new Vector3(0, 0, 0);
    public static Vector3 up => new Vector3(0, 1, 0);
    public float magnitude => MathF.Sqrt(Dot(this, this));
    public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

    // Degrees between two directions.
    public static float Angle(Vector3 from, Vector3 to) => MathF.Atan2(Cross(from, to).magnitude, Dot(from, to)) * 180f / MathF.PI;

    internal static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
    internal static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public struct Quaternion {
    public float x, y, z, w;
    public Quaternion(float x, float y, float z, float w) {
        this.x = x; this.y = y; this.z = z; this.w = w;
    }

    public static Quaternion identity => new Quaternion(0, 0, 0, 1);

    private static Quaternion AngleAxis(float degrees, Vector3 axis) {
        float half = degrees * MathF.PI / 360f;
        Vector3 v = axis.normalized * MathF.Sin(half);
        return new Quaternion(v.x, v.y, v.z, MathF.Cos(half));
    }

    // The shortest rotation that turns the direction from into the direction to.
    public static Quaternion FromToRotation(Vector3 from, Vector3 to) {
        Vector3 f = from.normalized, t = to.normalized, axis = Vector3.Cross(f, t);
        float degrees = Vector3.Angle(f, t);
        // along or against each other: any axis across them
        if (axis.magnitude < 1e-5f) axis = Vector3.Cross(f, MathF.Abs(f.x) < 0.9f ? new Vector3(1, 0, 0) : Vector3.up);
        return AngleAxis(degrees, axis);
    }

    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
        a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    public static Vector3 operator *(Quaternion q, Vector3 v) {
        Vector3 u = new Vector3(q.x, q.y, q.z);
        Vector3 t = Vector3.Cross(u, v) * 2f;
        return v + t * q.w + Vector3.Cross(u, t);
    }
}
