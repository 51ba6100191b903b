/*
 * Holds the city event state as static fields shared by the game and the events UI. In local play
 * it is filled with generated sample data, and otherwise with server snapshots through
 * InitFromServer. UpdateStep polls the server for fresh event data while no event is running.
 * Player actions add to the score only after the player has registered and while the event is
 * active. Request methods either answer at once from cached or local data or send a WebSocket
 * request, and the matching Arrived methods store the result and notify the CityEventsPanel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class CityEventManager {
    public static CityEvent CurrentEvent;
    /// <summary>
    /// Reward per integer key. It is replaced wholesale when the server sends RankingRewards.
    /// </summary>
    public static Dictionary<int, SupportGiftContainer> Rewards;
    /// <summary>
    /// Running total of event points. Each server refresh overwrites it with ActiveEventScore, and
    /// PatientCured and ItemGiven add to it locally.
    /// </summary>
    public static int CurrentEventScore;
    public static bool IsParticipatingInEvent;
    public static bool CanRegisterForEvent;
    public static int EntryFee;
    /// <summary>
    /// Cached leaderboard. While it is non-null, RequestLeaderboard answers from it without asking
    /// the server.
    /// </summary>
    public static GetLeaderboardResponseData CurrentEventLeaderboard;
    /// <summary>
    /// Null means the calendar must be fetched again (see ShouldRequestCalendar). It is cleared
    /// whenever current event data is refreshed.
    /// </summary>
    public static GetEventCalendarResponseData EventCalendar;
    
    /// <summary>
    /// Seconds left until the next event-data poll in UpdateStep. It counts down only while no
    /// event is running.
    /// </summary>
    private static float eventRefreshTimer;

    /// <summary>
    /// In local play this fills all event state with sample data so the UI works without a server.
    /// In both modes the first poll is scheduled 30 seconds out.
    /// </summary>
    public static void Init() {
        if (GameStateManager.LocalPlay) {
            CreateDummyEvents();
            IsParticipatingInEvent = false;
            CanRegisterForEvent = true;
            EntryFee = 1000;
            CurrentEventScore = 0;
            Rewards = CreateDummyRewards();
        }
        
        eventRefreshTimer = 30f;
    }

    /// <summary>
    /// Drops all cached event data and resets the flags. Registration stays disabled until server
    /// data enables it, and the fee returns to 1000.
    /// </summary>
    public static void Clear() {
        EventCalendar = null;
        CurrentEventLeaderboard = null;
        CurrentEvent = null;
        Rewards = null;
        
        CurrentEventScore = 0;
        IsParticipatingInEvent = false;
        CanRegisterForEvent = false;
        EntryFee = 1000;
    }

    /// <summary>
    /// Copies a server snapshot into the static state. A null snapshot changes nothing. A missing
    /// active event, reward table or tier list leaves the previous value in place, while the flags,
    /// fee and score are always overwritten.
    /// </summary>
    public static void InitFromServer(GetCurrentEventResponseData eventData) {
        if (eventData == null) {
            return;
        }

        if (eventData.ActiveEvent != null) {
            CurrentEvent = eventData.ActiveEvent.CreateEvent();
        }
        IsParticipatingInEvent = eventData.IsParticipatingInEvent;
        CanRegisterForEvent = eventData.CanRegisterForEvent;
        EntryFee = eventData.EntryFee;
        CurrentEventScore = eventData.ActiveEventScore;
    
        // Goal progress is matched by index. With 4 goals and GoalScores [3, 1], goals 0 and 1 get
        // 3 and 1, goals 2 and 3 are reset to 0, and surplus array entries are ignored.
        if (eventData.GoalScores != null && CurrentEvent != null) {
            for (int i = 0; i < CurrentEvent.Goals.Count; i++) {
                int timesScored = 0;
                if (i < eventData.GoalScores.Length) {
                    timesScored = eventData.GoalScores[i];
                }
                else {
                    timesScored = 0;
                }

                CurrentEvent.Goals[i].TimesScored = timesScored;
            }
        }
        
        if (eventData.RankingRewards != null) {
            Rewards = eventData.RankingRewards;
        }

        if (eventData.GoalTiers != null && CurrentEvent != null) {
            CurrentEvent.GoalTiers = eventData.GoalTiers;
        }
    }

    /// <summary>
    /// Builds a sample weekday event and weekend event for the current week, plus two calendar
    /// entries with random ids and art.
    /// </summary>
    public static void CreateDummyEvents() {

        DayOfWeek day = TimeManager.Today.DayOfWeek;
        // DayOfWeek counts Sunday as 0, so on a Wednesday (3) this subtracts 2 days to reach
        // Monday. The event start then falls on Saturday, and the event end on Sunday plus 12
        // hours.
        DateTime weekStart = TimeManager.Today.AddDays(1 - (int) day);
        DateTime eventStart = weekStart.AddDays(5);
        DateTime eventEnd = weekStart.AddDays(6).AddHours(12);
        
        // The weekday event runs from Monday to the start of Saturday. Each goal gets a random
        // progress of 5 to 9, because the integer Random.Range excludes its upper bound.
        CityEvent weekdayEvent = new CityEvent() {
            Title = "MonFri Event",
            Description = "Event running from monday to friday",
            EventArtType = CityEventArtType.Accident,
            Goals = {
                new CityEventGoal(2, IllnessType.CommonCold){ TimesScored = UnityEngine.Random.Range(5, 10)},
                new CityEventGoal(5, IllnessType.None, WarehouseItemType.Booster_Antidepressants){ TimesScored = UnityEngine.Random.Range(5, 10)},
                new CityEventGoal(10, IllnessType.Thrombus){ TimesScored = UnityEngine.Random.Range(5, 10)},
                new CityEventGoal(10, IllnessType.Paranoia){ TimesScored = UnityEngine.Random.Range(5, 10)}
            },
            EventTimer = new TimeObject(weekStart, eventStart),
            GoalTiers = new List<CityEventGoalTierContainer>() {
                new CityEventGoalTierContainer(15, 5),
                new CityEventGoalTierContainer(25, 10),
                new CityEventGoalTierContainer(50, 20),
                new CityEventGoalTierContainer(120, 30),
            }
            
        };
        
        CityEvent weekendEvent = new CityEvent() {
            Title = "Weekend event",
            Description = "Weekend event running from saturday to sunday",
            EventTimer = new TimeObject(eventStart, eventEnd),
            EventArtType = CityEventArtType.Epidemic
        };
        
        // On a weekend the weekday timer is moved to the following week's Monday-to-Saturday
        // window.
        if (day == DayOfWeek.Saturday || day == DayOfWeek.Sunday) {
            CurrentEvent = weekendEvent;
            weekdayEvent.EventTimer.InitTimer(weekStart.AddDays(7), eventStart.AddDays(7));
        }
        else {
            CurrentEvent = weekdayEvent;
        }
        
        CurrentEvent = weekdayEvent;
        
        EventCalendar = new GetEventCalendarResponseData();
        EventCalendar.Events = new List<CityEventContainer>();
        CityEventContainer event1 = new CityEventContainer() {
            Name = "Upcoming event #1",
            Description = "Upcoming event #1 description goes here",
            StartDate = TimeManager.Now.AddDays(7),
            EndDate = TimeManager.Now.AddDays(14)
        };
        EventCalendar.Events.Add(event1);
        // Id is a random 1 to 49 and the art type a random 1 to 3, since the integer Range
        // excludes the maximum.
        event1.Id = UnityEngine.Random.Range(1, 50);
        event1.EventDetails.EventArtType = (CityEventArtType) UnityEngine.Random.Range(1, 4);
        
        CityEventContainer event2 = new CityEventContainer() {
            Name = "Upcoming event #1",
            Description = "Upcoming event #1 description goes here",
            StartDate = TimeManager.Now.AddDays(14),
            EndDate = TimeManager.Now.AddDays(21)
        };
        EventCalendar.Events.Add(event2);
        event2.Id = UnityEngine.Random.Range(1, 50);
        event2.EventDetails.EventArtType = (CityEventArtType) UnityEngine.Random.Range(1, 4);
    }

    /// <summary>
    /// Sample reward table with four entries keyed 0, 5, 15 and 25.
    /// </summary>
    private static Dictionary<int, SupportGiftContainer> CreateDummyRewards() {
        SupportGiftContainer reward1 = new SupportGiftContainer() {
            Exp = 1500,
            PremiumMoney = 100,
            Reputation = 50,
            GiftBoxes = new [] {GiftBoxType.Epic}
        };

        SupportGiftContainer reward2 = new SupportGiftContainer() {
            Exp = 500,
            Money = 1000,
            Reputation = 15,
            GiftBoxes = new [] {GiftBoxType.Basic, GiftBoxType.Super}
        };
        
        SupportGiftContainer reward3 = new SupportGiftContainer() {
            Money = 500,
            Reputation = 20,
            GiftBoxes = new GiftBoxType[2]
        };
        
        SupportGiftContainer reward25 = new SupportGiftContainer() {
            Money = 150,
            Reputation = 5
        };


        Dictionary<int, SupportGiftContainer> rewards = new Dictionary<int, SupportGiftContainer>() {
            {0, reward1},
            {5, reward2},
            {15, reward3},
            {25, reward25}
        };

        return rewards;
    }

    /// <summary>
    /// Online only, this polls the server every 30 seconds of game time while no event exists or
    /// the current one has finished. While an event runs the countdown pauses and keeps its
    /// remaining value. At 60 frames per second a poll fires about every 1800 frames.
    /// </summary>
    public static void UpdateStep(float deltaTime) {
        if (GameStateManager.LocalPlay) {
            return;
        }

        if (CurrentEvent == null || 
            CurrentEvent.EventTimer.HasFinished) {
            eventRefreshTimer -= deltaTime;
            if (eventRefreshTimer <= 0f) {
                WebSocketCommunicator.Instance.RequestCurrentEventData();
                eventRefreshTimer = 30f;
            }
        }
    }

    /// <summary>
    /// Event progress counts only when the player is registered and the current event reports
    /// itself active.
    /// </summary>
    public static bool ShouldRespondToPlayerActions() {
        if (!IsParticipatingInEvent) {
            return false;
        }

        if (CurrentEvent == null || !CurrentEvent.IsActive) {
            return false;
        }

        return true;
    }
    
    /// <summary>
    /// Adds the illness's point value to the score, then lets the event update its goal counters
    /// for that illness type.
    /// </summary>
    public static void PatientCured(Patient patient) {
        if (patient == null || !ShouldRespondToPlayerActions()) {
            return;
        }
        
        int pointValue = CurrentEvent.GetIllnessValue(patient.Illness.IllnessType);
        CurrentEventScore += pointValue;
        
        CurrentEvent.PlayerCuredIllness(patient.Illness.IllnessType);
    }

    /// <summary>
    /// Works like PatientCured, but for handed-out warehouse items.
    /// </summary>
    public static void ItemGiven(WarehouseItemType itemType) {
        if (CurrentEvent == null || !ShouldRespondToPlayerActions()) {
            return;
        }
        
        int pointValue = CurrentEvent.GetItemValue(itemType);
        CurrentEventScore += pointValue;
        
        CurrentEvent.PlayerGaveItem(itemType);
    }

    /// <summary>
    /// Answers from the cached leaderboard if there is one, and in local play delivers null.
    /// Otherwise it sends a request and delivers nothing during this call.
    /// </summary>
    public static void RequestLeaderboard() {
        if (CurrentEventLeaderboard != null) {
            LeaderboardDataArrived(CurrentEventLeaderboard);
        }
        else if (GameStateManager.LocalPlay) {
            LeaderboardDataArrived(null);
        }
        else {
            WebSocketCommunicator.Instance.RequestGetEventLeaderboard();
        }
        
    }

    /// <summary>
    /// Stores the leaderboard even when it is null, which makes the next RequestLeaderboard ask
    /// again. The data is forwarded only if the events panel exists.
    /// </summary>
    public static void LeaderboardDataArrived(GetLeaderboardResponseData data) {
        CurrentEventLeaderboard = data;
        
        if (UIController.Instance.CityEventsPanel != null) {
            UIController.Instance.CityEventsPanel.LeaderboardDataArrived(data);
        }
    }

    /// <summary>
    /// In local play registration succeeds only on the first call. A second call reports
    /// IsAlreadyRegistered and passes success as false.
    /// </summary>
    public static void RequestRegisterAsParticipant() {
        if (GameStateManager.LocalPlay) {
            RegisterEventParticipantResponseData responseData = new RegisterEventParticipantResponseData();
            responseData.IsAlreadyRegistered = IsParticipatingInEvent;
            IsParticipatingInEvent = true;
            EventRegistrationResponseArrived(!responseData.IsAlreadyRegistered, responseData);
            
        }
        else {
            WebSocketCommunicator.Instance.RequestRegisterEventParticipant();
        }
    }

    /// <summary>
    /// On success this marks participation and stores the leaderboard sent with the response. The
    /// panel is notified in both cases.
    /// </summary>
    public static void EventRegistrationResponseArrived(bool success, RegisterEventParticipantResponseData responseData) {
        if (success) {
            IsParticipatingInEvent = success;
            LeaderboardDataArrived(responseData.Leaderboard);
        }
        
        UIController.Instance.CityEventsPanel.PlayerRegisteredAsParticipant();
    }

    /// <summary>
    /// Clearing the calendar after applying the refresh makes ShouldRequestCalendar return true, so
    /// the calendar is fetched again.
    /// </summary>
    public static void CurrentEventDataRefreshed(GetCurrentEventResponseData data) {
        InitFromServer(data);
        EventCalendar = null;
        UIController.Instance.CityEventsPanel.RefreshEventDataArrived();
    }

    public static void EventCalendarDataArrived(GetEventCalendarResponseData data) {
        EventCalendar = data;
        UIController.Instance.CityEventsPanel.EventCalendarArrived();
    }

    public static bool ShouldRequestCalendar() {
        return EventCalendar == null;
    }
}
