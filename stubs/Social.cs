// Stand-in for Unity's social API (UnityEngine.Social and the UnityEngine.SocialPlatforms /
// .GameCenter types), limited to what src/clGameCenterWrapper.cs uses. It is a plain stand-in:
// no game service, network or account is behind it, and nobody is ever signed in.
//
// Behaviour: localUser.Authenticate calls back false at once (synchronously). ReportScore calls
// back false at once, logs one line and records the report in Social.ReportedScores (a static
// list of (score, board) that hosts and tests can read and clear). Social.Active starts as a
// local no-account platform; GooglePlayGames.PlayGamesPlatform.Activate() replaces it.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        private static ISocialPlatform active;

        public static ISocialPlatform Active
        {
            get { return active ?? (active = new StandInLocalPlatform()); }
            set { active = value; }
        }

        public static ILocalUser localUser { get { return Active.localUser; } }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }

        /// <summary>Every score reported through any stand-in platform, in order.</summary>
        public static readonly List<(long score, string board)> ReportedScores = new List<(long score, string board)>();

        /// <summary>Forgets the reports and the activated platform (UnityHost.Reset).</summary>
        internal static void ResetState()
        {
            ReportedScores.Clear();
            active = null;
        }

        internal static void RecordReport(string platform, long score, string board, Action<bool> callback)
        {
            ReportedScores.Add((score, board));
            Debug.Log(platform + " (stand-in): score " + score + " for leaderboard " + board + " recorded, not sent (no account signed in)");
            if (callback != null) callback(false);
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
        string userName { get; }
        string id { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
    }

    /// <summary>A local user that is never signed in.</summary>
    internal sealed class StandInLocalUser : ILocalUser
    {
        private readonly string platform;
        public StandInLocalUser(string platform) { this.platform = platform; }

        public void Authenticate(Action<bool> callback)
        {
            Debug.Log(platform + " (stand-in): sign-in requested, no account here, answering false");
            if (callback != null) callback(false);
        }

        public bool authenticated { get { return false; } }
        public string userName { get { return string.Empty; } }
        public string id { get { return string.Empty; } }
    }

    /// <summary>Default Social.Active before any platform is activated.</summary>
    internal sealed class StandInLocalPlatform : ISocialPlatform
    {
        private readonly ILocalUser user = new StandInLocalUser("Social");
        public ILocalUser localUser { get { return user; } }
        public void ReportScore(long score, string board, Action<bool> callback) { Social.RecordReport("Social", score, board, callback); }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    /// <summary>src/ only imports this namespace; no member of it is used.</summary>
    public class GameCenterPlatform { }
}
