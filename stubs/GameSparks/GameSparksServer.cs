// Stand-in for the GameSparks backend (the game's server): a plain server keeping its players and scores in
// gamesparks.json beside the saved prefs (Application.persistentDataPath), read again on every request, so
// runs with other Facebook users build one leaderboard.
// FacebookConnectRequest signs the player in with a Facebook token (the Facebook stand-in says whose it
// is); the event ScoreEventKey keeps each player's best ScoreAttribute value, and the leaderboard
// LeaderboardShortCode ranks those bests, highest first (rank 1), earlier posts first on a tie.
// Requests other than the sign-in need a signed-in player. GameSparksServer.Reset() forgets the signed-in player.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Facebook.Unity;
using UnityEngine;

namespace GameSparks.Api
{
    public static class GameSparksServer
    {
        // The server's configuration: the score event and the leaderboard it feeds.
        public static string ScoreEventKey = "SUBMIT_SCORE";
        public static string ScoreAttribute = "SCORE";
        public static string LeaderboardShortCode = "LEADERBOARD";

        public class Player
        {
            public string Id, DisplayName, FacebookId;
        }

        public class Score
        {
            public Player Player;
            public long Value;
            public long Order;
        }

        static Dictionary<string, Player> playersByFacebookId = new Dictionary<string, Player>();
        static Dictionary<string, Score> bestScores = new Dictionary<string, Score>();
        static long postCount;
        static readonly JsonSerializerOptions json = new JsonSerializerOptions { IncludeFields = true };
        static string StoreFile => Path.Combine(Application.persistentDataPath, "gamesparks.json");

        static void Load()
        {
            (playersByFacebookId, bestScores, postCount) = File.Exists(StoreFile)
                ? JsonSerializer.Deserialize<(Dictionary<string, Player>, Dictionary<string, Score>, long)>(File.ReadAllText(StoreFile), json)
                : (new Dictionary<string, Player>(), new Dictionary<string, Score>(), 0);
            foreach (var s in bestScores.Values) s.Player = playersByFacebookId[s.Player.FacebookId];
        }

        static void Save()
        {
            File.WriteAllText(StoreFile, JsonSerializer.Serialize((playersByFacebookId, bestScores, postCount), json));
        }

        // The player this client is signed in as, or null.
        public static Player CurrentPlayer { get; private set; }

        public static void Reset()
        {
            playersByFacebookId.Clear();
            bestScores.Clear();
            postCount = 0;
            CurrentPlayer = null;
        }

        // Null when the token is not one Facebook gave out.
        internal static Player ConnectWithFacebook(string accessToken, out bool newPlayer)
        {
            newPlayer = false;
            Load();
            var token = FB.LookUpToken(accessToken);
            if (token == null) return null;
            Player player;
            if (!playersByFacebookId.TryGetValue(token.UserId, out player))
            {
                newPlayer = true;
                player = new Player { Id = "player-" + (playersByFacebookId.Count + 1), FacebookId = token.UserId };
                playersByFacebookId[token.UserId] = player;
            }
            player.DisplayName = token.UserName;
            CurrentPlayer = player;
            Save();
            return player;
        }

        internal static void PostScore(Player player, long value)
        {
            Load();
            Score best;
            if (bestScores.TryGetValue(player.Id, out best) && best.Value >= value) return;
            bestScores[player.Id] = new Score { Player = player, Value = value, Order = ++postCount };
            Save();
        }

        // The leaderboard, best first.
        public static List<Score> Ranking()
        {
            Load();
            return bestScores.Values.OrderByDescending(s => s.Value).ThenBy(s => s.Order).ToList();
        }

        // One leaderboard row as the server sends it.
        internal static Dictionary<string, object> Row(Score score, long rank)
        {
            return new Dictionary<string, object>
            {
                ["userId"] = score.Player.Id,
                ["userName"] = score.Player.DisplayName,
                ["externalIds"] = new Dictionary<string, object> { ["FB"] = score.Player.FacebookId },
                ["rank"] = rank,
                [ScoreAttribute] = score.Value,
            };
        }
    }
}
