/*
 * Row model for equipment lists holding a single warehouse item type.
 */
using UnityEngine;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;

public class WarehouseUIItemData
{
    public WarehouseItemType ItemType;

    public WarehouseUIItemData(WarehouseItemType item)
    {
        this.ItemType = item;
    }    
}
