/*
 * Card for one diamond package bought in the platform store. The list controller calls Refresh
 * with a list entry. Refresh sets PackageType and then updates the base card, the diamond amount
 * after any sale, the store price text and the sale badges; Init runs only the base Refresh. A
 * click first checks the connection. It then either reports the package as bought through the shop
 * manager in debug builds, or starts a store purchase. TryToPurchase on this card always returns
 * false.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShopCardDiamondPackage : ShopCard
{
	public DiamondPackageType PackageType;

	public TextMeshProUGUI PackageDiamondValue;

	public TextMeshProUGUI SaleBonusLabel;

	public TextMeshProUGUI DoubleValueLabel;

	public GameObject SaleCardOverlay;

	public TextMeshProUGUI SaleTitleLabel;

	/// <summary>
	/// Stores the given package type in PackageType and refreshes the card for it.
	/// </summary>
	public void Init(DiamondPackageType packageType)
	{
		PackageType = packageType;
		Refresh();
	}

	protected override string GetName()
	{
		// An unknown package type gives an empty name instead of failing.
		PremiumShopManager.PremiumShopDiamondPackage diamondPackage = PremiumShopManager.GetDiamondPackage(PackageType);
		if (diamondPackage == null)
		{
			return string.Empty;
		}
		return diamondPackage.Name;
	}

	protected override long GetPrice()
	{
		// The card shows the store's price string from RefreshCardPrice, not this number.
		return 0L;
	}

	public void Refresh(DiamondPackageListData listData)
	{
		if (listData == null)
		{
			return;
		}
		PackageType = listData.PackageType;
		base.Refresh();
		RefreshDiamondValue();
		RefreshCardPrice();
		RefreshSaleBonus();
		RefreshSaleTitleLabel();
	}

	private void RefreshDiamondValue()
	{
		PremiumShopManager.PremiumShopDiamondPackage diamondPackage = PremiumShopManager.GetDiamondPackage(PackageType);
		if (diamondPackage != null)
		{
			if (PackageDiamondValue)
			{
				// The amount comes from the sale manager, so a running sale changes the number
				// shown while the package definition stays the same.
				int premiumPurchaseAmount = PremiumSaleManager.Instance.GetPremiumPurchaseAmount(diamondPackage.PackageType);
				PackageDiamondValue.text = premiumPurchaseAmount.ToString();
			}
		}
	}

	protected override void RefreshCardPrice()
	{
		if (cardPriceText)
		{
			PremiumShopManager.PremiumShopDiamondPackage diamondPackage = PremiumShopManager.GetDiamondPackage(PackageType);
			// When the store has no price string, the previous text stays on the card.
			if (diamondPackage != null && diamondPackage.Price != null)
			{
				cardPriceText.text = diamondPackage.Price;
			}
		}
	}

	private void RefreshDoubleValueLabel(PremiumSale sale)
	{
		if (sale == null)
		{
			return;
		}
		string text = string.Empty;
		if (sale.SaleType == DiamondPackageSaleType.Double)
		{
			text = "x2";
		}
		else
		{
			// The 0% format multiplies by 100, so a bonus of 0.5 shows as +50%. Double sales show
			// x2 instead.
			string bonusPercent = $"{sale.DiamondsBonus:0%}";
			text = string.Format("+{0}", bonusPercent);
		}
		if (DoubleValueLabel)
		{
			DoubleValueLabel.text = text;
		}
	}

	private void RefreshSaleTitleLabel()
	{
		if (SaleTitleLabel)
		{
			SaleTitleLabel.text = LocalizationManager.GetText("SALE_TITLE");
		}
	}

	private void RefreshSaleBonus()
	{
		if (!SaleBonusLabel)
		{
			return;
		}
		// One flag drives the bonus label's parent, the overlay and the double-value label's
		// parent, so all sale badges show or hide together.
		bool active = PremiumSaleManager.Instance.IsPackageAffectedByCurrentSale(PackageType);
		SaleBonusLabel.transform.parent.gameObject.SetActive(active);
		if (active)
		{
			string arg = $"{PremiumSaleManager.Instance.CurrentSale.DiamondsBonus:0%}";
			string text = LocalizationManager.GetText("PREMIUMSALE_MORE_TEXT");
			SaleBonusLabel.text = string.Format(text, arg);
		}
		if (SaleCardOverlay)
		{
			SaleCardOverlay.SetActive(active);
		}
		if (DoubleValueLabel)
		{
			DoubleValueLabel.transform.parent.gameObject.SetActive(active);
		}
		// The double-value text is written even while its parent is hidden. It is left unchanged
		// when no sale is running.
		RefreshDoubleValueLabel(PremiumSaleManager.Instance.CurrentSale);
	}

	protected override Sprite GetSprite()
	{
		return PremiumShopManager.GetDiamondPackageSprite(PackageType);
	}

	protected override bool TryToPurchase()
	{
		return false;
	}

	protected override void Clicked()
	{
		// No purchase starts when the connection check reports a loss.
		if (GameLoopController.Instance.CheckConnectionLoss())
		{
			return;
		}
		PremiumShopManager.PremiumShopDiamondPackage diamondPackage = PremiumShopManager.GetDiamondPackage(PackageType);
		// The value label must also exist before a purchase goes ahead.
		if (diamondPackage != null && PackageDiamondValue)
		{
			Debug.Log("Purchasing " + diamondPackage.IapName);
			if (GalvoviaSettings.IsDebug)
			{
				DebugModePackageClicked(diamondPackage);
			}
			else
			{
				ProductionModePackageClicked(diamondPackage);
			}
		}
	}

	private void DebugModePackageClicked(PremiumShopManager.PremiumShopDiamondPackage package)
	{
		PremiumShopManager.PlayerPurchasedPremiumPackage(new IapProduct
		{
			id = package.IapID,
			name = package.Name
		});
	}

	private void ProductionModePackageClicked(PremiumShopManager.PremiumShopDiamondPackage package)
	{
		// Marks the player as sent outside for a dialog before the store purchase begins.
		GameStateManager.PlayerSentOutsideForDialog = true;
		UnityShopHandler.Instance.BuyConsumable(package.IapID);
	}
}
