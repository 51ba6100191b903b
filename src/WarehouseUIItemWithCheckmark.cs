/*
 * Shows an item with either a checkmark or a red X. IsCorrect records the last result passed in,
 * even when no checkmark image is assigned.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WarehouseUIItemWithCheckmark : WarehouseUIItem
{
	public UnityEngine.UI.Image CheckMarkImage;

	public bool IsCorrect { get; private set; }

	public void RefreshCheckmark(bool success)
	{
		Sprite sprite = null;
		if (success)
		{
			sprite = ResourcesManager.Instance.CheckmarkSprite;
		}
		else
		{
			sprite = ResourcesManager.Instance.RedXMarkSprite;
		}
		if (this.CheckMarkImage != null)
		{
			this.CheckMarkImage.sprite = sprite;
		}
		this.IsCorrect = success;
	}
}
