// Stand-in for the Facebook SDK (Facebook.Unity, Facebook.MiniJSON): Init works; log-in signs in one
// local user (the log-in dialog answers a moment later); graph calls, app requests and shares are
// answered from a small store kept in facebook.json under the data folder, which the calls
// themselves fill (a test or player may add friends there). The store keeps the log-in's token
// until log-out, so Init finds it again. Log-in fails when the store says "loginFails", and graph
// calls fail as on a lost connection when it says "graphFails". A friend's score is sent when the
// query's fields ask for it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Facebook.MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json) { return global::MiniJSON.Json.Deserialize(json); }
        public static string Serialize(object obj) { return global::MiniJSON.Json.Serialize(obj); }
    }
}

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
        IDictionary<string, object> ResultDictionary { get; }
    }
    public interface ILoginResult : IResult { AccessToken AccessToken { get; } }
    public interface IGraphResult : IResult { }
    public interface IAppRequestResult : IResult { }
    public interface IShareResult : IResult { }

    class Result : ILoginResult, IGraphResult, IAppRequestResult, IShareResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public string RawResult { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; }
        public AccessToken AccessToken { get { return AccessToken.CurrentAccessToken; } }
        public static Result Of(object body)
        {
            return new Result
            {
                RawResult = MiniJSON.Json.Serialize(body),
                ResultDictionary = body as IDictionary<string, object> ?? new Dictionary<string, object>()
            };
        }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string TokenString { get; internal set; }
        public string UserId { get; internal set; }
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        static string StorePath { get { return Path.Combine(Application.persistentDataPath, "facebook.json"); } }

        /// <summary>The store: me, friends (id, name, score), posted scores, app requests, feed posts.</summary>
        static Dictionary<string, object> Load()
        {
            var d = File.Exists(StorePath) ? MiniJSON.Json.Deserialize(File.ReadAllText(StorePath)) as Dictionary<string, object> : null;
            d = d ?? new Dictionary<string, object>();
            if (!d.ContainsKey("me")) d["me"] = new Dictionary<string, object> { { "id", "10001" }, { "first_name", "Player" } };
            foreach (var k in new[] { "friends", "requests", "feed" }) if (!d.ContainsKey(k)) d[k] = new List<object>();
            return d;
        }
        static void Store(Dictionary<string, object> d) { Directory.CreateDirectory(Application.persistentDataPath); File.WriteAllText(StorePath, MiniJSON.Json.Serialize(d)); }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            // The SDK keeps the access token of the last log-in until log-out.
            var store = Load();
            if (store.ContainsKey("token"))
                AccessToken.CurrentAccessToken = new AccessToken { UserId = ((Dictionary<string, object>)store["me"])["id"].ToString(), TokenString = store["token"].ToString() };
            onInitComplete?.Invoke();
        }
        /// <summary>
        /// Does nothing here, unlike the SDK, which logs an app-activation event.
        /// </summary>
        public static void ActivateApp() { }

        /// <summary>The log-in dialog answers a moment later, as the real one does.</summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            Engine.Schedule(0.1f, () => LogIn(callback));
        }

        /// <summary>
        /// No log-in dialog is shown here, and the requested permissions are ignored. Each call
        /// succeeds for the stored user unless the store holds loginFails.
        /// </summary>
        static void LogIn(FacebookDelegate<ILoginResult> callback)
        {
            var store = Load();
            if (store.ContainsKey("loginFails")) { callback?.Invoke(new Result { Error = "login failed", RawResult = "" }); return; }
            var me = (Dictionary<string, object>)store["me"];
            AccessToken.CurrentAccessToken = new AccessToken { UserId = me["id"].ToString(), TokenString = "local-" + me["id"] };
            store["token"] = AccessToken.CurrentAccessToken.TokenString;
            Store(store);
            callback?.Invoke(Result.Of(new Dictionary<string, object> { { "user_id", me["id"] }, { "access_token", AccessToken.CurrentAccessToken.TokenString } }));
        }
        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback) { LogInWithReadPermissions(permissions, callback); }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
            var store = Load();
            store.Remove("token");
            Store(store);
        }

        /// <summary>
        /// Answered from the local store, not from Facebook's Graph API. Only POST /me/scores, /me,
        /// /me/picture and /me/friends are known here, and any other path gives an error. Fields
        /// other than score do not trim the answer.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData = null)
        {
            if (!IsLoggedIn) { callback?.Invoke(new Result { Error = "not logged in", RawResult = "{}" , ResultDictionary = new Dictionary<string, object>() }); return; }
            var store = Load();
            if (store.ContainsKey("graphFails")) { callback?.Invoke(new Result { Error = "network error", RawResult = "" }); return; }
            var me = (Dictionary<string, object>)store["me"];
            string path = query.Split('?')[0];
            string[] fields = query.Split('?', '&').Where(p => p.StartsWith("fields=")).Select(p => p.Substring(7).Split(',')).FirstOrDefault() ?? new string[0];
            object body;
            if (method == HttpMethod.POST && path == "/me/scores")
            {
                me["score"] = formData != null && formData.ContainsKey("score") ? formData["score"] : "1";
                Store(store);
                body = new Dictionary<string, object> { { "success", true } };
            }
            else if (path == "/me") body = new Dictionary<string, object>(me);
            else if (path == "/me/picture")
                body = new Dictionary<string, object> { { "data", new Dictionary<string, object> { { "url", "local://picture/" + me["id"] } } } };
            else if (path == "/me/friends")
            {
                var data = new List<object>();
                foreach (Dictionary<string, object> f in (List<object>)store["friends"])
                {
                    var row = new Dictionary<string, object>
                    {
                        { "id", f["id"].ToString() }, { "name", f["name"].ToString() },
                        { "picture", new Dictionary<string, object> { { "data", new Dictionary<string, object> { { "url", "local://picture/" + f["id"] } } } } }
                    };
                    if (f.ContainsKey("score") && fields.Contains("score"))
                        row["score"] = new Dictionary<string, object> { { "data", new List<object> { new Dictionary<string, object> { { "score", f["score"] } } } } };
                    data.Add(row);
                }
                body = new Dictionary<string, object> { { "data", data } };
            }
            else { callback?.Invoke(new Result { Error = "unknown path " + path, RawResult = "{}", ResultDictionary = new Dictionary<string, object>() }); return; }
            callback?.Invoke(Result.Of(body));
        }

        /// <summary>
        /// No request dialog opens here. The request is only recorded and answered with its id, and
        /// recipients, filters, data and title are ignored.
        /// </summary>
        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null,
            int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            var store = Load();
            string id = "req" + (((List<object>)store["requests"]).Count + 1);
            ((List<object>)store["requests"]).Add(new Dictionary<string, object> { { "id", id }, { "message", message } });
            Store(store);
            callback?.Invoke(Result.Of(new Dictionary<string, object> { { "request", id } }));
        }

        /// <summary>
        /// No share dialog opens here. The post is recorded with its name and description only, and
        /// toId, link, caption, picture and media source are ignored.
        /// </summary>
        public static void FeedShare(string toId = "", Uri link = null, string linkName = "", string linkCaption = "", string linkDescription = "",
            Uri picture = null, string mediaSource = "", FacebookDelegate<IShareResult> callback = null)
        {
            var store = Load();
            if (!IsLoggedIn) { callback?.Invoke(new Result { Cancelled = true, RawResult = "" }); return; }
            var feed = (List<object>)store["feed"];
            string id = "post" + (feed.Count + 1);
            feed.Add(new Dictionary<string, object> { { "id", id }, { "name", linkName }, { "description", linkDescription } });
            Store(store);
            callback?.Invoke(Result.Of(new Dictionary<string, object> { { "postId", id } }));
        }
    }
}
