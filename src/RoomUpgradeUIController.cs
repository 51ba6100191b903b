/*
 * Shows the upgrade panel for GameController's current room and starts or speeds up that room's
 * upgrade. While panelShown is true, FixedUpdate calls Refresh every physics step. Refresh
 * re-reads the current room, fills in names, level, base stats and next-level gains, then shows
 * one of two panels. The progress panel has a timer bar and the instant-finish diamond cost. The
 * normal panel has the gold cost, blueprints and any level-lock message. The two click handlers
 * start an upgrade or pay premium currency to finish one.
 */
using DoozyUI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RoomUpgradeUIController : MonoBehaviour {
    // Top panel text
    public TextMeshProUGUI TreatmentTimeLabel;
    public TextMeshProUGUI IncomePerPatientLabel;
    public TextMeshProUGUI StoredMoneyLabel;
    public TextMeshProUGUI UpgradeTimeLabel;
    public TextMeshProUGUI UpgradeCostLabel;
    public TextMeshProUGUI BlueprintsLabel;
    public TextMeshProUGUI ButtonUpgradeLabel;
    public TextMeshProUGUI RoomNameText;
    public Image RoomIcon;
    public TextMeshProUGUI RoomLevelText;
    public TextMeshProUGUI UpgradeTitleText;
    public TextMeshProUGUI StatTreatmentTimeText;
    public TextMeshProUGUI StatIncomePerPatientText;
    public TextMeshProUGUI StatStoredMoneyText;
    public TextMeshProUGUI GainTreatmentTimeText;
    public TextMeshProUGUI GainIncomePerPatientText;
    public TextMeshProUGUI GainStoredMoneyText;

    //Normal panel
    [Header("Normal panel")]
    public UIElement NormalElementsPanel;
    public GameObject UpgradeCostPanel;
    public TextMeshProUGUI DataUpgradeTimeText;
    public TextMeshProUGUI DataUpgradeCostText;
    public TextMeshProUGUI DataBlueprintsText;
    public TextMeshProUGUI UpgradeInfoText;
    public GameObject UpgradeButton;

    //Upgrading panel
    [Header("Upgrading panel")]
    public UIElement UpgradeProgressPanel;
    public TextMeshProUGUI UpgradeInProgressLabel;
    public LoaderBarWithIcon UpgradeProgressBar;
    public TextMeshProUGUI InstantFinishCostLabel;

    /// <summary>
    /// Gates the FixedUpdate refresh. OnShow and ToggleVisibility(true) set it; OnHide and
    /// ToggleVisibility(false) clear it.
    /// </summary>
    private bool panelShown;

    // Doozy UI elements of this panel
    private static readonly string[] DoozyUIElements = new[] {
        "upgrade_simple",
        "upgrade_simple_mask"
    };

    // ----- METHODS -----
    private void FixedUpdate() {
        if (panelShown) {
            UpdateStep();
        }
    }

    private void UpdateStep() {
        var room = GameController.Instance.CurrentRoom;
        if (room == null)
            return;
        Refresh();
    }

    public void Refresh() {
        // The room is read again on every call, so the panel always follows whichever room
        // GameController currently holds.
        Room currentRoom = GameController.Instance.CurrentRoom;
        if (currentRoom == null)
            return;

        RefreshBasicRoomInfo(currentRoom);
        // The progress panel and the normal panel are exclusive: the branch taken shows one and
        // hides the other.
        if (currentRoom.IsBeingUpgraded) {
            RefreshDuringUpgrade(currentRoom);
        }
        else {
            RefreshNormal(currentRoom);
        }
    }

    private void RefreshDuringUpgrade(Room currentRoom) {
        RefreshInstantFinishCostLabel(currentRoom);
        RefreshUpgradeTimerLabel(currentRoom);
        UIUtil.ShowHideUiElement(UpgradeProgressPanel, true);
        UIUtil.ShowHideUiElement(NormalElementsPanel, false);
    }

    private void RefreshNormal(Room currentRoom) {
        RefreshUpgradeCost(currentRoom);
        UIUtil.ShowHideUiElement(UpgradeProgressPanel, false);
        UIUtil.ShowHideUiElement(NormalElementsPanel, true);
    }

    private void RefreshBasicRoomInfo(Room currentRoom) {
        // Standard labels--because intricacy is not guaranteed, go header to footer
        TreatmentTimeLabel.text = LocalizationManager.GetText("UI_ROOMUPGRADE_TREATMENTTIME_TEXT");
        IncomePerPatientLabel.text = LocalizationManager.GetText("UI_ROOMUPGRADE_INCOMEPERPATIENT_TEXT");
        StoredMoneyLabel.text = LocalizationManager.GetText("UI_ROOMSELECT_CAPACITY_TEXT");
        UpgradeTimeLabel.text = LocalizationManager.GetText("UI_ROOMUPGRADE_UPGRADETIME_TEXT");
        UpgradeCostLabel.text = LocalizationManager.GetText("UI_ROOMUPGRADE_UPGRADECOST_TEXT");
        BlueprintsLabel.text = LocalizationManager.GetText("UI_ROOMUPGRADE_BLUEPRINTS_TEXT");
        // Labels are written before the null check, so they update even without a room.
        UpgradeInProgressLabel.text = LocalizationManager.GetText("UI_ROOMUPGRADE_INPROGRESS_TEXT");

        if (currentRoom == null)
            return;

        bool isMaxLvl = currentRoom.IsMaxLevel();
        // currentLvl is Level plus one. A room stored at Level 2 shows 3, and unless it is at max
        // level its title names level 4.
        int currentLvl = currentRoom.Level + 1;
        string roomTypeName = RoomDefinition.GetRoomName(currentRoom.RoomType);

        // Room info
        if (RoomNameText != null)
            RoomNameText.text = roomTypeName;
        if (RoomLevelText != null)
            RoomLevelText.text = "" + currentLvl;
        if (RoomIcon != null) {
            var roomIcon = RoomDefinition.GetRoomIcon(currentRoom.RoomType);
            RoomIcon.sprite = roomIcon;
        }

        if (UpgradeTitleText != null) {
            // At max level the title shows the room type and current level in place of the next
            // level.
            if (isMaxLvl) {
                var basicText = string.Format(LocalizationManager.GetText("ROOM_MISC_ROOMTYPELEVEL_TEXT"), roomTypeName, currentLvl);
                UpgradeTitleText.text = UIUtil.GetColoredText(Constants.HexColorYellow, basicText);
            }
            else {
                var basicText = string.Format(LocalizationManager.GetText("ROOM_UPGRADE_UPGRADETOLEVEL_TEXT"), (currentLvl + 1).ToString());
                UpgradeTitleText.text = UIUtil.GetColoredText(Constants.HexColorYellow, basicText);
            }
        }

        //=== other stats
        RefreshRoomStats(currentRoom);

        // The next level may be null; RefreshRoomGains then leaves all three gain texts empty.
        var nextLevelData = GetNextUpgradeLevel(currentRoom);
        RefreshRoomGains(currentRoom, nextLevelData);
    }

    private void RefreshUpgradeCost(Room currentRoom) {
        if (currentRoom == null)
            return;

        bool isMaxLvl = currentRoom.IsMaxLevel();
        string infoText = null;

        var nextLevelData = GetNextUpgradeLevel(currentRoom);

        var upgradeBtnText = LocalizationManager.GetText("UI_ROOMSELECT_UPGRADE_TEXT");
        ButtonUpgradeLabel.text = upgradeBtnText;

        // Disable top right upgradeBtn
        UpgradeButton.gameObject.SetActive(currentRoom.IsUpgradePossible());

        // At max level the max-level message replaces the cost panel. Otherwise, when next-level
        // data exists, the cost panel is shown and filled. If the player's level is below the
        // requirement, a lock message with the display level is shown beside it. With neither
        // case, the cost panel keeps its last state.
        if (isMaxLvl) {
            infoText = LocalizationManager.GetText("ROOM_UPGRADE_ROOMISMAXLVL_TEXT"); //Localization Item
            UpgradeCostPanel.gameObject.SetActive(false);
        }
        else if (nextLevelData != null) {
            // Compare player level & this room's level
            int lvLreq = nextLevelData.GetRequiredLevel(currentRoom.RoomType);
            if (PlayerProfile.CurrentPlayer.Level < lvLreq) {
                int lvlToDisplay = PlayerProfile.GetUserDisplayLevel(lvLreq);
                infoText = string.Format(LocalizationManager.GetText("GENERIC_ALERT_LOCKED_REACHLEVEL"), UIUtil.GetColoredText(Constants.HexColorYellow, lvlToDisplay.ToString()));
            }

            // Room info
            UpdateTimeCostLabel(currentRoom, nextLevelData);
            UpgradeCostPanel.gameObject.SetActive(true);
        }

        if (UpgradeInfoText != null) {
            if (infoText != null) {
                UpgradeInfoText.text = infoText;
            }
            // A null infoText hides the info line without clearing its old text.
            UpgradeInfoText.gameObject.SetActive(infoText != null);
        }
    }

    private void UpdateTimeCostLabel(Room room, RoomDefinition.RoomLevelDefinition nextLevel) {
        if (nextLevel == null || room == null)
            return;

        string colorCode = PlayerProfile.CurrentPlayer.CanPay(nextLevel.UpgradeCost, Currency.Regular) ? Constants.HexColorYellow : Constants.HexColorRed;
        int cost = nextLevel.UpgradeCost;
        string upgradeCostText = UIUtil.GetMoneyBasedColoredText(cost, Currency.Regular);

        // Upgrade Time
        float rawTime = RoomManager.GetRoomUpgradeTime(room.Level);
        string upgradeTime = StringUtil.GetTimeString(rawTime);

        // Upgrade blueprints
        string blueprintsText = string.Empty;
        if (nextLevel != null) {
            int reqBlueprintsAmount = nextLevel.BlueprintCost;
            // Blueprint text stays empty when none are needed. Otherwise it is yellow when stock
            // covers the need and red when it does not; needing 3 with 2 in stock shows a red 3.
            if (reqBlueprintsAmount > 0) {
                // Compare player stock count (We display it in colored font if there's not enough)
                bool isEnough = Warehouse.PlayerWarehouse.GetItemStocks(WarehouseItemType.Misc_Blueprint) >= reqBlueprintsAmount;
                string blueprintColorCode = isEnough ? Constants.HexColorYellow : Constants.HexColorRed;
                blueprintsText = UIUtil.GetColoredText(blueprintColorCode, reqBlueprintsAmount.ToString());
            }
        }

        DataUpgradeTimeText.text = upgradeTime;
        DataUpgradeCostText.text = upgradeCostText;
        DataBlueprintsText.text = blueprintsText;
    }

    private void RefreshRoomStats(Room room) {
        if (room == null)
            return;

        // All three stat fields must be assigned, or none are written.
        if (StatTreatmentTimeText == null || StatIncomePerPatientText == null || StatStoredMoneyText == null)
            return;

        // These are the room's base treatment time, income and storage, before equipment bonuses.
        string time = StringUtil.GetTimeString(room.BaseTreatmentTime);
        string income = room.BaseTreatmentIncome.ToString();
        string capacity = room.MaxStoredMoney.ToString();

        StatTreatmentTimeText.text = time;
        StatIncomePerPatientText.text = income;
        StatStoredMoneyText.text = capacity;
    }

    private void RefreshRoomGains(Room currentRoom, RoomDefinition.RoomLevelDefinition nextLevel) {
        if (GainTreatmentTimeText == null || GainIncomePerPatientText == null || GainStoredMoneyText == null)
            return;

        //Treatment time
        string treatmentTime = string.Empty;
        // Time is shown as its absolute value after a minus sign, so a reduction of 30 or -30
        // reads the same. A zero reduction leaves the text empty, and income and storage appear
        // only when above zero.
        if (nextLevel != null && nextLevel.TimeReduction != 0) {
            var timeAmount = Mathf.Abs(nextLevel.TimeReduction);
            var timeStr = StringUtil.GetTimeString(timeAmount);
            treatmentTime = "-" + timeStr;
        }

        //income
        string incomePerPatient = string.Empty;
        if (nextLevel != null && nextLevel.IncomeBonus > 0)
            incomePerPatient = string.Format("+{0}", nextLevel.IncomeBonus);

        //storage
        string storageAmount = string.Empty;
        if (nextLevel != null && nextLevel.StorageIncrease > 0)
            storageAmount = string.Format("+{0}", nextLevel.StorageIncrease);

        // Apply to UI
        GainTreatmentTimeText.text = treatmentTime;
        GainIncomePerPatientText.text = incomePerPatient;
        GainStoredMoneyText.text = storageAmount;
    }

    private void RefreshInstantFinishCostLabel(Room room) {
        if (InstantFinishCostLabel != null) {
            if (room.IsBeingUpgraded) {
                // The diamond price comes from the upgrade time remaining. The text is white when
                // the player can pay it and red when not.
                int cost = RoomManager.GetRoomInstantUpgradeCost(room.UpgradeTimer.TimeRemaining);
                string costText = StringUtil.GetPremiumCostString(cost, false, true);
                string colorCode = PlayerProfile.CurrentPlayer.CanPay(cost, Currency.Premium) ? Constants.HexColorWhite : Constants.HexColorRed;
                string finalText = string.Format(UIUtil.GetColoredText(colorCode, costText));
                InstantFinishCostLabel.text = finalText;
            }
            else {
                InstantFinishCostLabel.text = string.Empty;
            }
        }
    }

    private void RefreshUpgradeTimerLabel(Room room) {
        if (!room.IsBeingUpgraded)
            return;
        if (UpgradeProgressBar == null)
            return;

        float total = RoomManager.GetRoomUpgradeTime(room.Level);
        float remaining = room.UpgradeTimer.TimeRemaining;
        string remainingStr = StringUtil.GetTimeString(remaining, true);

        // Fill runs from 0 to 1 as time passes; a total of 600 with 150 remaining gives 0.75. The
        // total comes from the current Level.
        float fillValue = 1f - remaining / total;
        UpgradeProgressBar.ChangeBarFill(fillValue);
        UpgradeProgressBar.ChangeText(remainingStr);
    }

    public void InstanFinishButtonClicked() {
        Room currentRoom = GameController.Instance.CurrentRoom;
        if (currentRoom == null)
            return;

        if (currentRoom.IsBeingUpgraded) {
            // The cost is recomputed at click time from the remaining time. If Pay returns false,
            // nothing else happens.
            int cost = RoomManager.GetRoomInstantUpgradeCost(currentRoom.UpgradeTimer.TimeRemaining);

            // Check payment
            if (PlayerProfile.CurrentPlayer.Pay(cost, Currency.Premium)) {
                // After a successful payment the upgrade is finished, two analytics events are
                // sent, and the top panel is given the negative diamond amount. Refresh then
                // switches the view.
                currentRoom.FinishUpgrade();

                // Analytics
                AnalyticsManager.SendOnlineAnalytics("D_InstantRoomUpgrade", AnalyticsManager.DiamondCostDictionary(cost));

                // AlleTro analytics balance change event: Diamond, RoomUpgradeInstant
                var balanceChangeParams = AlleTro.Analytics.EventDefinitions.CreatePurchaseParams(
                    "Construction",
                    "RoomUpgradeInstant",
                    currentRoom.RoomType.ToString(),
                    AlleTro.Analytics.EventDefinitions.GetDiamondParams(cost));

                AnalyticsManager.SendAlleTroBalanceChangeEvent(balanceChangeParams);

                // Update top panel UI
                UIController.Instance.PlayerReceivedPremiumMoney(-cost);

                // Refresh panel
                Refresh();
            }
        }
    }

    public void UpgradeButtonClicked() {
        Room currentRoom = GameController.Instance.CurrentRoom;
        if (currentRoom == null)
            return;

        // Check potential exploit
        if (!currentRoom.IsUpgradePossible())
            return;

        // Captured before Room.Upgrade runs, so DoUpgrade receives the level definition as seen
        // before the upgrade starts.
        var nextLevel = currentRoom.GetNextUpgradeLevel();

        // When the room can't afford the upgrade, a dialog lists the gold cost and the required
        // blueprints. Its skip action calls Upgrade(false) and passes false to DoUpgrade, so no
        // gold change is reported. When it can afford it, the experience reward is granted only if
        // Upgrade(true) returns true.
        if (!currentRoom.CanAffordUpgrade()) {
            int numBlueprints = currentRoom.GetUpgradeBlueprintCost();
            var required = new System.Collections.Generic.Dictionary<WarehouseItemType, int> { { WarehouseItemType.Misc_Blueprint, numBlueprints } };
            System.Action onSkipAction = () => {
                currentRoom.Upgrade(false);
                DoUpgrade(currentRoom, nextLevel, false/*don't deduct cost*/);
            };
            GenericAdvisorDialog.Instance.ShowMissingResourcesDialog(currentRoom.GetUpgradeCost(), required, onSkipAction, "Construction", "RoomUpgrade", currentRoom.RoomType.ToString());
        }
        else {
            if (currentRoom.Upgrade(true)) {
                DoUpgrade(currentRoom, nextLevel, true);
            }
        }
    }

    private void DoUpgrade(Room currentRoom, RoomDefinition.RoomLevelDefinition nextLevel, bool deductCost) {
        // exp reward
        if (currentRoom == null || nextLevel == null)
            return;

        // Experience is granted to the player and shown in the top UI. The gold cost is reported
        // to UIController as a negative amount only when deductCost is true.
        int expReward = currentRoom.GetUpgradeExpReward(nextLevel);
        PlayerProfile.CurrentPlayer.ReceiveExp(expReward);
        UIController.Instance.PlayerReceivedExp(expReward); // Update top UI

        // Change cost
        if (deductCost) {
            int goldCost = nextLevel.UpgradeCost;
            UIController.Instance.PlayerReceivedMoney(-goldCost);
        }
    }

    /// <summary>
    /// Returns null for a null room; otherwise the definition after the room's current Level.
    /// </summary>
    private RoomDefinition.RoomLevelDefinition GetNextUpgradeLevel(Room room) {
        if (room == null)
            return null;

        return RoomDefinition.GetNextRoomLevel(room.RoomType, room.Level);
    }

    public void ToggleVisibility(bool flag) {
        // Shows or hides both named panel elements through UIUtil, then sets panelShown to match.
        for (int i = 0; i < DoozyUIElements.Length; i++) {
            UIUtil.ShowHideUiElement(DoozyUIElements[i], flag);
        }

        panelShown = flag;
    }

    // ----- CALLBACKS -----
    public void OnShow() {
        // Refreshes at once so the panel isn't stale until the next physics step.
        panelShown = true;
        Refresh();
    }

    public void OnHide() {
        panelShown = false;
    }
}
