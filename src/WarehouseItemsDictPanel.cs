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
		// Tiles are collected once, including inactive ones, and reused as a fixed pool.
		WarehouseUIItemWithCount[] componentsInChildren = this.listParent.GetComponentsInChildren<WarehouseUIItemWithCount>(true);
		this.uiItems = new List<WarehouseUIItemWithCount>(componentsInChildren);
	}

	public void Refresh(Dictionary<WarehouseItemType, int> items)
	{
		if (items == null)
		{
			return;
		}
		int num = 0;
		// Items are shown in dictionary key order. Entries beyond the pool size are dropped
		// silently. A null tile still uses up its index.
		foreach (WarehouseItemType warehouseItemType in items.Keys)
		{
			if (num >= this.uiItems.Count)
			{
				break;
			}
			WarehouseUIItemWithCount warehouseUIItemWithCount = this.uiItems[num];
			num++;
			if (!(warehouseUIItemWithCount == null))
			{
				warehouseUIItemWithCount.Init(warehouseItemType);
				int num2 = items[warehouseItemType];
				// Shows the current warehouse stock against each required amount.
				int itemStocks = Warehouse.PlayerWarehouse.GetItemStocks(warehouseItemType);
				warehouseUIItemWithCount.RefreshItemCount(itemStocks, num2, true);
				warehouseUIItemWithCount.gameObject.SetActive(true);
			}
		}
		// Pool rows left unused are hidden so stale entries do not remain visible.
		while (num < this.uiItems.Count)
		{
			WarehouseUIItemWithCount warehouseUIItemWithCount2 = this.uiItems[num];
			if (!(warehouseUIItemWithCount2 == null))
			{
				warehouseUIItemWithCount2.gameObject.SetActive(false);
			}
			num++;
		}
	}
}
