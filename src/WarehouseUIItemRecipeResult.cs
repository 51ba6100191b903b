/*
 * Shows a recipe's result item with its crafting time, which is the item's production time
 * formatted by StringUtil.
 */
using TMPro;
using UnityEngine;

public class WarehouseUIItemRecipeResult : WarehouseUIItem
{
	[SerializeField]
	private TextMeshProUGUI RecipeCraftTimeText;

	public override void Refresh()
	{
		base.Refresh();
		this.RefreshCraftingTime();
	}

	private void RefreshCraftingTime()
	{
		float itemProductionTime = WarehouseItemDefinition.GetItemProductionTime(this.ItemType);
		string timeString = StringUtil.GetTimeString(itemProductionTime, false);
		if (this.RecipeCraftTimeText != null)
		{
			this.RecipeCraftTimeText.text = timeString;
		}
	}

	/// <summary>
	/// The name and image overrides read straight from WarehouseItemDefinition for the current
	/// ItemType.
	/// </summary>
	protected override void RefreshItemName()
	{
		string itemName = WarehouseItemDefinition.GetItemName(this.ItemType);
		if (this.NameText != null)
		{
			this.NameText.text = itemName;
		}
	}

	/// <summary>
	/// Sets the result's sprite from the item definition and activates the image object on every
	/// refresh.
	/// </summary>
	protected override void RefreshItemImage()
	{
		Sprite itemSprite = WarehouseItemDefinition.GetItemSprite(this.ItemType);
		this.ItemImage.sprite = itemSprite;
		this.ItemImage.gameObject.SetActive(true);
	}
}
