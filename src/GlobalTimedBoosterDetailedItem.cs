/*
 * Warehouse list entry for a timed booster. On each Refresh it adds the booster's duration as time
 * text and its item description after the base item display, and it skips either label if it is
 * left unassigned.
 */
using UnityEngine;

public class GlobalTimedBoosterDetailedItem : WarehouseUIItem
{
    [SerializeField]
    TMPro.TextMeshProUGUI durationText;

    [SerializeField]
    TMPro.TextMeshProUGUI descriptionText;

    public override void Refresh ()
    {
        base.Refresh();
        RefreshDuration();
        RefreshDescription();
    }

    void RefreshDuration()
    {
        if (durationText != null)
        {
            float duration = GlobalBoosterDefinition.GetTimedBoosterDuration(ItemType);
            string timer = StringUtil.GetTimeString(duration, false);
            durationText.text = timer;
        }
    }

    void RefreshDescription()
    {
        if (descriptionText != null)
        {
            string itemDesc = WarehouseItemDefinition.GetItemDescription(ItemType);
            descriptionText.text = itemDesc;
        }
    }
}
