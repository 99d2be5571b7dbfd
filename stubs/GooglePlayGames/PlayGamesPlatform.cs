// Stand-in for the Google Play Games sign-in and leaderboard service: sign-in succeeds for a local
// player; reported scores are kept per leaderboard and printed, and showing a board prints it.
using System;
using System.Collections.Generic;

namespace GooglePlayGames
{
    public static class PlayGamesPlatform
    {
        public const string LocalPlayer = "LocalPlayer";
        public static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
        static bool signedIn;

        public static void Authenticate(Action<bool> callback)
        {
            signedIn = true;
            Console.WriteLine("Play Games signed in as " + LocalPlayer);
            callback(true);
        }

        /// <summary>Keeps the player's best score on the board; refused before sign-in.</summary>
        public static void ReportScore(long score, string leaderboardId, Action<bool> callback)
        {
            if (signedIn) Scores[leaderboardId] = Math.Max(score, Scores.GetValueOrDefault(leaderboardId, long.MinValue));
            Console.WriteLine("Play Games score " + score + " reported to " + leaderboardId + (signedIn ? "" : " refused: not signed in"));
            callback(signedIn);
        }

        public static void ShowLeaderboardUI(string leaderboardId) =>
            Console.WriteLine("Play Games leaderboard " + leaderboardId + ": " + LocalPlayer + " " + Scores.GetValueOrDefault(leaderboardId));
    }
}
