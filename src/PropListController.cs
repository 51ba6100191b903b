/*
 * Lists purchasable props for one shop category in display order. Start fills Data with one entry
 * per prop type and model variation, and creates the empty visibleProps list that the scroller
 * reads. ReloadData rebuilds visibleProps for a category, sorts it and reloads the scroller.
 * RefreshCellViewData and GetNumberOfCells read only visibleProps, never Data.
 */
using System;
using System.Collections.Generic;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;
using UnityEngine;

public class PropListController : EnhancedListController
{
	/// <summary>
	/// Null until Start runs; GetNumberOfCells reports zero cells in that state.
	/// </summary>
	private List<ShopCardPropData> visibleProps;

	protected override void Start()
	{
		base.Start();
		CreatePropListData();
		visibleProps = new List<ShopCardPropData>();
	}

	private void CreatePropListData()
	{
		IEnumerable<PropType> purchasableProps = PropDefinition.PurchasableProps;
		foreach (PropType propType in purchasableProps)
		{
			for (int i = 0; i < PropDefinition.GetPropVariationsCount(propType); i++)
			{
				Data.Add(new ShopCardPropData(propType, i));
			}
		}
	}

	/// <summary>
	/// Needs Start to have run first, because it clears visibleProps.
	/// </summary>
	public void ReloadData(ShopModeProps shopMode)
	{
		visibleProps.Clear();
		for (int i = 0; i < Data.Count; i++)
		{
			ShopCardPropData shopCardPropData = Data[i] as ShopCardPropData;
			// The cast expects every Data entry to be a ShopCardPropData, which holds for
			// everything CreatePropListData adds.
			if (ShouldPropCardBeShown(shopMode, shopCardPropData.PropType, shopCardPropData.ModelVariation))
			{
				visibleProps.Add(shopCardPropData);
			}
		}
		// The sort puts regular props before extra content, with higher unlock levels first within
		// each group. The Reverse then puts extra content first, and each group runs from the
		// lowest unlock level up. Example: regular props at levels 5 and 2 plus an extra prop at
		// level 3 sort to 5, 2, extra 3, and end as extra 3, 2, 5.
		visibleProps.Sort(delegate(ShopCardPropData p1, ShopCardPropData p2)
		{
			bool extraContent1 = PropDefinition.GetIsPropExtraContent(p1.PropType, p1.ModelVariation);
			bool extraContent2 = PropDefinition.GetIsPropExtraContent(p2.PropType, p2.ModelVariation);
			if (extraContent1 != extraContent2)
			{
				return extraContent1.CompareTo(extraContent2);
			}
			int unlockLevel1 = PropDefinition.GetPropUnlockLevel(p1.PropType, p1.ModelVariation);
			int unlockLevel2 = PropDefinition.GetPropUnlockLevel(p2.PropType, p2.ModelVariation);
			return -unlockLevel1.CompareTo(unlockLevel2);
		});
		visibleProps.Reverse();
		ScrollView.ReloadData(0f);
	}

	private bool ShouldPropCardBeShown(ShopModeProps shopMode, PropType propType, int propVariation)
	{
		// Extra-content props stay hidden while the timed content manager doesn't offer them,
		// whatever the category.
		if (PropDefinition.GetIsPropExtraContent(propType, propVariation))
		{
			if (!TimedContentManager.Instance.IsPropAvailable(propType, propVariation))
			{
				return false;
			}
		}
		switch (shopMode)
		{
		case ShopModeProps.Statues:
			return propType == PropType.Statue;
		case ShopModeProps.Chairs:
			return propType == PropType.WaitingBench;
		case ShopModeProps.Plants:
			return propType == PropType.Plant;
		case ShopModeProps.VendingMachines:
			return propType == PropType.VendingMachine;
		case ShopModeProps.Bins:
			return propType == PropType.Bin;
		// A category without a case shows nothing.
		default:
			return false;
		}
	}

	public override void RefreshCellViewData(EnhancedScrollerCellView cellView, int dataIndex, int cellIndex)
	{
		ShopCardProp shopCardProp = cellView as ShopCardProp;
		ShopCardPropData shopCardPropData = visibleProps[dataIndex];
		shopCardProp.Init(shopCardPropData.PropType, shopCardPropData.ModelVariation);
	}

	public override int GetNumberOfCells(EnhancedScroller scroller)
	{
		if (visibleProps == null)
		{
			return 0;
		}
		return visibleProps.Count;
	}
}
