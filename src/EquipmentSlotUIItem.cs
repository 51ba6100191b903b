/*
 * Shows one equipment slot as a button with icon, name, a broken-down notice and a selection ring.
 * The slot is given by Init, and Refresh reads it to redraw the labels. A static SelectedSlot
 * shared by every instance makes sure only one ring is on at a time. Clicking an unselected slot
 * selects it, while clicking the selected slot again tries to unequip it. EquipItem and
 * UnequipItem ask the slot to change, show a localized message when it refuses, and otherwise
 * notify the equip callback and redraw.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using System;

public class EquipmentSlotUIItem : MonoBehaviour
{
    public Image EquipmentIcon;
    public TextMeshProUGUI EquipmentName;
    public TextMeshProUGUI EquipmentDurability;
    public Image SelectionRing;

    public IEquipmentSlot Slot;

    protected Action<EquipmentSlotUIItem> onClickAction;
    protected Action<EquipmentSlotUIItem> onEquipItemAction;

    /// <summary>
    /// Shared by every slot item; set it only through SelectedSlot so the previous ring is switched
    /// off.
    /// </summary>
    private static EquipmentSlotUIItem selectedSlot;

    public static EquipmentSlotUIItem SelectedSlot
    {
        get
        {
            return selectedSlot;
        }
        set
        {
            if (selectedSlot != null)
            {
                selectedSlot.ToggleSelectionGraphics(false);
            }
            selectedSlot = value;

            if (selectedSlot != null)
            {
                selectedSlot.ToggleSelectionGraphics(true);
            }
        }
    }

    void Awake()
    {
        if (SelectionRing == null)
        {
            // When no ring is assigned, a child named "selection_ring" is used if it exists; the
            // ring starts hidden either way.
            Transform selectionRingTransform = transform.FindDeepChild("selection_ring");
            if (selectionRingTransform != null)
            {
                SelectionRing = selectionRingTransform.GetComponent<Image>();
            }
        }

        if (SelectionRing != null)
        {
            SelectionRing.gameObject.SetActive(false);
        }
    }

    public virtual void Init(IEquipmentSlot slot)
    {
        Slot = slot;
    }

    public virtual void Refresh()
    {
        if (Slot == null)
        {
            return;
        }

        UpdateEquipmentIcon();
        UpdateEquipmentName();
        UpdateEquipmentDurability();
    }

    protected virtual void UpdateEquipmentIcon()
    {
        if (EquipmentIcon != null)
        {
            if (Slot.HasEquipment())
            {
                WarehouseItemType currentEquipment = Slot.GetCurrentEquipment();
                EquipmentIcon.sprite = WarehouseItemDefinition.GetItemSprite(currentEquipment);
                EquipmentIcon.gameObject.SetActive(true);
            }
            else
            {
                EquipmentIcon.gameObject.SetActive(false);
            }
        }
    }

    private void UpdateEquipmentDurability()
    {
        if(EquipmentDurability != null)
        {
            // The red broken text appears only while something is equipped and broken down; any
            // other case clears the label.
            if (Slot.HasEquipment() && Slot.IsBrokenDown())
            {
                EquipmentDurability.text = UIUtil.GetColoredText(Constants.HexColorRed, LocalizationManager.GetText("EQUIPMENT_BROKEN_TEXT"));
            } else
            {
                EquipmentDurability.text = string.Empty;
            }
        }
    }

    private void UpdateEquipmentName()
    {
        if (EquipmentName != null)
        {
            if (Slot.HasEquipment())
            {
                WarehouseItemType currentEquipment = Slot.GetCurrentEquipment();
                EquipmentName.text = WarehouseItemDefinition.GetItemName(currentEquipment);
            } else
            {
                UpdateEmptySlotName();
            }
        }
    }

    private void UpdateEmptySlotName()
    {
        if (Slot == null || Slot.HasEquipment() || EquipmentName == null)
        {
            return;
        }

        string noEquipmentText;
        EquipmentSlotType slotType = Slot.GetSlotType();
        // Staff slots, room equipment slots and all other slot types each get their own empty-slot
        // hint.
        if (slotType == EquipmentSlotType.Doctor || slotType == EquipmentSlotType.Nurse || slotType == EquipmentSlotType.Handyman)
        {
            noEquipmentText = LocalizationManager.GetText("EQUIPMENT_DESCRIPTION_TEXT");
        } else if (Slot.GetSlotType() == EquipmentSlotType.RoomEquipment)
        {
            noEquipmentText = LocalizationManager.GetText("EQUIPMENT_ROOMEQUIPMENT_TEXT");
        }
        else
        {
            noEquipmentText = LocalizationManager.GetText("EQUIPMENT_ROOMBOOSTER_TEXT");
        }

        EquipmentName.text = noEquipmentText;
    }

    private void ToggleSelectionGraphics(bool selected)
    {
        if (SelectionRing != null)
        {
            SelectionRing.gameObject.SetActive(selected);
        }
    }

    public virtual void OnButtonClick()
    {
        // A first click only selects; the click callback runs after either branch, so listeners
        // also hear about the unequip click.
        if (this != SelectedSlot)
        {
            SelectedSlot = this;
        } else
        {
            UnequipItem();
        }

        if (onClickAction != null)
        {
            onClickAction(this);
        }
    }

    public void AddOnClickAction(Action<EquipmentSlotUIItem> action)
    {
        // Replaces any earlier action rather than adding to it.
        onClickAction = action;
    }

    public void AddOnEquipItemAction(Action<EquipmentSlotUIItem> action)
    {
        onEquipItemAction = action;
    }

    public virtual void EquipItem(WarehouseItemType itemType)
    {
        if(Slot == null)
        {
            return;
        }

        // A refusal where the slot could take the item type shows the cannot-unequip message, and
        // an unsuitable type shows the wrong-type message; neither case notifies or redraws.
        bool equipped = Slot.EquipItem(itemType);
        if (!equipped)
        {
            if (!Slot.CanEquip(itemType))
            {
                UIController.Instance.ShowInfoMessage(LocalizationManager.GetText("EQUIPMENT_WRONGTYPE_TEXT"));
            } else {
                UIController.Instance.ShowInfoMessage(LocalizationManager.GetText("EQUIPMENT_CANNOTUNEQUIP_TEXT"));
            }
            return;
        }

        // The equip callback runs before this item redraws itself, in both EquipItem and
        // UnequipItem.
        if (onEquipItemAction != null)
        {
            onEquipItemAction(this);
        }

        Refresh();
    }

    public virtual void UnequipItem()
    {
        if(Slot == null)
        {
            return;
        }

        bool unequipped = Slot.UnequipItem();
        if (!unequipped)
        {
            UIController.Instance.ShowInfoMessage(LocalizationManager.GetText("EQUIPMENT_CANNOTUNEQUIP_TEXT"));
            return;
        }

        if (onEquipItemAction != null)
        {
            onEquipItemAction(this);
        }

        Refresh();
    }

    public WarehouseItemType GetCurrentEquipment()
    {
        return Slot.GetCurrentEquipment();
    }

    public bool HasEquipment()
    {
        return Slot.HasEquipment();
    }
}
