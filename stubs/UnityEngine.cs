// Stand-in for the Unity engine, which no registry serves: only the members the scripts in src/
// call, plus Engine.Frame and SceneManager.Register for the host. It runs the scripts' Start,
// Update and coroutines as the engine would; instead of a renderer and speakers it writes one line
// to the console when a text, a sprite or a shown renderer changes and when a clip plays.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string objectName = string.Empty;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        /// <summary>A component of that type on an active object, else null.</summary>
        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject obj in Engine.objects)
                if (obj.activeSelf)
                    foreach (Component c in obj.components)
                        if (type.IsInstanceOfType(c))
                            return c;
            return null;
        }

        // A destroyed object equals null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other) { return ReferenceEquals(this, other); }

        public override int GetHashCode() { return base.GetHashCode(); }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform;
        public int layer;
        public bool activeSelf { get; private set; } = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
                Engine.behaviours.Add(behaviour);
            return component;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t)
                    return t;
            return default(T);
        }

        public void SetActive(bool value) { activeSelf = value; }

        /// <summary>The active object of that name, else null.</summary>
        public static GameObject Find(string name)
        {
            return Engine.objects.Find(o => o.activeSelf && o.name == name);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;

        /// <summary>x is the pitch (positive looks down), y the yaw (positive turns right).</summary>
        public Vector3 forward
        {
            get
            {
                Vector3 e = rotation.eulerAngles;
                double x = e.x * Math.PI / 180, y = e.y * Math.PI / 180;
                return new Vector3((float)(Math.Sin(y) * Math.Cos(x)), (float)-Math.Sin(x), (float)(Math.Cos(y) * Math.Cos(x)));
            }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine)
        {
            if (coroutine != null)
                coroutine.done = true;
        }

        internal void Call(string method)
        {
            if (!methods.TryGetValue((GetType(), method), out MethodInfo m))
                methods[(GetType(), method)] = m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (m != null)
                m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal double resumeAt;
        internal int frame;
        internal bool done;

        /// <summary>Runs up to the next yield and notes what it waits for.</summary>
        internal void Step()
        {
            if (!routine.MoveNext())
            {
                done = true;
                return;
            }
            wait = routine.Current;
            frame = Engine.frame;
            if (wait is WaitForSeconds w)
                resumeAt = Engine.time + w.seconds;
        }

        internal bool Ready()
        {
            if (frame == Engine.frame)
                return false;
            if (wait is WaitForSeconds)
                return Engine.time >= resumeAt - 1e-6;
            if (wait is WaitUntil until)
                return until.predicate();
            if (wait is WaitWhile whileTrue)
                return !whileTrue.predicate();
            // Any other yielded value, including a Coroutine or an IEnumerator, resumes the next
            // frame in this stub, whereas Unity waits until a yielded coroutine has finished.
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitUntil
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    public class WaitWhile
    {
        internal readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
    }

    /// <summary>The host's side: runs the frames and holds the scene's objects.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static int frame;
        internal static double time;
        internal static bool inFrame;

        /// <summary>
        /// One frame: the Starts due, then every Update, then the coroutines whose wait is over,
        /// then a scene load asked for in it. Only active objects and enabled behaviours run.
        /// </summary>
        public static void Frame(float deltaTime, params KeyCode[] pressed)
        {
            inFrame = true;
            frame++;
            time += deltaTime;
            Time.deltaTime = deltaTime;
            keys.Clear();
            keys.UnionWith(pressed);
            try
            {
                foreach (MonoBehaviour b in behaviours.ToArray())
                    if (!b.started && Runs(b))
                    {
                        b.started = true;
                        // Only Start and Update are called in this stub, unlike Unity, which also
                        // calls Awake, OnEnable, LateUpdate and others. A Start that returns
                        // IEnumerator has its result dropped here, while Unity runs it as a
                        // coroutine.
                        b.Call("Start");
                    }
                foreach (MonoBehaviour b in behaviours.ToArray())
                    if (b.started && Runs(b))
                        b.Call("Update");
                foreach (Coroutine c in coroutines.ToArray())
                {
                    if (c.done || c.owner.destroyed || !c.owner.gameObject.activeSelf)
                        coroutines.Remove(c);
                    else if (c.Ready())
                        c.Step();
                }
            }
            finally { inFrame = false; }
            SceneManagement.SceneManager.LoadPending();
        }

        private static bool Runs(MonoBehaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.activeSelf;
        }

        internal static void DestroyAll()
        {
            foreach (GameObject obj in objects)
            {
                obj.destroyed = true;
                foreach (Component c in obj.components)
                    c.destroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
        }

        internal static void Show(Object obj, string what)
        {
            Console.WriteLine(obj.name + ": " + what);
        }
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Input
    {
        /// <summary>
        /// GetKey is true only in the frame the key was typed in this stub, unlike Unity, where it
        /// stays true while the key is held.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return Engine.keys.Contains(key); }
        public static bool GetKey(KeyCode key) { return Engine.keys.Contains(key); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest enabled collider on an active object of a layer in the mask that the ray
        /// meets within maxDistance; each collider is a sphere of its radius.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = new RaycastHit();
            float nearest = maxDistance;
            foreach (GameObject obj in Engine.objects)
            {
                Collider c = obj.GetComponent<Collider>();
                if (c == null || !c.enabled || !obj.activeSelf || (layerMask & (1 << obj.layer)) == 0)
                    continue;
                Vector3 p = obj.transform.position;
                float ox = p.x - origin.x, oy = p.y - origin.y, oz = p.z - origin.z;
                // This stub takes direction as a unit vector, so a longer direction scales along
                // and misplaces hits; Unity normalizes the direction first.
                float along = ox * direction.x + oy * direction.y + oz * direction.z;
                float away = ox * ox + oy * oy + oz * oz - along * along;
                if (along < 0 || away > c.radius * c.radius)
                    continue;
                float distance = along - (float)Math.Sqrt(c.radius * c.radius - away);
                if (distance <= nearest)
                {
                    nearest = distance;
                    hit.collider = c;
                }
            }
            return hit.collider != null;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public float radius = 1;
    }

    public class Camera : Behaviour { }

    public class Animator : Behaviour { }

    public class Light : Behaviour
    {
        public Color color;
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) { Engine.Show(this, clip.name); }
    }

    public class SpriteRenderer : Component
    {
        private Sprite current;
        private bool shown = true;

        public Sprite sprite
        {
            get { return current; }
            set
            {
                if (value != current && value != null)
                    Engine.Show(this, value.name);
                current = value;
            }
        }

        public bool enabled
        {
            get { return shown; }
            set
            {
                if (value != shown)
                    Engine.Show(this, value ? "shown" : "hidden");
                shown = value;
            }
        }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    /// <summary>Keeps the Euler angles; eulerAngles reads each in 0..360 as the engine does.</summary>
    public struct Quaternion
    {
        private Vector3 euler;

        public Vector3 eulerAngles
        {
            get { return new Vector3(Wrap(euler.x), Wrap(euler.y), Wrap(euler.z)); }
            set { euler = value; }
        }

        private static float Wrap(float angle)
        {
            angle %= 360;
            return angle < 0 ? angle + 360 : angle;
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public enum KeyCode
    {
        None = 0,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        private string current = string.Empty;

        public string text
        {
            get { return current; }
            set
            {
                if (!string.IsNullOrEmpty(value) && value != current)
                    Engine.Show(this, value);
                current = value;
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        private static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        private static Action pending;

        /// <summary>The host registers the code that builds the scene of that index.</summary>
        public static void Register(int index, Action build) { scenes[index] = build; }

        /// <summary>
        /// Asked in a frame, the scene is replaced at the end of it; asked by the host between
        /// frames, at once.
        /// </summary>
        public static void LoadScene(int index, LoadSceneMode mode)
        {
            pending = scenes[index];
            if (!Engine.inFrame)
                LoadPending();
        }

        internal static void LoadPending()
        {
            if (pending == null)
                return;
            Action build = pending;
            pending = null;
            Engine.DestroyAll();
            build();
        }
    }
}
