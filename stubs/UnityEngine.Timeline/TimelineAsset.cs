// Stand-in for UnityEngine.Timeline (Unity engine): TimelineAsset. Not Unity: no tracks; the host may
// give it signals (a time and an action), as a signal track calls a receiver's method.
using System;
using System.Collections.Generic;
using UnityEngine.Playables;

namespace UnityEngine.Timeline {
    /// <summary>A named timeline. Stand-in member AddSignal: an action run that long after PlayableDirector.Play.</summary>
    public class TimelineAsset : PlayableAsset {
        readonly List<(float time, Action action)> signals = new List<(float, Action)>();
        /// <summary>Stand-in member: runs the action that many seconds after the director plays this timeline.</summary>
        public void AddSignal(float time, Action action) => signals.Add((time, action));

        internal override void Started(PlayableDirector director, int run) {
            foreach (var (time, action) in signals) {
                var a = action;
                Engine.Schedule(time, () => { if (director.run == run) a(); }, director);
            }
        }
    }
}
