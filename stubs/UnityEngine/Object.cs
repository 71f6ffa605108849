// Stand-in for the Unity engine API (UnityEngine.Object): a plain replacement written from the game's callers, no rendering.
using System;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_Destroyed;
        internal string m_Name = "";

        public string name
        {
            get => GetName();
            set => SetName(value);
        }
        internal virtual string GetName() => m_Name;
        internal virtual void SetName(string value) => m_Name = value ?? "";

        public int GetInstanceID() => RuntimeHelpers.GetHashCode(this);

        // Unity-style null: a destroyed object compares equal to null.
        static bool IsNull(Object o) => (object)o == null || o.m_Destroyed;

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object o) => !IsNull(o);

        public override bool Equals(object other)
        {
            if (other == null) return IsNull(this);
            return other is Object o && this == o;
        }
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => IsNull(this) ? "null" : name + " (" + GetType().FullName + ")";

        internal Object ShallowCopy() => (Object)MemberwiseClone();

        // ---- Instantiate: deep copy of a GameObject (or of a component's GameObject) with its children and components.
        public static T Instantiate<T>(T original) where T : Object =>
            (T)Cloner.Clone(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object =>
            (T)Cloner.Clone(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object =>
            (T)Cloner.Clone(original, parent, instantiateInWorldSpace, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Cloner.Clone(original, null, false, position, rotation);
        public static Object Instantiate(Object original) => Cloner.Clone(original, null, false, null, null);

        // ---- Destroy takes effect at the end of the frame.
        public static void Destroy(Object obj)
        {
            if (IsNull(obj)) return;
            if (!Engine.pendingDestroy.Contains(obj)) Engine.pendingDestroy.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj)) return;
            Engine.DestroyNow(obj);
        }

        // Active objects only; the component itself may be enabled or not.
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var c in Engine.components.ToArray())
                if (c is T t && !c.m_Destroyed && c.gameObject.activeInHierarchy) return t;
            if (typeof(T) == typeof(GameObject))
                foreach (var go in Engine.objects)
                    if (!go.m_Destroyed && go.activeInHierarchy) return go as T;
            return null;
        }
    }
}
