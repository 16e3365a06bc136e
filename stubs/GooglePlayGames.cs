// Stand-in for the Play Games plug-in (GooglePlayGames): it works on the sign-in that UnityEngine.Social stands in
// for. No scores are loaded from any server.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { }

        public static void Activate() { }

        public void SignOut() => Social.user.authenticated = false;

        public void ShowLeaderboardUI(string leaderboardId) =>
            Debug.Log("Leaderboard " + leaderboardId + ": " + Social.scores.GetValueOrDefault(leaderboardId));
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }

    public class LeaderboardScoreData
    {
        public LeaderboardScoreData(string leaderboardId) { }

        public IScore PlayerScore => null;
    }
}
