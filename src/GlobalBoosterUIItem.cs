/*
 * Extends the equipment item UI so that a booster looks normal and is clickable only once its
 * crafting recipe is discovered. Until then the icon is tinted dark grey, the background uses a
 * grayscale material, and CanClick returns false.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GlobalBoosterUIItem : EquipmentUIItem
{
	bool itemDiscovered = false;

	public override void Refresh()
	{
		base.Refresh();

		ResearchCraftType type = CraftingDefinition.GetItemCraftingRecipe(ItemType);
		// Cached for CanClick, so clickability follows the state seen at the last Refresh.
		itemDiscovered = ResearchCraftManager.Instance.IsRecipeDiscovered(type);

		if(itemDiscovered)
		{
			RefreshDiscoveredBooster();
		}
		else
		{
			RefreshHiddenBooster();
		}
	}

	private void RefreshDiscoveredBooster()
	{
		RefreshImageColors(true);
	}

	private void RefreshHiddenBooster()
	{
		RefreshImageColors(false);
	}

	protected override bool CanClick()
	{
		return itemDiscovered;
	}

	void RefreshImageColors(bool discovered)
	{
		if(ItemImage != null)
		{
			Color color = discovered ? Color.white : UIUtil.HexToColor(Constants.HexColorDarkGrey);
			ItemImage.color = color;
		}
		if(Background != null)
		{
			Material material = GetImageMaterial(discovered);
			Background.material = material;
		}
	}

	static Material GetImageMaterial(bool discovered)
	{
		if(discovered)
		{
			return null;
		}

		return ResourcesManager.Instance.GrayscaleMat;
	}
}
