/*
 * Applies server-sent A/B group settings: reward-video options are configured, the group id is
 * kept in a static field exposed as PlayerGroup, and a "PlayerGroup" analytics event records it;
 * GameLoadingFinished asks the web-socket communicator for the data.
 */
using System.Collections.Generic;

public class AbGroupTestingManager
{
    static string playerGroup = string.Empty;
    public static string PlayerGroup => playerGroup;

    public static void InitAbTesting(GroupSettingsResponseData data)
    {
        // On null data nothing changes, so PlayerGroup keeps its empty default.
        if (data == null) return;
        
        //Data was fetched from server, set up for differentiation
        RewardVideoDefinition.Init(data.RewardVideoSettings);
        GalvoviaSettings.BlueprintRVEnabled = data.RewardVideoSettings.BlueprintsRVEnabled;
        
        playerGroup = data.GroupId;
        string eventId = "PlayerGroup";
        var contextBlob = new Dictionary<string, object>();
        contextBlob.Add("group", data.GroupId);
        AnalyticsManager.SendUnityAnalytics(eventId, contextBlob);
    }

    public static void GameLoadingFinished()
    {
        // Local play and hospital visits skip the request.
        if (GameStateManager.LocalPlay || GameStateManager.IsVisitingHospital) return;

        if (WebSocketCommunicator.Instance != null)
        {
            WebSocketCommunicator.Instance.RequestAbGroupTestInfo();
        }
    }
}
