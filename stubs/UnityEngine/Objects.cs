// Stand-in for the game engine: scene objects, components and behaviours, written from what the
// game's scripts call. Transforms hold world poses; a parent only groups objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    public class Object
    {
        static int lastId;
        int id = ++lastId;
        internal bool destroyed;

        public virtual string name { get; set; }
        public int GetInstanceID() { return id; }

        // A destroyed object equals null and is false.
        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b) { return (!a || !b) ? (!a && !b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object ? this == (Object)other : other == null && !this; }
        public override int GetHashCode() { return id; }

        internal Object Copy()
        {
            Object copy = (Object)MemberwiseClone();
            copy.id = ++lastId;
            return copy;
        }

        // A deep copy of the object with its components and children, placed at the given pose with
        // no parent; children keep their offsets from the root.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Only a GameObject can be copied in this stub, and a component passed in throws
            // InvalidCastException; Unity also clones components.
            GameObject source = (GameObject)(Object)original;
            // The copy keeps the source's name, while Unity appends (Clone) to it.
            GameObject copy = source.Clone(null, source.transform.position, position, rotation);
            Engine.Awaken(copy);
            return (T)(Object)copy;
        }

        public static void Destroy(Object obj)
        {
            // Destruction here happens at once, with OnDestroy sent during the call; Unity defers
            // it to the end of the frame.
            if (obj is GameObject) ((GameObject)obj).DestroyTree();
            else if (obj is Component && obj) ((Component)obj).Remove();
        }

        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }

        public static Object[] FindObjectsOfType(Type type)
        {
            // Only components on active objects are searched, so asking for GameObject finds
            // nothing here, unlike Unity.
            return Engine.Live<Component>().Where(type.IsInstanceOfType).ToArray();
        }

        // Only one scene is ever loaded, so every object lasts until the engine shuts down.
        public static void DontDestroyOnLoad(Object target) { }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        bool active = true;

        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }

        public GameObject() : this("GameObject") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public bool CompareTag(string value) { return tag == value; }

        public void SetActive(bool value)
        {
            active = value;
            Engine.Awaken(this);
        }

        public T AddComponent<T>() where T : Component
        {
            T component = Activator.CreateInstance<T>();
            Attach(component);
            Engine.Awaken(this);
            return component;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponents<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        internal IEnumerable<GameObject> Tree()
        {
            return new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Tree()));
        }

        void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        internal GameObject Clone(Transform parent, Vector3 origin, Vector3 position, Quaternion rotation)
        {
            GameObject copy = (GameObject)Copy();
            copy.components = new List<Component>();
            foreach (Component c in components) copy.Attach(c.Clone());
            copy.transform = copy.GetComponent<Transform>();
            copy.transform.parent = parent;
            copy.transform.position = position + rotation * (transform.position - origin);
            copy.transform.rotation = rotation * transform.rotation;
            Engine.objects.Add(copy);
            foreach (Transform child in transform.children.ToList()) child.gameObject.Clone(copy.transform, origin, position, rotation);
            return copy;
        }

        internal void DestroyTree()
        {
            if (destroyed) return;
            foreach (Transform child in transform.children.ToList()) child.gameObject.DestroyTree();
            foreach (Component c in components.ToList()) c.Remove();
            transform.parent = null;
            Engine.objects.Remove(this);
            destroyed = true;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public bool CompareTag(string value) { return gameObject.CompareTag(value); }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }

        internal virtual Component Clone() { return (Component)Copy(); }

        internal virtual void Remove()
        {
            gameObject.components.Remove(this);
            destroyed = true;
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        Quaternion rot = Quaternion.identity;
        internal List<Transform> children = new List<Transform>();

        public Vector3 position { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion rotation { get { return rot; } set { rot = value.Normalized(); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public void Rotate(Vector3 axis, float angle) { rotation = rotation * Quaternion.AngleAxis(angle, axis); }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
            }
        }

        internal override Component Clone()
        {
            Transform copy = (Transform)base.Clone();
            copy.children = new List<Transform>();
            copy.parentTransform = null;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    // Message methods (Awake, Start, Update, OnDestroy, OnCollisionEnter) are called by Engine.
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal List<IEnumerator> routines = new List<IEnumerator>();

        // Runs the routine at once up to its first yield; Engine.Frame resumes it once a frame.
        public void StartCoroutine(IEnumerator routine)
        {
            routines.Add(routine);
            // Engine.Frame resumes the routine every frame whatever it yields, so a yielded wait
            // such as WaitForSeconds delays nothing here, unlike Unity.
            if (!routine.MoveNext()) routines.Remove(routine);
        }

        public void StopAllCoroutines() { routines.Clear(); }

        // Stops only routines started by name; this stand-in starts none that way.
        public void StopCoroutine(string methodName) { }

        internal override Component Clone()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Clone();
            copy.awoken = copy.started = false;
            copy.routines = new List<IEnumerator>();
            return copy;
        }

        internal override void Remove()
        {
            if (awoken) Engine.Send(this, "OnDestroy");
            base.Remove();
        }
    }
}
