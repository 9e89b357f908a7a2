// Stand-in for Unity's GameObject: components, activation, lookups and SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool lifecycleActive;   // active-in-hierarchy as last seen by the lifecycle (OnEnable/OnDisable)
        internal bool dontDestroyOnLoad;
        internal bool isAsset;            // a prefab asset (Engine.MakePrefab): outside every scene
        public int layer;
        string tagValue = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null) { }
        public GameObject(string name, params Type[] components)
        {
            objName = name ?? "";
            Attach(new Transform());
            Engine.Register(this);
            Engine.Reconcile(this);
            if (components != null) foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool raw) { objName = name ?? ""; }

        internal void Attach(Component c) { c.go = this; components.Add(c); }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted as a tag here, and a null one becomes "Untagged", unlike Unity,
        /// which throws when the tag is not defined in the project; CompareTag likewise just
        /// compares strings.
        /// </summary>
        public string tag { get => tagValue; set => tagValue = value ?? "Untagged"; }
        public bool CompareTag(string t) => tagValue == t;
        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy
        {
            get
            {
                Transform t = transform;
                for (; ; t = t.parentT) { if (!t.go.activeSelfFlag) return false; if (t.parentT == null) break; }
                return !t.go.isAsset;
            }
        }
        public bool isStatic { get; set; }

        public void SetActive(bool value)
        {
            if (destroyed || activeSelfFlag == value) return;
            activeSelfFlag = value;
            Engine.Reconcile(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (destroyed) return null;
            if (type == typeof(RectTransform)) return Transform.MakeRect(this);
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            if (type.IsAbstract) { Debug.LogError("Cannot add component of abstract type " + type.Name); return null; }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && GetComponent(req) == null) AddComponent(req);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Serialization.ApplyDefaults(c);
            Engine.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() { foreach (var c in components) if (c is T t) return t; return default; }
        public Component GetComponent(Type type) { foreach (var c in components) if (type.IsInstanceOfType(c)) return c; return null; }
        public Component GetComponent(string type) { foreach (var c in components) if (c.GetType().Name == type || c.GetType().FullName == type) return c; return null; }
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public Component[] GetComponents(Type type) => components.Where(type.IsInstanceOfType).ToArray();

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) { foreach (var go in Walk(includeInactive)) { var c = go.GetComponent<T>(); if (c != null) return c; } return default; }
        public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);
        public Component GetComponentInChildren(Type type, bool includeInactive) { foreach (var go in Walk(includeInactive)) { var c = go.GetComponent(type); if (c != null) return c; } return null; }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => Walk(includeInactive).SelectMany(g => g.components.OfType<T>()).ToArray();
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => Walk(includeInactive).SelectMany(g => g.components.Where(type.IsInstanceOfType)).ToArray();
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parentT)
            { if (!t.go.activeInHierarchy) continue; var c = t.go.GetComponent<T>(); if (c != null) return c; }
            return default;
        }
        public Component GetComponentInParent(Type type)
        {
            for (Transform t = transform; t != null; t = t.parentT)
            { if (!t.go.activeInHierarchy) continue; var c = t.go.GetComponent(type); if (c != null) return c; }
            return null;
        }
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            for (Transform t = transform; t != null; t = t.parentT)
                if (includeInactive || t.go.activeInHierarchy) list.AddRange(t.go.components.OfType<T>());
            return list.ToArray();
        }

        // Depth first over this object and its children; inactive ones (and their subtrees) only when asked.
        internal IEnumerable<GameObject> Walk(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            var stack = new Stack<GameObject>();
            stack.Push(this);
            while (stack.Count > 0)
            {
                var g = stack.Pop();
                if (g.destroyed) continue;
                if (!includeInactive && !g.activeSelfFlag) continue;
                yield return g;
                var ch = g.transform.children;
                for (int i = ch.Count - 1; i >= 0; i--) stack.Push(ch[i].go);
            }
        }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool rooted = name.StartsWith("/");
            var parts = name.Trim('/').Split('/');
            foreach (var go in Engine.AllObjects())
            {
                if (!go.activeInHierarchy || go.name != parts[0]) continue;
                if (rooted && go.transform.parentT != null) continue;
                if (parts.Length == 1) return go;
                var t = go.transform.Find(string.Join("/", parts.Skip(1)));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject FindGameObjectWithTag(string tag) => Engine.AllObjects().FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.AllObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool got = Messages.SendToObject(this, methodName, value);
            if (!got && options == SendMessageOptions.RequireReceiver)
                Debug.LogError($"SendMessage {methodName} has no receiver!");
        }
        public void BroadcastMessage(string methodName) => BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string methodName, object parameter) => BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool got = false;
            foreach (var go in Walk(false).ToList()) got |= Messages.SendToObject(go, methodName, parameter);
            if (!got && options == SendMessageOptions.RequireReceiver) Debug.LogError($"BroadcastMessage {methodName} has no receiver!");
        }
        public void SendMessageUpwards(string methodName) => SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessageUpwards(string methodName, object value) => SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessageUpwards(string methodName, SendMessageOptions options) => SendMessageUpwards(methodName, null, options);
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            bool got = false;
            for (Transform t = transform; t != null; t = t.parentT) got |= Messages.SendToObject(t.go, methodName, value);
            if (!got && options == SendMessageOptions.RequireReceiver) Debug.LogError($"SendMessageUpwards {methodName} has no receiver!");
        }
    }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
