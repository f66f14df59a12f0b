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
        public static bool DebugLogEnabled { get; set; }
        /// <summary>Makes this platform Social.Active.</summary>
        public static PlayGamesPlatform Activate() { Social.Active = s_instance; return s_instance; }
        static LocalPlatform Store => Social.s_local;

        public ILocalUser localUser => Store.localUser;
        public bool IsAuthenticated() => Store.localUser.authenticated;
        public void Authenticate(Action<bool> callback) => Store.localUser.Authenticate(callback);
        public void Authenticate(Action<bool> callback, bool silent) => Store.localUser.Authenticate(callback);
        public void SignOut() { }
        public string GetUserId() => Store.localUser.id;
        public string GetUserDisplayName() => Store.localUser.userName;
        public void ReportProgress(string achievementID, double progress, Action<bool> callback) => Store.ReportProgress(achievementID, progress, callback);
        /// <summary>Adds steps to an incremental achievement; succeeds and is kept in memory.</summary>
        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback) => Store.IncrementSteps(achievementID, steps, callback);
        public void UnlockAchievement(string achievementID, Action<bool> callback) => Store.ReportProgress(achievementID, 100.0, callback);
        public void ReportScore(long score, string board, Action<bool> callback) => Store.ReportScore(score, board, callback);
        public void LoadAchievements(Action<IAchievement[]> callback) => Store.LoadAchievements(callback);
        public void ShowAchievementsUI() => Store.ShowAchievementsUI();
        public void ShowAchievementsUI(Action<int> callback) { Store.ShowAchievementsUI(); callback?.Invoke(0); }
        public void ShowLeaderboardUI() => Store.ShowLeaderboardUI();
        public void ShowLeaderboardUI(string leaderboardId) => Store.ShowLeaderboardUI();
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum DataSource { ReadCacheOrNetwork = 0, ReadNetworkOnly = 1 }
    public enum ResponseStatus { Success = 1, SuccessWithStale = 2, LicenseCheckFailed = -1, InternalError = -2, NotAuthorized = -3, VersionUpdateRequired = -4, Timeout = -5 }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum ConflictResolutionStrategy { UseLongestPlaytime = 0, UseOriginal = 1, UseUnmerged = 2, UseManual = 3, UseLastKnownGood = 4, UseMostRecentlySaved = 5 }
    public enum SavedGameRequestStatus { Success = 1, TimeoutError = -1, InternalError = -2, AuthenticationError = -3, BadInputError = -4 }
}
