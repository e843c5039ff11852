// Part of the stand-in of the Unity engine (not the real engine): Object, GameObject, Component, Transform, Behaviour, MonoBehaviour, attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 4, NotEditable = 8, HideAndDontSave = 13 }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public class Object
    {
        internal bool m_destroyed;
        string m_name = "";

        public string name { get { return GetName(); } set { SetName(value); } }
        internal virtual string GetName() { return m_name; }
        internal virtual void SetName(string value) { m_name = value ?? ""; }

        public HideFlags hideFlags { get; set; }

        internal static bool Dead(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool da = Dead(a), db = Dead(b);
            if (da || db) return da && db;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !Dead(o); }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return this == (Object)other;
        }
        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
        /// <summary>
        /// The ID is the runtime identity hash, which two live objects can share, unlike Unity,
        /// which gives each object its own instance ID.
        /// </summary>
        public int GetInstanceID() { return RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj) { Life.ScheduleDestroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { Life.ScheduleDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { Life.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component) go = ((Component)target).gameObject;
            if (go == null) return;
            go.transform.root.gameObject.m_dontDestroy = true;
        }

        public static Object Instantiate(Object original) { return Cloner.Clone(original, false, Vector3.zero, Quaternion.identity); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, true, position, rotation); }

        // Copy used by Instantiate for objects that are not GameObjects or components.
        internal virtual Object CloneObject() { return (Object)MemberwiseClone(); }

        public static Object[] FindSceneObjectsOfType(Type type)
        {
            if (type == null || !typeof(Object).IsAssignableFrom(type)) return new Object[0];
            List<Object> found = new List<Object>();
            foreach (GameObject go in Scene.objects)
            {
                if (go.m_destroyed || !go.m_activeCached) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.m_components)
                    if (!c.m_destroyed && type.IsInstanceOfType(c)) found.Add(c);
            }
            Object[] result = (Object[])Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) result[i] = found[i];
            return result;
        }

        public static Object[] FindObjectsOfType(Type type) { return FindSceneObjectsOfType(type); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal readonly Transform m_transform;
        internal bool m_activeSelf = true;
        internal bool m_activeCached;   // live: active in the hierarchy and in the scene (messages were sent for this state)
        internal bool m_template;       // root of an asset placeholder, not part of the scene
        internal bool m_dontDestroy;
        string m_tag = "Untagged";

        public GameObject() : this("New Game Object", false) { }
        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool template)
        {
            this.name = name;
            m_template = template;
            m_transform = new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            Scene.objects.Add(this);
            m_activeCached = !template;
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is accepted here, and null becomes "Untagged", unlike Unity, which throws
        /// when the tag is not defined in the tag manager.
        /// </summary>
        public string tag { get { return m_tag; } set { m_tag = value ?? "Untagged"; } }
        /// <summary>
        /// Any int is stored here, unlike Unity, which accepts only layers 0 to 31 and logs an
        /// error for others.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf { get { return m_activeSelf; } }
        public bool activeInHierarchy { get { return !m_destroyed && ChainActive(); } }

        internal bool ChainActive()
        {
            for (Transform t = m_transform; t != null; t = t.m_parent)
                if (!t.m_gameObject.m_activeSelf) return false;
            return true;
        }

        internal bool ComputeLive()
        {
            if (m_destroyed) return false;
            Transform t = m_transform;
            while (true)
            {
                if (!t.m_gameObject.m_activeSelf) return false;
                if (t.m_parent == null) return !t.m_gameObject.m_template;
                t = t.m_parent;
            }
        }

        public void SetActive(bool value)
        {
            if (m_destroyed || m_activeSelf == value) return;
            m_activeSelf = value;
            Life.Refresh(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (m_destroyed)
            {
                Debug.LogError("AddComponent on a destroyed GameObject '" + base.GetName() + "'");
                return null;
            }
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type " + componentType);
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                Debug.LogError("Can't add component 'Transform' to " + name + " because such a component is already added to the game object!");
                return null;
            }
            Component c = Cloner.Create(componentType);
            if (c == null) return null;
            Attach(c);
            if (m_activeCached && c is MonoBehaviour) Life.AwakeAndEnable((MonoBehaviour)c);
            return c;
        }

        internal void Attach(Component c)
        {
            c.m_gameObject = this;
            m_components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null) Scene.behaviours.Add(mb);
            c.OnAttach();
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            if (m_destroyed || type == null) return null;
            foreach (Component c in m_components)
                if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }

        internal Component GetComponentInChildren(Type type)
        {
            if (m_destroyed || !activeInHierarchy) return null;
            Component c = GetComponent(type);
            if (c != null) return c;
            foreach (Transform child in m_transform.m_children.ToArray())
            {
                c = child.m_gameObject.GetComponentInChildren(type);
                if (c != null) return c;
            }
            return null;
        }

        // Components of active objects only, as Unity 4 does.
        public T[] GetComponentsInChildren<T>()
        {
            List<T> list = new List<T>();
            if (!m_destroyed) CollectInChildren(this, list);
            return list.ToArray();
        }

        static void CollectInChildren<T>(GameObject go, List<T> list)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.m_components)
                if (!c.m_destroyed && c is T) list.Add((T)(object)c);
            foreach (Transform child in go.m_transform.m_children.ToArray())
                CollectInChildren(child.m_gameObject, list);
        }

        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }

        // To every script of the object (disabled ones too), if the object is active.
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            if (m_activeCached)
                foreach (Component c in m_components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && !mb.m_destroyed && Messages.Send(mb, methodName, value, true)) received = true;
                }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // Finds an active scene object by name, or by path ("A/B", "/Root/A").
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool absolute = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            string last = parts[parts.Length - 1];
            foreach (GameObject go in Scene.objects)
            {
                if (go.m_destroyed || !go.m_activeCached || go.name != last) continue;
                Transform t = go.m_transform;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--)
                {
                    t = t.m_parent;
                    ok = t != null && t.name == parts[i];
                }
                if (ok && absolute && t.m_parent != null) ok = false;
                if (ok) return go;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return (object)m_gameObject != null ? m_gameObject.m_transform : null; } }

        internal override string GetName() { return (object)m_gameObject != null ? m_gameObject.name : base.GetName(); }
        internal override void SetName(string value)
        {
            if ((object)m_gameObject != null) m_gameObject.name = value;
            else base.SetName(value);
        }

        // Called when the component is put on its GameObject (by AddComponent or Instantiate).
        internal virtual void OnAttach() { }

        GameObject Live { get { return m_destroyed ? null : m_gameObject; } }

        public T GetComponent<T>() { GameObject g = Live; return g != null ? g.GetComponent<T>() : default(T); }
        public T GetComponentInChildren<T>() { GameObject g = Live; return g != null ? g.GetComponentInChildren<T>() : default(T); }
        public T[] GetComponentsInChildren<T>() { GameObject g = Live; return g != null ? g.GetComponentsInChildren<T>() : new T[0]; }

        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        internal Vector3 m_localPosition = Vector3.zero;
        internal Quaternion m_localRotation = Quaternion.identity;
        internal Vector3 m_localScale = Vector3.one;

        internal Transform() { }

        public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
        public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }
        public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }
        public Vector3 localEulerAngles { get { return m_localRotation.eulerAngles; } set { m_localRotation = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
            set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
            set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Vector3 lossyScale
        {
            // Scales are multiplied per axis, ignoring the parents' rotations; Unity derives
            // lossyScale from the world matrix, so a rotated parent with non-uniform scale gives
            // other values there.
            get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
        }

        internal Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 w = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, p);
            return m_parent == null ? w : m_parent.TransformPoint(w);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (m_parent != null) p = m_parent.InverseTransformPoint(p);
            p = Quaternion.Inverse(m_localRotation) * (p - m_localPosition);
            return Divide(p, m_localScale);
        }

        static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }

        public Transform parent
        {
            get { return m_parent; }
            set { SetParentInternal(value, true); }
        }

        internal void SetParentInternal(Transform p, bool keepWorld)
        {
            if (Dead(p)) p = null;
            if (p == m_parent) return;
            for (Transform t = p; t != null; t = t.m_parent)
                if (t == this)
                {
                    Debug.LogError("Cannot make '" + name + "' a child of itself or of its own child");
                    return;
                }
            Vector3 wp = position;
            Quaternion wr = rotation;
            Vector3 ws = lossyScale;
            if (m_parent != null) m_parent.m_children.Remove(this);
            m_parent = p;
            if (p != null) p.m_children.Add(this);
            if (keepWorld)
            {
                position = wp;
                rotation = wr;
                m_localScale = p == null ? ws : Divide(ws, p.lossyScale);
            }
            Life.Refresh(m_gameObject);
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.m_parent != null) t = t.m_parent;
                return t;
            }
        }

        public int childCount { get { return m_children.Count; } }
        public Transform GetChild(int index) { return m_children[index]; }
        public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }

        public Transform Find(string name)
        {
            if (name == null) return null;
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in t.m_children)
                    if (!c.m_destroyed && c.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public Transform FindChild(string name) { return Find(name); }

        public void LookAt(Transform target) { if (target != null) LookAt(target.position); }
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude > 1E-10f) rotation = Quaternion.LookRotation(dir, Vector3.up);
        }

        public void Rotate(Vector3 eulerAngles) { m_localRotation = m_localRotation * Quaternion.Euler(eulerAngles); }
        public void Rotate(Vector3 axis, float angle) { m_localRotation = m_localRotation * Quaternion.AngleAxis(angle, axis); }

        // The old form: about a world axis through the transform's own position.
        public void RotateAround(Vector3 axis, float angle) { rotation = Quaternion.AngleAxis(angle, axis) * rotation; }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                MonoBehaviour mb = this as MonoBehaviour;
                if (mb != null) Life.EnabledChanged(mb);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_awakened;
        internal bool m_enableSent;
        internal bool m_started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Coroutines.Start(this, routine, null); }

        public Coroutine StartCoroutine(string methodName) { return StartByName(methodName, null, false); }

        public Coroutine StartCoroutine(string methodName, object value) { return StartByName(methodName, value, true); }

        Coroutine StartByName(string methodName, object value, bool hasValue)
        {
            MethodInfo m = Messages.Find(GetType(), methodName, value, hasValue);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator e;
            try
            {
                e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new object[] { value } : null);
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException);
                return null;
            }
            return Coroutines.Start(this, e, methodName);
        }

        public void StopCoroutine(string methodName) { Coroutines.Stop(this, methodName); }

        public void Invoke(string methodName, float time) { Invokes.Add(this, methodName, time, 0f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Invokes.Add(this, methodName, time, repeatRate); }
        public void CancelInvoke(string methodName) { Invokes.Cancel(this, methodName); }
        public bool IsInvoking(string methodName) { return Invokes.IsInvoking(this, methodName); }
    }

    // Instantiate and component creation.
    internal static class Cloner
    {
        sealed class RefComparer : IEqualityComparer<Object>
        {
            public bool Equals(Object a, Object b) { return ReferenceEquals(a, b); }
            public int GetHashCode(Object o) { return RuntimeHelpers.GetHashCode(o); }
        }

        internal static Component Create(Type type)
        {
            try
            {
                return (Component)Activator.CreateInstance(type, true);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            if (Object.Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject go = original as GameObject;
            Component comp = original as Component;
            if (go == null && comp == null)
            {
                Object copy = original.CloneObject();
                copy.m_destroyed = false;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            if (go == null) go = comp.gameObject;

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(new RefComparer());
            List<GameObject> sources = new List<GameObject>();
            Life.Collect(go, sources);
            List<GameObject> copies = new List<GameObject>();
            foreach (GameObject s in sources)
            {
                GameObject d = new GameObject(s == go ? s.name + "(Clone)" : s.name, false);
                d.m_activeCached = false;
                d.m_activeSelf = s.m_activeSelf;
                d.tag = s.tag;
                d.layer = s.layer;
                Transform st = s.m_transform, dt = d.m_transform;
                dt.m_localPosition = st.m_localPosition;
                dt.m_localRotation = st.m_localRotation;
                dt.m_localScale = st.m_localScale;
                if (s != go)
                {
                    Transform p = (Transform)map[st.m_parent];
                    dt.m_parent = p;
                    p.m_children.Add(dt);
                }
                map[s] = d;
                map[st] = dt;
                copies.Add(d);
            }
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            for (int i = 0; i < sources.Count; i++)
                foreach (Component c in sources[i].m_components.ToArray())
                {
                    if (c is Transform || c.m_destroyed) continue;
                    Component n = Create(c.GetType());
                    if (n == null) continue;
                    map[c] = n;
                    copies[i].Attach(n);
                    pairs.Add(new KeyValuePair<Component, Component>(c, n));
                }
            foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map);

            GameObject root = copies[0];
            if (place)
            {
                root.m_transform.m_localPosition = position;
                root.m_transform.m_localRotation = rotation;
            }
            Life.Refresh(root);
            return comp != null ? (Object)map[comp] : root;
        }

        static readonly Type[] s_engineTypes = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

        // Copies the fields memberwise; references into the copied tree point at the copies.
        // Not copied (the new instance keeps its constructor value): readonly, [NonSerialized],
        // delegates, and collections other than arrays and List<T> (Unity does not serialize those);
        // an Animation's clips are copied as Unity copies them.
        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            if (src is Behaviour) ((Behaviour)dst).m_enabled = ((Behaviour)src).m_enabled;
            if (src is Animation) ((Animation)dst).CopyClips((Animation)src);
            for (Type t = src.GetType(); t != null && Array.IndexOf(s_engineTypes, t) < 0; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    object v = f.GetValue(src);
                    if (v == null || f.FieldType.IsPrimitive || v is string) { f.SetValue(dst, v); continue; }
                    Type vt = v.GetType();
                    if (vt.IsGenericType && !(vt.GetGenericTypeDefinition() == typeof(List<>)) && v is IEnumerable) continue;
                    f.SetValue(dst, Remap(v, map));
                }
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            Object o = v as Object;
            if (!ReferenceEquals(o, null))
            {
                Object r;
                return map.TryGetValue(o, out r) ? r : o;
            }
            Array arr = v as Array;
            if (arr != null)
            {
                Array copy = (Array)arr.Clone();
                if (!arr.GetType().GetElementType().IsValueType && arr.Rank == 1)
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            Type vt = v.GetType();
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList src = (IList)v;
                IList copy = (IList)Activator.CreateInstance(vt);
                foreach (object e in src) copy.Add(e == null ? null : Remap(e, map));
                return copy;
            }
            // An instance of a plain class that is neither an Object, an array nor a List<T> comes
            // back unchanged, so source and copy share it; Unity gives the copy its own instance
            // of a [Serializable] class field.
            return v;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public sealed class ExecuteInEditMode : Attribute { }
}
