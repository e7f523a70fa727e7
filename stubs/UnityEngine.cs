// Stand-in for the Unity engine and TextMesh Pro: only what the game's scripts and start call;
// no renderer and no physics solver.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class SerializeField : Attribute { }

    public class Object
    {
        internal bool destroyed;

        // A destroyed object equals null, as in Unity; Equals stays reference equality.
        public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T Instantiate<T>(T original, Vector3? position = null, Quaternion rotation = default) where T : Component =>
            original.gameObject.Clone(null, position).GetComponent<T>();

        public static void Destroy(GameObject obj)
        {
            obj.destroyed = true;
            obj.components.ForEach(c => c.destroyed = true);
            Engine.scene.Remove(obj);
            obj.transform.children.ForEach(c => Destroy(c.gameObject));
        }
    }

    public class GameObject : Object
    {
        public string name, tag = "Untagged";
        public readonly List<Component> components = new();

        public GameObject(string name, bool inScene = true)
        {
            this.name = name;
            if (inScene)
                Engine.scene.Add(this);
            AddComponent<Transform>();
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf { get; private set; } = true;
        public void SetActive(bool value) => activeSelf = value;
        public bool CompareTag(string value) => tag == value;
        public T AddComponent<T>() where T : Component, new() => Attach(new T());
        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() where T : class =>
            GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        public void SendMessage(string methodName, object value = null) => components.ForEach(c => c.Call(methodName, value));

        private T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        internal GameObject Clone(Transform parent, Vector3? position = null)
        {
            var copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            copy.transform.position = position ?? transform.position;
            parent?.children.Add(copy.transform);
            foreach (Component component in components.Skip(1))
                copy.Attach(component.Copy());
            transform.children.ForEach(c => c.gameObject.Clone(copy.transform));
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal bool woken;
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();
        internal Component Copy() => (Component)MemberwiseClone();

        internal void Call(string methodName, object value = null)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
    }

    public class Transform : Component
    {
        public Vector3 position, localScale = new(1, 1, 1);
        public readonly List<Transform> children = new();
        public Vector3 right => new(1, 0, 0);
        public void SetParent(Transform parent) => parent.children.Add(this);
    }

    public class WaitForSeconds(float seconds)
    {
        internal readonly long frames = (long)Math.Round(seconds / Engine.dt);
    }

    public static class Application
    {
        public static bool quitting { get; internal set; }
        public static void Quit() => quitting = true;
    }

    // A frame: FixedUpdate, rigidbodies moved, Update, due coroutines, an asked reload, then Awake and
    // Start of new components (all Awakes first). Game time is counted in frames of dt.
    public static class Engine
    {
        public const float dt = 0.02f;
        public static readonly List<GameObject> scene = new();
        internal static bool reload;
        private static readonly List<(MonoBehaviour owner, IEnumerator routine, long due)> _routines = new();
        private static Action _build;
        private static long _frame;

        public static void Start(Action build)
        {
            _build = build;
            Application.quitting = false;
            Input.axes.Clear();
            reload = true;
            Wake();
        }

        public static void Frame()
        {
            _frame++;
            Send("FixedUpdate");
            foreach (Rigidbody2D body in Live().OfType<Rigidbody2D>())
                body.Step();
            Send("Update");
            foreach (var due in _routines.Where(r => r.due <= _frame).ToList())
            {
                _routines.Remove(due);
                if (!due.owner.destroyed)
                    Run(due.owner, due.routine);
            }
            Wake();
        }

        internal static void Run(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                _routines.Add((owner, routine, _frame + ((routine.Current as WaitForSeconds)?.frames ?? 1)));
        }

        private static List<Component> Live(bool woken = true) => scene.SelectMany(g => g.components).Where(c => c.woken == woken).ToList();

        private static void Wake()
        {
            if (reload)
            {
                reload = false;
                scene.ToList().ForEach(Object.Destroy);
                _build();
            }
            for (var woken = Live(false); woken.Count > 0; woken = Live(false))
            {
                woken.ForEach(c => { c.woken = true; c.Call("Awake"); });
                woken.ForEach(c => { if (!c.destroyed) c.Call("Start"); });
            }
        }

        private static void Send(string message) => Live().ForEach(c => { if (!c.destroyed) c.Call(message); });
    }

    public record struct Vector2(float x, float y)
    {
        public static Vector2 zero => default;
        public float magnitude => MathF.Sqrt(x * x + y * y);
        public Vector2 normalized => magnitude > 0f ? this * (1f / magnitude) : zero;
        public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 v, float f) => new(v.x * f, v.y * f);
        public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0f);
    }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero => default;
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 v, float f) => new(v.x * f, v.y * f, v.z * f);
        public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
    }

    public struct Quaternion
    {
        public static Quaternion identity => default;
    }

    public struct Bounds
    {
        public Vector3 size;
    }

    public record struct Color(float r, float g, float b)
    {
        public static readonly Color white = new(1, 1, 1), red = new(1, 0, 0), yellow = new(1, 1, 0), green = new(0, 1, 0),
            cyan = new(0, 1, 1), blue = new(0, 0, 1), magenta = new(1, 0, 1);
        public static Color Lerp(Color a, Color b, float t) => new(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t);
    }

    public static class Random
    {
        private static System.Random _random = new();
        public static void InitState(int seed) => _random = new(seed);
        public static int Range(int min, int max) => _random.Next(min, max);
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        public static readonly Dictionary<string, float> axes = new();
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState;
    }

    public class Camera : Behaviour
    {
        public static Camera main;
        public Camera() => main = this;
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public class Renderer : Component
    {
        public Bounds bounds;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D { }

    public class FixedJoint2D : Behaviour { }

    public record Collision2D(GameObject gameObject);

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        private Vector2? _target;
        public void MovePosition(Vector2 position) => _target = position;

        internal void Step()
        {
            transform.position = _target ?? (Vector2)transform.position + velocity * Engine.dt;
            _target = null;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public record struct Scene(string name);

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new("Game");

        public static void LoadScene(string sceneName) => Engine.reload = true;
    }
}

namespace UnityEngine.Serialization { }

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text;
    }
}
