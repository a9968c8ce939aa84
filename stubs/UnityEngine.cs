// Stand-in for the Unity engine (UnityEngine): only the members that the game's scripts and the example call.
// Not Unity's code: a plain object model, transforms, math, a frame loop with a simple physics step, audio timing,
// PlayerPrefs and Resources in memory. The host class is the engine's own part, driven by the example and the tests.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject go = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = clone(go, null, map);
            copy.name += "(Clone)";
            foreach (Component c in map.Values.OfType<Component>())
                for (System.Type t = c.GetType(); t != null; t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object n)) f.SetValue(c, n);
            host.roots.Add(copy.transform);
            return (T)map[original];
        }

        static GameObject clone(GameObject g, Transform parent, Dictionary<Object, Object> map)
        {
            var c = new GameObject(g.name, false) { tag = g.tag, active = g.active };
            map[g] = c;
            foreach (Component k in g.components)
            {
                var n = (Component)k.MemberwiseClone();
                n.gameObject = c;
                if (n is MonoBehaviour b) b.started = false;
                c.components.Add(n);
                map[k] = n;
            }
            c.transform = (Transform)map[g.transform];
            c.transform.children = new List<Transform>();
            c.transform.parent_t = parent;
            parent?.children.Add(c.transform);
            foreach (Transform t in g.transform.children) clone(t.gameObject, c.transform, map);
            return c;
        }

        // Takes the object and its children out of the scene at once.
        public static void Destroy(Object obj)
        {
            // Unity delays destruction to the end of the frame and can also destroy a single
            // component. This stub removes a GameObject at once, throws on a component, and leaves
            // the object comparing unequal to null.
            Transform t = ((GameObject)obj).transform;
            if (t.parent_t != null) t.parent_t.children.Remove(t);
            else host.roots.Remove(t);
            t.parent_t = null;
        }

        public static T FindObjectOfType<T>() where T : Object => host.scene().SelectMany(g => g.components).OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true;
        public Transform transform;
        public string tag = "Untagged";

        public GameObject(string name = "GameObject") : this(name, true) { }

        internal GameObject(string name, bool in_scene)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            if (in_scene) host.roots.Add(transform);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent_t == null ? host.roots.Contains(transform) : transform.parent_t.gameObject.activeInHierarchy);
        /// <summary>
        /// Unlike Unity, turning an object on or off calls no OnEnable or OnDisable.
        /// </summary>
        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() => GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        /// <summary>
        /// Matches the exact name only; Unity also takes a path such as parent/child.
        /// </summary>
        public static GameObject Find(string name) => host.scene().FirstOrDefault(g => g.name == name);

        /// <summary>
        /// An undefined tag gives an empty array here; Unity throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => host.scene().Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// This stub calls only Start, FixedUpdate, Update and LateUpdate; Unity also calls Awake,
        /// OnEnable and other messages.
        /// </summary>
        internal bool started;
    }

    public class Transform : Component
    {
        internal Transform parent_t;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent => parent_t;

        public Vector3 position
        {
            get => parent_t == null ? localPosition : parent_t.position + parent_t.rotation * localPosition;
            set => localPosition = parent_t == null ? value : Quaternion.Inverse(parent_t.rotation) * (value - parent_t.position);
        }

        public Quaternion rotation
        {
            get => parent_t == null ? localRotation : parent_t.rotation * localRotation;
            set => localRotation = parent_t == null ? value : Quaternion.Inverse(parent_t.rotation) * value;
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * new Vector3(1, 0, 0);

        /// <summary>
        /// Matches exact child names only; Unity's Transform.Find also follows paths.
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(c => c.gameObject.name == name);

        // Keeps the world position and rotation, as Unity's SetParent does by default.
        public void SetParent(Transform p)
        {
            if (p == parent_t) return;
            Vector3 pos = position;
            Quaternion rot = rotation;
            if (parent_t != null) parent_t.children.Remove(this); else host.roots.Remove(this);
            parent_t = p;
            if (p != null) p.children.Add(this); else host.roots.Add(this);
            position = pos;
            rotation = rot;
        }

        public void SetPositionAndRotation(Vector3 pos, Quaternion rot)
        {
            position = pos;
            rotation = rot;
        }

        public void LookAt(Transform target) => LookAt(target.position);
        public void LookAt(Vector3 target) => rotation = Quaternion.LookRotation(target - position);
        public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 back => new Vector3(0, 0, -1);
        public float sqrMagnitude => x * x + y * y + z * z;
        public float magnitude => System.MathF.Sqrt(sqrMagnitude);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
    }

    public struct Vector4
    {
        public float x, y, z, w;
        public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static implicit operator Color(Vector4 v) => new Color(v.x, v.y, v.z, v.w);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red => new Color(1, 0, 0);
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            float h = angle * Mathf.Deg2Rad / 2, s = System.MathF.Sin(h);
            Vector3 n = axis.normalized;
            return new Quaternion(n.x * s, n.y * s, n.z * s, System.MathF.Cos(h));
        }

        // Unity's order: z, then x, then y, in degrees.
        public static Quaternion Euler(float x, float y, float z) => AngleAxis(y, Vector3.up) * AngleAxis(x, new Vector3(1, 0, 0)) * AngleAxis(z, Vector3.forward);

        // Up is always the world's up: yaw and pitch only.
        public static Quaternion LookRotation(Vector3 f)
        {
            f = f.normalized;
            return Euler(-System.MathF.Asin(f.y) * Mathf.Rad2Deg, System.MathF.Atan2(f.x, f.z) * Mathf.Rad2Deg, 0);
        }

        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Vector3 u = new Vector3(q.x, q.y, q.z), t = 2 * Vector3.Cross(u, v);
            return v + q.w * t + Vector3.Cross(u, t);
        }
    }

    public static class Mathf
    {
        public const float Deg2Rad = System.MathF.PI / 180, Rad2Deg = 180 / System.MathF.PI;
        public static float Sin(float f) => System.MathF.Sin(f);
        public static float Clamp(float v, float min, float max) => System.Math.Clamp(v, min, max);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        public static int Range(int min, int max) => rng.Next(min, max);
    }

    public static class Time
    {
        public static float deltaTime, timeScale = 1;
        internal static float clock;
    }

    public static class Debug
    {
        /// <summary>
        /// Prints to the console, not to Unity's log.
        /// </summary>
        public static void Log(object message) => System.Console.WriteLine(message);
    }

    public static class QualitySettings
    {
        static int level;
        public static void SetQualityLevel(int index) => level = index;
        public static int GetQualityLevel() => level;
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        public static KeyCode pressed;   // host: the key held down in this frame
        public static bool GetKeyDown(KeyCode key) => pressed == key;
    }

    public static class PlayerPrefs
    {
        public static readonly SortedDictionary<string, int> saved = new SortedDictionary<string, int>();
        public static int GetInt(string key) => saved.TryGetValue(key, out int v) ? v : 0;
        /// <summary>
        /// Held in memory only; Unity's PlayerPrefs keep their values on disk between runs.
        /// </summary>
        public static void SetInt(string key, int value) => saved[key] = value;
        public static void DeleteAll() => saved.Clear();
    }

    public static class Resources
    {
        public static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();   // host registers them
        /// <summary>
        /// A missing path throws KeyNotFoundException here; Unity's Resources.Load returns null.
        /// </summary>
        public static Object Load(string path) => assets[path];
        /// <summary>
        /// Does nothing here; Unity unloads assets that are no longer referenced and returns an
        /// AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public class AudioClip : Object { public float length; }
    public class Texture : Object { }
    public class Sprite : Object { }

    public class Material : Object
    {
        Dictionary<string, object> props = new Dictionary<string, object>();
        public void SetColor(string name, Color c) => props[name] = c;
        public void SetTexture(string name, Texture t) => props[name] = t;
        public Color GetColor(string name) => (Color)props[name];
        public Texture GetTexture(string name) => (Texture)props[name];
    }

    public class Renderer : Component { public Material material; }
    public class Canvas : Behaviour { }
    public class Camera : Behaviour { public float fieldOfView = 60; }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public AudioClip clip;
        float started_at = float.NegativeInfinity;
        public bool isPlaying => clip != null && Time.clock - started_at < clip.length;
        public void Play() => started_at = Time.clock;
    }

    public class Rigidbody : Component
    {
        public float mass = 1, drag;
        public Vector3 velocity;
        Vector3 force;
        public void AddForce(Vector3 f) => force += f;

        internal void step(float dt)
        {
            // No gravity, collisions or angular motion, unlike Unity's Rigidbody; drag scales the
            // velocity by 1 - drag * step on each physics step.
            velocity = (velocity + force / mass * dt) * Mathf.Clamp(1 - drag * dt, 0, 1);
            transform.position += velocity * dt;
            force = Vector3.zero;
        }
    }

    // The engine's part: the scene, and the frame loop that calls the behaviours.
    public static class host
    {
        public const float step = 0.02f;
        internal static List<Transform> roots = new List<Transform>();
        static Dictionary<(System.Type, string), MethodInfo> methods = new Dictionary<(System.Type, string), MethodInfo>();

        public static void reset()
        {
            roots.Clear();
            Time.timeScale = 1;
            SceneManagement.SceneManager.loaded = -1;
        }

        // Takes a finished object out of the scene: it is an asset now, as a prefab is.
        public static GameObject prefab(GameObject g)
        {
            roots.Remove(g.transform);
            return g;
        }

        // The scene's active objects, children included, in hierarchy order.
        public static List<GameObject> scene()
        {
            var list = new List<GameObject>();
            foreach (Transform r in roots.ToArray()) add(r, list);
            return list;
        }

        static void add(Transform t, List<GameObject> list)
        {
            if (!t.gameObject.active) return;
            list.Add(t.gameObject);
            foreach (Transform c in t.children.ToArray()) add(c, list);
        }

        static List<MonoBehaviour> behaviours() => scene().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();

        static void call(MonoBehaviour b, string name)
        {
            if (!methods.TryGetValue((b.GetType(), name), out MethodInfo m))
                methods[(b.GetType(), name)] = m = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, System.Type.EmptyTypes);
            m?.Invoke(b, null);
        }

        // Behaviours new to the scene get Start first, then each live one gets the call.
        static void call_all(string name)
        {
            List<MonoBehaviour> list;
            while ((list = behaviours()).Any(b => !b.started))
                foreach (MonoBehaviour b in list.Where(b => !b.started)) { b.started = true; call(b, "Start"); }
            foreach (MonoBehaviour b in list)
                if (b.enabled && b.gameObject.activeInHierarchy) call(b, name);
        }

        public static void frame()
        {
            if (Time.timeScale > 0)
            {
                // Unity may run several FixedUpdate calls in a frame, or none; this stub runs
                // exactly one per frame while time runs.
                Time.deltaTime = step;
                call_all("FixedUpdate");
                foreach (Rigidbody r in scene().SelectMany(g => g.components).OfType<Rigidbody>()) r.step(step);
            }
            Time.deltaTime = step * Time.timeScale;
            call_all("Update");
            call_all("LateUpdate");
            Input.pressed = KeyCode.None;
            Time.clock += step;
        }

        // Lets the given seconds pass, or less if the scene closes.
        public static void run(float seconds)
        {
            for (int i = 0; i < System.Math.Round(seconds / step) && roots.Count > 0; i++) frame();
        }
    }
}
