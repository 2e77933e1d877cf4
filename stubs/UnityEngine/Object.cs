// A plain stand-in for the Unity engine: objects, components and 2D transforms.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class SerializeField : System.Attribute { }

    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => (!a || !b) ? (!a && !b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : (o is null && !this);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => $"{name} ({GetType().FullName})";

        public static void Destroy(Object obj) => Engine.Destroy(obj, 0);
        public static void Destroy(Object obj, float seconds) => Engine.Destroy(obj, seconds);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
            => Engine.Instantiate(original, position, rotation, parent);
        public static T[] FindObjectsOfType<T>() where T : Object
            => Engine.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            transform = Attach(new Transform());
            Engine.scene.Add(this);
        }

        internal T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// <summary>
        /// Deactivating only clears the flag in this stub, while Unity calls OnDisable on the
        /// enabled behaviours.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelf == value)
                return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!was && activeInHierarchy)
                Engine.Activate(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        /// <summary>A snapshot of the object's behaviours, safe while messages add or remove some.</summary>
        internal List<MonoBehaviour> Behaviours() => components.OfType<MonoBehaviour>().ToList();
        public T AddComponent<T>() where T : Component, new() => Attach(new T());
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
            => transform.Tree().Where(t => includeInactive || t.gameObject.activeInHierarchy)
                .SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
        /// <summary>
        /// Searches inactive parents too in this stub, while Unity's default skips objects that are
        /// not active.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
                foreach (T found in t.gameObject.components.OfType<T>())
                    return found;
            return default;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain property here: changing it runs no callbacks, while Unity calls OnEnable or
        /// OnDisable.
        /// </summary>
        public bool enabled { get; set; } = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        public void Invoke(string methodName, float seconds) => Engine.invokes.Add((this, methodName, Engine.now + seconds));
        /// <summary>
        /// Writes to the console here; Unity's print logs through Debug.Log.
        /// </summary>
        public static void print(object message) => System.Console.WriteLine(message);
    }

    /// <summary>2D: a position and an angle about z, both kept relative to the parent; scale is not applied.</summary>
    public class Transform : Component
    {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        internal float angle;
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        float worldAngle => _parent is null ? angle : _parent.worldAngle + angle;

        public Vector3 position
        {
            get => _parent is null ? localPosition : _parent.position + Turn(localPosition, _parent.worldAngle);
            set => localPosition = _parent is null ? value : Turn(value - _parent.position, -_parent.worldAngle);
        }

        public Quaternion rotation
        {
            get => Quaternion.Euler(0, 0, worldAngle);
            set => angle = value.eulerAngles.z - (_parent is null ? 0 : _parent.worldAngle);
        }

        public Vector3 right => Turn(new Vector3(1, 0), worldAngle);

        public Transform parent { get => _parent; set => SetParent(value); }

        public void SetParent(Transform parent)
        {
            Vector3 keep = position;
            float keepAngle = worldAngle;
            _parent?.children.Remove(this);
            _parent = parent;
            _parent?.children.Add(this);
            position = keep;
            angle = keepAngle - (_parent is null ? 0 : _parent.worldAngle);
        }

        /// <summary>
        /// Only a direct child's exact name matches here; Unity's Find also takes slash-separated
        /// paths to deeper children.
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);
        /// <summary>
        /// Ignores x and y and turns only about z in this stub; Unity's Rotate applies all three
        /// angles.
        /// </summary>
        public void Rotate(float x, float y, float z) => angle += z;

        /// <summary>This transform and all below it, depth first.</summary>
        internal IEnumerable<Transform> Tree() => new[] { this }.Concat(children.ToList().SelectMany(c => c.Tree()));

        static Vector3 Turn(Vector3 v, float degrees)
        {
            double r = degrees / Mathf.Rad2Deg, c = System.Math.Cos(r), s = System.Math.Sin(r);
            return new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
        }
    }
}
