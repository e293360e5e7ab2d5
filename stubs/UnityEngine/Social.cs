// Stand-in for the Unity engine's social API (not rebuilt): everything goes through the active
// platform, which a sign-in service (GooglePlayGames) replaces when it activates.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowAchievementsUI();
    }
}

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>Until a service activates, no platform: sign-in and reports fail.</summary>
        public static ISocialPlatform Active = new NoPlatform();

        public static ILocalUser localUser { get { return Active.localUser; } }
        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }

        /// <summary>
        /// Unity's default is a local platform whose sign-in succeeds, whereas this one refuses
        /// everything.
        /// </summary>
        class NoPlatform : ISocialPlatform, ILocalUser
        {
            public ILocalUser localUser { get { return this; } }
            public bool authenticated { get { return false; } }
            public void Authenticate(Action<bool> callback) { callback(false); }
            public void ReportScore(long score, string board, Action<bool> callback) { callback(false); }
            public void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback(false); }
            public void ShowAchievementsUI() { }
        }
    }
}
