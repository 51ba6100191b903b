/*
 * Send turns each request into JSON and, under the sync lock, takes one of three paths. It queues
 * the request onto the open socket's send chain, parks it in pending and starts a reconnect, or,
 * in local play with no connect running, fails it at once. ConnectAsync opens a fresh socket and
 * either installs it, starts its receive loop and flushes pending behind the session request, or
 * reports every pending request as failed. ReceiveLoop joins frames into messages, parses them,
 * lowers the count of open requests, and drops the socket when it ends. The sync lock guards every
 * mutable field, and each change that WaitForServer watches is followed by Monitor.PulseAll;
 * HandleResponse then routes each result, real or failed, to the game on the main thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using SocketMessageType = System.Net.WebSockets.WebSocketMessageType;

/// <summary>
/// The game's connection to its server (ServerSettings.GetWsUrl): one WebSocket that carries a
/// WebsocketRequest per call and gets a WebsocketResponse of the same message type back. Sending
/// and receiving run on background tasks; each response is handed to the game on the main thread
/// through UnityMainThreadDispatcher. A request made while the socket is down (online play only)
/// reconnects first, and the reconnected socket restores the session before anything else goes out.
/// Lives in the start scene and survives scene loads.
/// </summary>
public class WebSocketCommunicator : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance's Awake; any later copy destroys itself, so this keeps pointing at
    /// the surviving one.
    /// </summary>
    public static WebSocketCommunicator Instance { get; private set; }

    /// <summary>
    /// A connect attempt that hasn't finished in 10 seconds is cancelled and counts as a failure.
    /// </summary>
    private const int ConnectTimeoutMs = 10000;
    /// <summary>
    /// CloseSocket blocks its caller at most 3 seconds while the close frame goes out and the
    /// receive loop ends.
    /// </summary>
    private const int CloseTimeoutMs = 3000;

    /// <summary>
    /// Guards every mutable field below and is also the monitor that WaitForServer waits on; each
    /// change it watches is followed by Monitor.PulseAll.
    /// </summary>
    private readonly object sync = new object();
    /// <summary>
    /// The current socket, or null. Only the code holding sync replaces it, and ReceiveLoop
    /// compares against it to tell whether its own socket is still current.
    /// </summary>
    private ClientWebSocket socket;
    /// <summary>
    /// Tail of a chain of send tasks; each send continues it, so only one SendAsync runs at a time,
    /// as ClientWebSocket allows only one send in flight.
    /// </summary>
    private Task sendChain = Task.CompletedTask;
    /// <summary>
    /// The current socket's ReceiveLoop, which CloseSocket waits on so the server's close reply can
    /// be read.
    /// </summary>
    private Task receiveTask = Task.CompletedTask;
    /// <summary>
    /// True from StartConnect until ConnectAsync has installed or given up on its socket; it stops
    /// a second attempt and makes Send park requests in pending.
    /// </summary>
    private bool connecting;
    /// <summary>
    /// Set when any connect request came from the login screen, including one that joined an
    /// attempt already running; the outcome is then reported to the login UI once.
    /// </summary>
    private bool notifyLoginOnOpen;
    /// <summary>
    /// Raised by CloseSocket, so a connection still being opened at that time is dropped.
    /// </summary>
    private int connectionId;
    /// <summary>
    /// Requests made while the socket was down, sent once it opens (or failed if it can't).
    /// </summary>
    private readonly List<KeyValuePair<WebsocketMessageType, string>> pending = new List<KeyValuePair<WebsocketMessageType, string>>();
    /// <summary>
    /// Requests sent on the current socket and not answered yet.
    /// </summary>
    private int awaitingResponses;

    /// <summary>
    /// Also true while a connection is still being opened.
    /// </summary>
    public bool IsSocketDead
    {
        get
        {
            lock (sync)
            {
                return socket == null || socket.State != WebSocketState.Open;
            }
        }
    }

    /// <summary>
    /// Blocks until every request made so far has its answer queued for the main thread (or has
    /// failed) and no connection is being opened, or until the timeout. The game never calls it; a
    /// player that runs the game loop faster than real time (the headless host) waits here between
    /// frames, so the server answers within a frame as a fast network would.
    /// </summary>
    public bool WaitForServer(int timeoutMs)
    {
        // The deadline is fixed once, so wake-ups from PulseAll don't extend the total wait: with
        // 500 ms given and a wake after 200 ms, the next wait is 300 ms.
        DateTime end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
        lock (sync)
        {
            // Rechecked after every wake, since any change to these fields pulses the monitor, not
            // only the one that finishes the work.
            while (connecting || pending.Count > 0 || awaitingResponses > 0)
            {
                int left = (int)(end - DateTime.UtcNow).TotalMilliseconds;
                if (left <= 0)
                {
                    // False means the server was still busy at the deadline; the counts are left
                    // as they are.
                    return false;
                }
                // Monitor.Wait releases sync while waiting, so the background tasks can take it,
                // update the counts and pulse.
                Monitor.Wait(sync, left);
            }
        }
        return true;
    }

    private void Awake()
    {
        // A second copy, for example from the start scene loading again, is removed so only one
        // socket owner exists.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    private void OnApplicationQuit()
    {
        // Blocks for up to CloseTimeoutMs so requests queued just before quitting still leave.
        CloseSocket();
    }

    #region Connection

    /// <summary>
    /// Opens the socket from the login screen; LoginUIController.ServerSocketOpened follows on
    /// success and FailedToConnect on failure.
    /// </summary>
    public void ConnectToServer()
    {
        // Carries no session request; the login itself is sent afterwards through RequestLogin.
        StartConnect(true, null);
    }

    private void StartConnect(bool fromLogin, string sessionRequest)
    {
        int id;
        lock (sync)
        {
            // OR-ed in before the connecting check, so a login caller that joins a running attempt
            // is still notified when it ends; a joining caller's sessionRequest is not used.
            notifyLoginOnOpen |= fromLogin;
            if (connecting)
            {
                return;
            }

            // Socket already open: a login caller is told at once on the main thread, and any
            // other caller has nothing to do.
            if (socket != null && socket.State == WebSocketState.Open)
            {
                if (fromLogin)
                {
                    // Cleared so a later connect doesn't report to the login screen a second time.
                    notifyLoginOnOpen = false;
                    RunOnMainThread(SocketOpenedForLogin);
                }
                return;
            }

            connecting = true;
            // The id is captured under the lock; if CloseSocket raises connectionId before this
            // attempt ends, ConnectAsync drops the socket it opened.
            id = connectionId;
        }

        // Read on the calling thread before the background task starts.
        string url = ServerSettings.GetWsUrl();
        // The task is not awaited or kept; ConnectAsync catches its own connect errors and reports
        // the result through the main-thread queue.
        Task.Run(() => ConnectAsync(url, id, sessionRequest));
    }

    private async Task ConnectAsync(string url, int id, string sessionRequest)
    {
        // A ClientWebSocket can connect only once, so every attempt needs a new one.
        ClientWebSocket ws = new ClientWebSocket();
        bool opened = false;
        try
        {
            // The token cancels the connect after ConnectTimeoutMs; cancellation arrives as an
            // exception and lands in the catch below.
            using (CancellationTokenSource timeout = new CancellationTokenSource(ConnectTimeoutMs))
            {
                await ws.ConnectAsync(new Uri(url), timeout.Token);
            }
            opened = true;
        }
        catch (Exception e)
        {
            // Any failure, a malformed URL from new Uri, a refused connection or the timeout,
            // leaves opened false.
            Debug.LogWarning("Could not connect to the server at " + url + ": " + e.Message);
        }

        // Filled under the lock but handled later on the main thread, after the lock is released.
        List<KeyValuePair<WebsocketMessageType, string>> failed = null;
        bool notifyLogin;
        lock (sync)
        {
            // Cleared in the same locked step that settles pending, so a later Send sees either an
            // installed socket or no attempt running, and starts a new one.
            connecting = false;
            notifyLogin = notifyLoginOnOpen;
            notifyLoginOnOpen = false;

            // Requests made after CloseSocket, while this attempt was still running, were parked
            // in pending; on a stale attempt they go to the failed list instead of being sent.
            if (opened && id != connectionId)
            {
                // CloseSocket ran while connecting.
                opened = false;
                // A stale attempt reports nothing to the login screen, neither success nor
                // failure.
                notifyLogin = false;
            }

            if (opened)
            {
                socket = ws;
                // The count belongs to the current socket only; answers lost with an earlier one
                // are not waited for.
                awaitingResponses = 0;
                // The socket is passed in, so the loop can later tell whether it is still the
                // current one.
                receiveTask = Task.Run(() => ReceiveLoop(ws));
                if (sessionRequest != null)
                {
                    // Queued under the same lock as the pending requests, so no Send from another
                    // thread can get ahead of it; the send chain keeps this order on the wire.
                    QueueSend(ws, sessionRequest);
                }
                // Pending holds requests in the order Send was called, and they go out in that
                // order.
                foreach (KeyValuePair<WebsocketMessageType, string> request in pending)
                {
                    QueueSend(ws, request.Value);
                }
            }
            else
            {
                // A copy, because pending is cleared below and the list is read later on the main
                // thread.
                failed = new List<KeyValuePair<WebsocketMessageType, string>>(pending);
            }
            pending.Clear();
            // Both connecting and pending changed, so WaitForServer must recheck.
            Monitor.PulseAll(sync);
        }

        if (opened)
        {
            Debug.Log("Connected to the server at " + url);
            if (notifyLogin)
            {
                RunOnMainThread(SocketOpenedForLogin);
            }
            return;
        }

        // Only sockets that never became current are disposed here; ReceiveLoop disposes the ones
        // that did.
        ws.Dispose();
        // Each parked request gets HandleResponse with success false, just like a refused request,
        // so the code waiting for it moves on; a Ping parked here reaches PingRequestHandled as
        // failed.
        RunOnMainThread(() =>
        {
            foreach (KeyValuePair<WebsocketMessageType, string> request in failed)
            {
                HandleResponse(request.Key, false, null);
            }
            if (notifyLogin)
            {
                ConnectionFailedInLogin();
            }
        });
    }

    /// <summary>
    /// Closes the socket after the requests already made are sent, and waits a moment for the
    /// server to answer the close, so a save sent just before (the quit's autosave) is kept even if
    /// the process ends right after. Requests still waiting for a connection are dropped.
    /// </summary>
    public void CloseSocket()
    {
        ClientWebSocket ws;
        Task closing;
        Task receiving;
        lock (sync)
        {
            // Raising the id makes a ConnectAsync still running discard whatever socket it opens.
            connectionId++;
            // Parked requests are dropped without any failure callback, unlike those of a failed
            // connect.
            pending.Clear();
            // Answers still owed on the old socket are not waited for; its ReceiveLoop also stops
            // counting them, because the socket is no longer current.
            awaitingResponses = 0;
            notifyLoginOnOpen = false;
            ws = socket;
            // Cleared before the close goes out, so the ending ReceiveLoop treats this as a
            // planned close and not a drop.
            socket = null;
            // The counts and pending changed, so WaitForServer must recheck.
            Monitor.PulseAll(sync);
            if (ws == null)
            {
                return;
            }

            // The close is appended to the send chain, so it goes out only after every send
            // already queued; Unwrap makes the chain wait for the close itself, not the outer
            // task.
            sendChain = sendChain.ContinueWith(t => CloseOutputAsync(ws)).Unwrap();
            closing = sendChain;
            receiving = receiveTask;
        }

        // Returns after 3 seconds even if the server never answers the close; the socket is then
        // left to its receive loop.
        Task.WhenAll(closing, receiving).Wait(CloseTimeoutMs);
    }

    /// <summary>
    /// CloseOutputAsync sends the close frame without waiting for the reply; the reply ends
    /// ReceiveLoop, which reads on in the CloseSent state.
    /// </summary>
    private static async Task CloseOutputAsync(ClientWebSocket ws)
    {
        try
        {
            // Only a socket in these states can still send a close frame; CloseReceived means the
            // server closed first and is answered here.
            if (ws.State == WebSocketState.Open || ws.State == WebSocketState.CloseReceived)
            {
                await ws.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, string.Empty, CancellationToken.None);
            }
        }
        catch (Exception e)
        {
            Debug.LogWarning("Closing the server connection failed: " + e.Message);
        }
    }

    private async Task ReceiveLoop(ClientWebSocket ws)
    {
        // Messages longer than 64 KB arrive in several chunks and are gathered in the stream until
        // EndOfMessage.
        byte[] buffer = new byte[64 * 1024];
        MemoryStream message = new MemoryStream();
        try
        {
            // CloseSent keeps the loop reading after CloseOutputAsync, until the server's close
            // reply arrives.
            while (ws.State == WebSocketState.Open || ws.State == WebSocketState.CloseSent)
            {
                WebSocketReceiveResult result = await ws.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                // A close frame ends the loop without handling a response.
                if (result.MessageType == SocketMessageType.Close)
                {
                    break;
                }

                message.Write(buffer, 0, result.Count);
                if (result.EndOfMessage)
                {
                    // GetBuffer returns the stream's whole array, which can be longer than the
                    // message, so Length bounds the decode; SetLength(0) reuses the stream for the
                    // next message.
                    string text = Encoding.UTF8.GetString(message.GetBuffer(), 0, (int)message.Length);
                    message.SetLength(0);
                    // The response is queued for the main thread before the count drops, so
                    // WaitForServer returns only once the answer is waiting to be handled.
                    ResponseReceived(text);
                    lock (sync)
                    {
                        // Only the current socket's answers count, and the count never goes below
                        // zero, even when more messages arrive than requests were counted.
                        if (socket == ws && awaitingResponses > 0)
                        {
                            awaitingResponses--;
                            Monitor.PulseAll(sync);
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            // An aborted or broken connection ends the loop the same way a close frame does.
            Debug.LogWarning("Server connection lost: " + e.Message);
        }

        bool dropped;
        lock (sync)
        {
            // Still current means nobody closed it on purpose: the server or the network ended it.
            dropped = socket == ws;
            if (dropped)
            {
                socket = null;
                // What was sent on it will not be answered.
                awaitingResponses = 0;
                Monitor.PulseAll(sync);
            }
        }
        // The receive loop owns disposal of every socket that became current, closed on purpose or
        // dropped.
        ws.Dispose();

        // A socket closed by CloseSocket is no longer the current one; only a drop is reported.
        if (dropped)
        {
            Debug.LogWarning("The server closed the connection");
            // In the game scene nothing is shown; the next Send starts a reconnect. In the login
            // scene the login UI hears FailedToConnect.
            RunOnMainThread(() =>
            {
                if (!SceneController.IsCurrentSceneGame())
                {
                    ConnectionFailedInLogin();
                }
            });
        }
    }

    private void SocketOpenedForLogin()
    {
        // Runs on the main thread; the result is ignored once the game scene is loaded or without
        // a login UI. ConnectionFailedInLogin below follows the same rule.
        if (!SceneController.IsCurrentSceneGame() && LoginUIController.Instance != null)
        {
            LoginUIController.Instance.ServerSocketOpened();
        }
    }

    private void ConnectionFailedInLogin()
    {
        if (!SceneController.IsCurrentSceneGame() && LoginUIController.Instance != null)
        {
            LoginUIController.Instance.FailedToConnect();
        }
    }

    #endregion Connection

    #region Sending

    private void Send(WebsocketMessageType type, string data)
    {
        WebsocketRequest request = new WebsocketRequest(type);
        request.Data = data;
        // Serialized once; the same text is either sent now or kept in pending until a socket
        // opens.
        string json = request.ToJson();

        bool reconnect = false;
        bool fail = false;
        lock (sync)
        {
            if (socket != null && socket.State == WebSocketState.Open)
            {
                // QueueSend counts the request as awaiting an answer.
                QueueSend(socket, json);
                return;
            }

            // Local play never opens a connection; its requests fail at once.
            if (GameStateManager.LocalPlay && !connecting)
            {
                // In local play a request only joins pending while a connect is already running.
                fail = true;
            }
            else
            {
                // The first parked request starts a connect and later ones join it: three Sends
                // while the socket is down make one attempt and send three requests, in order.
                pending.Add(new KeyValuePair<WebsocketMessageType, string>(type, json));
                reconnect = !connecting;
            }
        }

        if (fail)
        {
            // Even a failure found on the main thread is reported through the queue, so the caller
            // sees it after Send returns, like a real answer.
            RunOnMainThread(() => HandleResponse(type, false, null));
        }
        else if (reconnect)
        {
            // Runs after sync is released; if two Sends both saw no attempt running, the second
            // StartConnect finds connecting set and returns.
            StartConnect(false, CreateSessionRequest());
        }
    }

    /// <summary>
    /// The request that binds a reconnected socket to the playing player again, or null when no
    /// player is in game.
    /// </summary>
    private string CreateSessionRequest()
    {
        // Null before the game scene or without a player, so a reconnect from the login screen
        // sends only the parked requests.
        if (!SceneController.IsCurrentSceneGame() || PlayerProfile.CurrentPlayer == null)
        {
            return null;
        }

        WebsocketRequest request = new WebsocketRequest(WebsocketMessageType.RefreshSession);
        // Built like RequestRefreshSession's data, never removing other sessions.
        request.Data = CreateSessionData(false).ToJson();
        return request.ToJson();
    }

    /// <summary>
    /// Sends run one after another on the socket, in the order they were made.
    /// </summary>
    private void QueueSend(ClientWebSocket ws, string json)
    {
        // Encoded once, when queued, not when the send task runs.
        byte[] bytes = Encoding.UTF8.GetBytes(json);
        // Counted when queued rather than when sent; both callers hold sync, which this count
        // needs.
        awaitingResponses++;
        // ContinueWith runs whatever the previous send's outcome; SendAsync catches its own
        // errors, so one failed send doesn't stop the chain.
        sendChain = sendChain.ContinueWith(t => SendAsync(ws, bytes)).Unwrap();
    }

    /// <summary>
    /// A send skipped or failed here gets no answer; its count is cleared when ReceiveLoop or
    /// CloseSocket resets awaitingResponses.
    /// </summary>
    private static async Task SendAsync(ClientWebSocket ws, byte[] bytes)
    {
        try
        {
            if (ws.State == WebSocketState.Open)
            {
                // Each request goes out as one complete text message.
                await ws.SendAsync(new ArraySegment<byte>(bytes), SocketMessageType.Text, true, CancellationToken.None);
            }
        }
        catch (Exception e)
        {
            Debug.LogWarning("Sending to the server failed: " + e.Message);
        }
    }

    private static LoginRequestData CreateSessionData(bool removeOtherSessions)
    {
        // The device id plus whatever Facebook and Google ids exist; only RequestLogin can ask the
        // server to drop the player's other sessions.
        return new LoginRequestData(ServerSettings.GetDeviceId(), FacebookManager.GetFacebookId(), GetGoogleId(), removeOtherSessions);
    }

    private static string GetGoogleId()
    {
        if (Application.isEditor)
        {
            // The editor always reports PlayGamesManager.TestId, signed in or not.
            return PlayGamesManager.TestId;
        }

        // Null when the player isn't signed in to Play Games.
        return PlayGamesManager.IsSignedIn() ? Social.localUser.id : null;
    }

    private static string ToJson(object data)
    {
        // Used for requests whose data is a small dictionary, such as {"feedback": text}.
        return JsonConvert.SerializeObject(data);
    }

    #endregion Sending

    #region Requests

    public void RequestLogin(bool removeOtherSessions)
    {
        // Its answer is handled by LoginResponseArrived, in both the login scene and the game
        // scene.
        Send(WebsocketMessageType.Login, CreateSessionData(removeOtherSessions).ToJson());
    }

    public void RequestRefreshSession()
    {
        Send(WebsocketMessageType.RefreshSession, CreateSessionData(false).ToJson());
    }

    public void RequestPing()
    {
        // Ping sends no data; its answer goes to GameLoopController with the maintenance and
        // lost-session flags.
        Send(WebsocketMessageType.Ping, null);
    }

    public void RequestAutosave(HospitalContainer hospital, PlayerContainer player, HospitalAnalyticsContainer lifetimeStats, int beauty)
    {
        Send(WebsocketMessageType.Autosave, new AutosaveRequestData(hospital, lifetimeStats, player, beauty).ToJson());
    }

    public void RequestForceSaveHospital(HospitalContainer hospital)
    {
        Send(WebsocketMessageType.ForceSaveHospital, ToJson(new Dictionary<string, object> { { "hospital", hospital } }));
    }

    public void RequestNameChange(string playerName)
    {
        Send(WebsocketMessageType.NameChange, ToJson(new Dictionary<string, object> { { "player_name", playerName } }));
    }

    public void RequestLinkFacebook()
    {
        Send(WebsocketMessageType.LinkFacebook, new LinkFacebookRequestData(FacebookManager.GetFacebookId()).ToJson());
    }

    public void RequestLinkGoogle()
    {
        Send(WebsocketMessageType.LinkGoogle, new LinkGoogleRequestData(GetGoogleId()).ToJson());
    }

    public void RequestSavePurchase(int premiumMoney, IapProduct product, bool shouldVerify)
    {
        Send(WebsocketMessageType.SavePurchase, new SavePurchaseRequestData(premiumMoney, product, shouldVerify).ToJson());
    }

    public void RequestSaveFeedback(string feedback)
    {
        Send(WebsocketMessageType.SaveFeedback, ToJson(new Dictionary<string, object> { { "feedback", feedback } }));
    }

    public void RequestSaleInfo()
    {
        Send(WebsocketMessageType.SaleInfo, null);
    }

    public void RequestTimedContentInfo()
    {
        Send(WebsocketMessageType.TimedContentInfo, null);
    }

    public void RequestAbGroupTestInfo()
    {
        Send(WebsocketMessageType.AbGroupTestInfo, null);
    }

    public void RequestCityData()
    {
        // CityData and the other requests without data send a null Data field.
        Send(WebsocketMessageType.CityData, null);
    }

    public void RequestNeighbourData(string playerId, string facebookId)
    {
        Send(WebsocketMessageType.NeighbourData, new GetNeighbourRequestData(playerId, facebookId).ToJson());
    }

    public void RequestGetLeaderboard()
    {
        Send(WebsocketMessageType.GetLeaderboard, null);
    }

    public void RequestGetFacebookLeaderboard(string[] facebookIds)
    {
        Send(WebsocketMessageType.GetFacebookLeaderboard, new GetFacebookLeaderboardRequestData(facebookIds).ToJson());
    }

    public void RequestGetLeagueGroup()
    {
        Send(WebsocketMessageType.GetLeagueGroup, null);
    }

    public void RequestEventCalendar()
    {
        Send(WebsocketMessageType.EventCalendar, null);
    }

    public void RequestCurrentEventData()
    {
        Send(WebsocketMessageType.CurrentEventData, null);
    }

    public void RequestRegisterEventParticipant()
    {
        Send(WebsocketMessageType.RegisterEventParticipant, null);
    }

    public void RequestSaveEventScore(int totalScore, int[] goalScores)
    {
        Send(WebsocketMessageType.SaveEventScore, new SaveEventScoreRequestData(totalScore, goalScores).ToJson());
    }

    public void RequestGetEventLeaderboard()
    {
        Send(WebsocketMessageType.GetEventLeaderboard, null);
    }

    public void RequestClaimGift(int giftId)
    {
        // The outcome is only logged by HandleResponse.
        Send(WebsocketMessageType.ClaimGift, new ClaimGiftRequestData(giftId).ToJson());
    }

    #endregion Requests

    #region Responses

    /// <summary>
    /// Runs on the receiving task: parses the response and queues its handling on the main thread.
    /// </summary>
    private void ResponseReceived(string text)
    {
        WebsocketResponse response = WebsocketResponse.GetResponse(text);
        // A message WebsocketResponse can't parse is dropped, but ReceiveLoop still counts it as
        // an answer.
        if (response == null)
        {
            return;
        }

        // The values are captured now and handled later, on the main thread.
        RunOnMainThread(() => HandleResponse(response.MessageType, response.Success, response.Data));
    }

    private static void RunOnMainThread(Action action)
    {
        // Without a dispatcher the action is lost, and whatever waits for this response gets
        // nothing.
        if (!UnityMainThreadDispatcher.Exists())
        {
            Debug.LogWarning("No UnityMainThreadDispatcher in the scene; a server response was dropped");
            return;
        }

        UnityMainThreadDispatcher.Instance().Enqueue(action);
    }

    /// <summary>
    /// The response data arrives as a JSON object (or a string holding one).
    /// </summary>
    private static T ReadData<T>(object data) where T : class
    {
        // Null data gives null, which every handler treats as missing data.
        if (data == null)
        {
            return null;
        }

        try
        {
            JToken token = data as JToken;
            // A JSON string token holding JSON text, such as "{\"a\":1}", is parsed again from its
            // value; other objects are parsed from their ToString text.
            if (token == null || token.Type == JTokenType.String)
            {
                return JsonConvert.DeserializeObject<T>(data.ToString());
            }
            // Arrays, numbers and other token types give null.
            return token.Type == JTokenType.Object ? token.ToObject<T>() : null;
        }
        catch (Exception e)
        {
            // A parse error is logged and becomes null, so the handler treats it like missing
            // data.
            Debug.LogError("Could not read " + typeof(T).Name + " from the server: " + e.Message);
            return null;
        }
    }

    /// <summary>
    /// Main thread: hands the result of a request to the part of the game that waits for it. A
    /// request that could not be sent arrives here with success false and no data.
    /// </summary>
    private void HandleResponse(WebsocketMessageType type, bool success, object data)
    {
        // Many handlers drop their response unless the game scene and its UI are up.
        bool inGame = SceneController.IsCurrentSceneGame() && UIController.Instance != null;

        switch (type)
        {
            case WebsocketMessageType.Login:
                LoginResponseArrived(success, ReadData<LoginResponseData>(data));
                break;

            case WebsocketMessageType.RefreshSession:
            {
                RefreshSessionResponseData refresh = ReadData<RefreshSessionResponseData>(data);
                if (inGame && GameLoopController.Instance != null)
                {
                    bool refreshed = success && refresh != null;
                    // A failed or empty answer passes zero for both the time away and the current
                    // time.
                    GameLoopController.Instance.SessionRefreshed(refreshed, refreshed ? refresh.TimeSpentAway : 0f, refreshed ? refresh.CurrentUtc : 0);
                }
                break;
            }

            case WebsocketMessageType.Ping:
            {
                PingResponseData ping = ReadData<PingResponseData>(data);
                if (inGame && GameLoopController.Instance != null)
                {
                    GameLoopController.Instance.PingRequestHandled(success, ping != null && ping.IsMaintenance, ping != null && ping.HasLostSession);
                }
                break;
            }

            case WebsocketMessageType.NameChange:
            {
                NameChangeResponseData nameChange = ReadData<NameChangeResponseData>(data);
                if (inGame)
                {
                    // The server's name error wins; a refusal without one falls back to the
                    // generic invalid-name text.
                    string message = nameChange != null ? nameChange.GetNameError() : string.Empty;
                    if (!success && message.Length == 0)
                    {
                        message = LocalizationManager.GetText("GENERIC_ALERT_PLAYER_NAME_INVALID");
                    }
                    UIController.Instance.PlayerNameDialog.ServerRespondedToNameChange(success, message);
                }
                break;
            }

            case WebsocketMessageType.LinkFacebook:
            {
                LinkFacebookResponseData link = ReadData<LinkFacebookResponseData>(data);
                AccountLinked(inGame, success, link != null ? link.LinkedPlayer : null, link != null ? link.Message : null, "INFOMESSAGES_ERROR_LINKING_TEXT");
                break;
            }

            case WebsocketMessageType.LinkGoogle:
            {
                LinkGoogleResponseData link = ReadData<LinkGoogleResponseData>(data);
                AccountLinked(inGame, success, link != null ? link.LinkedPlayer : null, link != null ? link.Message : null, "INFOMESSAGES_ERROR_LINKING_GOOGLE_TEXT");
                break;
            }

            case WebsocketMessageType.SaveFeedback:
                if (inGame)
                {
                    UIController.Instance.FeedbackDialog.ServerRespondedToFeedbackRequest(success);
                }
                break;

            case WebsocketMessageType.SaleInfo:
            {
                SaleInfoResponseData sale = ReadData<SaleInfoResponseData>(data);
                if (success && sale != null)
                {
                    // A successful answer with no active sale clears the current sale; a failure
                    // keeps it.
                    PremiumSaleManager.Instance.CurrentSale = sale.ActiveSale != null ? new PremiumSale(sale.ActiveSale) : null;
                }
                break;
            }

            case WebsocketMessageType.TimedContentInfo:
            {
                // The response holds the whole list, so it replaces what was there.
                GetTimedContentResponseData content = ReadData<GetTimedContentResponseData>(data);
                if (success && content != null && content.TimedContent != null)
                {
                    // Cleared first, so content missing from the new list doesn't survive.
                    TimedContentManager.Instance.Clear();
                    TimedContentManager.Instance.UpdateTimedContent(content);
                }
                break;
            }

            case WebsocketMessageType.AbGroupTestInfo:
            {
                GroupSettingsResponseData group = ReadData<GroupSettingsResponseData>(data);
                if (success && group != null && group.RewardVideoSettings != null)
                {
                    AbGroupTestingManager.InitAbTesting(group);
                }
                break;
            }

            case WebsocketMessageType.CityData:
            {
                GetCityResponseData city = ReadData<GetCityResponseData>(data);
                if (success && city != null)
                {
                    // A null neighbour list becomes an empty one, so the manager always receives a
                    // list.
                    NeighbourRequestManager.Instance.CityDataArrived(city.CityNeighbours ?? new List<PlayerContainer>());
                }
                else
                {
                    // Failure only clears dataRequested on NeighbourRequestManager.
                    NeighbourRequestManager.Instance.dataRequested = false;
                }
                break;
            }

            case WebsocketMessageType.NeighbourData:
            {
                GetNeighbourResponseData neighbour = ReadData<GetNeighbourResponseData>(data);
                if (success && neighbour != null && neighbour.HospitalContainer != null)
                {
                    NeighbourRequestManager.Instance.NeighbourDataArrived(neighbour.HospitalContainer, neighbour.PlayerId);
                }
                else if (inGame)
                {
                    // In the game scene a failed neighbour fetch is reported; outside it only the
                    // flag is cleared.
                    NeighbourRequestManager.Instance.FetchingNeighbourFailed();
                }
                else
                {
                    NeighbourRequestManager.Instance.dataRequested = false;
                }
                break;
            }

            case WebsocketMessageType.GetLeaderboard:
            {
                GetLeaderboardResponseData leaderboard = ReadData<GetLeaderboardResponseData>(data);
                if (success && leaderboard != null)
                {
                    // Own entry marked before the list is handed on; each leaderboard handler
                    // below does the same.
                    MarkOwnPlayer(leaderboard.LeaderboardPlayers);
                    NeighbourRequestManager.Instance.LeaderboardDataArried(leaderboard);
                }
                else
                {
                    NeighbourRequestManager.Instance.dataRequested = false;
                }
                break;
            }

            case WebsocketMessageType.GetFacebookLeaderboard:
            {
                GetLeaderboardResponseData leaderboard = ReadData<GetLeaderboardResponseData>(data);
                if (inGame && success && leaderboard != null)
                {
                    MarkOwnPlayer(leaderboard.LeaderboardPlayers);
                    FacebookManager.HandleServerFacebookLeaderboard(leaderboard.LeaderboardPlayers);
                }
                break;
            }

            case WebsocketMessageType.GetLeagueGroup:
            {
                GetLeagueResponseData league = ReadData<GetLeagueResponseData>(data);
                // The group is dropped when no current league exists.
                if (success && league != null && league.GroupPlayers != null && LeagueManager.Instance.CurrentLeague != null)
                {
                    MarkOwnPlayer(league.GroupPlayers);
                    LeagueManager.Instance.OwnGroupDataArrived(league);
                }
                break;
            }

            case WebsocketMessageType.EventCalendar:
            {
                GetEventCalendarResponseData calendar = ReadData<GetEventCalendarResponseData>(data);
                if (inGame && success && calendar != null && calendar.Events != null)
                {
                    CityEventManager.EventCalendarDataArrived(calendar);
                }
                break;
            }

            case WebsocketMessageType.CurrentEventData:
            {
                GetCurrentEventResponseData currentEvent = ReadData<GetCurrentEventResponseData>(data);
                if (inGame && success && currentEvent != null)
                {
                    CityEventManager.CurrentEventDataRefreshed(currentEvent);
                }
                break;
            }

            case WebsocketMessageType.RegisterEventParticipant:
            {
                RegisterEventParticipantResponseData registration = ReadData<RegisterEventParticipantResponseData>(data);
                if (inGame)
                {
                    if (registration == null)
                    {
                        // A missing answer becomes an empty one, so the event manager always
                        // receives an object.
                        registration = new RegisterEventParticipantResponseData();
                    }
                    if (registration.Leaderboard != null)
                    {
                        MarkOwnPlayer(registration.Leaderboard.LeaderboardPlayers);
                    }
                    // As in local play: success means newly registered.
                    CityEventManager.EventRegistrationResponseArrived(success && !registration.IsAlreadyRegistered, registration);
                }
                break;
            }

            case WebsocketMessageType.SaveEventScore:
            {
                SaveEventScoreResponseData score = ReadData<SaveEventScoreResponseData>(data);
                if (inGame && success && score != null && score.Leaderboard != null)
                {
                    MarkOwnPlayer(score.Leaderboard.LeaderboardPlayers);
                    CityEventManager.LeaderboardDataArrived(score.Leaderboard);
                }
                break;
            }

            case WebsocketMessageType.GetEventLeaderboard:
            {
                GetLeaderboardResponseData leaderboard = ReadData<GetLeaderboardResponseData>(data);
                if (inGame)
                {
                    if (leaderboard != null)
                    {
                        MarkOwnPlayer(leaderboard.LeaderboardPlayers);
                    }
                    // A failure passes null instead of any leaderboard that came with it.
                    CityEventManager.LeaderboardDataArrived(success ? leaderboard : null);
                }
                break;
            }

            case WebsocketMessageType.Autosave:
            case WebsocketMessageType.ForceSaveHospital:
            case WebsocketMessageType.SavePurchase:
            case WebsocketMessageType.ClaimGift:
                // These requests only have their outcome logged; no game state changes.
                if (success)
                {
                    Debug.Log("Server: " + type + " done");
                }
                else
                {
                    Debug.LogWarning("Server: " + type + " failed");
                }
                break;

            default:
                // A type with no case here is logged and ignored.
                Debug.LogWarning("Server sent a response of unknown type " + type);
                break;
        }
    }

    /// <summary>
    /// In the login scene this is the login; in the game scene it is the return from a visited
    /// hospital (NeighbourRequestManager.RequestReturnToHospital), which reloads the own hospital.
    /// </summary>
    private void LoginResponseArrived(bool success, LoginResponseData data)
    {
        // A refusal for any reason; in the game scene all of them are treated alike.
        bool loginRefused = !success || data == null || data.PlayerContainer == null || data.IsMaintenance
            || data.ShouldUpdateGame || data.ActiveSessionExists || data.ShouldRegister;

        if (SceneController.IsCurrentSceneGame())
        {
            // Cleared for every login answer in the game scene, even one ignored below.
            NeighbourRequestManager.Instance.dataRequested = false;
            // In the game scene only the return from a neighbour is handled; any other login
            // answer is ignored.
            if (!NeighbourRequestManager.Instance.ReturningFromNeighbour || GameLoopController.Instance == null)
            {
                return;
            }

            if (loginRefused)
            {
                // A refused return closes the hospital scene and reloads instead of showing the
                // own hospital.
                GameLoopController.Instance.CloseHospitalSceneAndReload(false);
                return;
            }

            LoginController.LoadHospitalFromLoginResponse(data, false);
            GameLoopController.Instance.ReturnToOwnHospital();
            return;
        }

        LoginUIController login = LoginUIController.Instance;
        if (login == null)
        {
            return;
        }

        // Checked in this order, so an answer with both IsMaintenance and ShouldUpdateGame shows
        // maintenance.
        if (!success || data == null)
        {
            login.FailedToRegister();
        }
        else if (data.IsMaintenance)
        {
            login.ServerMaintenance();
        }
        else if (data.ShouldUpdateGame)
        {
            login.GameShouldUpdate();
        }
        else if (data.ActiveSessionExists)
        {
            login.ActiveSessionExists();
        }
        else if (loginRefused)
        {
            // Left here are a missing PlayerContainer and ShouldRegister, both shown as a failed
            // registration.
            login.FailedToRegister();
        }
        else
        {
            // Switched to online play before the hospital loads from the answer.
            GameStateManager.LocalPlay = false;
            GameStateManager.Instance.IsLoggedIn = true;
            LoginController.LoadHospitalFromLoginResponse(data, true);
            login.HospitalDataFetched();
        }
    }

    /// <summary>
    /// A link that answers with another player means the account already belongs to that player's
    /// hospital: the game logs in again (after saving this one), which loads it.
    /// </summary>
    private void AccountLinked(bool inGame, bool success, PlayerContainer linkedPlayer, string message, string errorKey)
    {
        if (!inGame)
        {
            return;
        }

        if (!success)
        {
            UIController.Instance.ShowInfoMessage(string.IsNullOrEmpty(message) ? LocalizationManager.GetText(errorKey) : message);
            return;
        }

        // A missing linked player, or one with the current player's id, changes nothing.
        if (linkedPlayer != null && PlayerProfile.CurrentPlayer != null && linkedPlayer.PlayerId != PlayerProfile.CurrentPlayer.Id
            && GameLoopController.Instance != null)
        {
            GameLoopController.Instance.CloseHospitalSceneAndReload(true);
        }
    }

    /// <summary>
    /// The server does not send which entry is the player's own; it is the one with its id.
    /// </summary>
    private static void MarkOwnPlayer(List<LeaderboardPlayerContainer> players)
    {
        if (players == null || PlayerProfile.CurrentPlayer == null)
        {
            return;
        }

        foreach (LeaderboardPlayerContainer player in players)
        {
            if (player != null)
            {
                // Written for every entry, so an entry that isn't the player's own is set to
                // false; null entries are skipped.
                player.IsOwnPlayer = player.PlayerId == PlayerProfile.CurrentPlayer.Id;
            }
        }
    }

    #endregion Responses
}
