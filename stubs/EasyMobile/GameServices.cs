// Stand-in for Easy Mobile (EasyMobile): GameServices. Not the library: a local player and leaderboards kept in memory.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace EasyMobile {
    /// <summary>Leaderboards: Init signs in a local player; each board keeps its best score.</summary>
    public static class GameServices {
        static bool initialized;
        static readonly Dictionary<string, long> best = new Dictionary<string, long>();
        static GameServices() { Engine.Resetting += () => { initialized = false; best.Clear(); }; }

        public static void Init() {
            if (initialized) return;
            initialized = true;
            Engine.Log("[GameServices] Init: local player signed in");
        }

        public static bool IsInitialized() { return initialized; }

        public static void ShowLeaderboardUI(string leaderboardName) {
            Engine.Log("[GameServices] ShowLeaderboardUI " + leaderboardName + (best.TryGetValue(leaderboardName, out long s) ? " best " + s : " no score"));
        }

        public static void ReportScore(long score, string leaderboardName, Action<bool> callback) {
            bool ok = initialized;
            if (ok && (!best.TryGetValue(leaderboardName, out long old) || score > old)) best[leaderboardName] = score;
            Engine.Log("[GameServices] ReportScore " + leaderboardName + " " + score + (ok ? "" : ": not signed in"));
            callback?.Invoke(ok);
        }

        /// <summary>Calls back with the local player's best on that board, or null.</summary>
        public static void LoadLocalUserScore(string leaderboardName, Action<string, IScore> callback) {
            IScore score = null;
            if (initialized && best.TryGetValue(leaderboardName, out long v)) score = new LocalScore { value = v };
            callback?.Invoke(leaderboardName, score);
        }

        /// <summary>A score of the local player.</summary>
        class LocalScore : IScore {
            public long value { get; set; }
        }
    }
}
