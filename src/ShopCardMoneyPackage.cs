/*
 * Card that sells a coin package for diamonds. Refresh sets PackageType from a list entry,
 * refreshes the base card and shows the coin amount. That amount is worked out from the player's
 * level and the package's diamond price. Buying has two steps. TryToPurchase checks the diamond
 * balance and opens a confirmation dialog. Its confirm action pays, credits coins, updates both
 * balance displays and sends analytics.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Analytics;
using AlleTro.Analytics;

public class ShopCardMoneyPackage : ShopCard
{
	public CoinPackageType PackageType;

	public TextMeshProUGUI PackageMoneyValue;

	public void Refresh(CoinPackageListData listData)
	{
		if (listData == null)
		{
			return;
		}
		PackageType = listData.PackageType;
		base.Refresh();
		PremiumShopManager.PremiumShopMoneyPackage coinPackage = PremiumShopManager.GetCoinPackage(PackageType);
		if (coinPackage != null && PackageMoneyValue)
		{
			int level = PlayerProfile.CurrentPlayer.Level;
			// The coin amount depends on the current level, so the same package can show a
			// different number after the player levels up.
			PackageMoneyValue.text = PremiumShopManager.GetMoneyValue(level, coinPackage.Price).ToString();
		}
	}

	protected override string GetName()
	{
		PremiumShopManager.PremiumShopMoneyPackage coinPackage = PremiumShopManager.GetCoinPackage(PackageType);
		if (coinPackage != null)
		{
			return coinPackage.Name;
		}
		return string.Empty;
	}

	protected override long GetPrice()
	{
		// An unknown package type has a price of 0.
		PremiumShopManager.PremiumShopMoneyPackage coinPackage = PremiumShopManager.GetCoinPackage(PackageType);
		if (coinPackage != null)
		{
			return coinPackage.Price;
		}
		return 0L;
	}

	protected override Sprite GetSprite()
	{
		return PremiumShopManager.GetCoinPackageSprite(PackageType);
	}

	protected override bool TryToPurchase()
	{
		PremiumShopManager.PremiumShopMoneyPackage coinPackage = PremiumShopManager.GetCoinPackage(PackageType);
		if (coinPackage == null)
		{
			return false;
		}
		bool flag = PlayerProfile.CurrentPlayer.CanPay(GetPrice(), GetCurrency());
		if (!flag)
		{
			string text = LocalizationManager.GetText("NO_MONEY_INFO_TEXT");
			UIController.Instance.ShowInfoMessage(text);
			return false;
		}
		System.Action confirmAction = delegate
		{
			PlayerConfirmedPurchase();
		};
		int level = PlayerProfile.CurrentPlayer.Level;
		string format = LocalizationManager.GetText("DIALOG_PURCHASE_X_FOR_Y_TEXT");
		// The message arguments are the coin amount, the coin icon, the diamond price and the
		// diamond icon.
		string message = string.Format(format, PremiumShopManager.GetMoneyValue(level, coinPackage.Price), UIUtil.GetInlineIcon(UIUtil.IconType.Coin), coinPackage.Price, UIUtil.GetInlineIcon(UIUtil.IconType.Diamond));
		GenericOptionDialog.ShowDialog(LocalizationManager.GetText("DIALOG_CONFIRM_PURCHASE_TEXT"), message, confirmAction, null, true, "", "");
		return true;
	}

	private void PlayerConfirmedPurchase()
	{
		// The package is looked up again at confirm time; the dialog's action uses whatever
		// PackageType the card holds at that moment.
		PremiumShopManager.PremiumShopMoneyPackage coinPackage = PremiumShopManager.GetCoinPackage(PackageType);
		if (coinPackage == null)
		{
			return;
		}
		long price = GetPrice();
		bool flag = PlayerProfile.CurrentPlayer.Pay(price, GetCurrency());
		if (flag)
		{
			int level = PlayerProfile.CurrentPlayer.Level;
			// The coin amount is worked out again with the level at confirm time, so it matches
			// what Refresh would show now.
			int moneyValue = PremiumShopManager.GetMoneyValue(level, coinPackage.Price);
			PlayerProfile.CurrentPlayer.ReceiveMoney(moneyValue);
			UIController.Instance.PlayerReceivedPremiumMoney(-price);
			UIController.Instance.PlayerReceivedMoney(moneyValue);
			AnalyticsManager.SendOnlineAnalytics("D_CoinsPurchased", AnalyticsManager.DiamondCostDictionary((int)GetPrice()));
			Dictionary<string, Dictionary<string, string>> values_custom = EventDefinitions.CreatePurchaseParams("Shop", "MoneyPackagePurchase", PackageType.ToString(), EventDefinitions.GetCurrencyParams(price, GetCurrency()));
			AnalyticsManager.SendAlleTroBalanceChangeEvent(values_custom);
			AudioManager.Instance.PlaySoundFX(AudioManager.SoundFXType.CoinJingle);
		}
		else
		{
			string text = LocalizationManager.GetText("NO_MONEY_INFO_TEXT");
			UIController.Instance.ShowInfoMessage(text);
		}
	}

	protected override Currency GetCurrency()
	{
		// Always diamonds, which is why the confirm step deducts from the premium balance display.
		return Currency.Premium;
	}
}
