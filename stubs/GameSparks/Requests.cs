// Stand-in for GameSparks' request builders (calls to the game's server): the fluent setters fill the
// request and Send has GameSparksServer answer it at once, handing the response to the callback.
using System;
using System.Collections.Generic;
using System.Linq;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests
{
    public abstract class GSTypedRequest<TRequest, TResponse>
        where TRequest : GSTypedRequest<TRequest, TResponse>
        where TResponse : GSTypedResponse
    {
        /// <summary>
        /// There is only a single-callback Send here, and it receives error responses too, while
        /// the SDK also has an overload taking separate success and error callbacks.
        /// </summary>
        public void Send(Action<TResponse> callback)
        {
            var response = Answer();
            if (callback != null) callback(response);
        }

        internal abstract TResponse Answer();

        internal static Dictionary<string, object> Body(string type)
        {
            return new Dictionary<string, object> { ["@class"] = "." + type };
        }

        internal static Dictionary<string, object> ErrorBody(string type, string key, string value)
        {
            var body = Body(type);
            body["error"] = new Dictionary<string, object> { [key] = value };
            return body;
        }
    }

    public class FacebookConnectRequest : GSTypedRequest<FacebookConnectRequest, AuthenticationResponse>
    {
        string accessToken;

        public FacebookConnectRequest SetAccessToken(string accessToken)
        {
            this.accessToken = accessToken;
            return this;
        }

        internal override AuthenticationResponse Answer()
        {
            bool newPlayer;
            var player = GameSparksServer.ConnectWithFacebook(accessToken, out newPlayer);
            if (player == null)
                return new AuthenticationResponse(ErrorBody("AuthenticationResponse", "accessToken", "NOTRECOGNISED"));
            var body = Body("AuthenticationResponse");
            body["userId"] = player.Id;
            body["displayName"] = player.DisplayName;
            body["newPlayer"] = newPlayer;
            return new AuthenticationResponse(body);
        }
    }

    public class LogEventRequest : GSTypedRequest<LogEventRequest, LogEventResponse>
    {
        string eventKey;
        readonly Dictionary<string, long> attributes = new Dictionary<string, long>();

        public LogEventRequest SetEventKey(string eventKey)
        {
            this.eventKey = eventKey;
            return this;
        }

        /// <summary>
        /// Only long values can be attached here, while the SDK's LogEventRequest also takes string
        /// and GSData attribute values.
        /// </summary>
        public LogEventRequest SetEventAttribute(string key, long value)
        {
            attributes[key] = value;
            return this;
        }

        internal override LogEventResponse Answer()
        {
            const string type = "LogEventResponse";
            var player = GameSparksServer.CurrentPlayer;
            if (player == null) return new LogEventResponse(ErrorBody(type, "authentication", "NOTAUTHORIZED"));
            if (eventKey != GameSparksServer.ScoreEventKey) return new LogEventResponse(ErrorBody(type, "eventKey", "INVALID"));
            long score;
            if (!attributes.TryGetValue(GameSparksServer.ScoreAttribute, out score))
                return new LogEventResponse(ErrorBody(type, GameSparksServer.ScoreAttribute, "REQUIRED"));
            GameSparksServer.PostScore(player, score);
            return new LogEventResponse(Body(type));
        }
    }

    public class LeaderboardDataRequest : GSTypedRequest<LeaderboardDataRequest, LeaderboardDataResponse>
    {
        long? entryCount;
        string shortCode;

        public LeaderboardDataRequest SetEntryCount(long entryCount)
        {
            this.entryCount = entryCount;
            return this;
        }

        public LeaderboardDataRequest SetLeaderboardShortCode(string shortCode)
        {
            this.shortCode = shortCode;
            return this;
        }

        internal override LeaderboardDataResponse Answer()
        {
            const string type = "LeaderboardDataResponse";
            if (GameSparksServer.CurrentPlayer == null)
                return new LeaderboardDataResponse(ErrorBody(type, "authentication", "NOTAUTHORIZED"));
            if (shortCode != GameSparksServer.LeaderboardShortCode)
                return new LeaderboardDataResponse(ErrorBody(type, "leaderboardShortCode", "INVALID"));
            var ranking = GameSparksServer.Ranking();
            var rows = new List<Dictionary<string, object>>();
            for (int i = 0; i < ranking.Count && (entryCount == null || i < entryCount.Value); i++)
                rows.Add(GameSparksServer.Row(ranking[i], i + 1));
            var body = Body(type);
            body["leaderboardShortCode"] = shortCode;
            body["data"] = rows;
            return new LeaderboardDataResponse(body);
        }
    }

    public class GetLeaderboardEntriesRequest : GSTypedRequest<GetLeaderboardEntriesRequest, GetLeaderboardEntriesResponse>
    {
        List<string> leaderboards = new List<string>();

        public GetLeaderboardEntriesRequest SetLeaderboards(List<string> leaderboards)
        {
            this.leaderboards = leaderboards ?? new List<string>();
            return this;
        }

        // The signed-in player's own row in each asked leaderboard where the player has a score.
        internal override GetLeaderboardEntriesResponse Answer()
        {
            const string type = "GetLeaderboardEntriesResponse";
            var player = GameSparksServer.CurrentPlayer;
            if (player == null)
                return new GetLeaderboardEntriesResponse(ErrorBody(type, "authentication", "NOTAUTHORIZED"));
            var body = Body(type);
            foreach (var code in leaderboards.Where(c => c == GameSparksServer.LeaderboardShortCode).Distinct())
            {
                var ranking = GameSparksServer.Ranking();
                int index = ranking.FindIndex(s => s.Player.Id == player.Id);
                if (index >= 0) body[code] = GameSparksServer.Row(ranking[index], index + 1);
            }
            return new GetLeaderboardEntriesResponse(body);
        }
    }
}
