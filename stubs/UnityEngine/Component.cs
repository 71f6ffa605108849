// Stand-in for the Unity engine API (Component, Behaviour, MonoBehaviour, coroutines): a plain replacement written from the game's callers, no rendering.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject?.m_Transform;
        public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }

        internal override string GetName() => m_GameObject != null ? m_GameObject.m_Name : m_Name;
        internal override void SetName(string value)
        {
            if (m_GameObject != null) m_GameObject.m_Name = value ?? ""; else m_Name = value ?? "";
        }

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        [SerializeField] internal bool m_Enabled = true;
        internal bool m_Awoken;   // Awake was called
        internal bool m_Live;     // OnEnable was called last (not OnDisable)
        internal bool m_Started;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (m_Destroyed || m_GameObject == null || !m_GameObject.m_ActiveCached || !m_Awoken) return;
                if (value) Engine.EnableNow(this); else Engine.DisableNow(this);
            }
        }

        public bool isActiveAndEnabled => !m_Destroyed && m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy;

        // Engine-side reactions of built-in behaviours (no reflection messages for these).
        internal virtual void EngineOnEnable() { }
        internal virtual void EngineOnDisable() { }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (m_Destroyed || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            Engine.coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopAllCoroutines() => Engine.StopCoroutines(this);

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.PendingInvoke
            {
                target = this, method = methodName, due = Engine.time + Math.Max(0f, time), frame = Engine.frame + 1,
            });
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    // A running coroutine: a stack of enumerators (nested ones on top) and what the top one waits for.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        int m_WaitFrame;
        double m_WaitUntil;
        CustomYieldInstruction m_WaitCustom;
        Coroutine m_WaitCo;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Stack.Push(routine);
        }

        internal void Stop() { m_Done = true; m_Stack.Clear(); }

        internal bool Ready()
        {
            if (m_Done || Engine.frame < m_WaitFrame || Engine.time + 1e-5 < m_WaitUntil) return false;
            if (m_WaitCo != null && !m_WaitCo.m_Done) return false;
            if (m_WaitCustom != null)
            {
                try { if (m_WaitCustom.keepWaiting) return false; }
                catch (Exception e) { Debug.LogException(e); Stop(); return false; }
            }
            return true;
        }

        // Runs the coroutine up to its next yield.
        internal void Step()
        {
            m_WaitCustom = null; m_WaitCo = null; m_WaitUntil = 0;
            while (!m_Done)
            {
                var top = m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Stop(); return; }
                if (m_Done) return;
                if (!moved)
                {
                    m_Stack.Pop();
                    if (m_Stack.Count == 0) { m_Done = true; return; }
                    continue;
                }
                object y = top.Current;
                m_WaitFrame = Engine.frame + 1;
                switch (y)
                {
                    case WaitForSeconds w: m_WaitUntil = Engine.time + w.m_Seconds; return;
                    case CustomYieldInstruction c: m_WaitCustom = c; return;
                    case Coroutine co:
                        if (co.m_Done) continue;
                        m_WaitCo = co; return;
                    case IEnumerator e: m_Stack.Push(e); continue;
                    // Any other yielded value resumes the coroutine on the next frame. Unity gives
                    // some yield instructions their own resume points, such as WaitForEndOfFrame,
                    // WaitForFixedUpdate and async operations, and this stub does not tell them
                    // apart.
                    default: return;   // null, a number, or anything else: the next frame
                }
            }
        }
    }
}
