/*
 * Slot UI for one timed booster slot, redrawn on every FixedUpdate while the game loop runs. A
 * null underlying slot means the slot is locked: the locked content and the premium unlock price
 * are shown instead of the icon, the fill image and the countdown. Clicking an unlocked idle slot
 * makes it the selected slot, and ActivateBooster then equips and starts a booster on it.
 */
using DoozyUI;
using UnityEngine;
using UnityEngine.UI;

public class GlobalTimedBoosterSlotUIItem : EquipmentSlotUIItem
{
    public GameObject NoItemPanel;
    public Image TimerFillImage;
    public TMPro.TextMeshProUGUI TimerText;

    GlobalTimedBoosterSlot boosterSlot;

    // "Locked Content"
    public GameObject SlotLockedObject;
    public TMPro.TextMeshProUGUI UnlockNewSlotCostText;

    // "Unlocked Content"
    public GameObject SlotUnlockedObject;

    public override void Init(IEquipmentSlot slot)
    {
        base.Init (slot);
        // Null when the slot given is not a GlobalTimedBoosterSlot. Every display method below
        // treats that null as the locked state.
        boosterSlot = slot as GlobalTimedBoosterSlot;
    }

    public void FixedUpdate()
    {
        // Refreshing on each fixed step keeps the countdown and the fill moving without a separate
        // timer.
        if (!GameLoopController.ShouldRunUpdate()) return;
        Refresh();
    }

    public override void Refresh ()
    {
        base.Refresh();
        RefreshSlotDisplay();
        RefreshIconDisplay ();       
        UpdateFillImage ();        
        UpdateTimerText ();
        RefreshUnlockSlotText();
    }

    void RefreshSlotDisplay()
    {
        bool slotUnlocked = boosterSlot != null;

        if (SlotLockedObject != null)
        {
            SlotLockedObject.gameObject.SetActive(!slotUnlocked);
        }

        if (SlotUnlockedObject != null)
        {
            SlotUnlockedObject.gameObject.SetActive(slotUnlocked);
        }
    }

    void RefreshIconDisplay ()
    {
        if (boosterSlot == null || EquipmentIcon == null)
            return;

        bool boosterActive = boosterSlot.IsActive;
        EquipmentIcon.gameObject.SetActive (boosterActive);
    }

    void UpdateFillImage ()
    {
        if (boosterSlot == null) return;

        float fillAmt = 0;
        if (!boosterSlot.IsActive)
        {
            // An idle slot shows a full image, and a running one fills as time passes. For
            // example, duration 600 with 150 remaining gives 1 - 0.25 = 0.75.
            fillAmt = 1;
        }
        else
        {
            float duration = boosterSlot.BoosterTimer.Duration;
            if(duration == 0)
            {
                // A zero duration is replaced by 1 so the division below cannot divide by zero.
                duration = 1;
            }

            float timeRemaining = boosterSlot.BoosterTimer.TimeRemaining;

            fillAmt = 1f - (timeRemaining / duration);
        }

        if (TimerFillImage != null)
        {
            TimerFillImage.fillAmount = fillAmt;
        }
    }

    void UpdateTimerText ()
    {
        if (boosterSlot == null || !boosterSlot.IsActive)
        {
            TimerText.gameObject.SetActive (false);
        }
        else
        {
            string content = StringUtil.GetTimeString (boosterSlot.BoosterTimer.TimeRemaining, true);
            if (TimerText != null)
            {
                TimerText.text = content;
            }

            TimerText.gameObject.SetActive (true);
        }
    }

    public override void OnButtonClick ()
    {
        if (boosterSlot == null) return;

        // Running slots ignore clicks, so a booster cannot be replaced before its timer ends.
        if (boosterSlot.IsActive) return;
        
        if (this != EquipmentSlotUIItem.SelectedSlot)
        {
            // Setting the static selected slot lets the list click handler in
            // GlobalEffectsUIController pass the chosen booster on.
            EquipmentSlotUIItem.SelectedSlot = this;
        }

        if (onClickAction != null)
        {
            onClickAction (this);
        }
    }

    /// <summary>
    /// This does nothing, so base equip calls have no effect on this slot. Equipping goes through
    /// ActivateBooster instead.
    /// </summary>
    public override void EquipItem (WarehouseItemType itemType)
    {
    }

    public void ActivateBooster (WarehouseItemType boosterType)
    {
        if (boosterSlot != null)
        {
            boosterSlot.EquipItem (boosterType);
            boosterSlot.ActivateItem();
        }
    }

    #region Boost Slot Unlocking

    void RefreshUnlockSlotText()
    {
        bool slotUnlocked = boosterSlot != null;
        if (slotUnlocked) return;

        int slotPrice = HospitalGlobalEffects.Instance.TimedBoosterSlots.GetBoosterSlotUnlockPrice();
        if (UnlockNewSlotCostText != null)
        {
            UnlockNewSlotCostText.text = UIUtil.GetMoneyBasedColoredText(slotPrice, Currency.Premium);
        }
    }
    
    public void UnlockNewSlotButtonClicked()
    {
        // The parent panel is refreshed whether or not the unlock succeeded.
        bool unlockSuccess = HospitalGlobalEffects.Instance.TimedBoosterSlots.TryUnlockNewBoosterSlot();

        var parentPanel = GetComponentInParent<GlobalTimedBoostUIPanel>();
        if (parentPanel != null)
        {
            parentPanel.Refresh();
        }
    }

    public bool IsAvailable()
    {
        return (boosterSlot != null) && (!boosterSlot.IsActive);
    }

    #endregion
}
