/*
 * Grants one blueprint warehouse item as the reward for a watched video and shows how many
 * blueprints the player owns. The base class handles visibility and the click. This subclass
 * supplies the "+1 <blueprint name>" label, which is written once in the base Start. On completion
 * it adds the item, shows a message, refreshes the daily store and sends an analytics event. The
 * owned count and name text change only when the public Refresh is called, not on the per-tick
 * updates.
 */
using UnityEngine;
using TMPro;

public class BlueprintRewardVideoActionButton : RewardVideoActionButton
{
    [SerializeField]
    private TextMeshProUGUI StoredBlueprintsText;
    [SerializeField]
    private TextMeshProUGUI BlueprintsNameText;

    public int GetBlueprintRewardAmount()
    {
        return 1;
    }

    protected override string GetButtonLabelText()
    {
        string fmt = "+{0} " + WarehouseItemDefinition.GetItemName(WarehouseItemType.Misc_Blueprint);
        string label = string.Format(fmt, GetBlueprintRewardAmount());
        return label;
    }

    protected override void OnVideoComplete()
    {
        // Stock is added before the store refresh so that the refreshed store reflects the new
        // blueprint count.
        Warehouse.PlayerWarehouse.AddItem(WarehouseItemType.Misc_Blueprint, GetBlueprintRewardAmount());
        string text = LocalizationManager.GetText("RV_BLUEPRINT_RECEIVED_TEXT");
        UIController.Instance.ShowInfoMessage(text);
        UIController.Instance.WarehouseShopController.RefreshDailyStore();
        AnalyticsManager.SendAlleTroRVEvent("DailyOffer", "BlueprintReward", WarehouseItemType.Misc_Blueprint.ToString(), GetBlueprintRewardAmount().ToString());
    }

    public void Refresh()
    {
        // Deactivating this object also stops the base FixedUpdate, so visibility set here is not
        // overridden by ad readiness.
        this.gameObject.SetActive(GalvoviaSettings.BlueprintRVEnabled);
        if (null != StoredBlueprintsText)
        {
            int amt = Warehouse.PlayerWarehouse.GetItemStocks(WarehouseItemType.Misc_Blueprint);
            string amtText = string.Format(LocalizationManager.GetText("ITEMS_YOUOWN_TEXT"), amt.ToString());
            StoredBlueprintsText.text = amtText;
        }
        if (null != BlueprintsNameText)
        {
            string name = WarehouseItemDefinition.GetItemName(WarehouseItemType.Misc_Blueprint);
            string count = " x" + GetBlueprintRewardAmount();
            name += count;
            BlueprintsNameText.text = name;
        }
    }
}
