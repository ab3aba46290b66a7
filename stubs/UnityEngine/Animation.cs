// Stand-in for UnityEngine (Unity engine): Animator and ParticleSystem. Not Unity: no animation or
// particles; parameters and play state are kept, and a trigger may carry events that the host sets.
using System.Collections.Generic;

namespace UnityEngine {
    /// <summary>Parameters as state. Stand-in member AddEvent: a trigger's clip events, sent by SendMessage.</summary>
    public sealed class Animator : Behaviour {
        [System.NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        List<(string trigger, float time, string method)> events = new List<(string, float, string)>();

        /// <summary>Stand-in member: when the trigger is set, SendMessage(method) to this object that many seconds later.</summary>
        public void AddEvent(string trigger, float time, string method) => events.Add((trigger, time, method));

        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetTrigger(string name) {
            parameters[name] = true;
            if (!isActiveAndEnabled) return;
            foreach (var (trigger, time, method) in events)
                if (trigger == name) {
                    string m = method;
                    Engine.Schedule(time, () => gameObject.SendMessage(m), this);
                }
        }
    }

    /// <summary>Play state: alive while playing, for its duration (always when looping).</summary>
    public sealed class ParticleSystem : Component {
        public float duration = 5f;
        public bool loop;
        [System.NonSerialized] bool playing;
        [System.NonSerialized] float startedAt;

        public bool IsAlive() => playing && (loop || Time.time - startedAt < duration);
        public void Play() { playing = true; startedAt = Time.time; }
        public void Stop() => playing = false;
    }
}
