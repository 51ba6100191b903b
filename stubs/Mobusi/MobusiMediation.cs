// Stand-in for the Mobusi ad mediation plug-in (global MobusiMediation, MobusiMediationDelegate): no ad ever loads or shows.
using UnityEngine;

public interface MobusiMediationDelegate
{
    void OnMediationLoaded(MobusiMediation.AdTypes adType);
    void OnShow(MobusiMediation.AdTypes adType, string provider, string zoneId);
    void OnClick(MobusiMediation.AdTypes adType, string provider, string zoneId);
    void OnClose(MobusiMediation.AdTypes adType, string provider, string zoneId);
    void OnReward(MobusiMediation.AdTypes adType, string provider, string zoneId);
    void OnError(string description, MobusiMediation.AdTypes type, string zoneId);
}

public static class MobusiMediation
{
    public enum AdTypes { BANNER, INTERSTITIAL, REWARDED }

    static MobusiMediationDelegate listener;

    public static void InitWithAppId(string appHash, MobusiMediationDelegate mediationDelegate)
    {
        listener = mediationDelegate;
        Debug.Log("MobusiMediation: initialized, no ads available on this player");
    }
    public static void InitTest(string appHash) { Debug.Log("MobusiMediation: test suite not available"); }
    public static void SetLogging(bool enabled) { }
    /// <summary>
    /// Shows nothing: reports OnError to the listener from InitWithAppId, if any; the real plug-in
    /// plays a rewarded ad.
    /// </summary>
    public static void ShowVideoRewardedWithZone(string zoneId)
    {
        listener?.OnError("No rewarded video available", AdTypes.REWARDED, zoneId);
    }
}
