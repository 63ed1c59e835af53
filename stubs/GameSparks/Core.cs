// Stand-in for the GameSparks SDK's core (GameSparks.Core): requests go to the in-memory server
// (GameSparksServer) and their answers come back on a later frame, as GSData over plain
// dictionaries and lists.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameSparks.Core
{
    public static class GS
    {
        /// <summary>Raised with true on the first frame, once the server is up.</summary>
        public static Action<bool> GameSparksAvailable;
    }

    public class GSData
    {
        public IDictionary<string, object> BaseData { get; }
        public GSData() : this(new Dictionary<string, object>()) { }
        public GSData(IDictionary<string, object> data) { BaseData = data; }

        public string JSON => JsonConvert.SerializeObject(BaseData);
        object Get(string key) => BaseData.TryGetValue(key, out var v) ? v : null;

        public string GetString(string key) => Get(key)?.ToString();
        public long? GetNumber(string key) => Get(key) switch
        {
            long l => l, int i => i, double d => (long)d, bool b => b ? 1 : 0, _ => (long?)null
        };
        public int? GetInt(string key) => (int?)GetNumber(key);
        public bool? GetBoolean(string key) => Get(key) switch
        {
            bool b => b, long l => l != 0, int i => i != 0, double d => d != 0, _ => (bool?)null
        };
        public GSData GetGSData(string key) => Get(key) is IDictionary<string, object> d ? new GSData(d) : null;
        public List<GSData> GetGSDataList(string key) =>
            Get(key) is IList l ? l.OfType<IDictionary<string, object>>().Select(d => new GSData(d)).ToList() : null;

        /// <summary>JSON text to plain dictionaries, lists, strings, longs, doubles and bools.</summary>
        public static object Plain(JToken t) => t switch
        {
            JObject o => o.Properties().ToDictionary(p => p.Name, p => Plain(p.Value)),
            JArray a => a.Select(Plain).ToList(),
            JValue v => v.Value is System.Numerics.BigInteger ? (long)v : v.Value,
            _ => null
        };
    }

    public class GSRequestData : GSData
    {
        public GSRequestData AddString(string key, string value) { BaseData[key] = value; return this; }
    }

    public class GSEnumerable<T> : IEnumerable<T>
    {
        readonly IEnumerable<T> items;
        public GSEnumerable(IEnumerable<T> items) { this.items = items; }
        public IEnumerator<T> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public abstract class GSTypedResponse
    {
        protected readonly GSData response;
        protected GSTypedResponse(GSData response) { this.response = response; }
        public GSData BaseData => response;
        public GSData Errors => response.GetGSData("error");
        public bool HasErrors => Errors != null;
        public string JSONString => response.JSON;
        public GSData ScriptData => response.GetGSData("scriptData");
        protected GSEnumerable<T> List<T>(string key, Func<GSData, T> make) =>
            new GSEnumerable<T>((response.GetGSDataList(key) ?? new List<GSData>()).Select(make).ToList());
    }

    public abstract class GSTypedRequest<TRequest, TResponse> where TRequest : GSTypedRequest<TRequest, TResponse> where TResponse : GSTypedResponse
    {
        protected readonly GSRequestData request = new GSRequestData();
        readonly Func<GSData, TResponse> make;

        protected GSTypedRequest(string requestClass, Func<GSData, TResponse> make)
        {
            request.BaseData["@class"] = requestClass;
            this.make = make;
        }

        protected TRequest Set(string key, object value) { request.BaseData[key] = value; return (TRequest)this; }
        public TRequest SetScriptData(GSData data) => Set("scriptData", data.BaseData);

        /// <summary>
        /// Unlike the SDK, whose request travels to the server and changes nothing until the server
        /// handles it, this stub handles the request inside Send, so its effect on the saved
        /// records happens at once; only the callback waits, for the next GameSparksServer.Deliver.
        /// </summary>
        public void Send(Action<TResponse> callback)
        {
            var sent = (IDictionary<string, object>)GSData.Plain(JToken.Parse(request.JSON));
            GameSparksServer.Send(sent, answer => callback?.Invoke(make(new GSData(answer))));
        }
    }
}

namespace GameSparks.Platforms
{
    public interface IGameSparksTimer { }
    public interface IGameSparksWebSocket { }
}
