// Stand-in for UnityEngine.Playables (Unity engine): PlayableDirector and PlayableAsset. Not Unity: no
// timeline evaluation; playing runs the asset's signals (see UnityEngine.Timeline.TimelineAsset).
namespace UnityEngine.Playables {
    public class PlayableAsset : ScriptableObject {
        internal virtual void Started(PlayableDirector director, int run) { }
    }

    /// <summary>Plays a PlayableAsset: its signals fire on scaled time after Play; playing again starts over.</summary>
    public sealed class PlayableDirector : Behaviour {
        public PlayableAsset playableAsset;
        [System.NonSerialized] internal int run;

        public void Play() => playableAsset?.Started(this, ++run);
    }
}
