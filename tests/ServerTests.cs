using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using TMPro;
using Xunit;

/// <summary>
/// Online play against the stand-in server (stubs/GameServer), which each test starts as a child
/// process on a free loopback port with its own data file; HOSPITAL_SERVER_URL points the game at
/// it. The game logs in by itself from the login scene (the player's automatic login).
/// </summary>
public class ServerTests : GameTest
{
    static readonly string OutputDir = AppContext.BaseDirectory;
    readonly StandInServer server;
    readonly List<string> log = new List<string>();

    static ServerTests()
    {
        // Read once by ServerSettings for the whole run; each test's server starts empty anyway.
        Environment.SetEnvironmentVariable("UNITY_DEVICE_ID", "server-tests-" + Guid.NewGuid().ToString("N"));
    }

    public ServerTests()
    {
        Directory.CreateDirectory(DataPath);
        server = new StandInServer(Path.Combine(DataPath, "server.json"));
        Environment.SetEnvironmentVariable("HOSPITAL_SERVER_URL", server.Url);
        Application.logMessageReceived += Logged;
    }

    public override void Dispose()
    {
        Application.logMessageReceived -= Logged;
        UnityPurchasing.TestStoreAvailable = false;
        UnityPurchasing.TestPurchasesSucceed = false;
        try
        {
            // The quit closes the game's connection; then the server stops, before its folder goes.
            EngineLoop.Quit();
        }
        finally
        {
            server.Dispose();
            Environment.SetEnvironmentVariable("HOSPITAL_SERVER_URL", null);
        }
        base.Dispose();
    }

    void Logged(string text, string stackTrace, LogType type)
    {
        lock (log) log.Add(type + ": " + text);
    }

    List<string> Log()
    {
        lock (log) return log.ToList();
    }

    /// <summary>The start scene, then the login scene's automatic login and the hospital load.</summary>
    static void StartOnline()
    {
        StartGame();
        Program.Run(3f);
        WaitForOnlineHospital();
    }

    static void WaitForOnlineHospital()
    {
        // The server answers on its own threads, which a busy machine may keep a while.
        for (var until = DateTime.UtcNow.AddSeconds(20); DateTime.UtcNow < until && !(SceneManager.GetActiveScene().name == SceneController.GameSceneName && GameStateManager.HospitalLoadedSuccessfully); System.Threading.Thread.Sleep(20))
            Program.Run(0.1f);
        Assert.Equal(SceneController.GameSceneName, SceneManager.GetActiveScene().name);
        Assert.False(GameStateManager.LocalPlay);
        Assert.True(GameStateManager.HospitalLoadedSuccessfully);
    }

    /// <summary>Another device plays a moment through the host program, so the server holds its hospital.</summary>
    void PlayOnAnotherDevice(string deviceId)
    {
        var start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(OutputDir, "Host.dll") + "\"")
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false, WorkingDirectory = OutputDir
        };
        start.Environment["UNITY_DEVICE_ID"] = deviceId;
        start.Environment["UNITY_PERSISTENT_DATA_PATH"] = Path.Combine(DataPath, deviceId);
        start.Environment["HOSPITAL_SERVER_URL"] = server.Url;
        using (var host = Process.Start(start))
        {
            host.StandardInput.WriteLine("run 3");
            host.StandardInput.WriteLine("quit");
            host.StandardInput.Close();
            string output = host.StandardOutput.ReadToEnd();
            Assert.True(host.WaitForExit(60000));
            Assert.Contains("Server: Autosave done", output);
        }
    }

    [Fact]
    public void ANewDeviceLogsInAndItsAutosavedHospitalComesBackFromTheServer()
    {
        StartOnline();
        string id = PlayerProfile.CurrentPlayer.Id;
        Assert.False(string.IsNullOrEmpty(id));
        PlayerProfile.CurrentPlayer.Pay(1000, Currency.Regular);
        long money = PlayerProfile.CurrentPlayer.Money;
        long diamonds = PlayerProfile.CurrentPlayer.PremiumMoney;
        // Rating from the settings sends the player out of the app, which autosaves, to the server
        // too; coming back refreshes the session, and the refresh gives the rating's diamonds.
        SettingsUIController.Instance.SettingsButtonClicked();
        SettingsUIController.Instance.RateUsButtonClicked();
        Assert.True(PlayerPrefsManager.GetHasPlayerRatedGame());
        EngineLoop.SendToAll("OnApplicationFocus", false);
        Program.Run(0.5f);
        Assert.Equal(money, (long)server.Player(id)["Player"]["money"]);
        EngineLoop.SendToAll("OnApplicationFocus", true);
        Program.Run(0.5f);
        Assert.Equal(diamonds + 2, PlayerProfile.CurrentPlayer.PremiumMoney);
        Assert.False(RateGameUIController.PlayerSentToRate);
        Assert.Equal("Thank you for rating us! Here are some diamonds.", GenericAdvisorDialog.Instance.InfoText.text);

        // Quit, and the game again on the same device without its local save: the server's
        // hospital loads.
        EngineLoop.Quit();
        PlayerPrefsManager.ClearLocalSave();
        EngineLoop.Reset();
        StartGame();
        Program.Run(2f);
        Assert.True(GameStateManager.HospitalLoadedSuccessfully);
        Assert.False(GameStateManager.LocalPlay);
        Assert.Equal(id, PlayerProfile.CurrentPlayer.Id);
        Assert.Equal(money, PlayerProfile.CurrentPlayer.Money);
        Assert.Equal(3, RoomManager.PlacedRooms.Count);
    }

    [Fact]
    public void NameFeedbackGiftsSaleTimedContentGroupAndAPaidPurchaseGoThroughTheServer()
    {
        long end = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 86400;
        server.Admin("{\"sale\": {\"end_date\": " + end + ", \"target_packages\": [0], \"sale_bonuses\": {\"bonus_diamonds\": 0.5}, \"sale_type\": 0},"
            + " \"timed_content\": [{\"start_date\": \"2020-01-01T00:00:00\", \"end_date\": \"2099-01-01T00:00:00\","
            + " \"content_data\": \"{\\\"props\\\": [1], \\\"prop_variations\\\": [0]}\"},"
            + " {\"start_date\": \"2098-01-01T00:00:00\", \"end_date\": \"2099-01-01T00:00:00\","
            + " \"content_data\": \"{\\\"props\\\": [2], \\\"prop_variations\\\": [0]}\"},"
            + " {\"start_date\": \"2020-01-01T00:00:00\", \"end_date\": \"2099-01-01T00:00:00\","
            + " \"content_data\": \"{\\\"floors\\\": [1]}\"}]}");
        UnityPurchasing.TestStoreAvailable = true;
        UnityPurchasing.TestPurchasesSucceed = true;
        StartOnline();
        string id = PlayerProfile.CurrentPlayer.Id;
        Assert.True(PremiumSaleManager.Instance.IsCurrentSaleActive());
        Assert.True(TimedContentManager.Instance.IsPropAvailable((PropType)1, 0));
        // Content whose start date has not come yet is not available.
        Assert.False(TimedContentManager.Instance.IsPropAvailable((PropType)2, 0));
        // No entry names a wall, so the paint shop lists no festive wall (Basic, Mint, Wallpaper).
        PlayerProfile.CurrentPlayer.ReceiveExp(GalvoviaSettings.PlayerLevels[GalvoviaSettings.PaintShopUnlockLevel - 1]);
        var paints = UIController.Instance.PaintShopUIPanel;
        paints.OpenPaintShop();
        paints.ChangePaintShopMode((int)PaintShopMode.InnerWalls);
        Frames(2);
        Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<PaintShopCard>().Length);
        paints.ToggleVisibility(false);
        Assert.Contains(AbGroupTestingManager.PlayerGroup, new[] { "A", "B" });

        var names = UIController.Instance.PlayerNameDialog;
        names.ToggleVisibility(true);
        names.NameInputField.text = "Dr Quinn";
        names.OnConfirmButtonClick();
        Program.Run(0.2f);
        Assert.False(names.IsVisible());
        Assert.Equal("Dr Quinn", PlayerProfile.CurrentPlayer.Name);
        Assert.Equal("Dr Quinn", (string)server.Player(id)["Player"]["player_name"]);

        var feedback = UIController.Instance.FeedbackDialog;
        feedback.ToggleVisibility(true);
        feedback.GetComponentInChildren<TMP_InputField>(true).text = "Great game";
        feedback.OnConfirmButtonClick();
        Program.Run(0.2f);
        Assert.False(feedback.IsVisible());
        Assert.Equal("Great game", (string)server.Player(id)["Feedback"][0]);

        // A diamond package bought at the store (ShopCardDiamondPackage's call): validated, credited
        // with the sale's bonus, counted by the purchase analytics as validated and recorded by the
        // server as paid.
        long diamonds = PlayerProfile.CurrentPlayer.PremiumMoney;
        int small = PremiumShopManager.GetDiamondPackage(DiamondPackageType.DiamondSmall).DiamondValue;
        int validated = AnalyticsManager.LifetimeStats.GetPurchaseValidationCounts()[0];
        UnityShopHandler.Instance.BuyConsumable(PremiumShopManager.SmallDiamondPackageIapID);
        Program.Run(0.2f);
        Assert.Equal(validated + 1, AnalyticsManager.LifetimeStats.GetPurchaseValidationCounts()[0]);
        Assert.Equal(diamonds + small + small / 2, PlayerProfile.CurrentPlayer.PremiumMoney);

        // A support gift waits on the server until the next login claims it.
        long saved = (long)server.Player(id)["Player"]["money"];
        server.Admin("{\"player_id\": \"" + id + "\", \"gift\": {\"money\": 777}}");
        EngineLoop.Quit();
        PlayerPrefsManager.ClearLocalSave();
        EngineLoop.Reset();
        StartGame();
        Program.Run(2f);
        Assert.Equal(saved + 777, PlayerProfile.CurrentPlayer.Money);
        Assert.Equal("Dr Quinn", PlayerProfile.CurrentPlayer.Name);
        Assert.Empty(server.Player(id)["Gifts"]);
    }

    [Fact]
    public void LeaguesLeaderboardsACityEventAndAVisitToANeighbourAndBack()
    {
        PlayOnAnotherDevice("neighbour-" + Guid.NewGuid().ToString("N"));
        StartOnline();
        string id = PlayerProfile.CurrentPlayer.Id;
        var city = UIController.Instance.CityUIController;
        city.ShowCityButtonClicked();
        Program.Run(0.2f);
        Assert.True(city.IsShowingCityMap);
        PlayerContainer neighbour = Assert.Single(NeighbourRequestManager.Instance.CityNeighbours);
        // The map shows the neighbour on a card of its own.
        var card = Assert.Single(city.NeighbourHospitalItems, c => c.gameObject.activeInHierarchy);
        Assert.Equal(neighbour.PlayerName, card.NameLabel.text);

        var leagues = UIController.Instance.LeaguePanel;
        leagues.ShowLeagueGroup();
        Program.Run(0.2f);
        var group = LeagueManager.Instance.CurrentLeagueGroup.GroupPlayers;
        Assert.Equal(2, group.Count);
        Assert.Equal(id, Assert.Single(group, p => p.IsOwnPlayer).PlayerId);
        leagues.ShowGlobalLeaderboard();
        Program.Run(0.2f);
        Assert.Equal(2, NeighbourRequestManager.Instance.LeaderboardData.LeaderboardPlayers.Count);
        Assert.Contains(NeighbourRequestManager.Instance.LeaderboardData.LeaderboardPlayers, p => p.PlayerId == neighbour.PlayerId);
        FacebookManager.GetFacebookFriendScores();
        Program.Run(0.2f);

        // The event screen: calendar, registration for the entry fee, the event leaderboard, and
        // the score saved every 30 seconds.
        var events = UIController.Instance.CityEventsPanel;
        events.ToggleVisibility(true);
        Program.Run(0.2f);
        Assert.True(events.gameObject.activeSelf);
        Assert.Equal(2, CityEventManager.EventCalendar.Events.Count);
        long money = PlayerProfile.CurrentPlayer.Money;
        Live<CityEventCalendarItem>().OnStartEventClick();
        Program.Run(0.2f);
        Assert.True(CityEventManager.IsParticipatingInEvent);
        Assert.Equal(money - CityEventManager.EntryFee, PlayerProfile.CurrentPlayer.Money);
        Assert.Equal(id, Assert.Single(CityEventManager.CurrentEventLeaderboard.LeaderboardPlayers).PlayerId);
        Program.Run(31f);
        Assert.Equal(CityEventManager.CurrentEvent.Goals.Count, ((JArray)server.Player(id)["GoalScores"]).Count);
        events.ToggleVisibility(false);

        // The neighbour's hospital, through its card on the map (tapped, then its visit button),
        // and home again through the city button, which logs in again and brings the event's reward.
        Assert.True(card.gameObject.activeInHierarchy);
        card.SmallDetailsPanel.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        card.LargeDetailsPanel.GetComponentInChildren<UnityEngine.UI.Button>().onClick.Invoke();
        Program.Run(3f);
        Assert.True(GameStateManager.IsVisitingHospital);
        Assert.True(GameStateManager.HospitalLoadedSuccessfully);
        server.Admin("{\"player_id\": \"" + id + "\", \"gift\": {\"money\": 500, \"event_id\": " + CityEventManager.CurrentEvent.Id + "}}");
        city.ShowCityButtonClicked();
        Program.Run(3f);
        Assert.False(GameStateManager.IsVisitingHospital);
        Assert.True(GameStateManager.HospitalLoadedSuccessfully);
        Assert.Equal(id, PlayerProfile.CurrentPlayer.Id);

        // The event screen again opens the event's reward, which its confirm button claims.
        events.ToggleVisibility(true);
        Program.Run(0.2f);
        var rewards = Live<CityEventRewardsOpeningPanel>();
        Assert.True(rewards.gameObject.activeSelf);
        money = PlayerProfile.CurrentPlayer.Money;
        rewards.OnConfirmButtonClick();
        Program.Run(0.2f);
        Assert.Equal(money + 500, PlayerProfile.CurrentPlayer.Money);
        Assert.Empty(server.Player(id)["Gifts"]);
    }

    [Fact]
    public void AnalyticsEventsWaitForTheClockAndPlaceAndAreThenSentInOrder()
    {
        StartOnline();
        var sent = Log().Where(l => l.StartsWith("Log: [events-stream] ")).Select(l => JObject.Parse(l.Substring(21))).ToList();
        Assert.Equal(new[] { "Install/start/", "Session/start/", "LoadScreen/start/StartGame", "LoadScreen/end/StartGame" },
            sent.Select(e => e["category"] + "/" + e["action"] + "/" + e["label"]));
        Assert.Equal(new[] { 1, 2, 3, 4 }, sent.Select(e => (int)e["sequence"]));
        Assert.Single(sent.Select(e => (string)e["user_id"]).Distinct());
        Assert.All(sent, e => Assert.Equal("True", (string)e["is_first"]));
    }

    [Fact]
    public void WithoutAServerTheLoginScreenSaysSoAndLogsInOnceItAnswers()
    {
        server.Stop();
        StartGame();
        Program.Run(1f);
        var dialog = Live<GenericAdvisorDialog>();
        Assert.True(dialog.IsVisible());
        Assert.Equal(SceneController.LoginSceneName, SceneManager.GetActiveScene().name);

        server.Start();
        dialog.OnConfirmClick();
        Program.Run(7f);
        WaitForOnlineHospital();
    }

    [Fact]
    public void VisitingAPlayerTheServerDoesNotKnowFailsAndTheGameStaysHome()
    {
        StartOnline();
        NeighbourRequestManager.Instance.RequestFetchNeighbour("no-such-player", null, "Nobody");
        Program.Run(0.5f);
        Assert.False(GameStateManager.IsVisitingHospital);
        Assert.False(NeighbourRequestManager.Instance.dataRequested);
        Assert.True(GameStateManager.HospitalLoadedSuccessfully);
        Assert.Equal(3, RoomManager.PlacedRooms.Count);
    }

    [Fact]
    public void PingsNoticeTheServerStoppingAndTheGameReconnectsWhenItReturns()
    {
        StartOnline();
        var loop = GameLoopController.Instance;
        server.Stop();
        Program.Run(73f);
        Assert.True(loop.ConnectionLost);
        Assert.True(UISingleton<ConnectionLossDialog>.Instance.gameObject.activeSelf);
        Assert.False(GameStateManager.Instance.IsLoggedIn);

        server.Start();
        Program.Run(12f);
        Assert.False(loop.ConnectionLost);
        Assert.True(GameStateManager.Instance.IsLoggedIn);
        Assert.False(UISingleton<ConnectionLossDialog>.Instance.gameObject.activeSelf);
        Assert.False(WebSocketCommunicator.Instance.IsSocketDead);
        Assert.Equal(SceneController.GameSceneName, SceneManager.GetActiveScene().name);
    }
}

/// <summary>
/// The stand-in server as a child process: `dotnet GameServer.dll` from the test output, on a free
/// loopback port, with its state in one file, so it can stop and start again with what it held.
/// </summary>
sealed class StandInServer : IDisposable
{
    readonly string dataFile;
    readonly int port;
    Process process;

    public StandInServer(string dataFile)
    {
        this.dataFile = dataFile;
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Start();
    }

    public string Url { get { return "ws://127.0.0.1:" + port + "/sockets"; } }

    public void Start()
    {
        var start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "GameServer.dll") + "\"")
        {
            RedirectStandardOutput = true, UseShellExecute = false
        };
        start.Environment["HOSPITAL_SERVER_PORT"] = port.ToString();
        start.Environment["HOSPITAL_SERVER_DATA"] = dataFile;
        process = Process.Start(start);
        string line;
        while ((line = process.StandardOutput.ReadLine()) != null && !line.Contains("listening")) { }
        Assert.NotNull(line);
        process.StandardOutput.BaseStream.CopyToAsync(Stream.Null);
    }

    public void Stop()
    {
        if (process == null) return;
        process.Kill(true);
        process.WaitForExit();
        process.Dispose();
        process = null;
    }

    /// <summary>What only the game's operators add: gifts, a sale, timed content.</summary>
    public void Admin(string json)
    {
        using (var http = new HttpClient())
        {
            var answer = http.PostAsync("http://127.0.0.1:" + port + "/admin", new StringContent(json, Encoding.UTF8)).Result;
            Assert.True(answer.StatusCode == HttpStatusCode.OK, answer.Content.ReadAsStringAsync().Result);
        }
    }

    /// <summary>The player as the server keeps it (its data file is written after each change).</summary>
    public JObject Player(string id)
    {
        return (JObject)JObject.Parse(File.ReadAllText(dataFile))["Players"][id];
    }

    public void Dispose()
    {
        Stop();
    }
}
