// Stand-in for UnityEngine.Events (Unity engine): UnityEvent and UnityAction. Not Unity: a plain list of listeners.
using System.Collections.Generic;

namespace UnityEngine.Events {
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>An event that Instantiate copies: the clone gets its own list with the same listeners.</summary>
    internal interface IEventCopy { object Copy(); }

    /// <summary>Listeners called in the order they were added.</summary>
    public class UnityEvent : IEventCopy {
        List<UnityAction> calls = new List<UnityAction>();
        object IEventCopy.Copy() { var e = (UnityEvent)MemberwiseClone(); e.calls = new List<UnityAction>(calls); return e; }
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.Remove(call);
        public void Invoke() { foreach (var c in calls.ToArray()) c(); }
    }

    /// <summary>Listeners of one argument, called in the order they were added.</summary>
    public class UnityEvent<T0> : IEventCopy {
        List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        object IEventCopy.Copy() { var e = (UnityEvent<T0>)MemberwiseClone(); e.calls = new List<UnityAction<T0>>(calls); return e; }
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => calls.Remove(call);
        public void Invoke(T0 arg0) { foreach (var c in calls.ToArray()) c(arg0); }
    }
}
