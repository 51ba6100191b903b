/*
 * Shows a recipe ingredient: when stocked, the normal background is switched on and the
 * missing-item background off; when not stocked, the reverse.
 */
using TMPro;
using UnityEngine;

public class WarehouseUIItemRecipeIngredient : WarehouseUIItem
{
	public UnityEngine.UI.Image MissingItemBackground;

	public void Refresh(bool stocked)
	{
		base.Refresh();
		if (this.MissingItemBackground != null)
		{
			this.MissingItemBackground.gameObject.SetActive(!stocked);
		}
		if (this.Background != null)
		{
			this.Background.gameObject.SetActive(stocked);
		}
	}
}
