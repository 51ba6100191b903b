/*
 * Bridges the game to the MobusiMediation ad SDK for rewarded videos and keeps a per-type count of
 * videos the player may still watch. Init fills the counts with each type's maximum and starts the
 * SDK once outside the editor. FixedUpdate then adds one per type each time RVIncrementInterval
 * seconds of game time pass, and a granted reward subtracts one. RequestRewardVideo stores a
 * callback, the SDK callbacks track load state and audio pause, and OnReward runs the stored
 * callback on the main thread.
 */
using AlleTro.Analytics;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MobusiImplementation : MonoBehaviour, MobusiMediationDelegate
{
    /// <summary>
    /// Static, so the SDK is started at most once per process even if Init runs again.
    /// </summary>
    private static bool mobusiInitialized;

    private const string androidAppHash = "ANDROID_APP_HASH_PLACEHOLDER";
    private const string iosAppHash = "IOS_APP_HASH_PLACEHOLDER";

    /// <summary>
    /// Pending state for the video being shown: set by RequestRewardVideo, read and then cleared by
    /// OnReward, and cleared by OnError.
    /// </summary>
    private Action rewardVideoCallback;

    private RewardVideoType currentlyShownRvType = RewardVideoType.None;

    private static MobusiImplementation instance;

    public static MobusiImplementation Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// Load flags set by OnMediationLoaded; OnShow clears isRVLoaded, so no further video is shown
    /// until the SDK reports a new load.
    /// </summary>
    private bool isBannerLoaded;
    private bool isInterLoaded;
    private bool isRVLoaded;
    private Dictionary<RewardVideoType, int> availableRvs;

    /// <summary>
    /// The setter never stores null, turning it into an empty dictionary; before Init or a set, the
    /// field itself is still null.
    /// </summary>
    public Dictionary<RewardVideoType, int> AvailableRvs
    {
        get { return availableRvs; }
        set
        {
            if (value == null)
                availableRvs = new Dictionary<RewardVideoType, int>();
            else
                availableRvs = value;
        }
    }

    /// <summary>
    /// Game time of the next refill. It starts as default(DateTime), so unless assigned first, the
    /// first update step refills at once.
    /// </summary>
    public DateTime NextRvTime;

    /// <summary>
    /// Keeps one instance alive across scene loads; any later copy is destroyed with its
    /// GameObject.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != null)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Any of a None type, an active guided tutorial or a count of 0 or less returns false. Beyond
    /// that, the editor needs only a positive count, while a device also needs a loaded video.
    /// </summary>
    public bool IsRewardVideoReady(RewardVideoType rvType)
    {
        if (rvType == RewardVideoType.None)
            return false;

        if (TutorialManager.Instance.IsGuidedTutorialActive)
            return false;

        var availableRv = GetAvailableRv(rvType);

        if (availableRv <= 0)
            return false;

        if (Application.isEditor)
            return true;

        return isRVLoaded;
    }

    /// <summary>
    /// Returns 0 when counts are missing or the type has no entry. After Init, an unlimited type
    /// holds -1 until its first refill.
    /// </summary>
    public int GetAvailableRv(RewardVideoType rvType)
    {
        if (AvailableRvs == null || !AvailableRvs.ContainsKey(rvType))
        {
            return 0;
        }

        return availableRvs[rvType];
    }

    /// <summary>
    /// Unlimited types (max below 0) are pinned to 1; others rise by one up to their max, so 4 with
    /// a max of 4 stays 4. A type with no entry starts at 1.
    /// </summary>
    void IncrementAvailableRv(RewardVideoType rvType)
    {
        if (AvailableRvs == null)
            return;

        if (AvailableRvs.ContainsKey(rvType))
        {
            var value = AvailableRvs[rvType] + 1;
            var maxValue = RewardVideoDefinition.GetMaxRVsOfType(rvType);
            if (maxValue < 0)
                value = 1;
            else
                value = Mathf.Clamp(value, 0, maxValue);

            availableRvs[rvType] = value;
        }
        else
            availableRvs[rvType] = 1;
    }

    /// <summary>
    /// Unlimited types stay at 1 and so never run out; others drop by one but not below 0. Types
    /// with no entry are left alone.
    /// </summary>
    void DecrementAvailableRv(RewardVideoType rvType)
    {
        if (AvailableRvs == null)
            return;

        if (AvailableRvs.ContainsKey(rvType))
        {
            var value = AvailableRvs[rvType] - 1;
            var maxValue = RewardVideoDefinition.GetMaxRVsOfType(rvType);
            if (maxValue < 0)
                value = 1;
            else
                value = Mathf.Clamp(value, 0, maxValue);

            availableRvs[rvType] = value;
        }
    }

    /// <summary>
    /// Fills counts only when none exist, so counts assigned earlier through AvailableRvs are kept.
    /// Each type starts at its maximum, which is -1 for unlimited or unlisted types, so those read
    /// as unavailable until the first refill sets them to 1.
    /// </summary>
    public void Init()
    {
        if (availableRvs == null)
        {
            availableRvs = new Dictionary<RewardVideoType, int>();
            foreach (var type in EnumUtil.GetValues<RewardVideoType>())
            {
                availableRvs[type] = RewardVideoDefinition.GetMaxRVsOfType(type);
            }
        }

        // The editor never starts the SDK; RequestRewardVideo simulates videos there.
        if (Application.isEditor)
            return;

        if (mobusiInitialized)
        {
            return;
        }

        // Set before starting the SDK so any later Init returns early.
        mobusiInitialized = true;

        MobusiMediation.InitWithAppId(androidAppHash, this);
        MobusiMediation.SetLogging(true);
    }

    public void FixedUpdate()
    {
        if (!GameLoopController.ShouldRunUpdate())
            return;

        UpdateStep();
    }

    /// <summary>
    /// One refill per check, however long it has been, so after twelve hours away each type still
    /// gains only one. The next refill is then scheduled RVIncrementInterval seconds (five hours)
    /// from now.
    /// </summary>
    public void UpdateStep()
    {
        if (TimeManager.Now > NextRvTime)
        {
            foreach (var type in EnumUtil.GetValues<RewardVideoType>())
            {
                IncrementAvailableRv(type);
            }

            NextRvTime = TimeManager.Now.AddSeconds(RewardVideoDefinition.RVIncrementInterval);
        }
    }

    /// <summary>
    /// In the editor the count is spent and the callback runs at once, with no SDK call. Elsewhere
    /// the callback and type are stored for OnReward. Debug builds start SDK test mode instead of
    /// showing a video, and nothing is shown when no video is loaded.
    /// </summary>
    public void RequestRewardVideo(RewardVideoType rvType, Action callback)
    {
        if (Application.isEditor)
        {
            DecrementAvailableRv(rvType);
            Debug.Log("Will not show reward video in editor, executing callback method...");
            if (callback != null)
                callback();
            return;
        }

        rewardVideoCallback = callback;
        currentlyShownRvType = rvType;

        if (GalvoviaSettings.IsDebug)
        {
            MobusiMediation.InitTest(androidAppHash);
        }
        else
        {
            if (isRVLoaded)
            {
                MobusiMediation.ShowVideoRewardedWithZone("Game");
            }
            else
            {
                return;
            }
        }
    }

    public void OnClick(MobusiMediation.AdTypes adType, string provider, string zoneId)
    {
    }

    /// <summary>
    /// Audio changes go through the main-thread dispatcher; closing an ad resumes the audio paused
    /// by OnShow.
    /// </summary>
    public void OnClose(MobusiMediation.AdTypes adType, string provider, string zoneId)
    {
        UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                AudioListener.pause = false;
            }
        );
    }

    public void OnError(string description, MobusiMediation.AdTypes type, string zoneId)
    {
        Debug.Log(zoneId + " OnError " + description + " " + type);

        UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                AudioListener.pause = false;
            }
        );

        // Clears pending state so a later reward does not run the failed request's callback.
        currentlyShownRvType = RewardVideoType.None;
        rewardVideoCallback = null;
    }

    /// <summary>
    /// Marks only the matching format loaded; other ad types are ignored.
    /// </summary>
    public void OnMediationLoaded(MobusiMediation.AdTypes adType)
    {
        Debug.Log("OnMediationLoaded " + adType);
        switch (adType)
        {
            case MobusiMediation.AdTypes.BANNER:
                isBannerLoaded = true;
                break;
            case MobusiMediation.AdTypes.INTERSTITIAL:
                isInterLoaded = true;
                break;
            case MobusiMediation.AdTypes.REWARDED:
                isRVLoaded = true;
                break;
        }
    }

    public void OnReward(MobusiMediation.AdTypes adType, string provider, string zoneId)
    {
        Debug.Log("Provider : " + provider + "zone: " + zoneId + " onReward");
        // Copied to locals because the queued action runs later on the main thread, after the
        // fields below are reset; reading the fields there would see None and null.
        var rvType = currentlyShownRvType;
        var callback = rewardVideoCallback;
        UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                DecrementAvailableRv(rvType);
                if (callback != null)
                    callback();
            }
        );

        // These analytics calls run right away, before the queued callback.
        FabricAnswersManager.LogCustomEvent("Video watched", null);
        AnalyticsManager.SendAppsFlyerAnalytics("af_rewarded", null);
        AnalyticsManager.SendUnityAnalytics("RewardedVideoWatched", null);
        currentlyShownRvType = RewardVideoType.None;
        rewardVideoCallback = null;

        UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                AudioListener.pause = false;
            }
        );
    }

    public void OnShow(MobusiMediation.AdTypes adType, string provider, string zoneId)
    {
        if (adType == MobusiMediation.AdTypes.REWARDED)
            isRVLoaded = false;
        UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                AudioListener.pause = true;
            }
        );
        Debug.Log(zoneId + " OnShow");
    }
}
