// Stand-in for the game's GameSparks server: answers the client's requests from one player
// record per device and a catalog data file (catalog.json beside it). Answers arrive on a later
// frame, delivered by the GameSparksUnity object of the start scene.
// Players, scores, messages and tournament entries are kept in gamesparks.json in the
// persistent data path; the catalog (goods, prices, rewards, bonuses, promo codes, tournaments)
// is read-only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameSparks.Api.Messages;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using GameSparks.Core;

namespace GameSparks.Core
{
    public static class GameSparksServer
    {
        static readonly List<Action> answers = new List<Action>();

        internal static void Send(IDictionary<string, object> request, Action<IDictionary<string, object>> callback)
        {
            IDictionary<string, object> answer = Handle(request);
            answers.Add(() => callback(answer));
        }

        /// <summary>Delivers the answers (and pushed messages) queued before this frame; a callback
        /// that throws is logged and does not hold back the others.</summary>
        public static void Deliver()
        {
            var due = answers.ToArray();
            answers.Clear();
            foreach (var a in due)
                try { a(); } catch (Exception e) { Engine.LogException(e); }
        }

        /// <summary>Drops the queued answers and the cached state (it is read again from the data dir).</summary>
        public static void Reset()
        {
            answers.Clear();
            state = null;
            current = null;
            ClockShift = TimeSpan.Zero;
        }

        // ---- state ----

        class Score { public long score; public string when; }
        class Message { public string fromId, message, messageId, playerId, summary, who; public bool notification = true; }
        class Player
        {
            public string id, deviceId, fbId, displayName = "", skin;
            public Dictionary<string, long> currencies = new Dictionary<string, long>(), goods = new Dictionary<string, long>();
            public HashSet<string> bonuses = new HashSet<string>(), promoCodes = new HashSet<string>();
            public Score best;
            public DateTime? lastDailyBonus;
            public List<Message> messages = new List<Message>();
        }
        class State
        {
            public Dictionary<string, Player> players = new Dictionary<string, Player>();
            /// <summary>Tournament id -> user id -> best score; the player joins with 0.</summary>
            public Dictionary<string, Dictionary<string, Score>> tournaments = new Dictionary<string, Dictionary<string, Score>>();
            public HashSet<string> awarded = new HashSet<string>();
        }

        static State state;
        static JObject catalog;
        static string current;

        /// <summary>The server's records, in GAME_SERVER_DIR (default: the phone's GAME_DATA_DIR); phones that share it share the server.</summary>
        static string FilePath => Path.Combine(Environment.GetEnvironmentVariable("GAME_SERVER_DIR") is string dir && dir != "" ? dir : Application.persistentDataPath, "gamesparks.json");
        static State S => state ??= File.Exists(FilePath) ? JsonConvert.DeserializeObject<State>(File.ReadAllText(FilePath)) : new State();
        static JObject Catalog => catalog ??= JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "GameSparks", "catalog.json")));
        static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(S, Formatting.Indented));
        }

        static string NewId() => Guid.NewGuid().ToString("N").Substring(0, 24);
        /// <summary>Moves the server's clock, so a test can let a tournament end; Reset puts it back.</summary>
        public static TimeSpan ClockShift;
        static DateTime UtcNow => DateTime.UtcNow + ClockShift;
        static string Now => UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'");
        static long NowSeconds => new DateTimeOffset(UtcNow).ToUnixTimeSeconds();

        // ---- requests ----

        static IDictionary<string, object> Handle(IDictionary<string, object> request)
        {
            JObject answer;
            try
            {
                state = null;
                answer = Answer(request);
                Save();
            }
            catch (Exception e)
            {
                Debug.LogError("GameSparks stand-in: " + e);
                answer = Error("exception");
            }
            return (IDictionary<string, object>)GSData.Plain(answer);
        }

        class Refused : Exception { public Refused(string id) : base(id) { } }

        static JObject Error(string errorId) => new JObject { ["error"] = new JObject { ["errorId"] = errorId } };
        static JObject Ok(JObject scriptData = null, JObject rest = null)
        {
            var a = rest ?? new JObject();
            a["scriptData"] = scriptData ?? new JObject();
            return a;
        }

        static JObject Answer(IDictionary<string, object> r)
        {
            string Str(string key) => r.TryGetValue(key, out var v) ? v?.ToString() : null;
            long Num(string key) => r.TryGetValue(key, out var v) && v != null ? Convert.ToInt64(v) : 0;
            List<string> Ids(string key) => r.TryGetValue(key, out var v) && v is IEnumerable<object> l ? l.Select(o => o?.ToString()).ToList() : new List<string>();

            string type = Str("@class");
            try
            {
                switch (type)
                {
                    case ".DeviceAuthenticationRequest":
                        string device = Str("deviceId");
                        if (string.IsNullOrEmpty(device)) return Error("deviceId_invalid");
                        return Authenticate(p => p.deviceId == device, p => p.deviceId = device);
                    case ".FacebookConnectRequest":
                        string token = Str("accessToken");
                        if (string.IsNullOrEmpty(token)) return Error("accessToken_invalid");
                        return Authenticate(p => p.fbId == token, p => p.fbId = token);
                }
                if (current == null || !S.players.TryGetValue(current, out Player me)) return Error("NOTAUTHORIZED");
                switch (type)
                {
                    case ".ChangeUserDetailsRequest":
                        me.displayName = Str("displayName") ?? "";
                        return Ok();
                    case ".AccountDetailsRequest": return AccountDetails(me, r.TryGetValue("scriptData", out var sd) ? sd as IDictionary<string, object> : null);
                    case ".GetLeaderboardEntriesRequest":
                        var who = Str("player") ?? me.id;
                        var found = Ok();
                        foreach (string code in Ids("leaderboards"))
                        {
                            var entry = Board(code).FirstOrDefault(e => (string)e["userId"] == who);
                            if (entry != null) found[code] = entry;
                        }
                        return found;
                    case ".ListVirtualGoodsRequest": return Ok(null, new JObject { ["virtualGoods"] = Catalog["virtualGoods"].DeepClone() });
                    case ".BuyVirtualGoodsRequest": return Buy(me, Str("shortCode"), Math.Max(1, Num("quantity")), Str("currencyShortCode"));
                    case ".ConsumeVirtualGoodRequest":
                        Take(me.goods, Str("shortCode"), Num("quantity"), "not_enough_items");
                        return Ok();
                    case ".GooglePlayBuyGoodsRequest":
                    case ".IOSBuyGoodsRequest": return StorePurchase(me, Str("signature"), Str("signedData") ?? Str("receipt"));
                    case ".LogEventRequest": return LogEvent(me, Str("eventKey"), Str, Num);
                    case ".AroundMeLeaderboardRequest":
                        var board = Board(Str("leaderboardShortCode"));
                        int at = board.FindIndex(e => (string)e["userId"] == me.id), n = (int)Num("entryCount");
                        return Ok(null, new JObject
                        {
                            ["data"] = new JArray(at < 0 ? board.Take(0) : board.Skip(Math.Max(0, at - n)).Take(2 * n + 1)),
                            ["first"] = new JArray(board.Take((int)Num("includeFirst"))),
                            ["last"] = new JArray(board.Skip(Math.Max(0, board.Count - (int)Num("includeLast"))))
                        });
                    case ".SocialLeaderboardDataRequest":
                        var friends = new HashSet<string>(Ids("friendIds")) { me.id };
                        var social = Board(Str("leaderboardShortCode"), p => friends.Contains(p)).Take((int)Num("entryCount"));
                        return Ok(null, new JObject { ["data"] = new JArray(social) });
                    case ".ListMessageRequest":
                        var list = Enumerable.Reverse(me.messages).Skip((int)Num("offset")).Take(r.ContainsKey("entryCount") ? (int)Num("entryCount") : 50);
                        return Ok(null, new JObject { ["messageList"] = JArray.FromObject(list) });
                    case ".SendFriendMessageRequest": return SendMessage(me, Ids("friendIds"), Str("message"));
                    case ".DismissMultipleMessagesRequest":
                        var ids = Ids("messageIds");
                        me.messages.RemoveAll(m => ids.Contains(m.messageId));
                        return Ok();
                    case ".EndSessionRequest":
                        current = null;
                        return Ok();
                }
                return Error("unsupported_request " + type);
            }
            catch (Refused e) { return Error(e.Message); }
        }

        static JObject Authenticate(Func<Player, bool> match, Action<Player> bind)
        {
            var p = S.players.Values.FirstOrDefault(match);
            bool isNew = p == null;
            if (isNew)
            {
                p = new Player { id = NewId() };
                bind(p);
                foreach (var c in (JObject)Catalog["startCurrencies"]) p.currencies[c.Key] = (long)c.Value;
                foreach (var g in (JObject)Catalog["startGoods"]) p.goods[g.Key] = (long)g.Value;
                S.players[p.id] = p;
            }
            current = p.id;
            return Ok(null, new JObject { ["displayName"] = p.displayName, ["userId"] = p.id, ["newPlayer"] = isNew });
        }

        static JObject AccountDetails(Player me, IDictionary<string, object> scriptData)
        {
            // Finished tournaments pay their winners first, so the totals below hold the prize.
            foreach (string id in S.tournaments.Keys.ToList())
            {
                string name = id.Substring(0, id.LastIndexOf('_'));
                long period = long.Parse(id.Substring(name.Length + 1));
                if (Catalog["tournaments"][name] != null && period < Period(name)) Tournament(name, period);
            }
            string client = scriptData != null && scriptData.TryGetValue("clientVersion", out var v) ? v?.ToString() : null;
            if (client != null && (!Version.TryParse(client, out var cv) || cv < Version.Parse((string)Catalog["minClientVersion"])))
                return Error("client_version_is_invalid");

            var sd = new JObject
            {
                ["mysteryBoxRewards"] = new JArray(Catalog["mysteryBoxRewards"].Select(m => new JObject
                {
                    ["_id"] = new JObject { ["$oid"] = m["id"] },
                    ["CATEGORY_ID"] = m["CATEGORY_ID"],
                    ["ITEM_TYPE"] = m["ITEM_TYPE"],
                    ["AMOUNT"] = m["AMOUNT"]
                })),
                ["dailyBonusData"] = new JObject { ["timeToGetNextBonus"] = DailyBonusWait(me), ["claimed"] = 0 },
                ["bonus_fbFriendsInfo"] = new JArray(Catalog["singleUseBonuses"].Where(b => b["friendsRequired"] != null).Select(b => b.DeepClone())),
                ["backedVersion"] = Catalog["backendVersion"]
            };
            foreach (var b in Catalog["singleUseBonuses"]) sd[(string)b["bonusID"]] = me.bonuses.Contains((string)b["bonusID"]);

            var currencies = new JObject();
            foreach (string c in Catalog["currencies"]) currencies[c] = Get(me.currencies, c);
            return Ok(sd, new JObject
            {
                ["displayName"] = me.displayName,
                ["userId"] = me.id,
                ["currencies"] = currencies,
                ["virtualGoods"] = JObject.FromObject(me.goods.Where(g => g.Value > 0).ToDictionary(g => g.Key, g => g.Value))
            });
        }

        static JObject Buy(Player me, string code, long quantity, string currency)
        {
            var good = Good(code);
            long price = (long?)good?["currencyCosts"]?[currency ?? ""] ?? 0;
            if (price <= 0) throw new Refused("item_not_for_sale");
            var max = (long?)good["maxQuantity"];
            if (max != null && Get(me.goods, code) + quantity > max) throw new Refused("max_quantity_reached");
            Take(me.currencies, currency, price * quantity, "currency_insufficient");
            Add(me.goods, code, quantity);
            return Ok(null, new JObject
            {
                ["boughtItems"] = new JArray(new JObject { ["shortCode"] = code, ["quantity"] = quantity }),
                ["currencyConsumed"] = price * quantity,
                ["currencyShortCode"] = currency,
                ["currenciesAdded"] = new JObject()
            });
        }

        /// <summary>A store receipt: only a paid one (signature and a product id) credits the pack.</summary>
        static JObject StorePurchase(Player me, string signature, string data)
        {
            JObject json = null;
            try { json = JObject.Parse(data ?? ""); } catch (JsonException) { }
            if (json?["json"] != null) { signature ??= (string)json["signature"]; json = JObject.Parse((string)json["json"]); }
            var good = Good((string)json?["productId"]);
            if (string.IsNullOrEmpty(signature) || good?["grants"] == null) return Error("receipt_invalid");
            var added = (JObject)good["grants"].DeepClone();
            foreach (var c in added) Add(me.currencies, c.Key, (long)c.Value);
            return Ok(null, new JObject
            {
                ["boughtItems"] = new JArray(new JObject { ["shortCode"] = good["shortCode"], ["quantity"] = 1 }),
                ["currenciesAdded"] = added
            });
        }

        static JObject LogEvent(Player me, string key, Func<string, string> Str, Func<string, long> Num)
        {
            switch (key)
            {
                case "_CLAIM_SINGLE_USE_BONUS":
                    string bonusId = Str("_BONUS_ID");
                    var bonus = Catalog["singleUseBonuses"].FirstOrDefault(b => (string)b["bonusID"] == bonusId);
                    if (bonus == null) throw new Refused("bonus_unknown");
                    if (!me.bonuses.Add(bonusId)) throw new Refused("bonus_already_claimed");
                    Credit(me, bonus);
                    return Totals(me);
                case "_ACTIVATE_PROMO_CODE":
                    string code = (Str("promoCode") ?? "").Trim().ToUpperInvariant();
                    var promo = Catalog["promoCodes"][code];
                    if (promo == null) throw new Refused("promo_code_invalid");
                    if (!me.promoCodes.Add(code)) throw new Refused("promo_code_already_used");
                    Credit(me, promo);
                    return Totals(me);
                case "_ADD_CURRENCY":
                    Add(me.currencies, "_COINS", Math.Max(0, Num("_COINS_TO_ADD")));
                    Add(me.currencies, "_TOKENS", Math.Max(0, Num("_TOKENS_TO_ADD")));
                    return Totals(me);
                case "_CONSUME_CURRENCY":
                    long coins = Math.Max(0, Num("_COINS_TO_CONSUME")), tokens = Math.Max(0, Num("_TOKENS_TO_CONSUME"));
                    if (Get(me.currencies, "_COINS") < coins || Get(me.currencies, "_TOKENS") < tokens) throw new Refused("currency_insufficient");
                    Add(me.currencies, "_COINS", -coins);
                    Add(me.currencies, "_TOKENS", -tokens);
                    return Totals(me);
                case "_PROCESS_IAP":
                    var pack = Good(Str("ITEM_CODE"))?["grants"];
                    if (pack == null) throw new Refused("item_unknown");
                    Credit(me, pack);
                    return Totals(me);
                case "_GAME_OVER":
                    Add(me.currencies, "_COINS", Math.Max(0, Num("_COINS")));
                    Add(me.currencies, "_TOKENS", Math.Max(0, Num("_TOKENS")));
                    return Totals(me);
                case "_CONSUME_MYSTERYBOX":
                    var reward = Catalog["mysteryBoxRewards"].FirstOrDefault(m => (string)m["id"] == Str("_ID"));
                    if (reward == null) throw new Refused("mysterybox_reward_unknown");
                    string item = (string)reward["ITEM_TYPE"];
                    long amount = (long)reward["AMOUNT"] * (Num("_DOUBLED") == 1 ? 2 : 1);
                    bool isCurrency = Catalog["currencies"].Any(c => (string)c == item);
                    if (isCurrency) Add(me.currencies, item, amount);
                    else if (Good(item) != null) Add(me.goods, item, amount);
                    else throw new Refused("mysterybox_reward_unknown");
                    var box = Totals(me);
                    foreach (string c in Catalog["currencies"]) box["scriptData"][c] = Get(me.currencies, c);
                    box["scriptData"]["AddedShields"] = item == "_SHIELD" ? amount : 0;
                    return box;
                case "_CHECK_DAILY_BONUS":
                    bool claim = Num("AUTO_CLAIM") == 1 && DailyBonusWait(me) == 0;
                    if (claim) me.lastDailyBonus = UtcNow;
                    return Ok(new JObject { ["timeToGetNextBonus"] = DailyBonusWait(me), ["claimed"] = claim ? 1 : 0 });
                case "_GET_CURRENT_TOURNAMENT":
                case "_GET_LAST_FINISHED_TOURNAMENT":
                case "_GET_PLAYER_TOURNAMENT":
                    string name = Str("_NAME") ?? "daily";
                    if (Catalog["tournaments"][name] == null) return Ok();
                    long period = Period(name);
                    if (key == "_GET_LAST_FINISHED_TOURNAMENT") period--;
                    string id = TournamentId(name, period);
                    if (key == "_GET_PLAYER_TOURNAMENT" && !(S.tournaments.TryGetValue(id, out var joined) && joined.ContainsKey(me.id))) return Ok();
                    return Ok(new JObject { ["tournament"] = Tournament(name, period) });
                case "_JOIN_TO_TOURNAMENT":
                    string tid = Str("_TOURNAMENT_ID") ?? "";
                    string tname = tid.Split('_')[0];
                    if (Catalog["tournaments"][tname] == null || tid != TournamentId(tname, Period(tname))) throw new Refused("tournament_not_running");
                    if (!S.tournaments.TryGetValue(tid, out var entries)) S.tournaments[tid] = entries = new Dictionary<string, Score>();
                    var t = Catalog["tournaments"][tname];
                    if (entries.ContainsKey(me.id)) throw new Refused("tournament_already_joined");
                    if (entries.Count >= (long)t["maxParticipantsAmount"]) throw new Refused("tournament_full");
                    Take(me.currencies, "_TOKENS", (long?)t["fee"]["_TOKENS"] ?? 0, "currency_insufficient");
                    entries[me.id] = new Score { score = 0, when = Now };
                    return Totals(me);
                case "_SUBMIT_SCORE_TOURNAMENT":
                    string partition = Str("_PARTITION") ?? "";
                    string pname = partition.Split('_')[0];
                    if (Catalog["tournaments"][pname] == null || partition != TournamentId(pname, Period(pname))
                        || !S.tournaments.TryGetValue(partition, out var tEntries) || !tEntries.ContainsKey(me.id))
                        throw new Refused("tournament_not_joined");
                    if (Num("_SCORE") > tEntries[me.id].score) tEntries[me.id] = new Score { score = Num("_SCORE"), when = Now };
                    return Ok();
                case "SUBMIT_SCORE":
                    long score = Num("_SCORE");
                    if (me.best == null || score > me.best.score)
                    {
                        me.best = new Score { score = score, when = Now };
                        if (score <= 0) return Ok();
                        var summary = new GSData(new Dictionary<string, object> { ["summary"] = "New high score: " + score + "!", ["leaderboardShortCode"] = "_BEST_PLAYERS" });
                        answers.Add(() => NewHighScoreMessage.Listener?.Invoke(new NewHighScoreMessage(summary)));
                    }
                    return Ok();
                case "_SELECT_SKIN":
                    me.skin = Str("_SKIN_ID");
                    return Ok();
                case "REMOVE_PLAYER":
                    S.players.Remove(me.id);
                    foreach (var e in S.tournaments.Values) e.Remove(me.id);
                    current = null;
                    return Ok();
            }
            return Error("unknown_event " + key);
        }

        static JObject SendMessage(Player me, List<string> to, string text)
        {
            foreach (string id in to)
            {
                if (!S.players.TryGetValue(id, out Player p)) continue;
                var m = new Message { fromId = me.id, message = text, messageId = NewId(), playerId = id, who = me.displayName, summary = me.displayName + " sent you a message" };
                p.messages.Add(m);
                if (id == current)
                {
                    var pushed = new GSData((IDictionary<string, object>)GSData.Plain(JObject.FromObject(m)));
                    answers.Add(() => FriendMessage.Listener?.Invoke(new FriendMessage(pushed)));
                }
            }
            return Ok();
        }

        // ---- helpers ----

        static JToken Good(string code) => Catalog["virtualGoods"].FirstOrDefault(g => (string)g["shortCode"] == code);
        static long Get(Dictionary<string, long> d, string key) => key != null && d.TryGetValue(key, out long v) ? v : 0;
        static void Add(Dictionary<string, long> d, string key, long amount) => d[key] = Get(d, key) + amount;
        static void Take(Dictionary<string, long> d, string key, long amount, string error)
        {
            if (key == null || amount < 0 || Get(d, key) < amount) throw new Refused(error);
            Add(d, key, -amount);
        }

        /// <summary>Adds the "_COINS" and "_TOKENS" amounts of a catalog entry (bonus, promo, pack).</summary>
        static void Credit(Player me, JToken entry)
        {
            foreach (string c in new[] { "_COINS", "_TOKENS" }) Add(me.currencies, c, (long?)entry[c] ?? 0);
        }

        static JObject Totals(Player me) =>
            Ok(new JObject { ["CurrentCoins"] = Get(me.currencies, "_COINS"), ["CurrentTokens"] = Get(me.currencies, "_TOKENS") });

        static long DailyBonusWait(Player me)
        {
            if (me.lastDailyBonus == null) return 0;
            var due = me.lastDailyBonus.Value.AddSeconds((long)Catalog["dailyBonusPeriodSeconds"]);
            return Math.Max(0, (long)(due - UtcNow).TotalMilliseconds);
        }

        // Tournaments run back to back: period k of a tournament lasts from k*periodSeconds to
        // (k+1)*periodSeconds (Unix time); its id is "<name>_<k>", also its leaderboard partition.
        static long Period(string name) => NowSeconds / (long)Catalog["tournaments"][name]["periodSeconds"];
        static string TournamentId(string name, long period) => name + "_" + period;
        const string TournamentBoard = "_TOURNAMENT.";

        static JObject Tournament(string name, long period)
        {
            var t = Catalog["tournaments"][name];
            long length = (long)t["periodSeconds"];
            string id = TournamentId(name, period);
            var o = new JObject
            {
                ["id"] = id,
                ["name"] = name,
                ["leaderboardId"] = TournamentBoard + id,
                ["leaderboardPartition"] = id,
                ["remainingSeconds"] = Math.Max(0, (period + 1) * length - NowSeconds),
                ["maxParticipantsAmount"] = t["maxParticipantsAmount"],
                ["award"] = t["award"].DeepClone(),
                ["fee"] = t["fee"].DeepClone()
            };
            var winner = (long)o["remainingSeconds"] == 0 ? Board(TournamentBoard + id).FirstOrDefault(e => (long)e["_SCORE"] > 0) : null;
            if (winner != null)
            {
                o["winner"] = winner;
                // The winner is paid the award once, when the finished tournament is first seen.
                if (S.awarded.Add(id) && S.players.TryGetValue((string)winner["userId"], out Player w)) Credit(w, t["award"]);
            }
            return o;
        }

        /// <summary>The entries of a leaderboard, best first, ranked from 1; "_BEST_PLAYERS" or a tournament's.</summary>
        static List<JObject> Board(string code, Func<string, bool> only = null)
        {
            IEnumerable<KeyValuePair<string, Score>> scores =
                code == "_BEST_PLAYERS" ? S.players.Values.Where(p => p.best != null).Select(p => new KeyValuePair<string, Score>(p.id, p.best))
                : code != null && code.StartsWith(TournamentBoard) && S.tournaments.TryGetValue(code.Substring(TournamentBoard.Length), out var t) ? t
                : Enumerable.Empty<KeyValuePair<string, Score>>();
            int rank = 0;
            return scores.Where(s => S.players.ContainsKey(s.Key) && (only == null || only(s.Key)))
                .OrderByDescending(s => s.Value.score).ThenBy(s => s.Value.when, StringComparer.Ordinal)
                .Select(s =>
                {
                    var p = S.players[s.Key];
                    return new JObject
                    {
                        ["userId"] = p.id,
                        ["_SCORE"] = s.Value.score,
                        ["when"] = s.Value.when,
                        ["city"] = "",
                        ["country"] = "",
                        ["userName"] = p.displayName,
                        ["externalIds"] = p.fbId == null ? new JObject() : new JObject { ["FB"] = p.fbId },
                        ["rank"] = ++rank
                    };
                }).ToList();
        }
    }
}

/// <summary>The GameSparks object of the start scene, kept with its persistent root: raises availability, delivers answers.</summary>
public class GameSparksUnity : MonoBehaviour
{
    bool announced;

    void Update()
    {
        if (!announced)
        {
            announced = true;
            // The SDK raises GameSparksAvailable with false when its connection drops and with
            // true again when it comes back; this stub raises it only once, with true, on the
            // first Update, and never with false.
            GS.GameSparksAvailable?.Invoke(true);
        }
        GameSparksServer.Deliver();
    }
}
