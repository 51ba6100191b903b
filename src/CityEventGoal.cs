/*
 * Describes one event goal that targets either an illness or a warehouse item, and the illness
 * takes precedence wherever both are set. It answers whether an action matches and whether the
 * player can act on it from stock. It also supplies the localized name, description and sprite for
 * display.
 */
using UnityEngine;

public class CityEventGoal
{
    public IllnessType TargetIllness;
    public WarehouseItemType TargetItem;
    public int GoalValue;

    public int TimesScored;

    public CityEventGoal( int value, IllnessType illnessType = IllnessType.None, WarehouseItemType itemType = WarehouseItemType.NONE)
    {
        GoalValue = value;
        TargetIllness = illnessType;
        TargetItem = itemType;

        TimesScored = 0;
    }

    /// <summary>
    /// Querying with IllnessType.None never matches, so goals without an illness target are not
    /// scored by illness actions.
    /// </summary>
    public bool IsIllnessTargeted(IllnessType illness)
    {
        return (IllnessType.None != illness) && (TargetIllness == illness);
    }

    public bool IsItemTargeted(WarehouseItemType item)
    {
        return (WarehouseItemType.NONE != item) && (TargetItem == item);
    }

    /// <summary>
    /// Illness goals always return false here. Item goals can be acted on only while the player's
    /// warehouse holds at least one of the item.
    /// </summary>
    public bool CanPerformGoalAction()
    {
        if (TargetIllness != IllnessType.None)
        {
            return false;
        }

        return (WarehouseItemType.NONE != TargetItem) && Warehouse.PlayerWarehouse.GetItemStocks(TargetItem) > 0;
    }

    public string GetGoalName()
    {
        string name = string.Empty;

        if(TargetIllness != IllnessType.None)
        {
            Illness illness = IllnessManager.GetIllnessByType(TargetIllness);
            name = illness.Name;
        }
        else if(TargetItem != WarehouseItemType.NONE)
        {
            name = WarehouseItemDefinition.GetItemName(TargetItem);
        }

        return name;
    }

    public string GetGoalDesc()
    {
        string template = string.Empty;
        string desc = string.Empty;

        // The localized template takes the illness or item name as its first format argument; a
        // goal with no target returns an empty string.
        if (TargetIllness != IllnessType.None)
        {
            template = LocalizationManager.GetText("UI_EVENTS_PATIENTS_TASK_DESC");
            desc = string.Format(template, IllnessManager.GetIllnessByType(TargetIllness).Name);
        }
        else if(TargetItem != WarehouseItemType.NONE)
        {
            template = LocalizationManager.GetText("UI_EVENTS_ITEMS_TASK_DESC");
            desc = string.Format(template, WarehouseItemDefinition.GetItemName(TargetItem));
        }

        return desc;
    }

    public Sprite GetGoalSprite()
    {
        Sprite sprite = null;
        if(TargetIllness != IllnessType.None)
        {
            sprite = ResourcesManager.Instance.GetIllnessPortrait(TargetIllness);
        }
        else if(TargetItem != WarehouseItemType.NONE)
        {
            sprite = WarehouseItemDefinition.GetItemSprite(TargetItem);
        }

        return sprite;
    }
}
