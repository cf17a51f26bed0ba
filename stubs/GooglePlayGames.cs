// Stand-in for Google Play Games (a sign-in, achievements and leaderboard service, not rebuilt): sign-in succeeds;
// it records the unlocked achievements, the steps of incremental ones and the best scores, and its lists print them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; private set; }
        public readonly HashSet<string> unlocked = new HashSet<string> ();
        public readonly Dictionary<string, int> steps = new Dictionary<string, int> ();
        public readonly Dictionary<string, long> scores = new Dictionary<string, long> ();

        public static PlayGamesPlatform Activate () { return Instance = new PlayGamesPlatform (); }

        /// <summary>
        /// Sign-in always succeeds and the callback runs at once, unlike the real service, which
        /// signs in asynchronously and can fail.
        /// </summary>
        public void Authenticate (Action<bool> callback) { callback (true); }

        public void ReportProgress (string achievementID, double progress, Action<bool> callback)
        {
            if (progress >= 100.0)
                unlocked.Add (achievementID);
            callback (true);
        }

        public void IncrementAchievement (string achievementID, int stepsToIncrement, Action<bool> callback)
        {
            steps [achievementID] = steps.GetValueOrDefault (achievementID) + stepsToIncrement;
            callback (true);
        }

        public void ReportScore (long score, string board, Action<bool> callback)
        {
            scores [board] = Math.Max (score, scores.GetValueOrDefault (board));
            callback (true);
        }

        /// <summary>
        /// Logs a line instead of opening a UI.
        /// </summary>
        public void ShowAchievementsUI ()
        {
            Debug.Log ("Achievements: " + string.Join (", ", unlocked.Concat (steps.Select (s => s.Key + " " + s.Value + " steps"))));
        }

        public void ShowLeaderboardUI ()
        {
            Debug.Log ("Leaderboard: " + string.Join (", ", scores.Select (s => s.Key + " " + s.Value)));
        }
    }
}
