// Stand-in for UnityEngine.Events (Unity engine): UnityEvent and UnityAction. Not Unity: a plain list of listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events {
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>An event that Instantiate copies: the clone gets its own list with the same listeners, those
    /// on a component of the cloned hierarchy pointed at the clone's component, as with a prefab's events.</summary>
    internal interface IEventCopy { object Copy(Dictionary<Object, Object> map); }

    /// <summary>Listeners called in the order they were added.</summary>
    public class UnityEvent : IEventCopy {
        List<Delegate> calls = new List<Delegate>();
        object IEventCopy.Copy(Dictionary<Object, Object> map) { var e = (UnityEvent)MemberwiseClone(); e.calls = Remap(calls, map); return e; }
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (UnityAction c in calls.ToArray()) c(); }

        internal static List<Delegate> Remap(List<Delegate> calls, Dictionary<Object, Object> map) =>
            calls.ConvertAll(c => c.Target is Object o && map.TryGetValue(o, out var m) ? Delegate.CreateDelegate(c.GetType(), m, c.Method) : c);
    }

    /// <summary>Listeners of one argument, called in the order they were added; a listener may also take no
    /// argument, as an event set up in a scene may call a method without one.</summary>
    public class UnityEvent<T0> : IEventCopy {
        List<Delegate> calls = new List<Delegate>();
        object IEventCopy.Copy(Dictionary<Object, Object> map) { var e = (UnityEvent<T0>)MemberwiseClone(); e.calls = UnityEvent.Remap(calls, map); return e; }
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke(T0 arg0) {
            foreach (var c in calls.ToArray())
                if (c is UnityAction<T0> a) a(arg0); else ((UnityAction)c)();
        }
    }
}
