// Stand-in for UnityEngine.SocialPlatforms (Unity engine): IScore, and the GameCenter namespace that src
// imports. Not Unity: only what the callers name.
using System;

namespace UnityEngine.SocialPlatforms {
    /// <summary>A leaderboard score.</summary>
    public interface IScore {
        string leaderboardID { get; set; }
        long value { get; set; }
        DateTime date { get; }
        string formattedValue { get; }
        string userID { get; }
        int rank { get; }
        void ReportScore(Action<bool> callback);
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter {
    public class GameCenterPlatform { }
}
