// Stand-in for the Facebook SDK (Facebook.Unity), a sign-in service: init calls back, nobody is
// logged in, a login answers Cancelled (after a second, as a sign-in dialog the player closes),
// graph calls and invites answer Cancelled. As the SDK's, the answers come on a later frame.
// Facebook.MiniJSON is a working JSON parser on Newtonsoft.Json.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
    public enum HttpMethod { GET }

    public interface IResult
    {
        bool Cancelled { get; }
        string Error { get; }
        string RawResult { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }
    public interface ILoginResult : IResult { }
    public interface IGraphResult : IResult { Texture2D Texture { get; } }
    public interface IAppInviteResult : IResult { }

    class CancelledResult : ILoginResult, IGraphResult, IAppInviteResult
    {
        public bool Cancelled => true;
        public string Error => null;
        public string RawResult => "";
        public IDictionary<string, object> ResultDictionary { get; } = new Dictionary<string, object>();
        public Texture2D Texture => null;
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken => null;
        public string TokenString => "";
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn => false;

        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            Engine.Later(() => onInitComplete?.Invoke());
        }
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback) =>
            Engine.Later(() => callback?.Invoke(new CancelledResult()), 1f);
        public static void LogOut() { }
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback) =>
            Engine.Later(() => callback?.Invoke(new CancelledResult()));

        public static class Mobile
        {
            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null) =>
                Engine.Later(() => callback?.Invoke(new CancelledResult()));
        }
    }
}

namespace Facebook.MiniJSON
{
    public static class Json
    {
        /// <summary>JSON text to dictionaries, lists, strings, longs, doubles and bools.</summary>
        public static object Deserialize(string json) =>
            string.IsNullOrEmpty(json) ? null : GameSparks.Core.GSData.Plain(Newtonsoft.Json.Linq.JToken.Parse(json));
    }
}
