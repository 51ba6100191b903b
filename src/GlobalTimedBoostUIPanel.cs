/*
 * Drives the timed booster panel. Start collects the slot UI items from the children of
 * boosterSlotList and wires their clicks to the parent's booster selection list. Picking a booster
 * then updates the selected booster display and switches between the activate and craft buttons by
 * warehouse stock. Activating uses the statically selected slot and then clears every selection
 * before redrawing. Refresh shows either the locked panel or the slots and booster display, and
 * FixedUpdate keeps the current effects panel updated while the panel is active.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using TMPro;

public class GlobalTimedBoostUIPanel : MonoBehaviour
{
    // Messages
    [SerializeField]
    TextMeshProUGUI panelTitle;

    // Current Status
    [SerializeField]
    GlobalTimedBoosterEffectsPanel currentGlobalEffects;

    // Panel 1: Booster Selection
    [SerializeField]
    GameObject boosterSlotList;
    /// <summary>
    /// Filled once in Start from the children of boosterSlotList; UI item i is paired with data
    /// slot i in RefreshBoosterSlots, so child order decides which item shows which slot.
    /// </summary>
    List<GlobalTimedBoosterSlotUIItem> boosterSlots;
    WarehouseItemType booster;
    /// <summary>
    /// Setting through this property also shows selectedBoosterPanel only while a booster other
    /// than NONE is chosen; assigning the backing field directly would skip that toggle.
    /// </summary>
    WarehouseItemType selectedBooster
    {
        get { return booster; }
        set
        {
            booster = value;
            if (selectedBoosterPanel != null)
            {
                selectedBoosterPanel.SetActive(booster != WarehouseItemType.NONE);
            }
        }
    }

    // Panel 2: Booster Display
    [SerializeField]
    GameObject selectedBoosterPanel;
    [SerializeField]
    WarehouseUIItem selectedBoosterDisplay;
    [SerializeField]
    GlobalTimedBoosterEffectsPanel selectedBoosterEffects;

    // Locked state
    public GameObject LockedPanel;
    /// <summary>
    /// These labels are written without null checks in RefreshLockedPanelLabels, so they must be
    /// assigned whenever the locked state can appear.
    /// </summary>
    public TextMeshProUGUI LockedHeadline , LockedInfoText, LockedReqLevelText;

    // Button labels
    [SerializeField]
    TextMeshProUGUI ActivateBoostButtonLabel;
    [SerializeField]
    GameObject ActivateBoostButton;

    // 2 buttons to switch between activate & craft based on stocks
    [SerializeField]
    GameObject CraftBoostButton;
    [SerializeField]
    public TextMeshProUGUI CraftButtonLabel;

    // Parent
    GlobalEffectsUIController parent;



    // Use this for initialization
    void Start()
    {
        CreateBoosterSlotUiItems();
        RefreshLocalizedLabels();
    }

    void CreateBoosterSlotUiItems()
    {
        boosterSlots = new List<GlobalTimedBoosterSlotUIItem>();

        // Init item slots
        boosterSlots.AddRange(boosterSlotList.GetComponentsInChildren<GlobalTimedBoosterSlotUIItem>());

        // Add on click events to Equipment Slot List
        Action<EquipmentSlotUIItem> action = delegate (EquipmentSlotUIItem item)
        {
            OnBoosterSlotClick(item);
        };
        // One shared delegate is registered on every slot item, and each click passes the clicked
        // item through to OnBoosterSlotClick.
        for (int i = 0; i < boosterSlots.Count; i++)
        {
            GlobalTimedBoosterSlotUIItem item = boosterSlots[i];
            item.AddOnClickAction(action);
        }
    }

    void RefreshLocalizedLabels()
    {
        if (panelTitle != null)
        {
            string text = LocalizationManager.GetText("UI_GLOBAL_TIMED_BOOSTERS_TITLE");
            panelTitle.text = text;
        }

        if (ActivateBoostButtonLabel != null)
        {
            string text = LocalizationManager.GetText("UI_GLOBAL_BOOSTERS_APPLY_BUTTON_LABEL");
            ActivateBoostButtonLabel.text = text;
        }

        if (CraftButtonLabel != null)
        {
            string text = LocalizationManager.GetText("UI_CRAFTING_INFO_BUTTON_TEXT");
            CraftButtonLabel.text = text;
        }
    }


    /// <summary>
    /// Stores the controller that owns boosterSelectionList; OnBoosterSlotClick and
    /// ActivateBoosterButtonClicked dereference it, so Init must run before any slot or activate
    /// click.
    /// </summary>
    public void Init(GlobalEffectsUIController globalEffectsUIController)
    {
        parent = globalEffectsUIController;
    }


    /// <summary>
    /// Runs every physics step while the object is active, so the current effects panel is redrawn
    /// continuously without an explicit Refresh.
    /// </summary>
    public void FixedUpdate()
    {
        RefreshCurrentBoosterEffects();
    }

    public void Refresh()
    {
        // Activates the panel first so Refresh also works when it is called on a hidden panel, as
        // after a successful slot unlock.
        gameObject.SetActive(true);

        // Locked state if globals are not unlocked yet
        if (!HospitalGlobalEffects.Instance.isTimedBoosterUnlocked())
        {
            LockedPanel.SetActive(true);
            RefreshLockedPanelLabels();
        }
        else
        {
            LockedPanel.SetActive(false);

            RefreshBoosterSlots();
            RefreshSelectedBoosterDisplay();
        }
    }

    void RefreshSelectedBoosterDisplay()
    {
        // Booster item display
        if (selectedBoosterDisplay != null)
        {
            selectedBoosterDisplay.Init(selectedBooster);
        }

        // Booster effects & time left
        if (selectedBoosterEffects != null)
        {
            selectedBoosterEffects.ShowBoosterEffects(selectedBooster);
        }
    }

    public void OnCloseLockedPanelClicked()
    {
        LockedPanel.SetActive(false);
        gameObject.SetActive(false);
    }

    void RefreshBoosterSlots()
    {
        for (int i = 0; i < boosterSlots.Count; i++)
        {
            // Slots with data count as unlocked, and UI items beyond the data count get Init(null)
            // but stay visible as locked slots; e.g. 4 UI items and 2 data slots give items 0 and
            // 1 with slot data and items 2 and 3 locked.
            List<GlobalTimedBoosterSlot> slots = HospitalGlobalEffects.Instance.TimedBoosterSlots.BoosterSlots;

            if (i < slots.Count)
            {
                // Slot is unlocked (has data)
                boosterSlots[i].Init(slots[i]);
                boosterSlots[i].gameObject.SetActive(true);
            }
            else
            {
                // Slot is locked
                boosterSlots[i].Init(null);
                boosterSlots[i].gameObject.SetActive(true); // show locked slots too
            }
        }
    }

    void RefreshCurrentBoosterEffects()
    {
        if (currentGlobalEffects != null)
        {
            currentGlobalEffects.ShowCurrentGlobalEffects();
        }

    }


    void RefreshLockedPanelLabels()
    {
        LockedHeadline.text = LocalizationManager.GetText("UI_CRAFTING_BOOSTER_LAB_TITLE_TEXT");
        LockedInfoText.text = LocalizationManager.GetText("UI_CRAFTING_BOOSTER_LAB_INFO_TEXT");

        // The fixed level 15 is passed through GetUserDisplayLevel, and the result is the level
        // shown in the requirement text.
        int level = PlayerProfile.GetUserDisplayLevel(15);
        LockedReqLevelText.text =  string.Format(LocalizationManager.GetText("GENERIC_ALERT_LOCKED_REACHLEVEL"), level);
    }



    public void OnUnlockSlotButtonClick()
    {
        // The panel is rebuilt only when the unlock succeeded; on failure nothing here changes.
        bool success = HospitalGlobalEffects.Instance.TimedBoosterSlots.TryUnlockNewBoosterSlot();
        
        if (success)
        {
            Refresh();
        }
    }

    public void OnBoosterSlotClick(EquipmentSlotUIItem slot)
    {
        parent.boosterSelectionList.Refresh(slot);
    }

    public void EquipmentListItemClicked(WarehouseItemType itemType)
    {
        selectedBooster = itemType;
        RefreshSelectedBoosterDisplay();

        // Set activate button visible if booster is in stock, craft button visible when out of stock
        bool hasItemInStocks = Warehouse.PlayerWarehouse.GetItemStocks(selectedBooster) > 0;
        if (ActivateBoostButton != null)
        {
            ActivateBoostButton.SetActive(hasItemInStocks);
        }
        if (CraftBoostButton != null)
        {
            CraftBoostButton.SetActive(!hasItemInStocks);
        }
    }


    public void ActivateBoosterButtonClicked()
    {
        // The target slot comes from the static EquipmentSlotUIItem.SelectedSlot; if nothing is
        // selected or it is not a timed booster slot, the click does nothing.
        GlobalTimedBoosterSlotUIItem selectedSlot = EquipmentSlotUIItem.SelectedSlot as GlobalTimedBoosterSlotUIItem;
        if (selectedSlot != null)
        {
            // Activate
            selectedSlot.ActivateBooster(selectedBooster);

            // Clear & refresh
            selectedBooster = WarehouseItemType.NONE;
            // The static slot and item selections are cleared and the selection list is hidden
            // before Refresh, so the next slot click starts with no selection.
            EquipmentSlotUIItem.SelectedSlot = null;
            parent.boosterSelectionList.ToggleVisibility(false);
            EquipmentUIItem.SelectedItem = null;
            Refresh();
        }
    }


    public void CraftBoosterButtonClicked()
    {
        // Switches to the timed booster crafting screen and hides the global effects UI.
        UIController.Instance.CraftingUIController.OpenCraftingTimedBoostersClicked(true);
        UIController.Instance.GlobalEffectsController.ToggleVisibility(false);
    }

    private void ClearSlotSelection()
    {
        // Calls UnequipItem on the selected timed booster slot, if any, then resets the booster
        // choice, which also hides selectedBoosterPanel through the property.
        GlobalTimedBoosterSlotUIItem selectedSlot = EquipmentSlotUIItem.SelectedSlot as GlobalTimedBoosterSlotUIItem;
        if (selectedSlot != null)
        {
            selectedSlot.UnequipItem();
        }

        selectedBooster = WarehouseItemType.NONE;
    }


    public void OnShow()
    {
        // Globals unlocked, infoDialog not yet shown
        if (HospitalGlobalEffects.Instance.isTimedBoosterUnlocked() &&
            !PlayerPrefsManager.GetIsInfoDialogShown(PlayerPrefsManager.GlobalBoosterInfoDialogShownKey) &&
            !TutorialManager.Instance.IsGuidedTutorialActive)
        { 
            // Show booster info dialog
            GenericAdvisorDialog.Instance.ShowGlobalBoostersInfoDialog();
            // The flag is stored in player prefs, so the info dialog appears only the first time
            // the panel opens after unlock while no guided tutorial is active.
            PlayerPrefsManager.SetIsInfoDialogShown(PlayerPrefsManager.GlobalBoosterInfoDialogShownKey, true);
        }

        Refresh();
        // Refresh runs before SelectFirstSlot so the slot items hold current data before their
        // availability is checked.
        SelectFirstSlot();
    }

    private void SelectFirstSlot()
    {
        ClearSlotSelection();

        for (int i = 0; i < boosterSlots.Count; i++)
        {
            GlobalTimedBoosterSlotUIItem slotItem = boosterSlots[i];
            // Selection simulates a click on the first available slot, so it takes the same path
            // as a user click; when no slot is available, only a log line is written.
            if (slotItem.IsAvailable())
            {
                // Select first slot
                slotItem.OnButtonClick();
                return;
            }
        }

        Debug.Log("No slot available!");
    }

    public void OnHide()
    {
        // Hiding resets the selected booster and calls UnequipItem on any selected slot.
        ClearSlotSelection();
    }
}
