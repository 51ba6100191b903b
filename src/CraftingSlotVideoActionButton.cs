/*
 * Offers a production-time reduction for the warehouse production slot this button sits under, in
 * exchange for a reward video. The slot is looked up once in Start from this object or its
 * parents. The reduction is recomputed from the item currently in production, both for the label
 * on each physics tick and again when the video completes. This way the granted amount matches the
 * item at reward time.
 */
using UnityEngine;

public class CraftingSlotVideoActionButton : RewardVideoActionButton
{

    private WarehouseProductionSlotUIItem productionSlotUI;

    public int GetSpeedUpSeconds()
    {
        if (null == productionSlotUI)
        {
            return 0;
        }
        WarehouseItemType itemType = productionSlotUI.ItemInProduction;
        // A zero item type counts as nothing in production, so the label shows a zero reduction
        // and nothing is sped up.
        if (itemType == 0)
        {
            return 0;
        }

        float originalTime = WarehouseItemDefinition.GetItemProductionTime(itemType);
        int instantTime = WarehouseProductionSlot.GetInstantDiamondTimeValue(originalTime, 2);

        return instantTime;
    }

    public override void FixedUpdate()
    {
        if (!GameLoopController.ShouldRunUpdate())
        {
            return;
        }
        base.FixedUpdate();

        // Rebuilt on each tick because the reduction depends on which item the slot is producing
        // right now.
        RefreshButtonLabel();
    }

    protected override void Start()
    {
        base.Start();

        productionSlotUI = transform.GetComponentInParent<WarehouseProductionSlotUIItem>();
        if (null == productionSlotUI)
        {
            Debug.LogError("Could not find production slot ui item for reward video button!");
        }
    }

    protected override string GetButtonLabelText()
    {
        string label = StringUtil.GetTimeString(GetSpeedUpSeconds());
        label = "-" + label;
        return label;
    }

    protected override void OnVideoComplete()
    {
        if (null == productionSlotUI)
        {
            return;
        }
        int seconds = GetSpeedUpSeconds();
        productionSlotUI.SpeedUpProduction(seconds);

        AnalyticsManager.SendAlleTroRVEvent("Crafting", "ProductionSlotSpeedup", "Time", seconds.ToString());
    }
}
