using System.Collections.Generic;
using UnityEngine;
using DoozyUI;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// Details panel for the staff member selected in GameController. It shows bars, stats and gear
/// slots, and controls the rest, fire, bonus and equipment options.
/// </summary>
public class StaffInfoUIController : MonoBehaviour
{
    public LoaderBarWithIcon StaffHappinessBar;
    public LoaderBarWithIcon StaffEnergyBar;
    public StaffStatsPanel StatsPanel;
    public TextMeshProUGUI StaffNameText;
    public TextMeshProUGUI StaffStatusText;
    public Image StaffPortrait;

    public UIElement GiveBonusButtonElement;
    public UIElement EquipmentSlotElement;

    public Image RestButtonImage;
    public Button RestButton;
    public TextMeshProUGUI RestButtonText;
    public Image FireButtonImage;
    public Button FireButton;
    public TextMeshProUGUI FireButtonText;

    public List<EquipmentSlotUIItem> EquipmentSlotUIItems;
    public EquipmentSlotUIItem BoosterSlotUIItem;
    // The temporary boosterslot we use to wrap the staff for equipping boosts too
    private StaffBoosterSlot boosterSlot;

    // The object for showing a choice of equipment for the currently selected staff member
    // (used for both the booster and gear slots)
    public EquippableItemsListPanel EquippableItemsList; // Reference is set via prefab, so let's be explicit
    private static readonly string[] DoozyUIElements = new string[]
    {
        "staff_info_ui"
    };

    /// <summary>
    /// Returns null when nothing is selected or when the selected person isn't Staff, such as a
    /// patient.
    /// </summary>
    private Staff CurrentStaff
    {
        get
        {
            if (GameController.Instance.CurrentPerson != null)
            {
                var staff = GameController.Instance.CurrentPerson as Staff;
                if (staff != null)
                {
                    return staff;
                }
            }

            return null;
        }
    }
    #region Init

    void Start()
    {
        // Without a slot list, boosterSlot is never created, and BoosterSlotClicked then fails on
        // it.
        if (this.EquipmentSlotUIItems == null)
        {
            return;
        }
			var onClickAction = new System.Action<EquipmentSlotUIItem>(this.EquipmentSlotClicked);
        // After any item is equipped, the stats are redrawn and progress is added to the
        // equip-staff achievement.
        var onEquipItemAction = new System.Action<EquipmentSlotUIItem>(
                uiSlot => 
                { 
                    this.RefreshStats(); 
                AchievementsManager.Instance.AddProgress(AchievementType.EquipStaff);
                }
                );

        for(int i = 0; i < this.EquipmentSlotUIItems.Count; i++)
        {
            if (this.EquipmentSlotUIItems[i] != null)
            {
                this.EquipmentSlotUIItems[i].AddOnClickAction(onClickAction);
                this.EquipmentSlotUIItems[i].AddOnEquipItemAction(onEquipItemAction);
            }
        }

        this.boosterSlot = new StaffBoosterSlot();
    }
    #endregion

    #region Loop

    void OnShow()
    {
        if (this.CurrentStaff == null)
        {
            return;
        }

        this.Refresh();
        Debug.Log("Showing staff selection!");
    }

    void FixedUpdate()
    {
        if (GameLoopController.ShouldRunUpdate() == false)
        {
            return;
        }

        // If we no longer have a staff member selected, don't continue to refresh this panel.
        if (this.CurrentStaff == null)
        {
            this.ToggleVisibility(false);
        }

        this.RefreshChangingData();
    }

    private void Refresh()
    {
        if (this.CurrentStaff == null)
        {
            return;
        }

        if (this.StaffNameText != null)
        {
            this.StaffNameText.text = this.CurrentStaff.GetName();
        }

        if (this.StaffPortrait != null)
        {
            var portrait = PersonManager.GetStaffPortrait(CurrentStaff.PersonType, CurrentStaff.Gender, CurrentStaff.GetPortraitIndex());
            this.StaffPortrait.sprite = portrait;
        }

        this.RefreshStats();
        this.RefreshChangingData();
        this.RefreshSlots();

        StaffStatsVideoActionButton.SetTargetedStaff(CurrentStaff);
    }

    private void RefreshChangingData()
    {
        if (this.CurrentStaff == null)
        {
            return;
        }

        if (this.StaffStatusText != null)
        {
            this.StaffStatusText.text = this.CurrentStaff.GetShortDescription();
        }


        float fillAmount;
        string textAmount;

        if (this.StaffHappinessBar != null)
        {
            // happiness bar
            float happiness = this.CurrentStaff.Happiness;
            float maxHappiness = this.CurrentStaff.MaxHappiness;
            // If MaxHappiness is 0, float division gives Infinity or NaN rather than throwing.
            // Example: 30 out of 40 gives 0.75, which displays as "75 %" with P0.
            fillAmount = happiness / maxHappiness;
            textAmount = fillAmount.ToString("P0");

            // Use the same fill amount for the loader image
            this.StaffHappinessBar.ChangeBarFill(fillAmount);
            this.StaffHappinessBar.ChangeText(textAmount);
        }

        if (this.StaffEnergyBar != null)
        {
            // energy bar
            float energy;
            float maxStamina;

            // For handymen the bar shows supplies against a maximum derived from total stamina, in
            // place of energy.
            if (this.CurrentStaff is Handyman)
            {
                energy = (CurrentStaff as Handyman).Supplies;
                maxStamina = StaffManager.Instance.GetMaxSupplies(CurrentStaff.GetTotalStamina());
            }
            else
            {
                energy = this.CurrentStaff.CurrentEnergy;
                maxStamina = this.CurrentStaff.GetTotalStamina();
            }

            fillAmount = energy / maxStamina;
            textAmount = fillAmount.ToString("P0");

            // Use the same fill amount for the loader image
            this.StaffEnergyBar.ChangeBarFill(fillAmount);
            this.StaffEnergyBar.ChangeText(textAmount);
        }

        this.RefreshButtons();
    }

    private void RefreshStats()
    {
        if (this.CurrentStaff == null || this.StatsPanel == null)
        {
            return;
        }

        this.StatsPanel.Refresh(this.CurrentStaff);
    }

    private void RefreshSlots()
    {
        if (this.CurrentStaff == null || this.EquipmentSlotUIItems == null || this.CurrentStaff.EquipmentSlots == null)
        {
            return;
        }

        for (int i = 0; i < this.EquipmentSlotUIItems.Count && i < this.CurrentStaff.EquipmentSlots.Count; i++)
        {
            var uiSlot = this.EquipmentSlotUIItems[i];
            if (uiSlot != null)
            {
                var slot = (IEquipmentSlot)this.CurrentStaff.EquipmentSlots[i];
                uiSlot.Init(slot);
                uiSlot.Refresh();
            }
        }
    }

    private void RefreshButtons()
    {
        if (this.CurrentStaff == null)
        {
            return;
        }

        // Default everything to all being able to show
        bool allowRest = true;
        bool allowFire = true;
        bool allowBonus = true;
        bool allowEquipment = true;

        // Disable bonus, gear and fire if they're already fired
        if (this.CurrentStaff.IsFired())
        {
            allowEquipment = allowFire = allowBonus = false;
        } // Ended fired

        // This is called to determine if the rest button be shown, 
        // using the rules for if a staff is tired and just trained
        allowRest = StaffUIHelpers.CanDisplayRestButton(CurrentStaff);

        if (this.RestButtonText != null)
        {
            // While resting, the button means "back to work" and shows how much happiness that
            // costs.
            if (this.CurrentStaff.IsResting)
            {
                // When staff are currently resting, the button will change to allow
                // you to bring them back early, but will cost a bit of happiness
                int happinessLossFromForceBackToWork = this.CurrentStaff.GetHappinessLossFromForceBackToWork();
                var content = string.Format(LocalizationManager.GetText("STAFF_DIALOG_BACKTOWORK_TEXT"), happinessLossFromForceBackToWork, UIUtil.GetInlineIcon(UIUtil.IconType.SadFace));
                this.RestButtonText.text = content;
            }
            else
            {
                // When staff are awake, the button will allow them to rest
                var text = LocalizationManager.GetText("STAFF_DIALOG_REST_TEXT");
                this.RestButtonText.text = text;
            }
        }

        if (this.FireButtonText != null)
        {
            var text = LocalizationManager.GetText("STAFF_LIST_BUTTON_FIRE_TEXT");
            this.FireButtonText.text = text;
        }

        this.ToggleButtons(allowRest, allowFire, allowBonus, allowEquipment);
    }

    private void ToggleButtons(bool showRest, bool showFire, bool showBonus, bool showEquipment)
    {
        // Each disabled button is shown greyed out with the grayscale material and is also made
        // non-interactable. A null material restores the default look.
        var fireMat = showFire ? null : ResourcesManager.Instance.GrayscaleMat;
        var restMat = showRest ? null : ResourcesManager.Instance.GrayscaleMat;

        if (this.RestButtonImage != null)
        {
            this.RestButtonImage.material = restMat;
        }

        if (this.RestButton != null)
        {
            this.RestButton.interactable = showRest;
        }

        if (this.FireButtonImage != null)
        {
            this.FireButtonImage.material = fireMat;
        }

        if (this.FireButton != null)
        {
            this.FireButton.interactable = showFire;
        }

        UIUtil.ShowHideUiElement(this.GiveBonusButtonElement, showBonus);
        UIUtil.ShowHideUiElement(this.EquipmentSlotElement, showEquipment);
    }
    #endregion

    #region OnClick

    private void EquipmentSlotClicked(EquipmentSlotUIItem uiSlot)
    {
        if (uiSlot == null)
        {
            // NULL isn't a valid slot
            return;
        }

        this.EquippableItemsList.Refresh(uiSlot);
    }

    /// <summary>
    /// The single boosterSlot object is re-pointed at the current staff member on every click, so
    /// boosters are always offered for whoever is selected now.
    /// </summary>
    public void BoosterSlotClicked()
    {	
        // NULL isn't a valid slot
        if (this.BoosterSlotUIItem == null)
        {
            return;
        }

        // Create a new temporary slot for these items
        this.boosterSlot.Init(CurrentStaff);
        
        // Refresh the equippable items list for the booster slot instead of type of equipment
        this.BoosterSlotUIItem.Init(boosterSlot);
        this.EquippableItemsList.Refresh(BoosterSlotUIItem);
    }

    public void RestButtonClicked()
    {
        StaffUIHelpers.RestButtonClicked(CurrentStaff);
    }

    public void FireButtonClicked()
    {
        StaffUIHelpers.FireButtonClicked(CurrentStaff, null);
    }

    public void ToggleVisibility(bool flag)
    {
        for (int i = 0; i < DoozyUIElements.Length; ++i)
        {
            UIUtil.ShowHideUiElement(DoozyUIElements[i], flag);
        }

        // Showing the panel also refreshes it, through OnShow.
        if (flag)
        {
            this.OnShow();
        }
    }

    /// <summary>
    /// This gets called when hiding the staff info panel
    /// </summary>
    public void OnHide()
    {
        GameController.Instance.RevertToIdle();

        if (this.EquippableItemsList != null)
        {
            this.EquippableItemsList.ToggleVisibility(false);
        }
    }
    #endregion
}
