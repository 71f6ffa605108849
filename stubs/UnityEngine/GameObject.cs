// Stand-in for the Unity engine API (UnityEngine.GameObject): a plain replacement written from the game's callers, no rendering.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps components in a list and answers lookups by scanning it and, for child searches, the
    /// Transform tree, skipping anything marked destroyed; some setters and AddComponent check less
    /// than Unity's, as noted below.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal Transform m_Transform;
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_ActiveCached;     // the active-in-hierarchy state that the behaviours were last told about
        internal bool m_Destroying;
        int m_Layer;
        string m_Tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null) { }

        // new GameObject(name, typeof(RectTransform), ...) makes a UI object as Unity does.
        public GameObject(string name, params Type[] components)
        {
            m_Name = name ?? "";
            bool rect = components != null && Array.IndexOf(components, typeof(RectTransform)) >= 0;
            m_Transform = rect ? new RectTransform() : new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            Engine.Register(this);
            Engine.Register(m_Transform);
            m_ActiveCached = Engine.loading == 0;
            if (components != null)
                foreach (var t in components)
                    if (t != typeof(Transform) && t != typeof(RectTransform)) AddComponent(t);
        }

        // For the cloner: an unregistered object without components.
        internal GameObject(string name, bool activeSelf, int layer, string tag)
        {
            m_Name = name;
            m_ActiveSelf = activeSelf;
            m_Layer = layer;
            m_Tag = tag;
        }

        // A loaded asset (a prefab): not in the scene, only to instantiate.
        internal static GameObject Asset(string name)
        {
            var go = new GameObject(name, true, 0, "Untagged");
            go.m_Transform = new Transform { m_GameObject = go };
            go.m_Components.Add(go.m_Transform);
            return go;
        }

        public GameObject gameObject => this;
        public Transform transform => m_Transform;
        /// <summary>
        /// Any int is stored here, while Unity rejects a layer outside 0 to 31 with an error and
        /// keeps the old one.
        /// </summary>
        public int layer { get => m_Layer; set => m_Layer = value; }
        /// <summary>
        /// Any string is stored and null gives "Untagged", whereas Unity throws for a tag that is
        /// not defined in the project.
        /// </summary>
        public string tag { get => m_Tag; set => m_Tag = value ?? "Untagged"; }

        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed) return false;
                for (var t = m_Transform; t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_Destroyed || m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            Engine.RefreshActive(this);
        }

        // ---- components
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>
        /// Of the class attributes only RequireComponent is read, so DisallowMultipleComponent does
        /// not stop a second copy of a component as it does in Unity, where the call then returns
        /// null.
        /// </summary>
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return m_Transform;
            if (type == typeof(RectTransform))
            {
                if (m_Transform is RectTransform rt) return rt;
                return ReplaceTransform();
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && GetComponent(req) == null) AddComponent(req);
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            Cloner.InitDefaults(c);
            m_Components.Add(c);
            Engine.Register(c);
            if (c is Behaviour b && m_ActiveCached) Engine.Activate(b);
            return c;
        }

        RectTransform ReplaceTransform()
        {
            var old = m_Transform;
            var rt = new RectTransform
            {
                m_GameObject = this,
                m_LocalPosition = old.m_LocalPosition,
                m_LocalRotation = old.m_LocalRotation,
                m_LocalScale = old.m_LocalScale,
                m_Parent = old.m_Parent,
            };
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            rt.m_Children.AddRange(old.m_Children);
            foreach (var ch in rt.m_Children) ch.m_Parent = rt;
            m_Components[0] = rt;
            m_Transform = rt;
            old.m_Destroyed = true;
            Engine.Register(rt);
            return rt;
        }

        public T GetComponent<T>()
        {
            foreach (var c in m_Components)
                if (c is T t && !c.m_Destroyed) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in m_Components)
                if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in m_Components)
                if (c is T t && !c.m_Destroyed) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list, true);
            return list.Count > 0 ? list[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list, false);
            return list.ToArray();
        }

        // Self first, then depth first; inactive objects (and so their children) are left out unless asked.
        static bool Collect<T>(GameObject go, bool includeInactive, List<T> into, bool firstOnly)
        {
            if (go.m_Destroyed || (!includeInactive && !go.activeInHierarchy)) return false;
            foreach (var c in go.m_Components)
                if (c is T t && !c.m_Destroyed)
                {
                    into.Add(t);
                    if (firstOnly) return true;
                }
            foreach (var ch in go.m_Transform.m_Children)
                if (Collect(ch.m_GameObject, includeInactive, into, firstOnly) && firstOnly) return true;
            return false;
        }

        // Active objects only; "a/b" is a path from a root object.
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            if (name.Contains('/'))
            {
                string p = name.TrimStart('/');
                int i = p.IndexOf('/');
                foreach (var go in Engine.objects.ToArray())
                    if (!go.m_Destroyed && go.m_Transform.m_Parent == null && go.m_Name == p.Substring(0, i) && go.activeInHierarchy)
                    {
                        var t = go.m_Transform.Find(p.Substring(i + 1));
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                return null;
            }
            foreach (var go in Engine.objects.ToArray())
                if (!go.m_Destroyed && go.m_Name == name && go.activeInHierarchy) return go;
            return null;
        }
    }
}
