// Stand-in for the Google Play Games SDK GooglePlayGames (SDK absent): PlayGamesPlatform is a social platform over the
// same in-memory store as Social.Active; the local user authenticates, achievement increments succeed and are kept.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static readonly PlayGamesPlatform s_instance = new PlayGamesPlatform();
        public static PlayGamesPlatform Instance => s_instance;
        /// <summary>Makes this platform Social.Active.</summary>
        public static PlayGamesPlatform Activate() { Social.Active = s_instance; return s_instance; }
        static LocalPlatform Store => Social.s_local;

        public ILocalUser localUser => Store.localUser;
        public void ReportProgress(string achievementID, double progress, Action<bool> callback) => Store.ReportProgress(achievementID, progress, callback);
        /// <summary>Adds steps to an incremental achievement; succeeds and is kept in memory.</summary>
        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback) => Store.IncrementSteps(achievementID, steps, callback);
        public void ReportScore(long score, string board, Action<bool> callback) => Store.ReportScore(score, board, callback);
        public void ShowAchievementsUI() => Store.ShowAchievementsUI();
        public void ShowLeaderboardUI() => Store.ShowLeaderboardUI();
    }
}


