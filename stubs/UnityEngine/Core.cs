// Stand-in for the game engine's object model: objects, game objects, components, behaviours and
// the transform hierarchy. The frame loop that drives them is in PlayerLoop.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Keeps every scene GameObject in s_All and models object lifetime: an Object equals null once
    /// m_Destroyed is set, Destroy hands off to PlayerLoop, and each MonoBehaviour attached outside
    /// a prefab template is registered with PlayerLoop and gets Awake once, when it first becomes
    /// active in the hierarchy. Instantiate deep-copies a GameObject tree, clearing the copied
    /// behaviours' awake and start flags before waking the copy.
    /// </summary>
    public class Object
    {
        static int s_NextId;
        readonly int m_Id = ++s_NextId;
        internal bool m_Destroyed;
        string m_Name = string.Empty;

        public virtual string name { get { return m_Name; } set { m_Name = value ?? string.Empty; } }

        public int GetInstanceID() { return m_Id; }

        static bool isNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = isNull(a), bn = isNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object && this == (Object)o; }
        public override int GetHashCode() { return m_Id; }
        public override string ToString() { return name; }

        public static void Destroy(Object obj) { PlayerLoop.destroyLater(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            // Marks the root of whatever hierarchy holds the target, whereas Unity works only on
            // root objects and warns when given a child.
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.m_Keep = true;
        }

        public static Object Instantiate(Object original) { return cloneOf(original); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = cloneOf(original);
            GameObject go = copy as GameObject;
            if (go != null) { go.transform.position = position; go.transform.rotation = rotation; }
            return copy;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)cloneOf(original); }

        static Object cloneOf(Object original)
        {
            if (isNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject go = original as GameObject;
            if (go != null)
            {
                GameObject copy = go.deepCopy(null);
                copy.name = go.name + "(Clone)";
                copy.wake();
                return copy;
            }
            // A component copied here comes alone, with no GameObject of its own, unlike Unity,
            // which clones the whole GameObject and returns the copy's matching component.
            Object clone = (Object)original.MemberwiseClone();
            clone.m_Destroyed = false;
            return clone;
        }

        /// <summary>
        /// Only components are matched, so typeof(GameObject) gives null, unlike Unity, which
        /// returns an active GameObject.
        /// </summary>
        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in GameObject.s_All.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components)
                    if (type.IsInstanceOfType(c)) return c;
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        /// <summary>Every object of the running scenes, in creation order (prefab templates are not listed).</summary>
        internal static readonly List<GameObject> s_All = new List<GameObject>();
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_Keep;
        internal bool m_IsAsset;
        Transform m_Transform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false, false) { }

        internal GameObject(string name, bool isAsset, bool rect)
        {
            this.name = name;
            m_IsAsset = isAsset;
            m_Transform = rect ? new RectTransform() : new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (!isAsset) s_All.Add(this);
        }

        public Transform transform { get { return m_Transform; } }
        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || !m_ActiveSelf) return false;
                Transform p = m_Transform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            m_ActiveSelf = value;
            if (value) wake();
        }

        /// <summary>Calls Awake on every behaviour of this object and its children that became active.</summary>
        internal void wake()
        {
            if (m_IsAsset || !activeInHierarchy) return;
            foreach (Component c in m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null) mb.awake();
            }
            foreach (Transform child in m_Transform.m_Children.ToArray()) child.gameObject.wake();
        }

        public static GameObject Find(string name)
        {
            // Matches the whole name only, so a path such as "a/b" finds nothing here, while
            // Unity's GameObject.Find follows paths.
            foreach (GameObject go in s_All.ToArray())
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components) if (c is T && !c.m_Destroyed) return (T)(object)c;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            return m_Components.Where(c => c is T && !c.m_Destroyed).Cast<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default(T);
            T own = GetComponent<T>();
            if (own != null) return own;
            foreach (Transform child in m_Transform.m_Children)
            {
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            Component c = (Component)Activator.CreateInstance(componentType, true);
            attach(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !m_IsAsset && activeInHierarchy) mb.awake();
            return c;
        }

        internal void attach(Component c)
        {
            c.m_GameObject = this;
            m_Components.Add(c);
            BoxCollider box = c as BoxCollider;
            if (box != null) box.fitToRenderer();
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !m_IsAsset) PlayerLoop.register(mb);
        }

        /// <summary>A copy of this object, its components and its children (Instantiate).</summary>
        internal GameObject deepCopy(Transform parent)
        {
            GameObject copy = new GameObject(name, false, m_Transform is RectTransform);
            copy.m_ActiveSelf = m_ActiveSelf;
            Transform t = copy.m_Transform;
            t.copyFrom(m_Transform);
            if (parent != null) { t.m_Parent = parent; parent.m_Children.Add(t); }
            foreach (Component c in m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                // Fields are copied shallowly, so a copied behaviour still points at objects of
                // the original tree, whereas Unity points references within the cloned hierarchy
                // at their copies.
                Component cc = c.cloneComponent();
                cc.m_GameObject = copy;
                copy.m_Components.Add(cc);
                MonoBehaviour mb = cc as MonoBehaviour;
                if (mb != null) PlayerLoop.register(mb);
            }
            foreach (Transform child in m_Transform.m_Children) child.gameObject.deepCopy(t);
            return copy;
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }
        public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }

        internal virtual Component cloneComponent()
        {
            Component c = (Component)MemberwiseClone();
            c.m_Destroyed = false;
            return c;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction { internal bool done; }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    /// <summary>
    /// isDone is always true here, so a wait on it ends at once; in Unity it stays false until the
    /// operation finishes.
    /// </summary>
    public class AsyncOperation : YieldInstruction { public bool isDone { get { return true; } } }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_Started;

        internal void awake()
        {
            if (m_Awoken) return;
            m_Awoken = true;
            PlayerLoop.send(this, "Awake");
        }

        public Coroutine StartCoroutine(IEnumerator routine) { return PlayerLoop.startCoroutine(this, routine); }

        internal override Component cloneComponent()
        {
            MonoBehaviour mb = (MonoBehaviour)base.cloneComponent();
            mb.m_Awoken = mb.m_Started = false;
            return mb;
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        Vector3 m_LocalPosition;
        Quaternion m_LocalRotation = Quaternion.identity;
        Vector3 m_LocalScale = new Vector3(1, 1, 1);

        internal void copyFrom(Transform t)
        {
            m_LocalPosition = t.m_LocalPosition;
            m_LocalRotation = t.m_LocalRotation;
            m_LocalScale = t.m_LocalScale;
            RectTransform r = this as RectTransform;
            if (r != null) r.sizeDelta = ((RectTransform)t).sizeDelta;
        }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
        public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }

        internal Vector3 lossyScale
        {
            get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : Quaternion.Mul(m_Parent.rotation, m_LocalRotation); }
            set { m_LocalRotation = m_Parent == null ? value : Quaternion.Mul(m_Parent.rotation.inverse, value); }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.transformPoint(m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : m_Parent.inverseTransformPoint(value); }
        }

        internal Vector3 transformPoint(Vector3 p)
        {
            return position + Quaternion.Rotate(rotation, Vector3.Scale(lossyScale, p));
        }

        internal Vector3 inverseTransformPoint(Vector3 w)
        {
            Vector3 p = Quaternion.Rotate(rotation.inverse, Vector3.Sub(w, position));
            Vector3 s = lossyScale;
            return new Vector3(div(p.x, s.x), div(p.y, s.y), div(p.z, s.z));
        }

        static float div(float a, float b) { return b == 0 ? 0 : a / b; }

        internal Transform root { get { return m_Parent == null ? this : m_Parent.root; } }

        public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            // The engine keeps the hierarchy a tree: a parent that is this or under this is refused.
            for (Transform t = parent; t != null; t = t.m_Parent) if (t == this) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            m_Parent = parent;
            if (parent != null) parent.m_Children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = parent == null ? new Vector3(1, 1, 1) : parent.lossyScale;
                m_LocalScale = new Vector3(div(scale.x, ps.x), div(scale.y, ps.y), div(scale.z, ps.z));
            }
        }

        public int childCount { get { return m_Children.Count; } }
        public Transform GetChild(int index) { return m_Children[index]; }

        /// <summary>A child by name, or by a path of names separated by '/'.</summary>
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                t = t.m_Children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public Transform FindChild(string name) { return Find(name); }

        public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
}
