// Stand-in for the game's server (the one at ServerSettings' addresses that WebSocketCommunicator
// talks to): a plain console program on http://127.0.0.1:PORT/ (PORT from HOSPITAL_SERVER_PORT,
// default 8765) that takes WebSocket connections on any path. Each message is a WebsocketRequest
// {"message_type": n, "data": "<json>"} and gets one WebsocketResponse {"message_type": n,
// "success": b, "data": {...}} of the same type back. It keeps each player (found by device,
// Facebook or Google id) with the last save, so login returns it, and answers leaderboards,
// leagues, events and neighbours with the players it has seen. Its state is kept in
// HOSPITAL_SERVER_DATA (default gameserver-data.json beside the program), so it survives a restart.
// POST /admin adds what only the game's operators would: {"player_id": id (omit for everyone),
// "gift": SupportGift}, {"sale": PremiumSale} or {"timed_content": [TimedContent]}.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// <summary>
    /// The game's WebsocketMessageType numbers.
    /// </summary>
    public enum MessageType
    {
        None = 0, Login = 1, RefreshSession = 2, Ping = 3, Autosave = 4, ForceSaveHospital = 5, NameChange = 6,
        LinkFacebook = 7, LinkGoogle = 8, SavePurchase = 9, SaveFeedback = 10, SaleInfo = 11, TimedContentInfo = 12,
        AbGroupTestInfo = 13, CityData = 14, NeighbourData = 15, GetLeaderboard = 16, GetFacebookLeaderboard = 17,
        GetLeagueGroup = 18, EventCalendar = 19, CurrentEventData = 20, RegisterEventParticipant = 21,
        SaveEventScore = 22, GetEventLeaderboard = 23, ClaimGift = 24
    }

    public class PlayerRecord
    {
        public string Id;
        public string DeviceId;
        public string FacebookId;
        public string GoogleId;
        public string FriendlyId;
        public string HospitalId;
        public bool IsPayer;
        public JObject Player;
        public JToken Hospital;
        public JToken LifetimeStats;
        public int Beauty;
        public long LastSave;
        public long LastSeen;
        public int LeagueId;
        public int EventId = -1;
        public int EventScore;
        public JToken GoalScores;
        public List<JObject> Gifts = new List<JObject>();
        public List<string> Feedback = new List<string>();
        public List<JObject> Purchases = new List<JObject>();
    }

    public class ServerState
    {
        public Dictionary<string, PlayerRecord> Players = new Dictionary<string, PlayerRecord>();
        public JObject Sale;
        public JArray TimedContent = new JArray();
        public int NextGiftId = 1;
    }

    public class Connection
    {
        public WebSocket Socket;
        public string PlayerId;
        /// <summary>
        /// Set when a login elsewhere took the player over; its pings then report the lost session.
        /// </summary>
        public bool SessionLost;
    }

    public static class Program
    {
        private const int LeagueCount = 7;
        private const int EventEntryFee = 1000;

        private static readonly object sync = new object();
        private static readonly List<Connection> connections = new List<Connection>();
        private static readonly JsonSerializerSettings jsonSettings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };
        private static readonly Random random = new Random();
        private static ServerState state;
        private static string dataPath;

        public static void Main()
        {
            string port = Environment.GetEnvironmentVariable("HOSPITAL_SERVER_PORT");
            if (string.IsNullOrEmpty(port))
            {
                port = "8765";
            }
            dataPath = Environment.GetEnvironmentVariable("HOSPITAL_SERVER_DATA");
            if (string.IsNullOrEmpty(dataPath))
            {
                dataPath = Path.Combine(AppContext.BaseDirectory, "gameserver-data.json");
            }
            state = File.Exists(dataPath) ? JsonConvert.DeserializeObject<ServerState>(File.ReadAllText(dataPath), jsonSettings) : new ServerState();
            AppDomain.CurrentDomain.ProcessExit += (sender, args) => Save();

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Log("listening on ws://127.0.0.1:" + port + "/sockets, " + state.Players.Count + " players, data in " + dataPath);

            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                Task.Run(() => Serve(context));
            }
        }

        private static void Log(string text)
        {
            Console.WriteLine("[GameServer " + DateTime.Now.ToString("HH:mm:ss") + "] " + text);
        }

        private static void Save()
        {
            lock (sync)
            {
                string temp = dataPath + ".tmp";
                File.WriteAllText(temp, JsonConvert.SerializeObject(state, Formatting.Indented));
                File.Move(temp, dataPath, true);
            }
        }

        private static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        private static async Task Serve(HttpListenerContext context)
        {
            try
            {
                if (context.Request.IsWebSocketRequest)
                {
                    HttpListenerWebSocketContext socketContext = await context.AcceptWebSocketAsync(null);
                    await RunConnection(new Connection { Socket = socketContext.WebSocket });
                }
                else if (context.Request.HttpMethod == "POST" && context.Request.Url.AbsolutePath.TrimEnd('/') == "/admin")
                {
                    string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    Admin(JsonConvert.DeserializeObject<JObject>(body, jsonSettings));
                    Reply(context, 200, "ok");
                }
                else
                {
                    Reply(context, 404, "WebSocket connections and POST /admin only");
                }
            }
            catch (Exception e)
            {
                Log("request failed: " + e.Message);
                try { Reply(context, 400, e.Message); } catch (Exception) { }
            }
        }

        private static void Reply(HttpListenerContext context, int status, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            context.Response.StatusCode = status;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private static void Admin(JObject body)
        {
            lock (sync)
            {
                if (body["gift"] is JObject gift)
                {
                    string playerId = (string)body["player_id"];
                    foreach (PlayerRecord player in state.Players.Values.Where(p => playerId == null || p.Id == playerId))
                    {
                        JObject copy = (JObject)gift.DeepClone();
                        copy["id"] = state.NextGiftId++;
                        player.Gifts.Add(copy);
                    }
                }
                if (body["sale"] != null)
                {
                    state.Sale = body["sale"] as JObject;
                }
                if (body["timed_content"] is JArray timedContent)
                {
                    state.TimedContent = timedContent;
                }
            }
            Save();
            Log("admin: " + body.ToString(Formatting.None));
        }

        private static async Task RunConnection(Connection connection)
        {
            lock (sync)
            {
                connections.Add(connection);
            }
            Log("client connected");

            WebSocket socket = connection.Socket;
            byte[] buffer = new byte[64 * 1024];
            MemoryStream message = new MemoryStream();
            try
            {
                while (socket.State == WebSocketState.Open)
                {
                    WebSocketReceiveResult result = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        // The session ends before the close is answered, so a login right after it finds none.
                        lock (sync)
                        {
                            connections.Remove(connection);
                        }
                        await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, string.Empty, CancellationToken.None);
                        break;
                    }

                    message.Write(buffer, 0, result.Count);
                    if (!result.EndOfMessage)
                    {
                        continue;
                    }

                    string request = Encoding.UTF8.GetString(message.GetBuffer(), 0, (int)message.Length);
                    message.SetLength(0);
                    string response = Answer(connection, request);
                    await socket.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(response)), WebSocketMessageType.Text, true, CancellationToken.None);
                }
            }
            catch (Exception e)
            {
                Log("connection lost: " + e.Message);
            }

            lock (sync)
            {
                connections.Remove(connection);
                PlayerRecord player = GetPlayer(connection);
                if (player != null)
                {
                    player.LastSeen = Now();
                }
            }
            socket.Dispose();
            Log("client disconnected");
        }

        private static PlayerRecord GetPlayer(Connection connection)
        {
            PlayerRecord player;
            return connection.PlayerId != null && state.Players.TryGetValue(connection.PlayerId, out player) ? player : null;
        }

        private static string Answer(Connection connection, string text)
        {
            JObject request = JsonConvert.DeserializeObject<JObject>(text, jsonSettings);
            MessageType type = (MessageType)(int)request["message_type"];
            string dataText = (string)request["data"];
            JObject data = string.IsNullOrEmpty(dataText) ? new JObject() : JsonConvert.DeserializeObject<JObject>(dataText, jsonSettings);

            bool success = true;
            JObject answer;
            bool changed = false;
            lock (sync)
            {
                PlayerRecord player = GetPlayer(connection);
                switch (type)
                {
                    case MessageType.Login:
                        answer = Login(connection, data);
                        changed = true;
                        break;
                    case MessageType.RefreshSession:
                        answer = RefreshSession(connection, data);
                        success = answer != null;
                        break;
                    case MessageType.Ping:
                        answer = new JObject { ["maintenance"] = false, ["lost_session"] = connection.SessionLost };
                        break;
                    default:
                        // Everything else needs the socket's session (Login or RefreshSession).
                        answer = player != null ? PlayerRequest(type, player, data, out changed) : null;
                        success = answer != null;
                        break;
                }

                player = GetPlayer(connection);
                if (player != null)
                {
                    player.LastSeen = Now();
                }
            }

            if (changed)
            {
                Save();
            }
            if (type != MessageType.Ping)
            {
                Log(type + (success ? " ok" : " failed") + (connection.PlayerId != null ? " (player " + connection.PlayerId + ")" : string.Empty));
            }

            JObject response = new JObject { ["message_type"] = (int)type, ["success"] = success, ["data"] = answer ?? new JObject() };
            return response.ToString(Formatting.None);
        }

        private static JObject PlayerRequest(MessageType type, PlayerRecord player, JObject data, out bool changed)
        {
            changed = true;
            switch (type)
            {
                case MessageType.Autosave:
                    player.Hospital = data["hospital"];
                    if (data["player"] is JObject playerData)
                    {
                        player.Player = playerData;
                    }
                    player.LifetimeStats = data["lifetime_stats"];
                    player.Beauty = (int?)data["beauty"] ?? 0;
                    player.LastSave = Now();
                    return new JObject();
                case MessageType.ForceSaveHospital:
                    player.Hospital = data["hospital"];
                    player.LastSave = Now();
                    return new JObject();
                case MessageType.NameChange:
                    string name = ((string)data["player_name"] ?? string.Empty).Trim();
                    if (name.Length == 0)
                    {
                        return null;
                    }
                    player.Player["player_name"] = name;
                    return new JObject();
                case MessageType.LinkFacebook:
                    return LinkAccount(player, (string)data["facebook_id"], p => p.FacebookId, (p, id) => p.FacebookId = id);
                case MessageType.LinkGoogle:
                    return LinkAccount(player, (string)data["google_id"], p => p.GoogleId, (p, id) => p.GoogleId = id);
                case MessageType.SavePurchase:
                    player.Purchases.Add(data);
                    player.IsPayer |= (bool?)data["should_verify"] ?? false;
                    return new JObject { ["player"] = PlayerContainer(player) };
                case MessageType.SaveFeedback:
                    player.Feedback.Add((string)data["feedback"]);
                    return new JObject();
                case MessageType.ClaimGift:
                    int giftId = (int?)data["id"] ?? 0;
                    return player.Gifts.RemoveAll(g => (int?)g["id"] == giftId) > 0 ? new JObject() : null;
                case MessageType.RegisterEventParticipant:
                {
                    int eventId = CurrentEventId();
                    bool alreadyRegistered = player.EventId == eventId;
                    if (!alreadyRegistered)
                    {
                        player.EventId = eventId;
                        player.EventScore = 0;
                        player.GoalScores = new JArray();
                    }
                    return new JObject { ["already_registered"] = alreadyRegistered, ["leaderboard"] = EventLeaderboard(player) };
                }
                case MessageType.SaveEventScore:
                    if (player.EventId != CurrentEventId())
                    {
                        return null;
                    }
                    player.EventScore = (int?)data["total_score"] ?? 0;
                    player.GoalScores = data["goal_scores"];
                    return new JObject { ["leaderboard"] = EventLeaderboard(player) };
            }

            changed = false;
            switch (type)
            {
                case MessageType.SaleInfo:
                    bool saleActive = state.Sale != null && ((long?)state.Sale["end_date"] ?? 0) > Now();
                    return new JObject { ["active_sale"] = saleActive ? state.Sale : null };
                case MessageType.TimedContentInfo:
                    return new JObject { ["content"] = state.TimedContent ?? new JArray() };
                case MessageType.AbGroupTestInfo:
                    // Two groups, split by player; the reward video settings keep the game's defaults.
                    string groupId = player.Id.Sum(c => c) % 2 == 0 ? "A" : "B";
                    return new JObject { ["group_id"] = groupId, ["reward_video_settings"] = new JObject { ["blueprints_rv_enabled"] = true } };
                case MessageType.CityData:
                    return new JObject { ["neighbours"] = new JArray(state.Players.Values.Where(p => p != player && p.Hospital != null && p.Hospital.Type != JTokenType.Null).Select(PlayerContainer)) };
                case MessageType.NeighbourData:
                {
                    string playerId = (string)data["id"];
                    string facebookId = (string)data["facebook_id"];
                    PlayerRecord neighbour = state.Players.Values.FirstOrDefault(p => (playerId != null && p.Id == playerId) || (facebookId != null && p.FacebookId == facebookId));
                    if (neighbour == null || neighbour.Hospital == null || neighbour.Hospital.Type == JTokenType.Null)
                    {
                        return null;
                    }
                    return new JObject { ["player_id"] = neighbour.Id, ["hospital"] = neighbour.Hospital };
                }
                case MessageType.GetLeaderboard:
                    return Leaderboard(state.Players.Values, player, Reputation);
                case MessageType.GetFacebookLeaderboard:
                {
                    HashSet<string> ids = new HashSet<string>((data["facebook_ids"] as JArray ?? new JArray()).Select(t => (string)t).Where(id => id != null));
                    return Leaderboard(state.Players.Values.Where(p => p.FacebookId != null && ids.Contains(p.FacebookId)), player, Reputation);
                }
                case MessageType.GetLeagueGroup:
                {
                    JObject league = LeagueDefinition(player.LeagueId);
                    JObject group = Leaderboard(state.Players.Values.Where(p => p.LeagueId == player.LeagueId), player, Reputation);
                    // A group smaller than the league's numbers promotes at most all of its players
                    // and relegates at most the rest.
                    int size = ((JArray)group["leaderboard"]).Count;
                    int promoted = Math.Min((int)league["promoted_players"], size);
                    int relegated = Math.Min((int)league["relegated_players"], size - promoted);
                    return new JObject
                    {
                        ["group_players"] = group["leaderboard"],
                        ["promoted_players"] = promoted,
                        ["relegated_players"] = relegated
                    };
                }
                case MessageType.EventCalendar:
                    return new JObject { ["events"] = new JArray(EventDefinition(CurrentEventId()), EventDefinition(CurrentEventId() + 1)) };
                case MessageType.CurrentEventData:
                    return CurrentEventData(player);
                case MessageType.GetEventLeaderboard:
                    return EventLeaderboard(player);
            }
            return null;
        }

        #region Players and sessions

        private static PlayerRecord FindPlayer(JObject data)
        {
            string facebookId = (string)data["facebook_id"];
            string googleId = (string)data["google_id"];
            string deviceId = (string)data["device_id"];
            IEnumerable<PlayerRecord> players = state.Players.Values;
            return (facebookId != null ? players.FirstOrDefault(p => p.FacebookId == facebookId) : null)
                ?? (googleId != null ? players.FirstOrDefault(p => p.GoogleId == googleId) : null)
                ?? (deviceId != null ? players.FirstOrDefault(p => p.DeviceId == deviceId) : null);
        }

        private static PlayerRecord CreatePlayer(string deviceId)
        {
            const string letters = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
            string friendlyId = new string(Enumerable.Range(0, 6).Select(i => letters[random.Next(letters.Length)]).ToArray());
            PlayerRecord player = new PlayerRecord
            {
                Id = Guid.NewGuid().ToString("N"),
                DeviceId = deviceId,
                FriendlyId = friendlyId,
                HospitalId = Guid.NewGuid().ToString("N"),
                // Nothing earned yet, which is how the game tells a new player, and no name: the game
                // gives a new player one.
                Player = new JObject { ["money"] = 0, ["premium_money"] = 0, ["exp"] = 0, ["level"] = 1, ["reputation"] = 0 }
            };
            state.Players[player.Id] = player;
            Log("new player " + player.Id + " for device " + deviceId);
            return player;
        }

        /// <summary>
        /// The player as the game's PlayerContainer: the last saved one, with the fields the server owns.
        /// </summary>
        private static JObject PlayerContainer(PlayerRecord player)
        {
            JObject container = player.Player != null ? (JObject)player.Player.DeepClone() : new JObject();
            container["id"] = player.Id;
            container["friendly_id"] = player.FriendlyId;
            container["hospital"] = player.HospitalId;
            container["is_payer"] = player.IsPayer;
            return container;
        }

        private static JObject Login(Connection connection, JObject data)
        {
            PlayerRecord player = FindPlayer(data) ?? CreatePlayer((string)data["device_id"]);
            List<Connection> others = connections.Where(c => c != connection && c.PlayerId == player.Id && !c.SessionLost).ToList();
            if (others.Count > 0 && !((bool?)data["remove_other_sessions"] ?? false))
            {
                return new JObject { ["active_session_exists"] = true };
            }

            foreach (Connection other in others)
            {
                other.SessionLost = true;
                other.PlayerId = null;
            }
            connection.PlayerId = player.Id;
            connection.SessionLost = false;

            long now = Now();
            return new JObject
            {
                ["player"] = PlayerContainer(player),
                ["hospital"] = player.Hospital,
                ["lifetime_stats"] = player.LifetimeStats,
                ["support_gifts"] = new JArray(player.Gifts),
                ["leagues"] = LeagueLoginData(player),
                ["event_data"] = CurrentEventData(player),
                ["time_spent_away"] = player.LastSave > 0 ? now - player.LastSave : 0,
                ["current_utc"] = now,
                ["is_maintenance"] = false,
                ["should_update_game"] = false,
                ["should_register"] = false,
                ["active_session_exists"] = false,
                ["soomla_enabled"] = false
            };
        }

        /// <summary>
        /// Binds the socket to the player again (after a reconnection); the time away is counted
        /// from the player's last message.
        /// </summary>
        private static JObject RefreshSession(Connection connection, JObject data)
        {
            PlayerRecord player = FindPlayer(data);
            if (player == null)
            {
                return null;
            }

            connection.PlayerId = player.Id;
            connection.SessionLost = false;
            long now = Now();
            return new JObject { ["time_spent_away"] = player.LastSeen > 0 ? now - player.LastSeen : 0, ["current_utc"] = now };
        }

        /// <summary>
        /// An account already linked to another player answers with that player, whose hospital the
        /// game then loads.
        /// </summary>
        private static JObject LinkAccount(PlayerRecord player, string accountId, Func<PlayerRecord, string> getId, Action<PlayerRecord, string> setId)
        {
            if (string.IsNullOrEmpty(accountId))
            {
                return null;
            }

            PlayerRecord owner = state.Players.Values.FirstOrDefault(p => getId(p) == accountId);
            if (owner != null && owner != player)
            {
                return new JObject { ["linked_player"] = PlayerContainer(owner), ["message"] = "The account is linked to another hospital" };
            }

            setId(player, accountId);
            return new JObject { ["linked_player"] = PlayerContainer(player), ["message"] = "Account linked" };
        }

        #endregion Players and sessions

        #region Leaderboards and leagues

        private static long Reputation(PlayerRecord player)
        {
            return player.Player != null ? (long?)player.Player["reputation"] ?? 0 : 0;
        }

        /// <summary>
        /// A GetLeaderboardResponseData: the players ranked by score, highest first.
        /// </summary>
        private static JObject Leaderboard(IEnumerable<PlayerRecord> players, PlayerRecord own, Func<PlayerRecord, long> score)
        {
            List<PlayerRecord> ranked = players.OrderByDescending(score).ThenBy(p => p.Id).ToList();
            JArray entries = new JArray();
            for (int i = 0; i < ranked.Count; i++)
            {
                PlayerRecord player = ranked[i];
                entries.Add(new JObject
                {
                    ["reputation"] = score(player),
                    ["rank"] = i,
                    // A player who has not saved yet has no name; the game reads a name on every entry.
                    ["name"] = (player.Player != null ? (string)player.Player["player_name"] : null) ?? string.Empty,
                    ["player_id"] = player.Id,
                    ["facebook_id"] = player.FacebookId,
                    ["level"] = player.Player != null ? player.Player["level"] : null,
                    ["beauty"] = player.Beauty
                });
            }
            return new JObject { ["leaderboard"] = entries, ["player_rank"] = ranked.IndexOf(own) };
        }

        /// <summary>
        /// Seven leagues (0 the lowest), with the numbers the game's own sample leagues use.
        /// </summary>
        private static JObject LeagueDefinition(int id)
        {
            return new JObject
            {
                ["name"] = "League " + id,
                ["id"] = id,
                ["promoted_players"] = 2,
                ["relegated_players"] = 5,
                ["bonuses"] = new JObject { ["income_bonus"] = 0.015 * id, ["giftbox_bonus"] = 0.05 * id, ["production_bonus"] = 0.01 * id },
                // Epic, Super, Super, Basic, Basic for the first five places.
                ["rewards"] = new JArray(2, 1, 1, 0, 0)
            };
        }

        private static JObject LeagueLoginData(PlayerRecord player)
        {
            return new JObject
            {
                ["all_leagues"] = new JArray(Enumerable.Range(0, LeagueCount).Reverse().Select(LeagueDefinition)),
                ["current_league"] = player.LeagueId,
                ["league_end_time"] = new DateTimeOffset(WeekStart(CurrentEventId() + 1), TimeSpan.Zero).ToUnixTimeSeconds(),
                ["leagues_locked"] = false,
                ["min_leagues_level"] = 1
            };
        }

        #endregion Leaderboards and leagues

        #region City events

        /// <summary>
        /// One event a week, Monday to Monday (UTC); its id counts the weeks.
        /// </summary>
        private static int CurrentEventId()
        {
            DateTime monday = new DateTime(1970, 1, 5, 0, 0, 0, DateTimeKind.Utc);
            return (int)((DateTime.UtcNow - monday).TotalDays / 7);
        }

        private static DateTime WeekStart(int eventId)
        {
            return new DateTime(1970, 1, 5, 0, 0, 0, DateTimeKind.Utc).AddDays(7 * eventId);
        }

        /// <summary>
        /// A CityEventContainer: goals to cure Common Cold (2 points), Skin Rash (3) and Flu (5).
        /// </summary>
        private static JObject EventDefinition(int eventId)
        {
            JObject details = new JObject
            {
                ["goals"] = new JArray(
                    new JObject { ["value"] = 2, ["illness"] = 1, ["item"] = 0 },
                    new JObject { ["value"] = 3, ["illness"] = 2, ["item"] = 0 },
                    new JObject { ["value"] = 5, ["illness"] = 3, ["item"] = 0 }),
                ["art_type"] = 1 + eventId % 5
            };
            return new JObject
            {
                ["id"] = eventId,
                ["name"] = "City event " + eventId,
                ["desc"] = "Cure the patients of the week's outbreak",
                ["start_date"] = WeekStart(eventId).ToString("s"),
                ["end_date"] = WeekStart(eventId + 1).ToString("s"),
                ["details"] = details.ToString(Formatting.None)
            };
        }

        private static JObject CurrentEventData(PlayerRecord player)
        {
            int eventId = CurrentEventId();
            bool participating = player.EventId == eventId;
            return new JObject
            {
                ["active_event"] = EventDefinition(eventId),
                ["is_participating_in_event"] = participating,
                ["can_register_for_event"] = !participating,
                ["entry_fee"] = EventEntryFee,
                ["active_event_score"] = participating ? player.EventScore : 0,
                ["goal_scores"] = participating && player.GoalScores != null ? player.GoalScores : new JArray(),
                // Ranking rewards and goal tiers as in the game's own sample event.
                ["rewards"] = new JObject
                {
                    ["0"] = new JObject { ["exp"] = 1500, ["premium_money"] = 100, ["reputation"] = 50, ["gift_boxes"] = new JArray(2) },
                    ["5"] = new JObject { ["exp"] = 500, ["money"] = 1000, ["reputation"] = 15, ["gift_boxes"] = new JArray(0, 1) },
                    ["15"] = new JObject { ["money"] = 500, ["reputation"] = 20, ["gift_boxes"] = new JArray(0, 0) },
                    ["25"] = new JObject { ["money"] = 150, ["reputation"] = 5 }
                },
                ["goal_tiers"] = new JArray(
                    new JObject { ["target"] = 15, ["value_multiplier"] = 5 },
                    new JObject { ["target"] = 25, ["value_multiplier"] = 10 },
                    new JObject { ["target"] = 50, ["value_multiplier"] = 20 },
                    new JObject { ["target"] = 120, ["value_multiplier"] = 30 })
            };
        }

        private static JObject EventLeaderboard(PlayerRecord player)
        {
            int eventId = CurrentEventId();
            return Leaderboard(state.Players.Values.Where(p => p.EventId == eventId), player, p => p.EventScore);
        }

        #endregion City events
    }
}
