/*
 * Sends purchase, sign-up, login, tutorial and custom events to Fabric Answers. Every helper
 * except LogCustomEvent calls ShouldSendEvent first, so debug and testing builds report nothing
 * through them; LogCustomEvent sends unconditionally.
 */
using System.Collections.Generic;
using Fabric.Answers;

public class FabricAnswersManager
{
    private const string TutorialStartedEventName = "Tutorial_started";
    private const string TutorialFinishedEventName = "Tutorial_finished";

    public const string RVWatchedEventName = "Video watched";

    public static bool ShouldSendEvent()
    {
        return !GalvoviaSettings.IsDebug && !GalvoviaSettings.IsTesting;
    }

    #region sale events
    /// <summary>
    /// Requires PlayerProfile.CurrentPlayer. The float price is converted to decimal for the
    /// Answers call, and the player's name and friendly id are attached as custom attributes.
    /// </summary>
    public static void LogPurchaseEvent(float price, string name, string currencyCode, bool success)
    {
        if (!ShouldSendEvent()) { return; }

        var dPrice = (decimal)price;

        var customAttributes = new Dictionary<string, object>();
        customAttributes["player_name"] = PlayerProfile.CurrentPlayer.Name;
        customAttributes["player_id"] = PlayerProfile.CurrentPlayer.FriendlyId;

        Answers.LogPurchase(dPrice, currencyCode, success, name, null, null, customAttributes);
    }
    #endregion

    #region login, registration events
    public static void LogRegistrationEvent()
    {
        if (!ShouldSendEvent()) { return; }

        var id = ServerSettings.GetDeviceId();

        var attributes = new Dictionary<string, object>
        {
            { "id", id }
        };

        // Logs the sign-up with no method name and success set to true.
        Answers.LogSignUp(null, true);
    }

    public static void LogLoginEvent()
    {
        if (!ShouldSendEvent()) { return; }

        Answers.LogLogin(null, true);
    }
    #endregion

    #region tutorial events
    public static void LogCustomEvent(string eventName, Dictionary<string, object> attributes = null)
    {
        Answers.LogCustom(eventName, attributes);
    }

    /// <summary>
    /// Tutorial start and finish share the same id attribute under two fixed event names; for
    /// example, id 4 logs "Tutorial_finished" with {"id": 4}.
    /// </summary>
    public static void LogTutorialFinishedEvent(int tutorialId)
    {
        if (!ShouldSendEvent()) { return; }

        var customAttributes = new Dictionary<string, object>
        {
            { "id", tutorialId }
        };

        Answers.LogCustom(TutorialFinishedEventName, customAttributes);
    }

    public static void LogTutorialStartedEvent(int tutorialId)
    {
        if (!ShouldSendEvent()) { return; }

        var customAttributes = new Dictionary<string, object>
        {
            { "id", tutorialId }
        };

        Answers.LogCustom(TutorialStartedEventName, customAttributes);
    }
    #endregion

}
