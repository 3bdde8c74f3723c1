// A plain stand-in for the Unity engine, the host of these scripts, which is not here and is not
// rebuilt: only the members that src/ and the example call, enough to run the scripts a frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public struct Vector3 {
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 forward => new Vector3(0, 0, 1);
    public static Vector3 up => new Vector3(0, 1, 0);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}
// Every turn these scripts make is about the vertical axis, so a rotation is its yaw in degrees.
public struct Quaternion {
    public float yaw;
    public static Quaternion identity => new Quaternion();
}
public static class Mathf {
    public static float Abs(float f) => Math.Abs(f);
}
public static class Debug {
    public static void Log(object message) => Console.WriteLine(message);
}
public static class Time {
    public static int frameCount;
    /// <summary>
    /// Time here counts frames at a fixed 30 a second, while Unity's Time.time is the real time
    /// since the start.
    /// </summary>
    public static float time => frameCount / 30f;
}
public static class PlayerPrefs {
    internal static Dictionary<string, int> ints = new Dictionary<string, int>();
    public static int GetInt(string key) => ints.TryGetValue(key, out int value) ? value : 0;
    public static void SetInt(string key, int value) => ints[key] = value;
}
public class WaitForSeconds {
    internal float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}
public class AudioClip {
    public string name;
}
public class GameObject {
    public Transform transform;
    public bool activeSelf = true;
    public GameObject() {
        transform = AddComponent<Transform>();
    }
    public T AddComponent<T>() where T : Component, new() {
        T component = new T { gameObject = this };
        Engine.components.Add(component);
        Engine.Call(component, "Awake");
        return component;
    }
    public T GetComponent<T>() => Engine.components.Where(c => c.gameObject == this).OfType<T>().FirstOrDefault();
    /// <summary>
    /// Only the flag changes here. In Unity, the scripts of an inactive object also stop getting
    /// Update and their other events.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;
    /// <summary>
    /// A name that no script has is skipped silently here, while Unity's SendMessage by default
    /// logs an error when it finds no receiver.
    /// </summary>
    public void SendMessage(string methodName) {
        foreach (MonoBehaviour script in Engine.components.OfType<MonoBehaviour>().Where(c => c.gameObject == this).ToList()) Engine.Call(script, methodName);
    }
}
public class Component {
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}
public class Behaviour : Component {
    public bool enabled = true;
}
public class MonoBehaviour : Behaviour {
    internal bool started;
    /// <summary>
    /// Returns nothing here, while Unity's StartCoroutine returns a Coroutine handle.
    /// </summary>
    public void StartCoroutine(IEnumerator routine) => Engine.Start(routine);
    public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Engine.Call(this, methodName));
    public void Invoke(string methodName, float time) => StartCoroutine(Later(methodName, time));
    IEnumerator Later(string methodName, float time) {
        yield return new WaitForSeconds(time);
        Engine.Call(this, methodName);
    }
}
public class Transform : Component {
    public Vector3 position;
    public Quaternion rotation;
    public Vector3 localEulerAngles => new Vector3(0, rotation.yaw, 0);
    public void LookAt(Transform target) => LookAt(target.position);
    public void LookAt(Vector3 point) {
        if (point.x != position.x || point.z != position.z) {
            rotation.yaw = (float)(Math.Atan2(point.x - position.x, point.z - position.z) * 180 / Math.PI);
        }
    }
    public void Translate(Vector3 translation) => position = position + Turn(translation, rotation.yaw);
    public void RotateAround(Vector3 point, Vector3 axis, float angle) {
        position = point + Turn(position - point, angle);
        rotation.yaw += angle;
    }
    static Vector3 Turn(Vector3 v, float yaw) {
        double r = yaw * Math.PI / 180, cos = Math.Cos(r), sin = Math.Sin(r);
        return new Vector3((float)(v.x * cos + v.z * sin), v.y, (float)(v.z * cos - v.x * sin));
    }
}
public class Camera : Behaviour {
    /// <summary>
    /// This is a plain field that stays null until assigned, while Unity's Camera.main finds the
    /// enabled camera tagged MainCamera.
    /// </summary>
    public static Camera main;
}
public class Collider : Behaviour { }
public class SphereCollider : Collider { }
// The audio device is not rebuilt: a played clip is written out.
public class AudioSource : Behaviour {
    public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Console.WriteLine($"plays {clip.name} at {position}");
}
// The controller asset is not written: the scene maps each "key" value to a state. Clips last 1 s.
public class Animator : Behaviour {
    public Dictionary<int, string> states = new Dictionary<int, string>();
    Dictionary<string, int> ints = new Dictionary<string, int>();
    string state = "Idle";
    internal int frames;
    public void SetInteger(string name, int value) {
        ints[name] = value;
        if (name == "key" && states.TryGetValue(value, out string next) && next != state) {
            state = next;
            frames = 0;
        }
    }
    public int GetInteger(string name) => ints.TryGetValue(name, out int value) ? value : 0;
    public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { name = state, normalizedTime = frames / 30f };
}
public struct AnimatorStateInfo {
    internal string name;
    public float normalizedTime;
    public bool IsName(string name) => name == this.name;
}
// The host's loop at 30 frames a second: Awake on AddComponent; each frame Start where due,
// Update, due coroutines and Invokes, animator time.
public static class Engine {
    class Routine {
        public IEnumerator body;
        public int due;
    }
    internal static List<Component> components = new List<Component>();
    static List<Routine> routines = new List<Routine>();
    public static void Reset() {
        components.Clear();
        routines.Clear();
        PlayerPrefs.ints.Clear();
        ETCInput.down.Clear();
        Time.frameCount = 0;
    }
    public static void Frame() {
        Time.frameCount++;
        List<MonoBehaviour> scripts = components.OfType<MonoBehaviour>().ToList();
        foreach (MonoBehaviour script in scripts.Where(s => !s.started)) {
            script.started = true;
            Call(script, "Start");
        }
        foreach (MonoBehaviour script in scripts) Call(script, "Update");
        foreach (Routine routine in routines.Where(r => r.due <= Time.frameCount).ToList()) Step(routine);
        foreach (Animator animator in components.OfType<Animator>()) animator.frames++;
    }
    internal static void Start(IEnumerator body) {
        Routine routine = new Routine { body = body };
        routines.Add(routine);
        Step(routine);
    }
    // A wait resumes at the first frame at least that long after, never in the same frame.
    static void Step(Routine routine) {
        if (!routine.body.MoveNext()) {
            routines.Remove(routine);
            return;
        }
        float seconds = routine.body.Current is WaitForSeconds wait ? wait.seconds : 0;
        routine.due = Time.frameCount + Math.Max(1, (int)Math.Ceiling(seconds * 30 - 0.001));
    }
    internal static object Call(object target, string methodName) {
        MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
        return method?.Invoke(target, null);
    }
}
