/*
 * Speeds up production in the enclosing warehouse production slot after a reward video. The button
 * is labelled with the reduction followed by a play-video icon. The slot component is found once
 * in Start. If it is missing, the label shows a zero reduction and completion does nothing. The
 * label refreshes on each physics tick because the reduction depends on the slot's current item.
 */
using UnityEngine;

public class ProductionSlotVideoActionButton : RewardVideoActionButton
{

    private WarehouseProductionSlotUIItem productionSlotUI;

    public int GetSpeedUpSeconds()
    {
        if (null == productionSlotUI)
        {
            return 0;
        }
        WarehouseItemType itemType = productionSlotUI.ItemInProduction;
        if (itemType == 0)
        {
            return 0;
        }

        // The reduction is derived from the item's full production time as defined for its type,
        // not from the time left in the slot.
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
        label = "-" + label + " " + UIUtil.GetInlineIcon(UIUtil.IconType.PlayVideo);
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
