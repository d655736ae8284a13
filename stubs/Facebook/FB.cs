// Plain stand-in for the Facebook SDK (Facebook.Unity): sign-in and a Graph API answered from an
// in-memory graph read from graph.json. Nothing reaches a network; each call prints what it did.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
    public enum HttpMethod { GET, POST }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }
    public interface ILoginResult : IResult { }
    public interface IGraphResult : IResult { }
    public interface IShareResult : IResult { string PostId { get; } }
    public interface IAppInviteResult : IResult { }

    public class Result : ILoginResult, IGraphResult, IShareResult, IAppInviteResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public string PostId { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; } = new Dictionary<string, object>();
        public string RawResult => JsonSerializer.Serialize(ResultDictionary);
        public override string ToString() => Error ?? RawResult;
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string UserId { get; internal set; }
        public string TokenString { get; internal set; }
        public IEnumerable<string> Permissions { get; internal set; }
    }

    public static class Utilities
    {
        public static string ToCommaSeparateList(IEnumerable<string> list) => string.Join(",", list);

        public static bool TryGetValue<T>(this IDictionary<string, object> dictionary, string key, out T value)
        {
            bool found = dictionary.TryGetValue(key, out var v) && v is T;
            value = found ? (T)v : default;
            return found;
        }
    }

    public static class FB
    {
        static JsonElement graph;
        static Dictionary<string, int> scores;
        static int photos;

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

        internal static void Reset()
        {
            IsInitialized = false;
            AccessToken.CurrentAccessToken = null;
            graph = JsonDocument.Parse(Stubs.Data.Read("Facebook/graph.json")).RootElement;
            scores = graph.GetProperty("scores").EnumerateObject().ToDictionary(p => p.Name, p => p.Value.GetInt32());
        }

        static FB() { Reset(); }

        /// <summary>
        /// Only the completion delegate is used here: onHideUnity and authResponse are ignored,
        /// where the real SDK calls onHideUnity as its dialogs cover or uncover the game.
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            Console.WriteLine("[facebook] init");
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() => Console.WriteLine("[facebook] app activated");

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback) => LogIn(permissions, callback);
        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback) => LogIn(permissions, callback);

        static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            // Login always succeeds here, with every requested permission added to those already
            // held; the real SDK shows a dialog in which the player may cancel or decline some.
            var granted = (AccessToken.CurrentAccessToken?.Permissions ?? new List<string>()).Union(permissions).ToList();
            var id = graph.GetProperty("user").GetProperty("id").GetString();
            AccessToken.CurrentAccessToken = new AccessToken { UserId = id, TokenString = "token-" + id, Permissions = granted };
            Console.WriteLine("[facebook] logged in " + id + " with " + string.Join(",", granted));
            callback?.Invoke(new Result());
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
            Console.WriteLine("[facebook] logged out");
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData = null)
        {
            var result = new Result();
            var path = query.TrimStart('/').Split('?')[0];
            var user = graph.GetProperty("user");
            string me = user.GetProperty("id").GetString();
            if (!IsLoggedIn) result.Error = "An active access token must be used to query information about the current user.";
            else if (method == HttpMethod.GET && path == "me") result.ResultDictionary = Person(user);
            else if (method == HttpMethod.GET && path == me + "/friends")
                result.ResultDictionary["data"] = graph.GetProperty("friends").EnumerateArray().Select(f => (object)Person(f)).ToList();
            else if (method == HttpMethod.POST && path == "me/scores" && formData != null && int.TryParse(formData["score"], out var score))
            {
                scores[me] = score;
                result.ResultDictionary["success"] = true;
            }
            else if (method == HttpMethod.GET && path == "app/scores")
            {
                var names = graph.GetProperty("players").EnumerateArray().Concat(graph.GetProperty("friends").EnumerateArray()).Append(user)
                    .GroupBy(p => p.GetProperty("id").GetString()).ToDictionary(g => g.Key, g => g.First().GetProperty("name").GetString());
                result.ResultDictionary["data"] = scores.OrderByDescending(s => s.Value).Select(s => (object)new Dictionary<string, object>
                {
                    ["score"] = s.Value,
                    ["user"] = new Dictionary<string, object> { ["id"] = s.Key, ["name"] = names[s.Key] }
                }).ToList();
            }
            else result.Error = "Unsupported " + method + " request: " + query;
            Console.WriteLine("[facebook] " + method + " " + query + " -> " + result);
            callback?.Invoke(result);
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, WWWForm formData)
        {
            var result = new Result();
            if (IsLoggedIn && method == HttpMethod.POST && query.TrimStart('/') == "me/photos" && formData.files.Count > 0)
                result.ResultDictionary["id"] = "photo-" + ++photos;
            else result.Error = "Unsupported " + method + " request: " + query;
            Console.WriteLine("[facebook] " + method + " " + query + " (" + formData.files.Values.Sum(f => f.Length) + " bytes) -> " + result);
            callback?.Invoke(result);
        }

        static Dictionary<string, object> Person(JsonElement p) => new Dictionary<string, object>
        {
            ["id"] = p.GetProperty("id").GetString(),
            ["name"] = p.GetProperty("name").GetString(),
            ["picture"] = new Dictionary<string, object> { ["data"] = new Dictionary<string, object> { ["url"] = p.GetProperty("picture").GetString() } }
        };

        /// <summary>
        /// Sharing shows no dialog and never fails or is cancelled here; toId, caption, description
        /// and mediaSource are ignored, and the post id comes from the counter also used for photo
        /// ids.
        /// </summary>
        public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription, Uri picture, string mediaSource, FacebookDelegate<IShareResult> callback)
        {
            Console.WriteLine("[facebook] feed share " + link + " \"" + linkName + "\" " + picture);
            callback?.Invoke(new Result { PostId = "post-" + ++photos });
        }

        /// <summary>
        /// valueToSum is dropped from the printed line here, where the real SDK records it with the
        /// event.
        /// </summary>
        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
            => Console.WriteLine("[facebook] event " + logEvent + string.Concat((parameters ?? new Dictionary<string, object>()).Select(p => " " + p.Key + "=" + p.Value)));

        public static class Mobile
        {
            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl, FacebookDelegate<IAppInviteResult> callback)
            {
                Console.WriteLine("[facebook] app invite " + appLinkUrl + " " + previewImageUrl);
                var result = new Result();
                // The invite always reports completion here, with no dialog for the player to
                // cancel.
                result.ResultDictionary["didComplete"] = true;
                callback?.Invoke(result);
            }
        }
    }
}
