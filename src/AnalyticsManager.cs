/*
 * Routes game events to several analytics back ends: AppsFlyer and Facebook for the gameplay-time
 * milestones, Unity Analytics for custom events, and the AlleTro singleton for loading, tutorial,
 * balance, purchase, level, ad, reset, daily-login and quest events. Callers build event names and
 * payloads with the static helpers here, then pass them to the Send methods. Every AlleTro sender
 * except SendAlleTroAnalytics checks ShouldSendAlleTroEvent first, so none of those events leave
 * the editor or a testing run. LifetimeStats is the one shared container of per-player counters,
 * and several events read a counter right after incrementing it.
 */
using AlleTro.Analytics;
using AlleTro.Analytics.DesignPatterns;
using UnityEngine;

using System.Collections.Generic;

using UnityEngine.Analytics;
using System;

/// <summary>
/// Static facade that fans game events out to AppsFlyer, Facebook, Unity Analytics and the AlleTro
/// service; all state is static and shared for the whole process.
/// </summary>
public class AnalyticsManager
{
    // EVENTS
    public const string SentForSpecialPatientEvent = "SendForSpecialPatient";
    public const string SentForVipPatientEvent = "SendForVipPatient";
    public const string PatientGivenCuresEvent = "PatientGivenCures";
    public const string RecipeResearchFinishedEvent = "RecipeResearchFinished";
    public const string GlobalBoosterTimedStartedEvent = "GlobalBoosterTimedStarted";
    public const string GlobalBoosterInstantUsedEvent = "GlobalBoosterInstantUsed";
    public const string VipGivenInstantBoosterEvent = "VipGivenInstantBooster";
    public const string InstantRoomConstructionEvent = "D_InstantRoomConstruction";
    public const string InstantRoomUpgradeEvent = "D_InstantRoomUpgrade";
    public const string InstantPatientTreatmentEvent = "D_InstantPatientTreatment";
    public const string InstantSpecialPatientTreatmentEvent = "D_InstantSpecialPatientTreatment";
    public const string MissingResourcesFinishEvent = "D_MissingResourcesFinish";
    public const string AmbulanceSlotUnlockedEvent = "D_AmbulanceSlotUnlocked";
    public const string InstantWarehouseItemEvent = "D_InstantWarehouseItemFinish";
    public const string InstantCraftingInstantItemEvent = "D_InstantCraftingInstantItemFinish";
    public const string InstantCraftingTimedItemEvent = "D_InstantCraftingTimedItemFinish";
    public const string InstantResearchStepEvent = "D_InstantResearchStepFinish";
    public const string InstantResearchBarRefillEvent = "D_InstantResearchBarRefill";
    public const string WarehouseStorageSlotUnlockedEvent = "D_WarehouseStorageSlotUnlocked";
    public const string WarehouseProductionSlotUnlockedEvent = "D_WarehouseProductionSlotUnlocked";
    public const string CraftingTimedProductionSlotUnlockedEvent = "D_CraftingTimedProductionSlotUnlocked";
    public const string CraftingInstantProductionSlotUnlockedEvent = "D_CraftingInstantProductionSlotUnlocked";
    public const string BoosterGlobalUseSlotUnlockedEvent = "D_BoosterGlobalUseSlotUnlocked";
    public const string CoinsPurchasedEvent = "D_CoinsPurchased";
    public const string InstantStaffRestEvent = "D_InstantStaffRest";
    public const string InstantAmbulanceFetchEvent = "D_InstantAmbulanceFetch";
    public const string InstantHelicopterFetchEvent = "D_InstantHelicopterFetch";
    public const string ManualCureAdviceEvent = "D_ManualCureAdvice";
    public const string PersonalSalePurchasedEvent = "personal_sale_purchase";

    // appsflyer
    public const string AppsFlyerOpenEvent = "af_open";
    public const string AppsFlyerTutorialStartEvent = "af_tutorial_start";
    public const string AppsFlyerTutorialCompletedEvent = "af_tutorial_complete";
    public const string AppsFlyerTutorialHalfEvent = "af_tutorial_half";
    public const string AppsFlyerPostTutorialEvent = "af_post_tutorial";
    public const string AppsFlyerPurchaseEvent = "af_purchase";
    public const string AppsFlyerGameplay30Event = "af_gameplay_30";
    public const string AppsFlyerGameplay60Event = "af_gameplay_60";
    public const string AppsFlyerUninstallEvent = "af_uninstall";
    public const string AppsFlyerRvEvent = "af_rewarded";

    /// <summary>
    /// Per-player lifetime counters for purchase validations, hospital resets, daily-login streaks
    /// and quests. It stays null until Init or InitLifetimeStats runs. Purchase events are dropped
    /// while it is null, but tutorial, reset, daily-login and quest events still go out with
    /// default values.
    /// </summary>
    public static HospitalAnalyticsContainer LifetimeStats;

    // gameload
    public const string GameLoadInitial = "StartGame";
    public const string GameLoadVisit = "OtherHospitalVisit";
    public const string GameLoadReturn = "ReturnToOwnHospital";

    // CUSTOM ATTRIBUTE - AlleTro
    public const string RewardedVideoWatched = "RewardedVideoWatched";

    // CUSTOM ATTRIBUTE
    public const string PlayerGroup = "PlayerGroup";

    // CUSTOM ATTRIBUTE
    public const string IAPurchase = "IAPurchase";

    /// <summary>
    /// Once-per-login latches for the 30- and 60-minute gameplay milestones; CheckPlayTimeEvents
    /// sets them and InitLoginState clears them.
    /// </summary>
    static bool Gameplay30MinEventSent = false;
    static bool Gameplay60MinEventSent = false;

    /// <summary>
    /// The default DateTime value means "not started yet"; CheckPlayTimeEvents compares against it
    /// and fills in the real start time lazily.
    /// </summary>
    public static DateTime TimeAtGameStart = new DateTime();
    /// <summary>
    /// Both are set by HospitalLoadingStarted and read by HospitalLoadingFinished, so a finish
    /// always pairs with the most recent start.
    /// </summary>
    private static DateTime TimeAtGameLoad;
    private static string CurrentLoadType;

    public const string AlleTroTutorialCategoryName = "Tutorial";

    public static Dictionary<string, object> CreateRecipeResearchDictionary(int tries)
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("recipe_research_success_number_of_tries", tries);
        return dict;
    }

    public static Dictionary<string, object> CreateGlobalBoosterUsedDictionary(string boosterName)
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("global_booster_name", boosterName);
        return dict;
    }

    /// <summary>
    /// Builds the tutorial event name from the category and id, so id 3 gives "Tutorial3_Started";
    /// the finished variant below gives "Tutorial3_Finished".
    /// </summary>
    public static string GetTutorialStartedEvent(int tutorialId)
    {
        return AlleTroTutorialCategoryName + tutorialId + "_Started";
    }

    public static string GetTutorialFinishedEvent(int tutorialId)
    {
        return AlleTroTutorialCategoryName + tutorialId + "_Finished";
    }

    /// <summary>
    /// Uses the enum's integer value rather than its name, so a GiftBoxType whose value is 2 yields
    /// "Gift_2_Purchased".
    /// </summary>
    public static string GetGiftBoxPurchasedEvent(GiftBoxType giftType)
    {
        return String.Format("Gift_{0}_Purchased", (int)giftType);
    }

    // CUSTOM ACTION
    public static string GetLevelupRatingEvent()
    {
        return "CureRateAtLevel";
    }

    /// <summary>
    /// The level is folded into the key itself, so level 12 with rate 0.8 gives
    /// {"cure_rate_at_lvl12": 0.8}.
    /// </summary>
    public static Dictionary<string, object> CreateCureRateReportDictionary(int level, float cureRate)
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("cure_rate_at_lvl" + level, cureRate);
        return dict;
    }

    /// <summary>
    /// SendOnlineAnalytics filters any payload with a "dcost" key and drops it unless the value is
    /// a boxed int of at least 1. The int parameters of these helpers keep that cast valid.
    /// </summary>
    public static Dictionary<string, object> DiamondCostDictionary(int cost)
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("dcost", cost);
        return dict;
    }

    public static Dictionary<string, object> DiamondCostAndBlueprintCountDictionary(int cost, int items, int upgradeType)
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("dcost", cost);
        dict.Add("blueprints_bought", items);
        dict.Add("upgrade_type", upgradeType);
        return dict;
    }

    public static Dictionary<string, object> DiamondCostAndItemNameDictionary(int cost, string item)
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("dcost", cost);
        dict.Add("item_instant_finished", item);
        return dict;
    }

    public static Dictionary<string, object> DiamondCostAndSlotIndexDictionary(int cost, int slotIndex)
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("dcost", cost);
        dict.Add("unlocked_slot_index", slotIndex);

        return dict;
    }

    public static void Clear()
    {
        
    }

    /// <summary>
    /// Clears only the milestone latches. TimeAtGameStart keeps its value, so the 30/60-minute
    /// clock keeps counting from the earlier start unless InitStartTime runs again.
    /// </summary>
    public static void InitLoginState()
    {
        Gameplay30MinEventSent = false;
        Gameplay60MinEventSent = false;
    }

    /// <summary>
    /// Creates an empty container only when none exists, so calling it after InitLifetimeStats
    /// keeps the loaded counters.
    /// </summary>
    public static void Init()
    {
        if(LifetimeStats == null)
        {
            LifetimeStats = new HospitalAnalyticsContainer();
        }
    }

    public static void InitStartTime()
    {
        TimeAtGameStart = TimeManager.Now;
    }

    /// <summary>
    /// Replaces the container with a loaded one; a null argument is ignored and leaves the current
    /// container, possibly still null, in place.
    /// </summary>
    public static void InitLifetimeStats(HospitalAnalyticsContainer lifetimeStats)
    {
        if(lifetimeStats != null)
        {
            LifetimeStats = lifetimeStats;
            Debug.Log("Initialized lifetime stats from container. Times reset: " + lifetimeStats.HospitalResetCount);
        }
    }

    public static void UpdateStep(float timeDelta)
    {
        UpdateFps(timeDelta);
    }

    public static float LastFpsTime = 0;

    /// <summary>
    /// Exponential moving average of frame time with weight 0.1. Starting from 0, three frames of
    /// 0.02 s give 0.002, then 0.0038, then 0.00542, so the average approaches the real frame time
    /// over a few dozen frames.
    /// </summary>
    private static void UpdateFps(float timeDelta)
    {
        LastFpsTime = LastFpsTime + (timeDelta - LastFpsTime) * 0.1f;
    }

    /// <summary>
    /// Inverts the smoothed frame time, so an average of 0.02 s gives 50 fps. Before any UpdateStep
    /// the average is 0, and the float division yields positive infinity.
    /// </summary>
    public static float GetLastFps()
    {
        var frameTime = LastFpsTime * 1000;
        var fps = 1 / LastFpsTime;
        return fps;
    }

    #region GameSession & Balance
    // ~SESSION
    public static void CheckPlayTimeEvents()
    {
        // If no start time is set yet, the clock starts at this call, so the milestones are
        // measured from here.
        if(TimeAtGameStart == new DateTime())
        {
            InitStartTime();
        }

        var timeNow = TimeManager.Now;
        var spentTime = timeNow.Subtract(TimeAtGameStart);

        // The threshold is strictly more than 30 minutes. The two checks are independent, so a
        // first call after 61 minutes sends both milestones in the same pass.
        if(spentTime.TotalMinutes > 30 && !Gameplay30MinEventSent)
        {
            SendAppsFlyerAnalytics(AppsFlyerGameplay30Event);
            SendFacebookAnalytics(AppsFlyerGameplay30Event);
            Gameplay30MinEventSent = true;
        }

        if(spentTime.TotalMinutes > 60 && !Gameplay60MinEventSent)
        {
            SendAppsFlyerAnalytics(AppsFlyerGameplay60Event);
            SendFacebookAnalytics(AppsFlyerGameplay60Event);
            // Besides the two event calls, the one-hour milestone also adds a tag to the Soomla
            // traceback.
            Soomla.Traceback.SoomlaTraceback.AddTags(new List<string>() { "gameplay_1h" });
            Gameplay60MinEventSent = true;
        }
    }
    #endregion

    #region Game Loading
    /// <summary>
    /// Sends a start event with duration 0 and records the time and load type for
    /// HospitalLoadingFinished.
    /// </summary>
    public static void HospitalLoadingStarted(string loadingType)
    {
        TimeAtGameLoad = TimeManager.Now;
        CurrentLoadType = loadingType;

        SendGameLoadingEvent(true, CurrentLoadType, 0);
    }

    public static void HospitalLoadingFinished()
    {
        var timeNow = TimeManager.Now;
        var spentTime = timeNow.Subtract(TimeAtGameLoad);

        // The end event reuses the load type from the start call as its label, with the elapsed
        // time since that start as the duration.
        SendGameLoadingEvent(false, CurrentLoadType, spentTime.Seconds);
    }

    #endregion

    #region Handler methods
    public static void SendAppsFlyerAnalytics(string eventName, Dictionary<string, string> richEventData = null)
    {
        // Substitutes an empty dictionary for null, so the AppsFlyer call always receives a
        // payload object.
        if(richEventData == null)
            richEventData = new Dictionary<string, string>(); 

        AppsFlyer.trackRichEvent(eventName, richEventData);
    }

    public static void SendFacebookAnalytics(string eventName, Dictionary<string, object> eventData = null)
    {
        // Passes only the event name and optional parameters, with no value to sum.
        Facebook.Unity.FB.LogAppEvent(eventName, null, eventData);
    }

    /// <summary>
    /// Sends a Unity Analytics custom event behind two gates: diamond-cost payloads must cost at
    /// least 1, and the event goes out only outside the editor (or in it while testing) and never
    /// in debug builds.
    /// </summary>
    public static void SendOnlineAnalytics(string eventName, Dictionary<string, object> eventData)
    {
        // eventData is dereferenced here, so callers must pass a dictionary, even an empty one.
        if(eventData.ContainsKey("dcost"))
        {
            int cost = -1;
            try
            {
                // Unboxing throws InvalidCastException for any boxed type other than int, a long
                // or float included. That leaves cost at -1 and drops the event.
                cost = (int)eventData["dcost"];
            }

            catch(InvalidCastException)
            {
                
            }
            // Zero, negative and uncastable costs all return here, so free actions that carry a
            // "dcost" key are never reported.
            if(cost < 1)
            {
                return;
            }
        }

        if(Application.isEditor && !GalvoviaSettings.IsTesting)
            return;

        if(!GalvoviaSettings.IsDebug) UnityEngine.Analytics.Analytics.CustomEvent(eventName, eventData);
    }

    /// <summary>
    /// Unlike SendOnlineAnalytics, this applies no cost, editor or debug gating.
    /// </summary>
    public static void SendUnityAnalytics(string eventName, Dictionary<string, object> eventData)
    {
        UnityEngine.Analytics.Analytics.CustomEvent(eventName, eventData);
    }
    #endregion

    #region AlleTro Analytics

    private static void SendGameLoadingEvent(bool start, string loadLabel, int duration)
    {
        if (!ShouldSendAlleTroEvent()) { return; }

        string action = start ? "start" : "end";
        var args = new Dictionary<string, string>
        {
            { "duration", duration.ToString() }
        };
        SendAlleTroAnalytics("LoadScreen", action, loadLabel, args);
    }
    // Tutorial Events
    static Dictionary<string, string> tutorialEventArgs = new Dictionary<string, string>();
    /// <summary>
    /// Logs to the "Tutorial" category with the tutorial id and the current smoothed frame rate.
    /// The argument dictionary is one static instance that is cleared and refilled on every call,
    /// so its contents change with the next tutorial event.
    /// </summary>
    public static void SendAlleTroTutorialEvent(string action, string label, string tutorialId)
    {
        if (!ShouldLogTutorialEvent()) { return; }

        var fps = GetLastFps();

        tutorialEventArgs.Clear();
        tutorialEventArgs["tutorial"] = tutorialId;
        tutorialEventArgs["frame_rate"] = fps.ToString();

        SendAlleTroAnalytics(AlleTroTutorialCategoryName, action, label, tutorialEventArgs);
    }

    /// <summary>
    /// Sends one "Balance"/"Spent" event per outer entry, using the inner dictionary as both the
    /// source of the label and the argument set.
    /// </summary>
    public static void SendAlleTroBalanceChangeEvent(Dictionary<string, Dictionary<string, string>> eventArgs)
    {
        if (!ShouldSendAlleTroEvent()) { return; }

        if (eventArgs == null) { return; }

        foreach (KeyValuePair<string, Dictionary<string, string>> entry in eventArgs)
        {
            var subcategory = entry.Key;
            var args = entry.Value;
            // Each inner dictionary must contain a "subcategory" key to serve as the label. If the
            // key is missing, the indexer throws KeyNotFoundException and the loop stops.
            SendAlleTroAnalytics("Balance", "Spent", args["subcategory"], args);
        }
    }

    public static void SendAlleTroPurchaseEvent(string packageName, string bundleId, string priceValue, string validationResponseCode, bool isPackageOnSale)
    {
        if (!ShouldSendAlleTroEvent()) { return; }

        var validation = EventDefinitions.GetValidationResult(validationResponseCode);

        // Without a stats container, the purchase is recorded as a Crashlytics custom exception
        // instead of an event, and nothing is counted.
        if (LifetimeStats == null)
        {
            CrashManager.LogException("LifetimeStats", "Lifetime stats not present in Analytics manager!");
            return;
        }
        var placement = isPackageOnSale ? "ShopOffer" : "Shop";

        // The purchase is counted before the counts are read, so the reported counters already
        // include it.
        LifetimeStats.IncrementPurchaseCount(validation);

        var validCounts = LifetimeStats.GetPurchaseValidationCounts();

        var args = new Dictionary<string, string>
        {
            {"item", bundleId },
            {"price", priceValue },
            {"status", validation.ToString() },
            {"placement", placement }
        };

        // Each validation count becomes counter1, counter2 and so on; counts [4, 1] add
        // "counter1"="4" and "counter2"="1".
        for (var i = 0; i < validCounts.Length; ++i)
        {
            var key = "counter" + (i + 1);
            var val = validCounts[i].ToString();
            args[key] = val;
        }

        // The package name becomes the label and the item slot is left empty; the bundle id
        // travels in args instead.
        SendAlleTroAnalytics("Purchase", String.Empty, packageName, args);
    }

    /// <summary>
    /// Reports the new level as counter1, with empty item and label.
    /// </summary>
    public static void SendAlleTroPlayerLevelUpEvent(int playerLevel)
    {
        if (!ShouldSendAlleTroEvent()) { return; }

        var args = new Dictionary<string, string>
        {
            {"counter1", playerLevel.ToString() }
        };

        SendAlleTroAnalytics("Level", String.Empty, String.Empty, args);
    }

    /// <summary>
    /// The reward label becomes the event label, and the item is always the fixed text "Reward
    /// video".
    /// </summary>
    public static void SendAlleTroRVEvent(string adPlacement, string adSubType, string rewardLabel, string rewardQuantity)
    {
        if (!ShouldSendAlleTroEvent()) { return; }

        var args = new Dictionary<string, string>
        {
            {"placement", adPlacement },
            {"type", adSubType },
            {"quantity", rewardQuantity },
            {"item", "Reward video" }
        };

        SendAlleTroAnalytics("Ads", String.Empty, rewardLabel, args);
    }

    /// <summary>
    /// Shared gate for AlleTro events: returns false while testing and in the editor, true
    /// otherwise.
    /// </summary>
    public static bool ShouldSendAlleTroEvent()
    {
        if (GalvoviaSettings.IsTesting) { return false; }

        if (Application.isEditor) { return false; }
        
        return true;
    }

    /// <summary>
    /// Lowest-level sender, with no gating of its own; the event is silently dropped when the
    /// AlleTro singleton instance is null.
    /// </summary>
    public static void SendAlleTroAnalytics(string placement, string item, string label, Dictionary<string, string> eventArgs)
    {
        if ((Singleton<AlleTro.Analytics.Analytics>.Instance != null))
        {
            Singleton<AlleTro.Analytics.Analytics>.Instance.SendEvent(placement, item, label, eventArgs);
        }
    }

    /// <summary>
    /// Limits tutorial events to the first playthrough. They are sent when no stats are loaded or
    /// the hospital has never been reset, and stop after the first counted reset.
    /// </summary>
    public static bool ShouldLogTutorialEvent()
    {
        if (!ShouldSendAlleTroEvent()) { return false; }

        if (LifetimeStats == null) { return true; }

        return LifetimeStats.HospitalResetCount == 0;
    }

    public static void HospitalReset()
    {
        if (!ShouldSendAlleTroEvent()) { return; }

        if (LifetimeStats != null)
        {
            // The increment happens only when AlleTro sending is allowed, so resets made in the
            // editor or while testing are not counted.
            ++LifetimeStats.HospitalResetCount;
        }

        // Requires PlayerProfile.CurrentPlayer to be set; it sends the level, money and premium
        // money at reset time as counter1 to counter3.
        var args = new Dictionary<string, string>
        {
            {"counter1", PlayerProfile.CurrentPlayer.Level.ToString() },
            {"counter2", PlayerProfile.CurrentPlayer.Money.ToString() },
            {"counter3", PlayerProfile.CurrentPlayer.PremiumMoney.ToString() }
        };

        SendAlleTroAnalytics("ResetHospital", string.Empty, string.Empty, args);
    }

    public static void DailyRewardClaimed(int streakLength)
    {
        if (!ShouldSendAlleTroEvent()) { return;}

        // Streaks below 7 are always reported, but from 7 on only whole weeks are. So a streak of
        // 5 or 14 sends an event, while 10 returns here without being counted.
        if (streakLength >= 7 && streakLength % 7 != 0) { return; }

        var count = 0;

        if (LifetimeStats != null)
        {
            // The streak is incremented before being read, so quantity includes this claim;
            // without LifetimeStats, quantity stays "0".
            LifetimeStats.IncrementDailyLoginStreak(streakLength);

            count = LifetimeStats.DailyLoginStreaks[streakLength];
        }

        var args = new Dictionary<string, string>
        {
            {"quantity", count.ToString() }
        };

        SendAlleTroAnalytics("DailyLogin", String.Empty, streakLength.ToString(), args);
    }

    /// <summary>
    /// Counts the quest under its NameStringId for both completions and skips. It then reads that
    /// count back as counter1, with the first goal's target as counter2.
    /// </summary>
    public static void QuestCompleted(Quest quest, bool isCompleted)
    {
        if (!ShouldSendAlleTroEvent()) { return; }

        if (quest == null) { return; }

        if (LifetimeStats != null)
        {
            LifetimeStats.IncrementQuestCompleted(quest.NameStringId);
        }

        var action = isCompleted ? "Complete" : "Skip";
        var label = quest.NameStringId.ToString();

        // QuestGoals must hold at least one goal; only the first goal's target is reported.
        var goal = quest.QuestGoals[0];

        var target = goal.TargetGoal;
        var progress = LifetimeStats != null ? LifetimeStats.QuestsCompleted[quest.NameStringId] : 0;

        var rewards = quest.Rewards.ToStringDict();

        var args = new Dictionary<string, string>
        {
            {"counter1", progress.ToString() },
            {"counter2", target.ToString() },
            {"type", action }
        };

        // Sends one "Missions" event per reward entry, reusing the same args dictionary with
        // currency and quantity overwritten on each pass. A quest with two rewards sends two
        // events, and one with no rewards sends none, even though its count was still incremented.
        foreach(KeyValuePair<string, string> reward in rewards)
        {
            args["currency"] = reward.Key;
            args["quantity"] = reward.Value;

            SendAlleTroAnalytics("Missions", String.Empty, label, args);
        }
    }

    #endregion
}
