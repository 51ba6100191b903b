/*
 * Staff list row that builds on StaffInfoItem with stats text, happiness and energy bars,
 * equipment slots and a selected or deselected background. Awake wires the row's button and each
 * equipment slot: a slot click is passed to StaffPanelController, and equipping an item runs
 * Refresh again and adds achievement progress. Refresh stores the Staff and shows the row, then
 * FixedUpdate keeps both bars current from that stored Staff. A row click notifies
 * StaffPanelController first and then the optional callback set by AddOnClickAction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class StaffListItem : StaffInfoItem
{
    // Fields
    public Image BackgroundImage;
    public TextMeshProUGUI StaffStats;
    public LoaderBarWithIcon StaffHappinessBar;
    public LoaderBarWithIcon StaffEnergyBar;
    public TextMeshProUGUI GearBonusTitle;
    public TextMeshProUGUI GearText;
    public List<EquipmentSlotUIItem> EquipmentSlots;
    /// <summary>
    /// Set by Refresh even when null; a null value stops FixedUpdate's bar updates.
    /// </summary>
    public Staff Staff;

    // These are for ItemInfo only right now
    public Sprite ItemSelectedBackground;
    public Sprite ItemDeselectedBackground;

    /// <summary>
    /// Holds a single callback, so a later AddOnClickAction replaces the earlier one.
    /// </summary>
    private Action<Staff> onClickAction = null;
    #region Init    

    void Awake()
    {
        var btn = this.gameObject.GetComponentInChildren<Button>();
        if (btn != null)
        {
            btn.onClick.AddListener(this.OnClick);
        }
        // The handlers capture this row, so they always act on whatever Staff the row holds at the
        // time of the click.
        var equipmentClickAction = new Action<EquipmentSlotUIItem>(slot =>
        {
            this.EquipmentSlotClicked(slot);
        });

        var refreshAction = new Action<EquipmentSlotUIItem>(slot =>
        {
            // Re-runs the full Refresh so the stats text and the gear bonus title reflect the
            // newly equipped item.
            Refresh(this.Staff);
            AchievementsManager.Instance.AddProgress(AchievementType.EquipStaff);
        });

        for (var i = 0; i < EquipmentSlots.Count; i++)
        {
            if (this.EquipmentSlots[i] != null)
            {
                this.EquipmentSlots[i].AddOnClickAction(equipmentClickAction);
                this.EquipmentSlots[i].AddOnEquipItemAction(refreshAction);
            }
        }
    }

    /// <summary>
    /// The panel controller is told about the click before the optional callback runs.
    /// </summary>
    private void OnClick()
    {
        UIController.Instance.StaffPanelController.StaffListItemClicked(this);
        if (this.onClickAction != null)
        {
            this.onClickAction(this.Staff);
        }
    }

    public void FixedUpdate()
    {
        this.RefreshChangingData();
    }
    #endregion

    #region Refresh

    public override void Refresh(Staff staff)
    {
        this.Staff = staff;

        if (this.Staff == null)
        {
            return;
        }
        // Runs the base card update, including the one-time child lookup, before the row-only
        // parts.
        base.Refresh(staff);

        if (StaffStats != null)
        {
            StaffStats.text = StaffUIHelpers.GetStaffMemberStatsString(this.Staff);
        }

        this.RefreshEquipmentSlots();
        this.RefreshChangingData();

        if (this.GearText != null)
        {
            this.GearText.text = LocalizationManager.GetText("STAFF_LIST_GEAR_TEXT");
        }

        // Refresh also re-activates a row that was turned off with Hide.
        this.gameObject.SetActive(true);
    }

    private void RefreshChangingData()
    {
        if (this.Staff == null)
        {
            return;
        }

        var textAmount = string.Empty;

        if (this.StaffHappinessBar != null)
        {
            // happiness bar
            int maxHappiness = (int)this.Staff.MaxHappiness;
            // the fill amount is the same between the bar and the icon loader image
            var fillAmount = (float)this.Staff.Happiness / maxHappiness;

            this.StaffHappinessBar.ChangeBarFill(fillAmount);
            textAmount = fillAmount.ToString("P0");
            this.StaffHappinessBar.ChangeText(textAmount);
        }

        if (this.StaffEnergyBar != null)
        {
            // energy bar
            float energy = this.Staff.CurrentEnergy;
            float maxStamina = this.Staff.GetTotalStamina();

            var handyman = this.Staff as Handyman;
            // For a handyman, the energy bar shows supplies against the maximum supplies instead
            // of energy against stamina.
            if (handyman != null)
            {
                energy = handyman.Supplies;
                maxStamina = handyman.GetMaxSupplies();
            }

            // the fill amount is the same between the bar and the icon loader image
            var fillAmount = energy / maxStamina;
            
            this.StaffEnergyBar.ChangeBarFill(fillAmount);
            textAmount = fillAmount.ToString("P0");
            this.StaffEnergyBar.ChangeText(textAmount);
        }
    }

    /// <summary>
    /// Part of a helper method allowing the list item to set an action that gets performed if the list item is clicked on
    /// </summary>
    /// <param name="onClickAction"></param>
    public void AddOnClickAction(System.Action<Staff> onClickAction)
    {
        this.onClickAction = onClickAction;
    }

    #region GearSlots

    private void RefreshEquipmentSlots()
    {
        if (this.EquipmentSlots == null || this.Staff == null)
        {
            return;
        }
        var hasEquipmentSelected = false;

        // Pairs UI slots with the staff member's slots by index, up to the shorter of the two
        // lists.
        for (var i = 0; i < this.EquipmentSlots.Count && i < this.Staff.EquipmentSlots.Count; i++)
        {
            var uiSlot = this.EquipmentSlots[i];
            var slot = (IEquipmentSlot)this.Staff.EquipmentSlots[i];
            uiSlot.Init(slot);
            uiSlot.Refresh();

            if (slot.HasEquipment())
            {
                hasEquipmentSelected = true;
            }
        }

        var titleText = LocalizationManager.GetText("STAFF_LIST_GEAR_BONUS_TXT");

        // If we don't have any equipment selected, hide the gear bonus text
        if (this.GearBonusTitle != null)
        {
            this.GearBonusTitle.text = UIUtil.GetColoredText(Constants.HexColorYellow, titleText);
            // The title is shown only if at least one slot has equipment.
            this.GearBonusTitle.gameObject.SetActive(hasEquipmentSelected);
        }
    }
    /// <summary>
    /// Handled by StaffPanelController, not by this row.
    /// </summary>
    private void EquipmentSlotClicked(EquipmentSlotUIItem slot)
    {
        UIController.Instance.StaffPanelController.EquipmentSlotClicked(slot);
    }
    #endregion
    #endregion

    #region Helpers

    /// <summary>
    /// Only deactivates the row; Staff stays set until the next Refresh.
    /// </summary>
    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    public void ItemSelected()
    {
        if (this.BackgroundImage != null)
        {
            this.BackgroundImage.sprite = this.ItemSelectedBackground;
        }
    }
    public void ItemDeselected()
    {
        if (this.BackgroundImage != null)
        {
            this.BackgroundImage.sprite = this.ItemDeselectedBackground;
        }
    }
    #endregion
}
