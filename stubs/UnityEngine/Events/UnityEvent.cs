// Stand-in for Unity's UnityEngine.Events.UnityEvent family: runtime listeners invoked over a copy of the list,
// skipping those whose target is a destroyed engine object.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public class UnityEvent
    {
        /// <summary>
        /// Holds only runtime listeners, whereas Unity also invokes the persistent listeners set up
        /// in the Inspector.
        /// </summary>
        [NonSerialized] private List<UnityAction> calls;

        public void AddListener(UnityAction call) { (calls ??= new List<UnityAction>()).Add(call); }
        public void RemoveAllListeners() { calls?.Clear(); }

        internal static bool Live(Delegate call) { return !(call.Target is Object target) || target; }

        public void Invoke()
        {
            if (calls == null) return;
            foreach (var c in calls.ToArray()) if (Live(c)) c();
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        [NonSerialized] private List<UnityAction<T0>> calls;

        public void AddListener(UnityAction<T0> call) { (calls ??= new List<UnityAction<T0>>()).Add(call); }

        public void Invoke(T0 arg0)
        {
            if (calls == null) return;
            foreach (var c in calls.ToArray()) if (UnityEvent.Live(c)) c(arg0);
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1>
    {
        [NonSerialized] private List<UnityAction<T0, T1>> calls;

        public void AddListener(UnityAction<T0, T1> call) { (calls ??= new List<UnityAction<T0, T1>>()).Add(call); }

        public void Invoke(T0 arg0, T1 arg1)
        {
            if (calls == null) return;
            foreach (var c in calls.ToArray()) if (UnityEvent.Live(c)) c(arg0, arg1);
        }
    }
}
