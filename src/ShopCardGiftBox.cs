/*
 * Card for a gift box bought with in-game coins or diamonds. Refresh takes a list entry and sets
 * GiftBoxType. It then refreshes the base card, shifts the sprite height for the box type, picks
 * the currency icon and fills in the item count and chances text. Buying has two steps.
 * TryToPurchase checks the balance and opens a confirmation dialog. The dialog's confirm action
 * pays, adds the box, updates the balance display and sends analytics. Name, price, sprite and
 * currency all come from the gift manager by box type.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using AlleTro.Analytics;
using Analytics = UnityEngine.Analytics.Analytics;

public class ShopCardGiftBox : ShopCard
{
	public GiftBoxType GiftBoxType;

	public Image CurrencyImage;

	public TextMeshProUGUI GiftBoxItemChancesLabel;

	public TextMeshProUGUI GiftBoxItemsCountLabel;

	public GameObject GiftBoxChancesPanel;

	/// <summary>
	/// Zero for box types that get no shift.
	/// </summary>
	private Vector3 appliedSpriteOffset;

	public void Refresh(GiftBoxListData listData)
	{
		if (listData == null)
		{
			return;
		}
		GiftBoxType = listData.GiftBoxType;
		base.Refresh();
		// Super and Epic box sprites are moved up in world units. The previous shift is removed
		// first, so a reused card keeps a single shift for its current box type.
		cardImage.transform.position -= appliedSpriteOffset;
		appliedSpriteOffset = Vector3.zero;
		// Example: a card reused from Epic to Super first moves down 0.23 and then up 0.09.
		if (GiftBoxType == GiftBoxType.Super)
		{
			appliedSpriteOffset = new Vector3(0f, 0.09f, 0f);
		}
		else if (GiftBoxType == GiftBoxType.Epic)
		{
			appliedSpriteOffset = new Vector3(0f, 0.23f, 0f);
		}
		cardImage.transform.position += appliedSpriteOffset;
		if (CurrencyImage)
		{
			// Any currency other than Money shows the diamond icon.
			if (GetCurrency() == Currency.Money)
			{
				CurrencyImage.sprite = ResourcesManager.Instance.CoinSprite;
			}
			else
			{
				CurrencyImage.sprite = ResourcesManager.Instance.DiamondSprite;
			}
		}
		RefreshGiftBoxDesc();
	}

	private void RefreshGiftBoxDesc()
	{
		if (GiftBoxChancesPanel)
		{
			// The chances panel is closed after every refresh; InfoButtonClicked toggles it.
			GiftBoxChancesPanel.SetActive(value: false);
		}
		if (GiftBoxItemsCountLabel)
		{
			string format = LocalizationManager.GetText("GIFT_DEF_ITEMS_COUNT");
			GiftBoxItemsCountLabel.text = string.Format(format, GiftManager.GetGiftBoxItemsCount(GiftBoxType));
		}
		if (GiftBoxItemChancesLabel)
		{
			string giftBoxChancesDesc = GiftManager.GetGiftBoxChancesDesc(GiftBoxType);
			GiftBoxItemChancesLabel.text = giftBoxChancesDesc;
		}
	}

	protected override string GetName()
	{
		return GiftManager.GetGiftBoxName(GiftBoxType);
	}

	protected override long GetPrice()
	{
		return GiftManager.GetGiftBoxPrice(GiftBoxType);
	}

	protected override Sprite GetSprite()
	{
		return GiftManager.GetGiftBoxSprite(GiftBoxType);
	}

	protected override Currency GetCurrency()
	{
		return GiftManager.GetGiftBoxCurrency(GiftBoxType);
	}

	protected override bool TryToPurchase()
	{
		long price = GetPrice();
		// The balance is checked here before the dialog opens, and Pay checks it again on confirm.
		// A balance that dropped while the dialog was open therefore still leads to the no-money
		// message.
		if (!PlayerProfile.CurrentPlayer.CanPay(price, GetCurrency()))
		{
			string text = LocalizationManager.GetText("NO_MONEY_INFO_TEXT");
			UIController.Instance.ShowInfoMessage(text);
			return false;
		}
		System.Action confirmAction = delegate
		{
			PlayerConfirmedPurchase();
		};
		string text2 = ((GetCurrency() == Currency.Money) ? UIUtil.GetInlineIcon(UIUtil.IconType.Coin) : UIUtil.GetInlineIcon(UIUtil.IconType.Diamond));
		string format = LocalizationManager.GetText("DIALOG_PURCHASE_X_FOR_Y_TEXT");
		// The message is filled with quantity 1, the box name, the price and the currency icon, in
		// that order.
		string message = string.Format(format, 1, GetName(), price, text2);
		GenericOptionDialog.ShowDialog(LocalizationManager.GetText("DIALOG_CONFIRM_PURCHASE_TEXT"), message, confirmAction, null, true, "", "");
		return true;
	}

	private void PlayerConfirmedPurchase()
	{
		long price = GetPrice();
		// Pay decides the outcome; the box is added only when payment succeeds.
		bool flag = PlayerProfile.CurrentPlayer.Pay(price, GetCurrency());
		if (flag)
		{
			GiftManager.Instance.AddGiftBox(GiftBoxType);
			if (GetCurrency() == Currency.Money)
			{
				// The balance display gets a negative amount in the box's own currency.
				UIController.Instance.PlayerReceivedMoney(-price);
			}
			else
			{
				UIController.Instance.PlayerReceivedPremiumMoney(-price);
			}
			AudioManager.Instance.PlaySoundFX(AudioManager.SoundFXType.SimpleBlip);
			string giftBoxPurchasedEvent = AnalyticsManager.GetGiftBoxPurchasedEvent(GiftBoxType);
			Analytics.CustomEvent(giftBoxPurchasedEvent);
			Dictionary<string, Dictionary<string, string>> values_custom = EventDefinitions.CreatePurchaseParams("Shop", "GiftBoxPurchase", GiftBoxType.ToString(), EventDefinitions.GetCurrencyParams(price, GetCurrency()));
			AnalyticsManager.SendAlleTroBalanceChangeEvent(values_custom);
		}
		else
		{
			string text = LocalizationManager.GetText("NO_MONEY_INFO_TEXT");
			UIController.Instance.ShowInfoMessage(text);
		}
	}

	public void InfoButtonClicked()
	{
		if (GiftBoxChancesPanel)
		{
			bool activeSelf = GiftBoxChancesPanel.activeSelf;
			GiftBoxChancesPanel.SetActive(!activeSelf);
		}
	}
}
