// A plain stand-in for the Unity engine: the frame loop, messages, instantiation, 2D circle physics,
// time and input. Engine and the setters on Input are the host's and the tests' part, not Unity's.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<(MonoBehaviour target, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly List<(Object target, double due)> delayed = new List<(Object, double)>();
        static readonly List<Object> doomed = new List<Object>();
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<(System.Type, string), MethodInfo> messages = new Dictionary<(System.Type, string), MethodInfo>();
        internal static double now;
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>One frame of Time.deltaTime.</summary>
        public static void Frame()
        {
            foreach (GameObject go in scene.ToList())
                if (go.activeInHierarchy)
                    foreach (MonoBehaviour mb in go.Behaviours())
                        if (!mb.awoken)
                            Wake(mb);
            foreach (MonoBehaviour mb in Live())
                if (!mb.started && Runs(mb))
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            foreach (MonoBehaviour mb in Live())
                if (mb.started && Runs(mb))
                    Send(mb, "Update");
            foreach (MonoBehaviour mb in Live())
                if (mb.started && Runs(mb))
                    Send(mb, "LateUpdate");
            // Physics runs once a frame, after Update and LateUpdate, with the frame's deltaTime.
            // Unity steps physics on its fixed timestep before Update.
            Physics();
            double end = now + Time.deltaTime + 1e-7;
            foreach (var invoke in invokes.Where(i => i.due <= end).ToList())
            {
                invokes.Remove(invoke);
                if (invoke.target)
                    Send(invoke.target, invoke.method);
            }
            foreach (var destroy in delayed.Where(d => d.due <= end).ToList())
            {
                delayed.Remove(destroy);
                doomed.Add(destroy.target);
            }
            while (doomed.Count > 0)
            {
                Object target = doomed[0];
                doomed.RemoveAt(0);
                if (target)
                    DestroyNow(target);
            }
            Input.EndFrame();
            now += Time.deltaTime;
        }

        public static void Run(float seconds)
        {
            for (int frames = (int)System.Math.Round(seconds / Time.deltaTime); frames > 0; frames--)
                Frame();
        }

        /// <summary>A fresh scene: every object goes, with no message sent.</summary>
        public static void Unload()
        {
            scene.ForEach(Forget);
            scene.Clear();
            invokes.Clear();
            delayed.Clear();
            doomed.Clear();
            contacts.Clear();
            Input.Clear();
        }

        /// <summary>Sets a field by name, private ones too, as the Unity inspector does.</summary>
        public static void Set(object target, string field, object value)
        {
            for (System.Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo info = t.GetField(field, Members | BindingFlags.DeclaredOnly);
                if (info != null)
                {
                    info.SetValue(target, value);
                    return;
                }
            }
            throw new System.MissingFieldException(target.GetType().Name, field);
        }

        static IEnumerable<MonoBehaviour> Live()
            => scene.ToList().SelectMany(g => g.Behaviours());

        static bool Runs(MonoBehaviour mb) => mb.awoken && !mb.destroyed && mb.isActiveAndEnabled;

        static void Wake(MonoBehaviour mb)
        {
            mb.awoken = true;
            Send(mb, "Awake");
            if (mb.enabled && !mb.destroyed)
                Send(mb, "OnEnable");
        }

        /// <summary>An object has just become active in the hierarchy: wake what is new, enable the rest.</summary>
        internal static void Activate(GameObject root)
        {
            foreach (Transform t in root.transform.Tree())
                if (t.gameObject.activeInHierarchy)
                    foreach (MonoBehaviour mb in t.gameObject.Behaviours())
                        if (!mb.awoken)
                            Wake(mb);
                        else if (mb.enabled)
                            Send(mb, "OnEnable");
        }

        static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            var key = (mb.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
                messages[key] = method = mb.GetType().GetMethod(message, Members);
            if (method == null)
                return;
            try
            {
                method.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        static void SendAll(GameObject go, string message, object arg)
        {
            foreach (MonoBehaviour mb in go.Behaviours())
                if (mb.awoken)
                    Send(mb, message, arg);
        }

        internal static void Destroy(Object target, float seconds)
        {
            if (seconds > 0)
                delayed.Add((target, now + seconds));
            else
                doomed.Add(target);
        }

        static void Forget(GameObject go)
        {
            go.destroyed = true;
            go.components.ForEach(c => c.destroyed = true);
        }

        static void DestroyNow(Object target)
        {
            if (target is GameObject go)
            {
                List<Transform> tree = go.transform.Tree().ToList();
                foreach (Transform t in tree)
                    foreach (MonoBehaviour mb in t.gameObject.Behaviours())
                        if (mb.awoken)
                            Send(mb, "OnDestroy");
                go.transform.parent?.children.Remove(go.transform);
                foreach (Transform t in tree)
                {
                    Forget(t.gameObject);
                    scene.Remove(t.gameObject);
                }
            }
            else if (target is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb && mb.awoken)
                    Send(mb, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        internal static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var clones = new Dictionary<Object, Object>();
            GameObject root = Clone(source, parent, clones);
            root.name = source.name + "(Clone)";
            foreach (var pair in clones.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
                CopyFields(pair.Key, pair.Value, clones);
            root.transform.position = position;
            root.transform.rotation = rotation;
            if (root.activeInHierarchy)
                Activate(root);
            return (T)clones[original];
        }

        static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> clones)
        {
            var copy = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
            copy.transform.SetParent(parent);
            clones[source] = copy;
            clones[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.angle = source.transform.angle;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
                clones[c] = copy.Attach((Component)System.Activator.CreateInstance(c.GetType(), true));
            foreach (Transform child in source.transform.children)
                Clone(child.gameObject, copy.transform, clones);
            return copy;
        }

        /// <summary>Copies a component's own fields, pointing references into the original hierarchy at their clones.</summary>
        static void CopyFields(Object from, Object to, Dictionary<Object, Object> clones)
        {
            if (from is Behaviour b)
                ((Behaviour)to).enabled = b.enabled;
            // Every field that is not readonly is copied, private ones too, with arrays and
            // generic lists remapped item by item. Unity's Instantiate copies only serialized
            // fields.
            for (System.Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Members | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly)
                        f.SetValue(to, Remap(f.GetValue(from), clones));
        }

        static object Remap(object value, Dictionary<Object, Object> clones)
        {
            switch (value)
            {
                case Object o:
                    return clones.TryGetValue(o, out Object clone) ? clone : o;
                case System.Array array:
                    var copy = (System.Array)array.Clone();
                    for (int i = 0; i < copy.Length; i++)
                        copy.SetValue(Remap(copy.GetValue(i), clones), i);
                    return copy;
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)System.Activator.CreateInstance(value.GetType());
                    foreach (object item in list)
                        newList.Add(Remap(item, clones));
                    return newList;
                default:
                    return value;
            }
        }

        /// <summary>
        /// Bodies move only by velocity, and overlapping colliders are never pushed apart. Only
        /// enter messages are sent, never Stay or Exit, and any overlapping pair gets them even
        /// with no Rigidbody2D. Unity resolves solid contacts and needs a Rigidbody2D on one side.
        /// </summary>
        static void Physics()
        {
            float dt = Time.deltaTime;
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
                body.transform.position += (Vector3)body.velocity * dt;
            Collider2D[] colliders = Physics2D.Active();
            var touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                    if (Physics2D.Overlap(colliders[i], colliders[j].transform.position, colliders[j].radius))
                        touching.Add((colliders[i], colliders[j]));
            foreach (var (a, b) in touching.Where(p => !contacts.Contains(p)).ToList())
            {
                if (a.isTrigger || b.isTrigger)
                {
                    SendAll(a.gameObject, "OnTriggerEnter2D", b);
                    SendAll(b.gameObject, "OnTriggerEnter2D", a);
                }
                else
                {
                    SendAll(a.gameObject, "OnCollisionEnter2D", new Collision2D(b.gameObject));
                    SendAll(b.gameObject, "OnCollisionEnter2D", new Collision2D(a.gameObject));
                }
            }
            contacts = touching;
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 1/60 and settable by the host; Unity's deltaTime is read-only and measured each
        /// frame.
        /// </summary>
        public static float deltaTime { get; set; } = 1f / 60;
        public static float time => (float)Engine.now;
    }

    public enum KeyCode { Mouse0, Mouse1 }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; private set; }

        /// <summary>
        /// Returns the set value at once, whereas Unity smooths keyboard axes toward their target.
        /// </summary>
        public static float GetAxis(string name) => axes.TryGetValue(name, out float value) ? value : 0;
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);

        public static void SetAxis(string name, float value) => axes[name] = value;
        public static void SetMousePosition(float x, float y) => mousePosition = new Vector3(x, y);
        /// <summary>A press that lasts to the end of the next frame.</summary>
        public static void Press(KeyCode key) => pressed.Add(key);

        internal static void EndFrame() => pressed.Clear();
        internal static void Clear()
        {
            axes.Clear();
            pressed.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public static class Physics2D
    {
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
            => Active().Where(c => Overlap(c, point, radius)).ToArray();

        internal static Collider2D[] Active() => Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToArray();

        internal static bool Overlap(Collider2D c, Vector3 point, float radius)
        {
            Vector3 p = c.transform.position;
            float dx = p.x - point.x, dy = p.y - point.y, reach = c.radius + radius;
            return dx * dx + dy * dy < reach * reach;
        }
    }

    public static class Debug
    {
        public static void LogWarning(object message) => System.Console.WriteLine(message);
    }

    public static class Application
    {
        public static event System.Action quitting;
        /// <summary>
        /// Only raises quitting and nothing stops, whereas in a Unity player Quit ends the
        /// application.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }
}
