/*
 * Shows one warehouse storage slot and keeps a single selection shared by all instances.
 * RefreshFromSlot binds the slot and its count. A click selects the item through the static
 * SelectedItem, whose setter switches the background of both the old and the new selection.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WarehouseUIItemStoredItem : WarehouseUIItem
{
	public TextMeshProUGUI StoredText;

	public WarehouseStorageSlot StorageSlot;

	[SerializeField]
	private Sprite selectedBg;

	[SerializeField]
	private Sprite unselectedBg;

	public GameObject ItemCount;

	private static WarehouseUIItemStoredItem selectedItem;

	public static WarehouseUIItemStoredItem SelectedItem
	{
		get
		{
			return WarehouseUIItemStoredItem.selectedItem;
		}
		set
		{
			// The old selection is reset before the new one is set. Selecting the same item again
			// therefore still leaves it selected, and assigning null just clears the selection.
			if (WarehouseUIItemStoredItem.selectedItem != null)
			{
				WarehouseUIItemStoredItem.selectedItem.ToggleSelected(false);
			}
			WarehouseUIItemStoredItem.selectedItem = value;
			if (WarehouseUIItemStoredItem.selectedItem != null)
			{
				WarehouseUIItemStoredItem.selectedItem.ToggleSelected(true);
			}
		}
	}

	public void RefreshFromSlot(WarehouseStorageSlot slot)
	{
		this.StorageSlot = slot;
		if (slot == null || slot.IsEmpty)
		{
			base.Init(WarehouseItemType.NONE);
			if (this.ItemCount != null)
			{
				this.ItemCount.SetActive(false);
			}
		}
		else
		{
			base.Init(slot.ItemType);
			if (this.StoredText != null)
			{
				// For example, a slot holding 5 shows "x5".
				this.StoredText.text = "x" + slot.Count;
			}
			if (this.ItemCount != null)
			{
				this.ItemCount.SetActive(true);
			}
		}
	}

	public override void OnClick()
	{
		if (!base.CanClick())
		{
			return;
		}
		base.OnClick();
		WarehouseUIItemStoredItem.SelectedItem = this;
	}

	private void ToggleSelected(bool selected)
	{
		if (this.Background != null)
		{
			Sprite sprite = (!selected) ? this.unselectedBg : this.selectedBg;
			this.Background.sprite = sprite;
		}
	}
}
