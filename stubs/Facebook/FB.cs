// Stand-in for the Facebook SDK for Unity (Facebook.Unity): initializes, but never logs in; requests answer an error result.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }
    public interface ILoginResult : IResult { AccessToken AccessToken { get; } }
    public interface IGraphResult : IResult { Texture2D Texture { get; } }
    public interface IAppRequestResult : IResult { }
    public interface IAppLinkResult : IResult { string Url { get; } }

    class NoFacebookResult : ILoginResult, IGraphResult, IAppRequestResult, IAppLinkResult
    {
        public string Error { get; } = "Facebook is not available on this player";
        public bool Cancelled { get { return false; } }
        public string RawResult { get { return ""; } }
        public IDictionary<string, object> ResultDictionary { get; } = new Dictionary<string, object>();
        public AccessToken AccessToken { get { return null; } }
        public Texture2D Texture { get { return null; } }
        public string Url { get { return null; } }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; private set; }
        public string UserId { get; private set; }
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return false; } }

        /// <summary>
        /// onHideUnity and authResponse are ignored here, while the Facebook SDK calls onHideUnity
        /// when its dialogs cover or uncover the game.
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            Debug.Log("FB.Init (stand-in: no Facebook login on this player)");
            onInitComplete?.Invoke();
        }
        /// <summary>
        /// This stub only writes a console line, while the Facebook SDK reports the activation to
        /// Facebook's App Events.
        /// </summary>
        public static void ActivateApp() { Debug.Log("FB.ActivateApp"); }
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            callback?.Invoke(new NoFacebookResult());
        }
        /// <summary>
        /// Empty in this stub, while the Facebook SDK's LogOut clears the current access token.
        /// </summary>
        public static void LogOut() { }
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            callback?.Invoke(new NoFacebookResult());
        }
        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null,
            int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            callback?.Invoke(new NoFacebookResult());
        }
        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            // This stub only writes a console line, while the Facebook SDK sends the event and its
            // parameters to Facebook's App Events.
            Debug.Log("FB.LogAppEvent: " + logEvent + (valueToSum.HasValue ? " " + valueToSum.Value : "") + Utilities.Describe(parameters));
        }

        public static class Mobile
        {
            public static void FetchDeferredAppLinkData(FacebookDelegate<IAppLinkResult> callback = null)
            {
                callback?.Invoke(new NoFacebookResult());
            }
        }
    }

    public static class Utilities
    {
        public static bool TryGetValue<T>(this IDictionary<string, object> dictionary, string key, out T value)
        {
            value = default(T);
            if (dictionary == null || !dictionary.TryGetValue(key, out var o) || o == null) return false;
            if (o is T t) { value = t; return true; }
            try { value = (T)Convert.ChangeType(o, typeof(T), System.Globalization.CultureInfo.InvariantCulture); return true; }
            catch (Exception) { return false; }
        }

        internal static string Describe<TV>(IDictionary<string, TV> parameters)
        {
            if (parameters == null || parameters.Count == 0) return "";
            var parts = new List<string>();
            foreach (var p in parameters) parts.Add(p.Key + "=" + p.Value);
            return " {" + string.Join(", ", parts) + "}";
        }
    }
}
