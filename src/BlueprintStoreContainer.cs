/*
 * Copies a BlueprintStore's refresh-timer end, purchased-today flag and level-at-init into JSON
 * fields, and later writes them back onto a store. The constructor turns the timer's end into a
 * Unix timestamp. InitBlueprintStore turns it back, restarts or creates the timer running from now
 * to that end, copies the flag and level, then calls RefreshItemPrice.
 */
using Newtonsoft.Json;

public class BlueprintStoreContainer
{
    [JsonProperty("refresh_timer")]
    public long StoreRefreshTime;
    [JsonProperty("has_purchased")]
    public bool HasPurchasedItems;
    [JsonProperty("player_level")]
    public int PlayerLevel;

    public BlueprintStoreContainer(BlueprintStore blueprintStore)
    {
        if (blueprintStore == null)
        {
            return;
        }

        if (blueprintStore.RefreshTimer != null)
        {
            StoreRefreshTime = TimeManager.DateTimeToUnixTimeStamp(blueprintStore.RefreshTimer.EndTime);
        }
        HasPurchasedItems = blueprintStore.HasPurchasedToday;
        PlayerLevel = blueprintStore.PlayerLevelOnInit;
    }

    public void InitBlueprintStore(BlueprintStore blueprintStore)
    {
        if (blueprintStore == null)
        {
            return;
        }

        // If no timer was saved, StoreRefreshTime stays at its default 0, and that timestamp is
        // still converted and used as the end.
        var storeRefreshTime = TimeManager.UnixTimeStampToDateTime(StoreRefreshTime);
        if (blueprintStore.RefreshTimer != null)
        {
            blueprintStore.RefreshTimer.InitTimer(TimeManager.Now, storeRefreshTime);
        }
        else
        {
            blueprintStore.RefreshTimer = new TimeObject(TimeManager.Now, storeRefreshTime);
        }

        blueprintStore.HasPurchasedToday = HasPurchasedItems;
        blueprintStore.PlayerLevelOnInit = PlayerLevel;
        blueprintStore.RefreshItemPrice();
    }
}
