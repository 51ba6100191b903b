/*
 * Fills a scroller list with the items that can go into one equipment slot and reports which item
 * the player picks. Refresh takes the slot and a click callback, rebuilds Data as one
 * WarehouseUIItemData per item, sorts it and reloads the scroller. As the scroller binds each
 * cell, RefreshCellViewData draws the item, marks the remembered selection and wires the click
 * back through OnListItemClick to the stored callback. SelectListItem picks a row from code as if
 * it had been clicked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using System;

public class EquipmentListController : EnhancedListController
{
	protected IEquipmentSlot slot;
	private Action<WarehouseItemType> onListItemClick;
    private int selectedDataIndex = 0;
    public void Refresh(IEquipmentSlot slot, Action<WarehouseItemType> onClick = null, Person target = null)
    {
		this.slot = slot;
		this.onListItemClick = onClick;
		
		ReloadData();
		// reload the scroller itself, in case it was already active
		ScrollView.ReloadData(ScrollView.NormalizedScrollPosition);
    }

    protected virtual void ReloadData()
    {
        // The set has no fixed order, so SortData must run after filling to give the rows a stable
        // layout.
        HashSet<WarehouseItemType> availableItems = GetShownItems();
        Data.Clear();
        if (availableItems != null)
        {
            foreach (WarehouseItemType itemType in availableItems)
            {
                Data.Add(new WarehouseUIItemData(itemType));
            }
        }

        SortData();
    }

    private void SortData()
    {
        // Most slots list items by ascending production level; global booster slots list them by
        // the item type's numeric enum value.
        if (slot.GetSlotType() != EquipmentSlotType.GlobalBooster)
        {
            Data.Sort((i1, i2) =>
            {
                WarehouseUIItemData item1Data = (WarehouseUIItemData)i1;
                WarehouseUIItemData item2Data = (WarehouseUIItemData)i2;

                return WarehouseItemDefinition.GetItemProductionLevel(item1Data.ItemType).CompareTo(WarehouseItemDefinition.GetItemProductionLevel(item2Data.ItemType));
            });
        } else
        {
            Data.Sort((i1, i2) =>
            {
                WarehouseUIItemData item1Data = (WarehouseUIItemData)i1;
                WarehouseUIItemData item2Data = (WarehouseUIItemData)i2;

                int item1Index = (int)item1Data.ItemType;
                int item2Index = (int)item2Data.ItemType;

                return item1Index.CompareTo(item2Index);
            });
        }
    }

    private HashSet<WarehouseItemType> GetShownItems()
    {
        if (slot == null)
        {
            return null;
        }

        // Booster slots of these two types list every item the slot can equip, whether or not it
        // is in stock; other slots ask the warehouse.
        if (slot.GetSlotType() == EquipmentSlotType.GlobalBooster || slot.GetSlotType() == EquipmentSlotType.StaffBooster)
        {
            return GetAllItemsSelection();
        }

        return GetWarehouseLimitedSelection();
    }

    private HashSet<WarehouseItemType> GetWarehouseLimitedSelection()
    {
        return Warehouse.PlayerWarehouse.GetSlotEquippableItems(slot);
    }

    private HashSet<WarehouseItemType> GetAllItemsSelection()
    {
        IEnumerable<WarehouseItemType> itemTypes = EnumUtil.GetValues<WarehouseItemType>();
        HashSet<WarehouseItemType> availableSet = new HashSet<WarehouseItemType>();

        foreach (WarehouseItemType item in itemTypes)
        {
            if (slot.CanEquip(item))
            {
                availableSet.Add(item);
            }
        }
        return availableSet;
	}
	
	/// <summary>
	/// Returns the patient or staff member a booster slot applies to, so cells can show effects for
	/// that person; any other slot gives null.
	/// </summary>
	private Person GetSlotTargetPerson()
	{
		if (slot.GetSlotType() == EquipmentSlotType.PatientBooster)
		{
			PatientBoosterSlot patientBoosterSlot = slot as PatientBoosterSlot;
			if (patientBoosterSlot != null)
			{
				return patientBoosterSlot.GetPatient();
			}
        } else if (slot.GetSlotType() == EquipmentSlotType.StaffBooster)
        {
            StaffBoosterSlot staffBoosterSlot = slot as StaffBoosterSlot;
            if(staffBoosterSlot != null)
            {
                return staffBoosterSlot.GetStaff();
            }
        }
        return null;
	}

    private void OnListItemClick(WarehouseUIItem listItem)
    {
        if (listItem == null)
        {
            return;
        }
        // Remembered so that cells re-bound later, after scrolling or reloading, still draw the
        // chosen row as selected.
        selectedDataIndex = listItem.dataIndex;
        if (onListItemClick != null)
        {
            onListItemClick(listItem.ItemType);
        }
    }

    public void SelectListItem(int index)
    {
        ReloadData();
        // An empty list still ends at index 0, and no row is read below then.
        if(index < 0 || index >= Data.Count)
        {
            index = 0;
        }
        selectedDataIndex = index;
        if (onListItemClick != null && Data.Count > 0)
        {
            var data = Data[selectedDataIndex] as WarehouseUIItemData;
            onListItemClick(data.ItemType);
        }
    }

    public override void RefreshCellViewData(EnhancedScrollerCellView cellView, int dataIndex, int cellIndex)
    {
		EquipmentUIItem itemView = cellView as EquipmentUIItem;
        var data = Data[dataIndex] as WarehouseUIItemData;
        itemView.Init(data.ItemType);


        // Cell views are reused for different rows, so each bind must set the selection look
        // explicitly: the chosen row becomes the shared SelectedItem, which unhighlights the
        // previous one, and every other row is reset.
        bool selected = dataIndex == selectedDataIndex;
        
        if (selected)
        {
            EquipmentUIItem.SelectedItem = itemView;
        } else
        {
            itemView.RefreshSelected(false);
        }

        // WarehouseUIItem keeps only one click action, so re-binding a reused cell replaces its
        // old handler instead of stacking another.
        itemView.AddOnClickAction(
            (WarehouseUIItem waUIItem) =>
            {
                OnListItemClick(itemView);
            }
        );

        Person target = GetSlotTargetPerson();
        // Runs after Init, because Init's Refresh clears the bottom text that these effects then
        // fill.
        itemView.RefreshPersonEffects(target);
    }  
}
