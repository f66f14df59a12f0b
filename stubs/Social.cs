// Stand-in for Unity's Social API (engine absent): UnityEngine.Social and the UnityEngine.SocialPlatforms
// interfaces, with a local in-memory platform whose user authenticates, which keeps reported achievements and scores,
// and whose achievements/leaderboard screens print to stdout what they would show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        internal static readonly LocalPlatform s_local = new LocalPlatform();
        static ISocialPlatform s_active;
        public static ISocialPlatform Active { get => s_active ?? s_local; set => s_active = value; }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        internal static void ResetStandIn() { s_active = null; s_local.Clear(); }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }

    public class LocalUser : ILocalUser
    {
        public bool authenticated { get; internal set; }
        public void Authenticate(Action<bool> callback) { authenticated = true; callback?.Invoke(true); }
    }

    public class Achievement
    {
        public string id { get; set; }
        public double percentCompleted { get; set; }
        public int steps { get; set; }

    }

    /// <summary>The in-memory platform behind Social.Active (and behind PlayGamesPlatform).</summary>
    public class LocalPlatform : ISocialPlatform
    {
        readonly LocalUser m_user = new LocalUser();
        readonly Dictionary<string, Achievement> m_achievements = new Dictionary<string, Achievement>();
        readonly Dictionary<string, long> m_scores = new Dictionary<string, long>();
        public ILocalUser localUser => m_user;
        internal void Clear() { m_achievements.Clear(); m_scores.Clear(); m_user.authenticated = false; }
        Achievement Get(string id)
        {
            if (!m_achievements.TryGetValue(id, out var a)) m_achievements[id] = a = new Achievement { id = id };
            return a;
        }
        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            var a = Get(achievementID);
            a.percentCompleted = Math.Max(a.percentCompleted, progress);
            callback?.Invoke(true);
        }
        public void IncrementSteps(string achievementID, int steps, Action<bool> callback)
        {
            Get(achievementID).steps += steps;
            callback?.Invoke(true);
        }
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!m_scores.TryGetValue(board, out var s) || score > s) m_scores[board] = score;
            callback?.Invoke(true);
        }
        public void ShowAchievementsUI()
        {
            var items = m_achievements.Values.OrderBy(a => a.id, StringComparer.Ordinal).Select(a =>
                a.id + " " + (a.steps > 0 && a.percentCompleted <= 0 ? a.steps + " steps" : a.percentCompleted.ToString("0.#", CultureInfo.InvariantCulture) + "%" + (a.steps > 0 ? " (" + a.steps + " steps)" : "")));
            Console.WriteLine("[achievements] " + (m_achievements.Count == 0 ? "none reported" : string.Join(", ", items)));
        }
        public void ShowLeaderboardUI()
        {
            Console.WriteLine("[leaderboard] " + (m_scores.Count == 0 ? "no scores" : string.Join(", ", m_scores.OrderBy(p => p.Key, StringComparer.Ordinal).Select(p => p.Key + " " + p.Value))));
        }
    }
}
