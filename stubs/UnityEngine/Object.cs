// A stand-in for Unity's engine: objects, destruction, finding and copying. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Base of everything the engine holds; a destroyed object compares equal to null and is false.
    /// </summary>
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static implicit operator bool(Object o)
        {
            return !(o is null) && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (a is null)
            {
                return b is null || b.destroyed;
            }
            if (b is null)
            {
                return a.destroyed;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (obj)
            {
                Engine.destroys.Add((obj, Engine.time + t));
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component).gameObject;
            go.kept = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            // Results come in the order the components were added, an order Unity does not
            // promise.
            return Engine.components.Where(c => c && c.gameObject.activeInHierarchy).OfType<T>().ToArray();
        }

        /// <summary>
        /// Copies the original's GameObject tree with the public fields and properties of its
        /// components; references inside the tree point at the copies.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            // Only public fields and publicly settable properties are copied, while Unity also
            // copies private fields marked SerializeField. The copy keeps the source's name, where
            // Unity adds "(Clone)".
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var copies = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, null, copies);
            foreach (var pair in copies.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                for (Type type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    const BindingFlags serialized = BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly;
                    foreach (FieldInfo field in type.GetFields(serialized))
                    {
                        field.SetValue(pair.Value, Copied(field.GetValue(pair.Key), copies));
                    }
                    foreach (PropertyInfo property in type.GetProperties(serialized).Where(p => p.SetMethod?.IsPublic == true))
                    {
                        property.SetValue(pair.Value, Copied(property.GetValue(pair.Key), copies));
                    }
                }
            }
            foreach (Component component in copies.Values.OfType<Component>().Where(c => c.gameObject.activeInHierarchy))
            {
                // Wake sends OnEnable even to a copied Behaviour whose enabled is false, which
                // Unity would not do.
                Engine.Wake(component);
            }
            return (T)copies[original];
        }

        static object Copied(object value, Dictionary<Object, Object> copies)
        {
            return value is Object o && copies.ContainsKey(o) ? copies[o] : value;
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.activeSelf = source.activeSelf;
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            foreach (Component component in source.components.Where(c => !(c is Transform)))
            {
                copies[component] = copy.AddComponent(component.GetType());
            }
            foreach (Transform child in source.transform.children.ToList())
            {
                CopyTree(child.gameObject, copy.transform, copies);
            }
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        internal bool asset;

        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)AddComponent(typeof(Transform));
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Only sets the flag. Unity sends OnEnable or OnDisable at once; here nothing is sent,
            // and components not yet woken wake at the next Step.
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            // The component is only queued and wakes at the start of the next Engine.Step, while
            // Unity runs Awake and OnEnable inside AddComponent when the GameObject is active.
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            if (!asset)
            {
                Engine.components.Add(component);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return components.Where(c => c).OfType<T>().FirstOrDefault();
        }

        public static GameObject Find(string name)
        {
            // Matches whole names only; Unity also takes a path with '/' through the hierarchy.
            return Engine.components.OfType<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g && g.activeInHierarchy && g.name == name);
        }

        internal IEnumerable<GameObject> Tree()
        {
            return new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Tree()));
        }
    }

    public class Component : Object
    {
        internal bool awakened;
        internal bool started;

        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        /// <summary>
        /// This object first, then its active children.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.children.Where(c => c.gameObject.activeInHierarchy))
            {
                if (found != null)
                {
                    break;
                }
                found = child.GetComponentInChildren<T>();
            }
            return found;
        }

        public T GetComponentInParent<T>()
        {
            T found = GetComponent<T>();
            return found != null || transform.parent == null ? found : transform.parent.GetComponentInParent<T>();
        }

        public bool CompareTag(string tag)
        {
            return gameObject.tag == tag;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field, so switching it sends no OnEnable or OnDisable as Unity's property does.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Calls the named method once game time has passed.
        /// </summary>
        public void Invoke(string methodName, float time)
        {
            Engine.Schedule(this, time, () => Engine.Send(this, methodName));
        }
    }

    /// <summary>
    /// Position and scale only: a child's world position is the parent's position plus the
    /// parent's scale times the local position.
    /// </summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent { get; private set; }

        Vector3 lossyScale
        {
            get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
            set
            {
                if (parent == null)
                {
                    localPosition = value;
                }
                else
                {
                    Vector3 offset = value - parent.position;
                    Vector3 scale = parent.lossyScale;
                    localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
                }
            }
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = world;
            }
        }

        public Vector3 TransformPoint(float x, float y, float z)
        {
            return TransformPoint(new Vector3(x, y, z));
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            return position + Vector3.Scale(lossyScale, point);
        }

        internal Transform Find(string path)
        {
            Transform found = this;
            foreach (string part in path.Split('/'))
            {
                found = found?.children.Find(c => c.name == part);
            }
            return found;
        }

        public void Translate(Vector3 translation)
        {
            position += translation;
        }
    }
}
