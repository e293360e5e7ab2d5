// Stand-in for Google Play Games services (a sign-in service: a plain stand-in). Once activated it
// is Social's platform: it signs the local player in and keeps the scores and achievement progress
// reported to it, which the leaderboard and achievements screens print.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static PlayGamesPlatform Instance { get; private set; }
        public static bool DebugLogEnabled;

        public readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        public readonly Dictionary<string, double> achievements = new Dictionary<string, double>();

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { Instance = new PlayGamesPlatform(); }

        public static PlayGamesPlatform Activate()
        {
            if (Instance == null) Instance = new PlayGamesPlatform();
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser { get { return this; } }
        public bool authenticated { get; private set; }

        /// <summary>
        /// Sign-in here always succeeds at once and calls back true. The real service can fail or
        /// be cancelled.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            EngineHost.Print("games signed in");
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            long best;
            if (authenticated && (!scores.TryGetValue(board, out best) || best < score)) scores[board] = score;
            callback(authenticated);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (authenticated) achievements[achievementID] = progress;
            callback(authenticated);
        }

        /// <summary>
        /// Prints the kept scores instead of opening the real leaderboard screen.
        /// </summary>
        public void ShowLeaderboardUI()
        {
            foreach (KeyValuePair<string, long> s in scores) EngineHost.Print("leaderboard " + s.Key + " " + s.Value);
        }

        public void ShowAchievementsUI()
        {
            foreach (KeyValuePair<string, double> a in achievements) EngineHost.Print("achievement " + a.Key + " " + a.Value + "%");
        }
    }
}
