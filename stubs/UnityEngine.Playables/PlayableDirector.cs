// Stand-in for UnityEngine.Playables (Unity engine): PlayableDirector and PlayableAsset. Not Unity: no
// timeline evaluation; playing runs the asset's signals (see UnityEngine.Timeline.TimelineAsset).
namespace UnityEngine.Playables {
    public enum PlayState { Paused, Playing }

    public class PlayableAsset : ScriptableObject {
        public virtual double duration => 0;
        internal virtual void Started(PlayableDirector director, int run) { }
    }

    /// <summary>Plays a PlayableAsset: its signals fire on scaled time after Play; Stop cancels the rest.</summary>
    public sealed class PlayableDirector : Behaviour {
        public PlayableAsset playableAsset;
        [System.NonSerialized] internal int run;
        [System.NonSerialized] float startedAt;
        [System.NonSerialized] bool playing;

        public PlayState state => playing && (playableAsset == null || Time.time - startedAt < playableAsset.duration) ? PlayState.Playing : PlayState.Paused;
        public double time => playing ? Time.time - startedAt : 0;
        public double duration => playableAsset?.duration ?? 0;

        public void Play() {
            run++;
            playing = true;
            startedAt = Time.time;
            playableAsset?.Started(this, run);
        }
        public void Play(PlayableAsset asset) { playableAsset = asset; Play(); }
        public void Stop() { run++; playing = false; }
    }
}
