using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Player analytics data container that stores all analytics of player actions that occured during a session that was not sent before previous application shutdown and all current sessions analytics.
/// </summary>
public class PlayerAnalyticsContainer : DataContainer
{
    /// <summary>
    /// Holds the actions for the session; the list is null until it is assigned.
    /// </summary>
    [JsonProperty("session_actions")]
    public List<PlayerAnalyticsAction> SessionActions;

    public PlayerAnalyticsContainer() : base()
    {
    }

    /// <summary>
    /// Gets a new player analytics container for the current session.
    /// </summary>
    /// <returns>Player analytics container for current session.</returns>
    public static PlayerAnalyticsContainer GetSessionAnalyticsContainer()
    {
        // The container is created without a list; callers must create SessionActions before
        // adding any action.
        PlayerAnalyticsContainer container = new PlayerAnalyticsContainer();
        
        return container;
    }
}
