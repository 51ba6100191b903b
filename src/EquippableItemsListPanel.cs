/*
 * Panel that lists the items for one selected EquipmentSlotUIItem and equips what the player
 * picks. Refresh stores the slot item, sets the title, rebuilds the list with ListItemClicked as
 * its click callback and shows the panel. A click equips the item into that slot, forwards the
 * item type to any outside listener and, with refreshOnClick set, rebuilds the list so stock
 * counts update. Hiding the panel clears the shared slot selection.
 */
using System;
using EnhancedUI.EnhancedScroller;
using TMPro;
using UnityEngine;

public class EquippableItemsListPanel : MonoBehaviour
{
    public TextMeshProUGUI PanelTitle;
    public TextMeshProUGUI EmptyListNotification;

    protected EquipmentSlotUIItem currentSlot;

    private Action<WarehouseItemType> onClickAction;

    [SerializeField]
    private EquipmentListController equipmentList;

    [SerializeField]
    private bool refreshOnClick = true;

    public void Refresh(EquipmentSlotUIItem slot)
    {
        currentSlot = slot;
        // A null slot item is stored but leaves the title, list and visibility as they were.
        if (currentSlot == null)
        {
            return;
        }

        UpdatePanelTitle(slot.Slot);

        RefreshList();
        ToggleVisibility(true);
    }

    private void UpdatePanelTitle(IEquipmentSlot slot)
    {
        if (slot == null)
        {
            return;
        }
        if (PanelTitle != null)
        {
            PanelTitle.text = slot.GetName();
        }
    }

    public void RefreshList()
    {
        if (currentSlot == null)
        {
            return;
        }

        IEquipmentSlot targetSlot = currentSlot.Slot;
        if (equipmentList != null)
        {
            Action<WarehouseItemType> listItemClicked = ListItemClicked;
            equipmentList.Refresh(targetSlot, listItemClicked);
        }

        if (EmptyListNotification != null)
        {
            string text = LocalizationManager.GetText("WAREHOUSE_UI_NO_EQUIPMENT_AVAILABLE");
            EmptyListNotification.text = text;

            bool shouldShow = equipmentList.GetDataCount() <= 0;
            // not used
            shouldShow = false;

            EmptyListNotification.transform.parent.gameObject.SetActive(shouldShow);
        }
    }

    public void SelectListItem(int index)
    {
        this.equipmentList.SelectListItem(index);
    }

    public void ListItemClicked(WarehouseItemType itemType)
    {
        if (currentSlot != null)
        {
            // The slot item shows its own message and skips its callbacks when the equip is
            // refused; the outside listener and list rebuild below still run.
            currentSlot.EquipItem(itemType);
        }

        if (onClickAction != null)
        {
            onClickAction(itemType);
        }

        if (refreshOnClick)
        {
            RefreshList();
        }
    }

    public void AddOnClickAction(Action<WarehouseItemType> action)
    {
        // Null is ignored, so an existing listener cannot be cleared through this method.
        if (action == null)
        {
            return;
        }

        onClickAction = action;
    }

    public void ToggleVisibility(bool flag)
    {
		DoozyUI.UIElement uiElement = gameObject.GetComponent<DoozyUI.UIElement> ();
        UIUtil.ShowHideUiElement(uiElement, flag);
        

        if (!flag)
        {
            // Hiding also switches off the selected slot's ring through the shared SelectedSlot.
            EquipmentSlotUIItem.SelectedSlot = null;
        }
    }
}
