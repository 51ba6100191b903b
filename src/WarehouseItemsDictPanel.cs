/*
 * Lists the items in a requirement dictionary, one prepared row per entry, and shows the player's
 * stock against each required amount.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WarehouseItemsDictPanel : MonoBehaviour
{
	[SerializeField]
	private GameObject listParent;

	private List<WarehouseUIItemWithCount> uiItems;

	private void Awake()
	{
		// Passing true includes inactive children, so rows hidden by an earlier Refresh are found
		// again.
		WarehouseUIItemWithCount[] componentsInChildren = this.listParent.GetComponentsInChildren<WarehouseUIItemWithCount>(true);
		this.uiItems = new List<WarehouseUIItemWithCount>(componentsInChildren);
	}

	public void Refresh(Dictionary<WarehouseItemType, int> items)
	{
		if (items == null)
		{
			return;
		}
		int index = 0;
		// Rows follow the dictionary's enumeration order. Keys beyond the row count are dropped,
		// and a null row still uses up its index. With 2 keys and 4 rows, rows 0 and 1 are filled
		// and the loop below hides rows 2 and 3.
		foreach (WarehouseItemType warehouseItemType in items.Keys)
		{
			if (index >= this.uiItems.Count)
			{
				break;
			}
			WarehouseUIItemWithCount uiItem = this.uiItems[index];
			index++;
			if (uiItem != null)
			{
				uiItem.Init(warehouseItemType);
				int requiredAmount = items[warehouseItemType];
				int itemStocks = Warehouse.PlayerWarehouse.GetItemStocks(warehouseItemType);
				uiItem.RefreshItemCount(itemStocks, requiredAmount, true);
				uiItem.gameObject.SetActive(true);
			}
		}
		while (index < this.uiItems.Count)
		{
			WarehouseUIItemWithCount unusedItem = this.uiItems[index];
			if (unusedItem != null)
			{
				unusedItem.gameObject.SetActive(false);
			}
			index++;
		}
	}
}
