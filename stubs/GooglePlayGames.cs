// Stand-in for the Google Play Games plugin (namespace GooglePlayGames), limited to what
// src/clGameCenterWrapper.cs calls. It is a plain stand-in: no Google service, network or
// account is behind it, and nobody is ever signed in.
//
// Behaviour: Activate() makes it UnityEngine.Social.Active. localUser.Authenticate calls back
// false at once; ReportScore calls back false, logs and records into Social.ReportedScores;
// ShowLeaderboardUI(id) only logs that it was asked for, with the board id.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform instance;
        private readonly ILocalUser user = new StandInLocalUser("PlayGamesPlatform");

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Activate()
        {
            if (instance == null) instance = new PlayGamesPlatform();
            Social.Active = instance;
            Debug.Log("PlayGamesPlatform (stand-in): activated, no Google account behind it");
            return instance;
        }

        public ILocalUser localUser { get { return user; } }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Social.RecordReport("PlayGamesPlatform", score, board, callback);
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            Debug.Log("PlayGamesPlatform (stand-in): leaderboard UI asked for, board " + leaderboardId + "; nothing shown");
        }
    }
}
