// Stand-in for the Facebook SDK (a sign-in service with a Graph API): a plain local version that lets the
// game run. Everything answers at once, inside the call.
//
// Host settings:
//   FB.LoginAnswer    "success" (default), "cancel" or "error": how the login dialog answers.
//   FB.LoginUserId    the signed-in user's id; when null a login makes one up (and keeps it).
//   FB.LoginUserName  the user's name; when null "User <id>".
//   FB.FriendsFile    path of the friends file below; missing or null: no friends.
//   FB.AppId          the app id the game puts in front of "/scores".
// Records (and logs): FB.Requests (every AppRequest sent) and FB.Shares (every ShareLink). FB.Reset() clears the
// SDK state (initialised, signed in, the records) but not the settings.
//
// Friends file (Graph shape, what the game reads from /me/invitable_friends and the scores call):
//   { "data": [
//       { "id": "1001", "name": "Ann",
//         "picture": { "data": { "url": "file:///path/or/http/url.png" } },
//         "score": 1200 },
//       ... ] }
// "/me/invitable_friends?limit=N" answers {"data":[...]} with the first N friends (id, name, picture).
// "<AppId>/scores" answers {"data":[{"score":1200,"user":{"id":"1001","name":"Ann"}}, ...]} for the
// friends that have a "score" (include the player's own id to give the player a score), highest first.
// "/<id>/picture?width=W&height=H" answers a blank W x H Texture2D. A login is needed for Graph calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET, POST, DELETE }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IGraphResult : IResult
    {
        Texture2D Texture { get; }
    }

    public interface IAppRequestResult : IResult
    {
        string RequestID { get; }
        IEnumerable<string> To { get; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; private set; }
        public string UserId { get; private set; }
        public IEnumerable<string> Permissions { get; private set; }

        internal string UserName;

        internal AccessToken(string tokenString, string userId, string userName, IEnumerable<string> permissions)
        {
            TokenString = tokenString;
            UserId = userId;
            UserName = userName;
            Permissions = permissions.ToList();
        }
    }

    public sealed class FB
    {
        public static string LoginAnswer = "success";
        public static string LoginUserId;
        public static string LoginUserName;
        public static string FriendsFile;
        public static string AppId = "app";

        public static readonly List<AppRequestRecord> Requests = new List<AppRequestRecord>();
        public static readonly List<ShareRecord> Shares = new List<ShareRecord>();

        public class AppRequestRecord
        {
            public string RequestId, From, Message, Title, Data;
            public List<string> To;
        }

        public class ShareRecord
        {
            public string From, Title, Description;
            public Uri ContentURL, PhotoURL;
        }

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        static int counter;
        static readonly Dictionary<string, AccessToken> issued = new Dictionary<string, AccessToken>();

        public static void Reset()
        {
            IsInitialized = false;
            AccessToken.CurrentAccessToken = null;
            Requests.Clear();
            Shares.Clear();
        }

        // What the Graph knows about a token: its user, for the game's server.
        internal static AccessToken LookUpToken(string tokenString)
        {
            AccessToken token;
            return tokenString != null && issued.TryGetValue(tokenString, out token) ? token : null;
        }

        // No dialog ever covers the game here, so onHideUnity is never called.
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            if (onInitComplete != null) onInitComplete();
        }

        // App events are not collected here.
        public static void ActivateApp() { }

        public static void LogInWithReadPermissions(IEnumerable<string> perms = null, FacebookDelegate<ILoginResult> callback = null)
        {
            var result = new Result();
            string answer = (LoginAnswer ?? "success").Trim().ToLowerInvariant();
            // Calling login before FB.Init gives an error result through the callback in this
            // stub, unlike the SDK, which throws because its Facebook object is not loaded yet.
            if (!IsInitialized) result.Error = "FB.Init has not been called";
            else if (answer == "cancel")
            {
                result.Cancelled = true;
                result.RawResult = "{\"cancelled\":true}";
            }
            else if (answer != "success") result.Error = "Login failed";
            else
            {
                if (string.IsNullOrEmpty(LoginUserId)) LoginUserId = (100000 + ++counter).ToString();
                string name = string.IsNullOrEmpty(LoginUserName) ? "User " + LoginUserId : LoginUserName;
                var token = new AccessToken("token-" + LoginUserId + "-" + ++counter, LoginUserId, name,
                    perms ?? Enumerable.Empty<string>());
                // Tokens made here carry no expiry, and LookUpToken still knows them after LogOut
                // or Reset, while the SDK's tokens have an ExpirationTime.
                issued[token.TokenString] = token;
                AccessToken.CurrentAccessToken = token;
                result.AccessToken = token;
                result.RawResult = new JsonObject
                {
                    ["access_token"] = token.TokenString,
                    ["user_id"] = token.UserId,
                    ["permissions"] = string.Join(",", token.Permissions),
                }.ToJsonString();
            }
            if (callback != null) callback(result);
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
        }

        /// <summary>
        /// formData is ignored, and Graph refuses anything but GET, unlike the SDK, which sends
        /// POST and DELETE requests with their form data.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            var result = Graph(query, method);
            if (callback != null) callback(result);
        }

        /// <summary>
        /// No friend selector opens and filters is ignored, unlike the SDK, which lets the user
        /// pick friends when to is empty and uses maxRecipients to cap those picks. Here the
        /// recipients are to, less excludeIds, cut to maxRecipients, so an empty to sends the
        /// request to nobody.
        /// </summary>
        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null,
            IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "",
            FacebookDelegate<IAppRequestResult> callback = null)
        {
            var result = new Result();
            if (!IsLoggedIn) result.Error = "Not logged in";
            else
            {
                var recipients = (to ?? Enumerable.Empty<string>()).Where(id => id != null).ToList();
                if (excludeIds != null) recipients = recipients.Except(excludeIds).ToList();
                if (maxRecipients != null) recipients = recipients.Take(maxRecipients.Value).ToList();
                var record = new AppRequestRecord
                {
                    RequestId = "request-" + ++counter,
                    From = AccessToken.CurrentAccessToken.UserId,
                    Message = message,
                    Title = title,
                    Data = data,
                    To = recipients,
                };
                Requests.Add(record);
                Debug.Log("FB.AppRequest \"" + message + "\" to " + string.Join(", ", recipients));
                result.RequestID = record.RequestId;
                result.To = recipients;
                result.RawResult = new JsonObject
                {
                    ["request"] = record.RequestId,
                    ["to"] = new JsonArray(recipients.Select(id => (JsonNode)id).ToArray()),
                }.ToJsonString();
            }
            if (callback != null) callback(result);
        }

        /// <summary>
        /// No share dialog opens and there is no callback parameter, unlike the SDK's ShareLink,
        /// which reports an IShareResult. The share is recorded even when nobody is signed in, with
        /// From left null.
        /// </summary>
        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null)
        {
            Debug.Log("FB.ShareLink " + contentURL);
            Shares.Add(new ShareRecord
            {
                From = IsLoggedIn ? AccessToken.CurrentAccessToken.UserId : null,
                ContentURL = contentURL,
                Title = contentTitle,
                Description = contentDescription,
                PhotoURL = photoURL,
            });
        }

        /// <summary>
        /// Only the three query shapes below get an answer, and any other path gives an error
        /// result, while the real Graph API serves many more.
        /// </summary>
        static Result Graph(string query, HttpMethod method)
        {
            var result = new Result();
            if (!IsLoggedIn) { result.Error = "Not logged in"; return result; }
            if (method != HttpMethod.GET) { result.Error = "Only GET is answered here"; return result; }

            string path = query ?? "", queryString = "";
            int mark = path.IndexOf('?');
            if (mark >= 0) { queryString = path.Substring(mark + 1); path = path.Substring(0, mark); }
            path = path.Trim('/');
            var parameters = new Dictionary<string, string>();
            foreach (var pair in queryString.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0) parameters[pair.Substring(0, eq)] = Uri.UnescapeDataString(pair.Substring(eq + 1));
            }
            var parts = path.Split('/');

            if (path == "me/invitable_friends")
            {
                var friends = ReadFriends();
                int limit;
                string limitText;
                if (parameters.TryGetValue("limit", out limitText) && int.TryParse(limitText, out limit))
                    friends = friends.Take(limit).ToList();
                var data = new JsonArray();
                foreach (var friend in friends)
                {
                    var entry = (JsonObject)friend.DeepClone();
                    entry.Remove("score");
                    data.Add(entry);
                }
                result.RawResult = new JsonObject { ["data"] = data }.ToJsonString();
            }
            else if (parts.Length == 2 && parts[1] == "scores")
            {
                var data = new JsonArray();
                foreach (var friend in ReadFriends().Where(f => f["score"] != null)
                    .OrderByDescending(f => f["score"].GetValue<long>()))
                {
                    data.Add(new JsonObject
                    {
                        ["score"] = friend["score"].GetValue<long>(),
                        ["user"] = new JsonObject
                        {
                            ["id"] = friend["id"] == null ? null : friend["id"].DeepClone(),
                            ["name"] = friend["name"] == null ? null : friend["name"].DeepClone(),
                        },
                    });
                }
                result.RawResult = new JsonObject { ["data"] = data }.ToJsonString();
            }
            else if (parts.Length == 2 && parts[1] == "picture" && parts[0].Length > 0)
            {
                int width = Size(parameters, "width"), height = Size(parameters, "height");
                result.Texture = new Texture2D(width, height);
                result.RawResult = "";
            }
            else result.Error = "Unsupported Graph query: " + query;
            return result;
        }

        static int Size(Dictionary<string, string> parameters, string key)
        {
            string text;
            int size;
            return parameters.TryGetValue(key, out text) && int.TryParse(text, out size) && size > 0 ? size : 50;
        }

        static List<JsonObject> ReadFriends()
        {
            var friends = new List<JsonObject>();
            if (string.IsNullOrEmpty(FriendsFile) || !File.Exists(FriendsFile)) return friends;
            var root = JsonNode.Parse(File.ReadAllText(FriendsFile));
            var data = root == null ? null : root["data"] as JsonArray;
            if (data == null) return friends;
            foreach (var item in data)
                if (item is JsonObject) friends.Add((JsonObject)item);
            return friends;
        }

        class Result : ILoginResult, IGraphResult, IAppRequestResult
        {
            public string Error { get; set; }
            public bool Cancelled { get; set; }
            public string RawResult { get; set; }
            public AccessToken AccessToken { get; set; }
            public Texture2D Texture { get; set; }
            public string RequestID { get; set; }
            public IEnumerable<string> To { get; set; }
        }
    }
}
