/*
 * Records one timed global booster slot. An active slot is saved as its equipped item plus the
 * timer's end as a Unix timestamp, and an inactive one as NONE with zero. InitSlot re-equips the
 * item and restarts the timer from now until that stored end. A saved NONE leaves the live slot
 * unchanged.
 */
using Newtonsoft.Json;
using UnityEngine;

public class GlobalBoosterSlotContainer : DataContainer
{
    [JsonProperty("item_type")]
    public WarehouseItemType ItemType;
    [JsonProperty("duration")]
    public long Duration;

    public GlobalBoosterSlotContainer(GlobalTimedBoosterSlot slot)
    {
        if (slot == null)
        {
            return;
        }
        if (slot.IsActive)
        {
            ItemType = slot.GetCurrentEquipment();
            Duration = TimeManager.DateTimeToUnixTimeStamp(slot.BoosterTimer.EndTime);
        }
        else
        {
            ItemType = WarehouseItemType.NONE;
            Duration = 0;
        }
    }

    public void InitSlot(GlobalTimedBoosterSlot slot)
    {
        if (slot == null)
        {
            return;
        }

        // A NONE entry means the slot was inactive, so the live slot is left as it is.
        if (ItemType == WarehouseItemType.NONE)
        {
            return;
        }

        slot.EquipItem(ItemType);
        slot.BoosterTimer.InitTimer(TimeManager.Now, TimeManager.UnixTimeStampToDateTime(Duration));
        slot.IsActive = true;
    }
}
