// Stand-in for Unity's UnityEngine.Events (engine absent): UnityEvent and UnityEvent<T...> keep a list of listeners
// and call them in order on Invoke. On Instantiate, listeners whose target lies in the cloned hierarchy are re-bound
// to the clone (as Unity does for listeners wired in the editor).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<Delegate> m_listeners = new List<Delegate>();
        protected void AddDelegate(Delegate d) { if (d != null) m_listeners.Add(d); }
        protected void InvokeAll(params object[] args)
        {
            foreach (var d in m_listeners.ToArray()) d.DynamicInvoke(args.Length == 0 ? null : args);
        }
        /// <summary>
        /// Unity copies to a clone only the listeners wired in the editor, so a clone starts
        /// without those added by AddListener; here every listener is copied, and only those whose
        /// target is a key in map are re-bound to the mapped object.
        /// </summary>
        internal UnityEventBase CloneFor(Dictionary<object, object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (var d in m_listeners)
            {
                if (d.Target is Object o && map.TryGetValue(o, out var mapped))
                    copy.m_listeners.Add(Delegate.CreateDelegate(d.GetType(), mapped, d.Method));
                else copy.m_listeners.Add(d);
            }
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddDelegate(call);
        public void Invoke() { foreach (var d in m_listeners.ToArray()) ((UnityAction)d)(); }
    }
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddDelegate(call);
        public void Invoke(T0 arg0) { foreach (var d in m_listeners.ToArray()) ((UnityAction<T0>)d)(arg0); }
    }
    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => AddDelegate(call);
        public void Invoke(T0 arg0, T1 arg1) { foreach (var d in m_listeners.ToArray()) ((UnityAction<T0, T1>)d)(arg0, arg1); }
    }
    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) => AddDelegate(call);
        public void Invoke(T0 arg0, T1 arg1, T2 arg2) { foreach (var d in m_listeners.ToArray()) ((UnityAction<T0, T1, T2>)d)(arg0, arg1, arg2); }
    }
}
