// Stand-in for UnityEngine.SocialPlatforms (Unity engine): IScore, and the GameCenter namespace that src
// imports. Not Unity: only what the callers name.
namespace UnityEngine.SocialPlatforms {
    /// <summary>A leaderboard score.</summary>
    public interface IScore {
        long value { get; }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter {
    public class GameCenterPlatform { }
}
