/*
 * Shows an item the player can produce, with its price, stock and production time. The item is
 * greyed out and covered by a lock message until the player's level reaches the item's production
 * level.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WarehouseUIItemProducableItem : WarehouseUIItem
{
	public TextMeshProUGUI ProductionTimeText;

	public TextMeshProUGUI PriceText;

	public TextMeshProUGUI StoredText;

	public GameObject StoredTextPanel;

	public GameObject LockedPanel;

	public TextMeshProUGUI LockedText;

	public override void Refresh()
	{
		base.Refresh();
		int itemProductionLevel = WarehouseItemDefinition.GetItemProductionLevel(this.ItemType);
		// The item is locked while the player's level is below the requirement, e.g. level 4
		// against a requirement of 5; at level 5 it unlocks. The grayscale material is set only
		// when locked, and null clears it otherwise.
		bool locked = PlayerProfile.CurrentPlayer.Level < itemProductionLevel;
		Material material = (!locked) ? null : ResourcesManager.Instance.GrayscaleMat;
		if (locked)
		{
			string text = string.Format(LocalizationManager.GetText("GENERIC_ALERT_LOCKED_REACHLEVEL"), PlayerProfile.GetUserDisplayLevel(itemProductionLevel));
			this.LockedText.text = text;
		}
		if (this.ItemImage != null)
		{
			this.ItemImage.material = material;
		}
		if (this.Background != null)
		{
			this.Background.material = material;
		}
		this.LockedPanel.gameObject.SetActive(locked);
		if (this.StoredTextPanel != null)
		{
			this.StoredTextPanel.gameObject.SetActive(!locked);
		}
		// The price is cast to int, which drops any fraction, before it is colored.
		int value = (int)WarehouseItemDefinition.GetItemPrice(this.ItemType);
		string moneyBasedColoredText = UIUtil.GetMoneyBasedColoredText(value, Currency.Regular);
		if (this.PriceText != null)
		{
			this.PriceText.text = moneyBasedColoredText;
		}
		// Stock is shown only when a player warehouse exists; otherwise the text keeps its
		// previous value.
		if (this.StoredText != null && Warehouse.PlayerWarehouse != null)
		{
			int itemStocks = Warehouse.PlayerWarehouse.GetItemStocks(this.ItemType);
			this.StoredText.text = itemStocks.ToString();
			this.StoredText.gameObject.SetActive(true);
		}
		float itemProductionTime = WarehouseItemDefinition.GetItemProductionTime(this.ItemType);
		string timeString = StringUtil.GetTimeString(itemProductionTime, false);
		if (this.ProductionTimeText != null)
		{
			this.ProductionTimeText.text = timeString;
		}
	}
}
