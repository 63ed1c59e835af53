// Stand-in for the GameSparks SDK's requests, responses and messages (GameSparks.Api.*): each
// request carries its fields to GameSparksServer, each response reads the fields of its answer.
using System;
using System.Collections.Generic;
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    public class DeviceAuthenticationRequest : GSTypedRequest<DeviceAuthenticationRequest, AuthenticationResponse>
    {
        /// <summary>Carries the phone's own id, as the SDK does.</summary>
        public DeviceAuthenticationRequest() : base(".DeviceAuthenticationRequest", d => new AuthenticationResponse(d)) => Set("deviceId", UnityEngine.SystemInfo.deviceUniqueIdentifier);
    }
    public class FacebookConnectRequest : GSTypedRequest<FacebookConnectRequest, AuthenticationResponse>
    {
        public FacebookConnectRequest() : base(".FacebookConnectRequest", d => new AuthenticationResponse(d)) { }
        public FacebookConnectRequest SetAccessToken(string token) => Set("accessToken", token);
    }
    public class ChangeUserDetailsRequest : GSTypedRequest<ChangeUserDetailsRequest, ChangeUserDetailsResponse>
    {
        public ChangeUserDetailsRequest() : base(".ChangeUserDetailsRequest", d => new ChangeUserDetailsResponse(d)) { }
        public ChangeUserDetailsRequest SetDisplayName(string name) => Set("displayName", name);
    }
    public class AccountDetailsRequest : GSTypedRequest<AccountDetailsRequest, AccountDetailsResponse>
    {
        public AccountDetailsRequest() : base(".AccountDetailsRequest", d => new AccountDetailsResponse(d)) { }
    }
    public class GetLeaderboardEntriesRequest : GSTypedRequest<GetLeaderboardEntriesRequest, GetLeaderboardEntriesResponse>
    {
        public GetLeaderboardEntriesRequest() : base(".GetLeaderboardEntriesRequest", d => new GetLeaderboardEntriesResponse(d)) { }
        public GetLeaderboardEntriesRequest SetPlayer(string player) => Set("player", player);
        public GetLeaderboardEntriesRequest SetLeaderboards(List<string> leaderboards) => Set("leaderboards", leaderboards);
    }
    public class ListVirtualGoodsRequest : GSTypedRequest<ListVirtualGoodsRequest, ListVirtualGoodsResponse>
    {
        public ListVirtualGoodsRequest() : base(".ListVirtualGoodsRequest", d => new ListVirtualGoodsResponse(d)) { }
        public ListVirtualGoodsRequest SetIncludeDisabled(bool include) => Set("includeDisabled", include);
    }
    public class BuyVirtualGoodsRequest : GSTypedRequest<BuyVirtualGoodsRequest, BuyVirtualGoodResponse>
    {
        public BuyVirtualGoodsRequest() : base(".BuyVirtualGoodsRequest", d => new BuyVirtualGoodResponse(d)) { }
        public BuyVirtualGoodsRequest SetShortCode(string code) => Set("shortCode", code);
        public BuyVirtualGoodsRequest SetQuantity(long quantity) => Set("quantity", quantity);
        public BuyVirtualGoodsRequest SetCurrencyShortCode(string code) => Set("currencyShortCode", code);
    }
    public class GooglePlayBuyGoodsRequest : GSTypedRequest<GooglePlayBuyGoodsRequest, BuyVirtualGoodResponse>
    {
        public GooglePlayBuyGoodsRequest() : base(".GooglePlayBuyGoodsRequest", d => new BuyVirtualGoodResponse(d)) { }
        public GooglePlayBuyGoodsRequest SetSignature(string signature) => Set("signature", signature);
        public GooglePlayBuyGoodsRequest SetSignedData(string data) => Set("signedData", data);
    }
    public class IOSBuyGoodsRequest : GSTypedRequest<IOSBuyGoodsRequest, BuyVirtualGoodResponse>
    {
        public IOSBuyGoodsRequest() : base(".IOSBuyGoodsRequest", d => new BuyVirtualGoodResponse(d)) { }
        public IOSBuyGoodsRequest SetReceipt(string receipt) => Set("receipt", receipt);
    }
    public class ConsumeVirtualGoodRequest : GSTypedRequest<ConsumeVirtualGoodRequest, ConsumeVirtualGoodResponse>
    {
        public ConsumeVirtualGoodRequest() : base(".ConsumeVirtualGoodRequest", d => new ConsumeVirtualGoodResponse(d)) { }
        public ConsumeVirtualGoodRequest SetShortCode(string code) => Set("shortCode", code);
        public ConsumeVirtualGoodRequest SetQuantity(long quantity) => Set("quantity", quantity);
    }
    public class LogEventRequest : GSTypedRequest<LogEventRequest, LogEventResponse>
    {
        public LogEventRequest() : base(".LogEventRequest", d => new LogEventResponse(d)) { }
        public LogEventRequest SetEventKey(string key) => Set("eventKey", key);
        public LogEventRequest SetEventAttribute(string key, string value) => Set(key, value);
        public LogEventRequest SetEventAttribute(string key, long value) => Set(key, value);
    }
    public class AroundMeLeaderboardRequest : GSTypedRequest<AroundMeLeaderboardRequest, AroundMeLeaderboardResponse>
    {
        public AroundMeLeaderboardRequest() : base(".AroundMeLeaderboardRequest", d => new AroundMeLeaderboardResponse(d)) { }
        public AroundMeLeaderboardRequest SetLeaderboardShortCode(string code) => Set("leaderboardShortCode", code);
        public AroundMeLeaderboardRequest SetEntryCount(long count) => Set("entryCount", count);
        public AroundMeLeaderboardRequest SetIncludeFirst(long count) => Set("includeFirst", count);
        public AroundMeLeaderboardRequest SetIncludeLast(long count) => Set("includeLast", count);
    }
    public class SocialLeaderboardDataRequest : GSTypedRequest<SocialLeaderboardDataRequest, LeaderboardDataResponse>
    {
        public SocialLeaderboardDataRequest() : base(".SocialLeaderboardDataRequest", d => new LeaderboardDataResponse(d)) { }
        public SocialLeaderboardDataRequest SetLeaderboardShortCode(string code) => Set("leaderboardShortCode", code);
        public SocialLeaderboardDataRequest SetEntryCount(long count) => Set("entryCount", count);
        public SocialLeaderboardDataRequest SetFriendIds(List<string> ids) => Set("friendIds", ids);
    }
    public class ListMessageRequest : GSTypedRequest<ListMessageRequest, ListMessageResponse>
    {
        public ListMessageRequest() : base(".ListMessageRequest", d => new ListMessageResponse(d)) { }
        public ListMessageRequest SetEntryCount(long count) => Set("entryCount", count);
        public ListMessageRequest SetOffset(long offset) => Set("offset", offset);
    }
    public class SendFriendMessageRequest : GSTypedRequest<SendFriendMessageRequest, SendFriendMessageResponse>
    {
        public SendFriendMessageRequest() : base(".SendFriendMessageRequest", d => new SendFriendMessageResponse(d)) { }
        public SendFriendMessageRequest SetFriendIds(List<string> ids) => Set("friendIds", ids);
        public SendFriendMessageRequest SetMessage(string message) => Set("message", message);
    }
    public class DismissMultipleMessagesRequest : GSTypedRequest<DismissMultipleMessagesRequest, DismissMultipleMessagesResponse>
    {
        public DismissMultipleMessagesRequest() : base(".DismissMultipleMessagesRequest", d => new DismissMultipleMessagesResponse(d)) { }
        public DismissMultipleMessagesRequest SetMessageIds(List<string> ids) => Set("messageIds", ids);
    }
    public class EndSessionRequest : GSTypedRequest<EndSessionRequest, EndSessionResponse>
    {
        public EndSessionRequest() : base(".EndSessionRequest", d => new EndSessionResponse(d)) { }
    }
}

namespace GameSparks.Api.Responses
{
    public class AuthenticationResponse : GSTypedResponse
    {
        public AuthenticationResponse(GSData d) : base(d) { }
        public string UserId => response.GetString("userId");
        public string DisplayName => response.GetString("displayName");
    }
    public class ChangeUserDetailsResponse : GSTypedResponse { public ChangeUserDetailsResponse(GSData d) : base(d) { } }
    public class AccountDetailsResponse : GSTypedResponse
    {
        public AccountDetailsResponse(GSData d) : base(d) { }
        public GSData Currencies => response.GetGSData("currencies");
        public GSData VirtualGoods => response.GetGSData("virtualGoods");
    }
    public class GetLeaderboardEntriesResponse : GSTypedResponse { public GetLeaderboardEntriesResponse(GSData d) : base(d) { } }
    public class ListVirtualGoodsResponse : GSTypedResponse
    {
        public ListVirtualGoodsResponse(GSData d) : base(d) { }
        public GSEnumerable<_VirtualGood> VirtualGoods => List("virtualGoods", g => new _VirtualGood(g));

        public class _VirtualGood : GSTypedResponse
        {
            public _VirtualGood(GSData d) : base(d) { }
            public string Name => response.GetString("name");
            public string ShortCode => response.GetString("shortCode");
            public string Tags => response.GetString("tags");
            public int? MaxQuantity => response.GetInt("maxQuantity");
            public GSData CurrencyCosts => response.GetGSData("currencyCosts") ?? new GSData();
        }
    }
    public class BuyVirtualGoodResponse : GSTypedResponse
    {
        public BuyVirtualGoodResponse(GSData d) : base(d) { }
        public GSData CurrenciesAdded => response.GetGSData("currenciesAdded") ?? new GSData();
    }
    public class ConsumeVirtualGoodResponse : GSTypedResponse { public ConsumeVirtualGoodResponse(GSData d) : base(d) { } }
    public class LogEventResponse : GSTypedResponse { public LogEventResponse(GSData d) : base(d) { } }
    public class LeaderboardDataResponse : GSTypedResponse
    {
        public LeaderboardDataResponse(GSData d) : base(d) { }
        public GSEnumerable<_LeaderboardData> Data => List("data", e => new _LeaderboardData(e));
        public GSEnumerable<_LeaderboardData> First => List("first", e => new _LeaderboardData(e));
        public GSEnumerable<_LeaderboardData> Last => List("last", e => new _LeaderboardData(e));

        /// <summary>
        /// This type has no properties of its own here, so an entry's fields are reached only
        /// through BaseData. In the SDK it also offers typed ones such as Rank, UserId and
        /// UserName.
        /// </summary>
        public class _LeaderboardData : GSTypedResponse { public _LeaderboardData(GSData d) : base(d) { } }
    }
    public class AroundMeLeaderboardResponse : LeaderboardDataResponse { public AroundMeLeaderboardResponse(GSData d) : base(d) { } }
    /// <summary>
    /// There is no MessageList property here, unlike the SDK; the messages are read from
    /// "messageList" in BaseData.
    /// </summary>
    public class ListMessageResponse : GSTypedResponse { public ListMessageResponse(GSData d) : base(d) { } }
    public class SendFriendMessageResponse : GSTypedResponse { public SendFriendMessageResponse(GSData d) : base(d) { } }
    public class DismissMultipleMessagesResponse : GSTypedResponse { public DismissMultipleMessagesResponse(GSData d) : base(d) { } }
    public class EndSessionResponse : GSTypedResponse { public EndSessionResponse(GSData d) : base(d) { } }
}

namespace GameSparks.Api.Messages
{
    public abstract class GSMessage : GSTypedResponse
    {
        protected GSMessage(GSData d) : base(d) { }
        public string Summary => response.GetString("summary");
    }
    public class NewHighScoreMessage : GSMessage
    {
        public NewHighScoreMessage(GSData d) : base(d) { }
        public static Action<NewHighScoreMessage> Listener;
    }
    public class FriendMessage : GSMessage
    {
        public FriendMessage(GSData d) : base(d) { }
        public static Action<FriendMessage> Listener;
    }
}
