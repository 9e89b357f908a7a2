// Stand-in for GameSparks' response types (the game server's answers): each holds the body the stand-in
// server sent, its JSON, and the errors if there were any.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
    /// <summary>
    /// The SDK's responses also expose the body as BaseData and JSONData, but here it can be
    /// reached only through the typed getters and JSONString.
    /// </summary>
    public class GSTypedResponse
    {
        protected readonly GSData data;

        internal GSTypedResponse(Dictionary<string, object> body)
        {
            data = new GSData(body);
            JSONString = JsonSerializer.Serialize(body);
            Errors = data.GetGSData("error");
        }

        public bool HasErrors { get { return Errors != null; } }
        public GSData Errors { get; private set; }
        public string JSONString { get; private set; }
    }

    /// <summary>
    /// The body holds newPlayer, but there is no getter for it, unlike the SDK's NewPlayer
    /// property, so it shows only in JSONString.
    /// </summary>
    public class AuthenticationResponse : GSTypedResponse
    {
        internal AuthenticationResponse(Dictionary<string, object> body) : base(body) { }

        public string UserId { get { return data.GetString("userId"); } }
        public string DisplayName { get { return data.GetString("displayName"); } }
    }

    public class LogEventResponse : GSTypedResponse
    {
        internal LogEventResponse(Dictionary<string, object> body) : base(body) { }
    }

    public class GetLeaderboardEntriesResponse : GSTypedResponse
    {
        internal GetLeaderboardEntriesResponse(Dictionary<string, object> body) : base(body) { }
    }

    public class LeaderboardDataResponse : GSTypedResponse
    {
        readonly List<_LeaderboardData> rows;

        internal LeaderboardDataResponse(Dictionary<string, object> body) : base(body)
        {
            object list;
            body.TryGetValue("data", out list);
            rows = (list as IEnumerable<Dictionary<string, object>> ?? Enumerable.Empty<Dictionary<string, object>>())
                .Select(row => new _LeaderboardData(row)).ToList();
        }

        public IEnumerable<_LeaderboardData> Data { get { return rows; } }
        public string LeaderboardShortCode { get { return data.GetString("leaderboardShortCode"); } }

        public class _LeaderboardData
        {
            readonly GSData row;

            internal _LeaderboardData(Dictionary<string, object> row)
            {
                this.row = new GSData(row);
            }

            public long? Rank { get { return row.GetLong("rank"); } }
            public string UserId { get { return row.GetString("userId"); } }
            public string UserName { get { return row.GetString("userName"); } }
            public GSData ExternalIds { get { return row.GetGSData("externalIds"); } }

            public string GetStringValue(string key) { return row.GetString(key); }
            public long? GetNumberValue(string key) { return row.GetLong(key); }
        }
    }
}
