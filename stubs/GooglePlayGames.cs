// Stand-in for the Play Games plug-in (GooglePlayGames): it works on the sign-in and the scores that UnityEngine.Social
// stands in for. No scores are loaded from any server.
using System;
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

        // Answers with the player's score on that board, if any.
        public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection,
            LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback) => callback(new LeaderboardScoreData(leaderboardId)
        {
            PlayerScore = Social.scores.TryGetValue(leaderboardId, out long value) ? new Score(value) : null
        });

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

    public enum LeaderboardStart { PlayerCentered }

    public enum LeaderboardCollection { Public }

    public enum LeaderboardTimeSpan { AllTime }

    public class LeaderboardScoreData
    {
        public LeaderboardScoreData(string leaderboardId) { }

        public IScore PlayerScore { get; internal set; }
    }

    class Score : IScore
    {
        public Score(long value) => this.value = value;

        public long value { get; }
    }
}
