// Stand-in for the Unity engine API (UnityEngine.Events): a plain replacement written from the game's callers, with the editor's persistent listeners added by the host.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public enum UnityEventCallState { Off = 0, EditorAndRuntime = 1, RuntimeOnly = 2 }

    // A listener set up in the editor: a target object, its method, and where the argument comes from.
    internal sealed class PersistentCall
    {
        internal enum Mode { Void, Dynamic, Static }
        internal Object target;
        internal MethodInfo method;
        internal Mode mode;
        internal object argument;
        internal UnityEventCallState state = UnityEventCallState.RuntimeOnly;

        internal PersistentCall CopyFor(Dictionary<object, object> map)
        {
            var c = (PersistentCall)MemberwiseClone();
            if ((object)target != null && map.TryGetValue(target, out var t)) c.target = (Object)t;
            if (argument is Object a && map.TryGetValue(a, out var na)) c.argument = na;
            return c;
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        internal readonly List<PersistentCall> m_Calls = new List<PersistentCall>();

        public int GetPersistentEventCount() => m_Calls.Count;
        public Object GetPersistentTarget(int index) => m_Calls[index].target;
        public string GetPersistentMethodName(int index) => m_Calls[index].method.Name;

        public void SetPersistentListenerState(int index, UnityEventCallState state)
        {
            if (index >= 0 && index < m_Calls.Count) m_Calls[index].state = state;
        }

        // Removes the listeners added with AddListener; the persistent ones stay.
        public abstract void RemoveAllListeners();

        // Host API (what the editor sets up): a call with a fixed argument, e.g. UpdateGender(true).
        public void AddPersistentListener<TArg>(UnityAction<TArg> call, TArg argument) =>
            AddCall(call, PersistentCall.Mode.Static, argument);

        internal void AddCall(Delegate call, PersistentCall.Mode mode, object argument)
        {
            if (!(call.Target is Object target))
                throw new ArgumentException("A persistent listener must call a method of a UnityEngine.Object (a component or game object).");
            m_Calls.Add(new PersistentCall { target = target, method = call.Method, mode = mode, argument = argument });
        }

        // Persistent calls first, in order, skipping those turned Off or whose target is destroyed.
        internal void InvokePersistent(object dynamicArgument)
        {
            foreach (var c in m_Calls.ToArray())
            {
                if (c.state == UnityEventCallState.Off || c.target == null) continue;
                object[] args = c.mode == PersistentCall.Mode.Void ? null
                    : new[] { c.mode == PersistentCall.Mode.Dynamic ? dynamicArgument : c.argument };
                Engine.Call(c.method, c.target, args);
            }
        }

        internal static void Safe(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        // For Instantiate: persistent calls are copied (targets re-pointed), runtime listeners are not.
        internal UnityEventBase CloneFor(Dictionary<object, object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (var c in m_Calls) copy.m_Calls.Add(c.CopyFor(map));
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> m_Listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => m_Listeners.Add(call);
        public void RemoveListener(UnityAction call) => m_Listeners.Remove(call);
        public override void RemoveAllListeners() => m_Listeners.Clear();

        // Host API: an editor listener without argument.
        public void AddPersistentListener(UnityAction call) => AddCall(call, PersistentCall.Mode.Void, null);

        public void Invoke()
        {
            InvokePersistent(null);
            foreach (var l in m_Listeners.ToArray()) Safe(() => l());
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> m_Listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => m_Listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => m_Listeners.Remove(call);
        public override void RemoveAllListeners() => m_Listeners.Clear();

        // Host API: an editor listener that gets the event's argument (a "dynamic" call).
        public void AddPersistentListener(UnityAction<T0> call) => AddCall(call, PersistentCall.Mode.Dynamic, null);
        // Host API: an editor listener without argument.
        public void AddPersistentListener(UnityAction call) => AddCall(call, PersistentCall.Mode.Void, null);

        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0);
            foreach (var l in m_Listeners.ToArray()) Safe(() => l(arg0));
        }
    }
}
