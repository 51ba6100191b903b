/*
 * Tracks a single current premium sale and answers, per diamond package, what extra diamonds and
 * bonus items a purchase would earn. A lazily created singleton holds CurrentSale, which is
 * assigned outside this class; GameLoadingCompleted only asks the server for sale info and Clear
 * drops it. Each query first checks that a sale exists, is active and targets the package, and
 * otherwise returns a neutral value such as 0, NONE or null. PremiumShopManager reads the adjusted
 * amount first and then calls PremiumPackagePurchased to grant the bonus items.
 */
using UnityEngine;

public class PremiumSaleManager
{
	static PremiumSaleManager instance = null;
	public static PremiumSaleManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new PremiumSaleManager();
			}
			return instance;
		}
	}

	public PremiumSale CurrentSale;
	
	public void GameLoadingCompleted()
	{
		// Local play and hospital visits skip the server request, so CurrentSale keeps whatever it
		// held.
		if(GameStateManager.LocalPlay || GameStateManager.IsVisitingHospital)
			return;
		
		WebSocketCommunicator.Instance.RequestSaleInfo();
	}
	
	public void Clear()
	{
		CurrentSale = null;
	}
	
	/// <summary>
	/// Example: a 300-diamond package under a targeting sale with DiamondsBonus 0.5 yields 300 +
	/// 150 = 450; with no active sale, or for an untargeted package, it yields 300.
	/// </summary>
	public int GetPremiumPurchaseAmount(DiamondPackageType type)
	{
		int value = PremiumShopManager.GetDiamondPackage(type).DiamondValue;

		if (CurrentSale == null || !CurrentSale.IsActive())
			return value;

		if (CurrentSale.TargetPackages.Contains(type))
		{
			int bonusValue = GetBonusSaleDiamonds(type);
			value += bonusValue;
		}

		return value;
	}

	public void PremiumPackagePurchased(DiamondPackageType type)
	{
		// Nothing is granted unless the sale is active and lists this package; a one-time sale is
		// flagged completed before its bonuses are handed out.
		if(!IsPackageAffectedByCurrentSale(type))
			return;

		if (CurrentSale.IsOneTimeSale)
			CurrentSale.IsCompleted = true;

		if (CurrentSale.BonusBlueprints > 0)
		{
			Warehouse.PlayerWarehouse.AddItem(WarehouseItemType.Misc_Blueprint, CurrentSale.BonusBlueprints);
		}

		if (CurrentSale.BonusBoxes != null)
		{
			for (int i = 0; i < CurrentSale.BonusBoxes.Length; i++)
			{
				GiftManager.Instance.AddGiftBox(CurrentSale.BonusBoxes[i]);
			}
		}

		if (CurrentSale.BonusOuterWalls != null)
		{
			for (int i = 0; i < CurrentSale.BonusOuterWalls.Length; i++)
			{
				PaintShop.Instance.BuyOuterWallPaint(CurrentSale.BonusOuterWalls[i], false);
			}
		}

		if (CurrentSale.BonusInnerWalls != null)
		{
			for (int i = 0; i < CurrentSale.BonusInnerWalls.Length; i++)
			{
				PaintShop.Instance.BuyInnerWallPaint(CurrentSale.BonusInnerWalls[i], false);
			}
		}

		if (CurrentSale.BonusFloors != null)
		{
			for (int i = 0; i < CurrentSale.BonusFloors.Length; i++)
			{
				PaintShop.Instance.BuyFloorPaint(CurrentSale.BonusFloors[i], false);
			}
		}
		
		LogPersonalSaleEvent(type, CurrentSale.SaleType);
	}
	
	private void LogPersonalSaleEvent( DiamondPackageType packageType, PremiumSaleType saleType)
	{
		if(GalvoviaSettings.IsTesting || GalvoviaSettings.IsDebug)
			return;
	}

	public GiftBoxType GetBonusSaleBoxType(DiamondPackageType type)
	{
		// Only the first box type is reported, while GetBonusSaleBoxCount gives the number of
		// boxes, even if their types differ.
		if (CurrentSale == null || !CurrentSale.IsActive() || CurrentSale.BonusBoxes.IsEmpty() || !CurrentSale.TargetPackages.Contains(type))
			return GiftBoxType.NONE;

		return CurrentSale.BonusBoxes[0];
	}

	public int GetBonusSaleBoxCount(DiamondPackageType type)
	{
		if (CurrentSale == null || !CurrentSale.IsActive() || CurrentSale.BonusBoxes.IsEmpty() || !CurrentSale.TargetPackages.Contains(type))
			return 0;

		return CurrentSale.BonusBoxes.Length;
	}

	public int GetBonusSaleBlueprintsCount(DiamondPackageType type)
	{
		if (CurrentSale == null || !CurrentSale.IsActive() || !CurrentSale.TargetPackages.Contains(type))
			return 0;

		return CurrentSale.BonusBlueprints;
	}


	public FloorPaintType[] GetBonusFloors(DiamondPackageType type)
	{
		if (CurrentSale == null || !CurrentSale.IsActive() || !CurrentSale.TargetPackages.Contains(type))
			return null;

		return CurrentSale.BonusFloors;
	}

	public InnerWallPaintType[] GetBonusInnerWalls(DiamondPackageType type)
	{
		if (CurrentSale == null || !CurrentSale.IsActive() || !CurrentSale.TargetPackages.Contains(type))
			return null;

		return CurrentSale.BonusInnerWalls;
	}

	public OuterWallPaintType[] GetBonusOuterWalls(DiamondPackageType type)
	{
		if (CurrentSale == null || !CurrentSale.IsActive() || !CurrentSale.TargetPackages.Contains(type))
			return null;

		return CurrentSale.BonusOuterWalls;
	}

	public int GetBonusSaleDiamonds(DiamondPackageType type)
	{
		if (CurrentSale == null || !CurrentSale.IsActive() || !CurrentSale.TargetPackages.Contains(type))
			return 0;

		int currentDiamondPrice = PremiumShopManager.GetDiamondPackage(type).DiamondValue;
		// The cast truncates: 750 diamonds with a 0.15 bonus gives 112.5, returned as 112.
		return (int)(currentDiamondPrice * CurrentSale.DiamondsBonus);
	}

	public bool IsPackageAffectedByCurrentSale(DiamondPackageType type)
	{
		if (CurrentSale == null || !CurrentSale.IsActive())
			return false;

		// Unlike the other queries, this one tolerates a null TargetPackages and returns false for
		// it.
		return CurrentSale.TargetPackages != null && CurrentSale.TargetPackages.Contains(type);
	}

	public bool IsCurrentSaleActive()
	{
		return CurrentSale != null && CurrentSale.IsActive();
	}
}
