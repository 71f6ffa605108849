// Stand-in for the Unity engine API (the player loop behind it: objects, behaviour messages, coroutines, destruction, Instantiate's copy): a plain replacement written from the game's callers, no rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();      // creation order
        internal static readonly List<Component> components = new List<Component>();    // creation order
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        internal static int frame;
        internal static double time;
        internal const float step = 0.02f;
        internal static string pendingScene;
        internal static int loading;   // while a scene is built, Awake/OnEnable wait until it is complete

        internal sealed class PendingInvoke
        {
            public MonoBehaviour target;
            public string method;
            public double due;
            public int frame;
        }

        static readonly Assembly s_EngineAssembly = typeof(Engine).Assembly;
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

        internal static void Register(GameObject go) => objects.Add(go);
        internal static void Register(Component c) => components.Add(c);

        // ---- messages: instance methods without parameters, of any visibility, declared by the game's classes
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (s_Methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && t.Assembly != s_EngineAssembly; t = t.BaseType)
            {
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    null, Type.EmptyTypes, null);
                if (m != null) break;
            }
            s_Methods[(type, name)] = m;
            return m;
        }

        internal static object Call(MethodInfo m, object target, object[] args)
        {
            try { return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception e) { Debug.LogException(e); return null; }
        }

        internal static void Send(Behaviour b, string message)
        {
            var m = FindMethod(b.GetType(), message);
            if (m == null) return;
            if (Call(m, b, null) is IEnumerator e && b is MonoBehaviour mb && !mb.m_Destroyed) mb.StartCoroutine(e);
        }

        // ---- activation
        internal static void Activate(Behaviour b)
        {
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                Send(b, "Awake");
            }
            if (b.m_Enabled && !b.m_Destroyed && b.m_GameObject.m_ActiveCached) EnableNow(b);
        }

        internal static void EnableNow(Behaviour b)
        {
            if (b.m_Live) return;
            b.m_Live = true;
            try { b.EngineOnEnable(); } catch (Exception e) { Debug.LogException(e); }
            Send(b, "OnEnable");
        }

        internal static void DisableNow(Behaviour b)
        {
            if (!b.m_Live) return;
            b.m_Live = false;
            try { b.EngineOnDisable(); } catch (Exception e) { Debug.LogException(e); }
            Send(b, "OnDisable");
        }

        // Brings the behaviours of go and its children in line with their active-in-hierarchy state.
        internal static void RefreshActive(GameObject go)
        {
            if ((object)go == null || go.m_Destroyed || go.m_Destroying || loading > 0) return;
            bool now = go.activeInHierarchy;
            if (now != go.m_ActiveCached)
            {
                go.m_ActiveCached = now;
                foreach (var c in go.m_Components.ToArray())
                {
                    if (go.m_ActiveCached != now) break;
                    if (!(c is Behaviour b) || b.m_Destroyed) continue;
                    if (now) Activate(b);
                    else
                    {
                        DisableNow(b);
                        if (b is MonoBehaviour mb) StopCoroutines(mb);
                    }
                }
            }
            foreach (var ch in go.m_Transform.m_Children.ToArray()) RefreshActive(ch.m_GameObject);
        }

        // Builds objects as a scene load does: first all of them with their fields, then Awake/OnEnable of the active ones.
        internal static void Build(Action build)
        {
            loading++;
            try { build(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { loading--; }
            if (loading > 0) return;
            foreach (var go in objects.ToArray())
                if (!go.m_Destroyed && go.m_Transform.m_Parent == null) RefreshActive(go);
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (var co in coroutines)
                if (co.m_Owner == (object)mb) co.Stop();
        }

        // ---- destruction
        internal static void DestroyNow(Object o)
        {
            if ((object)o == null || o.m_Destroyed) return;
            switch (o)
            {
                case GameObject go: DestroyGameObject(go); break;
                case Transform t:
                    Debug.LogError("Destroying the transform component is not allowed: destroy the game object '" + t.name + "' instead.");
                    break;
                case Component c: DestroyComponent(c); break;
                default: o.m_Destroyed = true; break;
            }
        }

        static void Gather(GameObject go, List<GameObject> into)
        {
            if (go.m_Destroyed) return;
            into.Add(go);
            foreach (var ch in go.m_Transform.m_Children) Gather(ch.m_GameObject, into);
        }

        static void DestroyGameObject(GameObject go)
        {
            var all = new List<GameObject>();
            Gather(go, all);
            foreach (var g in all) g.m_Destroying = true;
            foreach (var g in all)
            {
                if (!g.m_ActiveCached) continue;
                g.m_ActiveCached = false;
                foreach (var c in g.m_Components.ToArray())
                    if (c is Behaviour b) DisableNow(b);
            }
            foreach (var g in all)
                foreach (var c in g.m_Components.ToArray())
                    if (c is MonoBehaviour mb) StopCoroutines(mb);
            foreach (var g in all)
                foreach (var c in g.m_Components.ToArray())
                    if (c is Behaviour b && b.m_Awoken && !b.m_Destroyed) Send(b, "OnDestroy");
            foreach (var g in all)
            {
                foreach (var c in g.m_Components) c.m_Destroyed = true;
                g.m_Destroyed = true;
            }
            go.m_Transform.Attach(null);
        }

        static void DestroyComponent(Component c)
        {
            if (c is Behaviour b)
            {
                DisableNow(b);
                if (b is MonoBehaviour mb) StopCoroutines(mb);
                if (b.m_Awoken) Send(b, "OnDestroy");
            }
            c.m_Destroyed = true;
            c.m_GameObject.m_Components.Remove(c);
        }

        internal static void DestroyAllRoots()
        {
            foreach (var go in objects.ToArray())
                if (!go.m_Destroyed && go.m_Transform.m_Parent == null) DestroyNow(go);
        }

        static void Sweep()
        {
            objects.RemoveAll(o => o.m_Destroyed);
            components.RemoveAll(c => c.m_Destroyed);
            coroutines.RemoveAll(c => c.m_Done || c.m_Owner.m_Destroyed);
            invokes.RemoveAll(i => i.target.m_Destroyed);
        }

        // ---- the frame
        internal static void RunFrame()
        {
            RunStarts();
            // FixedUpdate runs exactly once per frame here, just before Update; Unity runs it zero
            // or more times per frame, depending on its fixed timestep.
            RunMessage("FixedUpdate");
            RunMessage("Update");
            foreach (var co in coroutines.ToArray())
            {
                if (co.m_Done) continue;
                if (co.m_Owner.m_Destroyed || !co.m_Owner.m_GameObject.m_ActiveCached) { co.Stop(); continue; }
                if (co.Ready()) co.Step();
            }
            RunInvokes();
            RunMessage("LateUpdate");
            foreach (var c in components.ToArray())
                if (c is Video.VideoPlayer vp && !vp.m_Destroyed) vp.Advance();
            EndOfFrame();
            frame++;
            // Time advances by the fixed 0.02 per frame whatever the real elapsed time, unlike
            // Unity, where it follows the real frame duration. Invoke delays therefore fall on
            // this grid, and the 1e-5 margin in RunInvokes lets a delay that is a multiple of the
            // step fire on its own frame despite rounding.
            time = frame * (double)step;
            Input.EndFrame();
        }

        // Start once, before the first Update, for every behaviour that is active and enabled.
        static void RunStarts()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                bool any = false;
                foreach (var c in components.ToArray())
                    if (c is MonoBehaviour b && !b.m_Started && b.m_Live && !b.m_Destroyed)
                    {
                        b.m_Started = true;
                        any = true;
                        Send(b, "Start");
                    }
                if (!any) break;
            }
        }

        /// <summary>
        /// Behaviours receive each message in the order of the components list, unlike Unity, which
        /// sets no order between scripts apart from its script execution order settings.
        /// </summary>
        static void RunMessage(string message)
        {
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour b && b.m_Started && b.m_Live && !b.m_Destroyed)
                {
                    var m = FindMethod(b.GetType(), message);
                    if (m != null) Call(m, b, null);
                }
        }

        static void RunInvokes()
        {
            var due = invokes.FindAll(i => frame >= i.frame && time + 1e-5 >= i.due);
            invokes.RemoveAll(due.Contains);
            foreach (var i in due)
            {
                if (i.target.m_Destroyed) continue;
                var m = FindMethod(i.target.GetType(), i.method);
                if (m == null) Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
                else Call(m, i.target, null);
            }
        }

        static void EndOfFrame()
        {
            for (int guard = 0; pendingDestroy.Count > 0 && guard < 100; guard++)
            {
                var list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (var o in list) DestroyNow(o);
            }
            if (pendingScene != null)
            {
                var s = pendingScene;
                pendingScene = null;
                SceneManagement.SceneManager.LoadNow(s);
            }
            Sweep();
        }

        internal static void ResetAll()
        {
            pendingDestroy.Clear();
            DestroyAllRoots();
            foreach (var o in pendingDestroy.ToArray()) DestroyNow(o);
            pendingDestroy.Clear();
            objects.Clear();
            components.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingScene = null;
            loading = 0;
            frame = 0;
            time = 0;
        }
    }

    // Instantiate: copies the hierarchy, then the serialized fields (public or [SerializeField]) of every component,
    // pointing references into the original hierarchy at the copy's objects.
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if ((object)original == null || original.m_Destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.m_GameObject;
            if (srcGo == null)
            {
                var copy = original.ShallowCopy();
                copy.m_Name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            var gos = new List<GameObject>();
            var root = CopyStructure(srcGo, map, pairs, gos);
            root.m_Name = srcGo.m_Name + "(Clone)";
            foreach (var (s, d) in pairs) CopyFields(s, d, s.GetType(), map);

            Transform src = srcGo.m_Transform, dst = root.m_Transform;
            if (pos.HasValue)
            {
                dst.m_LocalPosition = pos.Value;
                dst.m_LocalRotation = rot.Value;
            }
            else if (parent == null || worldStays)
            {
                dst.m_LocalPosition = src.position;
                dst.m_LocalRotation = src.rotation;
            }
            if (parent != null)
            {
                if (worldStays)
                {
                    Vector3 wp = dst.m_LocalPosition;
                    Quaternion wr = dst.m_LocalRotation;
                    dst.Attach(parent);
                    dst.position = wp;
                    dst.rotation = wr;
                }
                else dst.Attach(parent);
            }
            foreach (var g in gos) Engine.Register(g);
            foreach (var (_, d) in pairs) Engine.Register(d);
            Engine.RefreshActive(root);
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject CopyStructure(GameObject s, Dictionary<object, object> map, List<(Component, Component)> pairs, List<GameObject> gos)
        {
            var d = new GameObject(s.m_Name, s.m_ActiveSelf, s.layer, s.tag);
            map[s] = d;
            gos.Add(d);
            foreach (var c in s.m_Components)
            {
                if (c.m_Destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.m_GameObject = d;
                d.m_Components.Add(nc);
                map[c] = nc;
                pairs.Add((c, nc));
                if (nc is Transform t && d.m_Transform == null) d.m_Transform = t;
            }
            foreach (var ch in s.m_Transform.m_Children)
            {
                if (ch.m_GameObject.m_Destroyed) continue;
                var cd = CopyStructure(ch.m_GameObject, map, pairs, gos);
                cd.m_Transform.m_Parent = d.m_Transform;
                d.m_Transform.m_Children.Add(cd.m_Transform);
            }
            return d;
        }

        internal static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map)
        {
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    if (!Serializable(f.FieldType)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
        }

        // As Unity's serializer leaves them on a new component: strings "", empty arrays and lists, new events and
        // new [Serializable] objects (an AnimationCurve: the line 0 -> 1) where the field initializer left null.
        internal static void InitDefaults(object o, int depth = 0)
        {
            if (depth > 7) return;
            for (var t = o.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    Type ft = f.FieldType;
                    if (f.GetValue(o) != null || !Serializable(ft) || ft.IsValueType || typeof(Object).IsAssignableFrom(ft)) continue;
                    object v;
                    if (ft == typeof(string)) v = "";
                    else if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
                    else if (ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                    {
                        v = Activator.CreateInstance(ft, true);
                        if (!(v is IList) && !(v is UnityEventBase)) InitDefaults(v, depth + 1);
                    }
                    else continue;
                    f.SetValue(o, v);
                }
        }

        static bool IsSystem(Type t) =>
            t.Assembly == typeof(object).Assembly || (t.Namespace != null && (t.Namespace.StartsWith("System") || t.Namespace.StartsWith("Microsoft")));

        // The kinds of field that Unity serializes.
        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsPointer) return false;
            if (typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (t.IsGenericType || IsSystem(t)) return false;
            if (t.IsValueType) return t.Assembly == typeof(Object).Assembly || t.IsDefined(typeof(SerializableAttribute), false);
            return !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var c) ? c : o;
                case string s: return s;
                case UnityEventBase e: return e.CloneFor(map);
                case Array a:
                {
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                    return na;
                }
                case IList list:
                {
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var item in list) nl.Add(CopyValue(item, map));
                    return nl;
                }
            }
            var type = v.GetType();
            if (type.IsValueType) return v;
            var copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(v, copy, type, map);
            return copy;
        }
    }
}
