/*
 * Builds the premium shop list and turns each entry into a card view. Start fills the shared Data
 * list once, in a fixed order: the reward video entry first, then one entry per coin package type,
 * one per diamond package type, and one per purchasable gift box. The scroller then asks
 * GetCellView for each index. GetCellView picks a prefab by the entry's runtime type and refreshes
 * that card from the entry. ScrollToPackageOnSale and ReloadData rebuild the visible cells at a
 * given scroll factor.
 */
using System.Collections.Generic;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;
using UnityEngine;

public class PremiumShopListController : EnhancedListController
{
	public EnhancedScrollerCellView CoinPackageListPrefab;

	public EnhancedScrollerCellView DiamondPackageListPrefab;

	public EnhancedScrollerCellView GiftBoxListPrefab;

	public EnhancedScrollerCellView DiamondRVListPrefab;

	protected override void Start()
	{
		base.Start();
		// Runs after the base start, so Data is filled once for the component's lifetime; running
		// InitData a second time would append a second copy of every entry.
		InitData();
	}

	private void InitData()
	{
		// Always add the reward video option first
		Data.Add(new DiamondRewardVideoListData());

		// Add individual coin deals
		IEnumerable<CoinPackageType> enumerable = EnumUtil.GetValues<CoinPackageType>();
		foreach (CoinPackageType packageType in enumerable)
		{
			CoinPackageListData item = new CoinPackageListData(packageType);
			Data.Add(item);
		}
		IEnumerable<DiamondPackageType> enumerable2 = EnumUtil.GetValues<DiamondPackageType>();
		foreach (DiamondPackageType packageType2 in enumerable2)
		{
			DiamondPackageListData item = new DiamondPackageListData(packageType2);
			Data.Add(item);	
		}
		// Gift boxes come from the manager's purchasable list, not from every enum value.
		List<GiftBoxType> purchasableGifts = GiftManager.PurchasableGifts;
		foreach (GiftBoxType type in purchasableGifts)
		{
			GiftBoxListData item = new GiftBoxListData(type);
			Data.Add(item);
		}
	}

	public void ReloadData(float scrollFactor = 0f)
	{
		base.ScrollView.ReloadData(scrollFactor);
	}

	public void ScrollToPackageOnSale()
	{
		// Stays 1 when no diamond package is on sale. Otherwise it is the sale entry's share of
		// the list minus 0.1: index 6 of 20 entries gives 6/20 - 0.1 = 0.2. Only the first
		// matching package counts.
		float scrollFactor = 1f;
		for (int i = 0; i < Data.Count; i++)
		{
			DiamondPackageListData diamondPackageListData = Data[i] as DiamondPackageListData;
			if (diamondPackageListData != null && PremiumSaleManager.Instance.IsPackageAffectedByCurrentSale(diamondPackageListData.PackageType))
			{
				scrollFactor = (float)i / (float)Data.Count;
				scrollFactor -= 0.1f;
				break;
			}
		}
		ReloadData(scrollFactor);
	}

	public override EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
	{
		object obj = Data[dataIndex];
		EnhancedScrollerCellView enhancedScrollerCellView = null;
		// The type checks match the kinds of entry InitData adds, and each cast expects the prefab
		// to carry the matching card component. An entry of any other type gets no view and null
		// is returned.
		if (obj is CoinPackageListData)
		{
			enhancedScrollerCellView = ScrollView.GetCellView(CoinPackageListPrefab);
			ShopCardMoneyPackage moneyCard = enhancedScrollerCellView as ShopCardMoneyPackage;
			moneyCard.Refresh(obj as CoinPackageListData);
		}
		else if (obj is DiamondPackageListData)
		{
			enhancedScrollerCellView = ScrollView.GetCellView(DiamondPackageListPrefab);
			ShopCardDiamondPackage diamondCard = enhancedScrollerCellView as ShopCardDiamondPackage;
			diamondCard.Refresh(obj as DiamondPackageListData);
		}
		else if (obj is GiftBoxListData)
		{
			enhancedScrollerCellView = ScrollView.GetCellView(GiftBoxListPrefab);
			ShopCardGiftBox giftBoxCard = enhancedScrollerCellView as ShopCardGiftBox;
			giftBoxCard.Refresh(obj as GiftBoxListData);
		}
		else if (obj is DiamondRewardVideoListData)
		{
			enhancedScrollerCellView = ScrollView.GetCellView(DiamondRVListPrefab);
			ShopCardDiamondRewardVideo rewardVideoCard = enhancedScrollerCellView as ShopCardDiamondRewardVideo;
			rewardVideoCard.Refresh();
		}

		// Unity's bool test skips a null or destroyed view; recycled views are switched back on
		// before being handed to the scroller.
		if (enhancedScrollerCellView)
		{
			enhancedScrollerCellView.gameObject.SetActive(value: true);
		}
		return enhancedScrollerCellView;
	}

	public override void RefreshCellViewData(EnhancedScrollerCellView cellView, int dataIndex, int cellIndex)
	{
	}
}
