/*
 * Keeps the room details panel in step with one selected room. ToggleVisibility(true) or
 * InstantButtonClicked pass GameController's current room to ShowUI, which stores it in
 * currentRoom only while the game is in the RoomDetails state. From then on FixedUpdate calls
 * RefreshUI every physics step, rewriting the labels, level, icon and equipment slots, then either
 * the construction view or the open-room view with stats, staff, upgrade and queue buttons. If the
 * room is neither open nor under construction, RefreshUI closes the panel itself. Hiding clears
 * currentRoom, which stops every refresh.
 */
using System;
using System.Collections.Generic;
using DoozyUI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CanvasUI
{
    public class RoomUIController : MonoBehaviour
    {
        // ----- FIELDS -----
        [Header("Top panel")]
        public TextMeshProUGUI LabelPatientHealth;
        public TextMeshProUGUI LabelPatientHappiness;
        public TextMeshProUGUI LabelEquipment;
        public TextMeshProUGUI LabelTime;
        public TextMeshProUGUI LabelIncome;
        public TextMeshProUGUI LabelCapacity;
        public TextMeshProUGUI ButtonLabelUpgrade;
        public TextMeshProUGUI ButtonLabelQueue;
        public TextMeshProUGUI RoomName;
        public TextMeshProUGUI RoomLevel;
        public Image RoomIcon;
        public Button UpgradeButton;
        public Button QueueButton;
        public UIElement RoomButtonsGroup;
        public TextMeshProUGUI StaffButtonText;
        public Image StaffButtonPortrait;
        public Image MissingStaffIcon;
        public UIElement RoomUIPanel;
        public UIElement RoomUIMask;
        /// <summary>
        /// Initialised with the room at the end of every ShowUI call, after the construction or
        /// open view has been chosen.
        /// </summary>
        public RoomQueueController QueueController;

        [Header("Construction panel")]
        public UIElement ConstructionButtonsPanel;
        public Button InstantConstructionButton;
        public TextMeshProUGUI InstantConstructionCostText;
        public TextMeshProUGUI InstantConstructionLabelText;

        [Header("Stats panel")]
        public UIElement RoomStatsPanel;
        public TextMeshProUGUI RoomHealthText;
        public TextMeshProUGUI RoomHappinessText;
        public TextMeshProUGUI StatsTimeText;
        public TextMeshProUGUI StatsIncomeText;
        public TextMeshProUGUI StatsCapacityText;

        [Header("Equipment List")]
        public UIElement RoomEquipmentPanel;
        /// <summary>
        /// Slots are matched to the room's PermanentEquipment by index, so this array must hold at
        /// least as many entries as that list; Start wires the click and equip callbacks of every
        /// entry.
        /// </summary>
        public EquipmentSlotUIItem[] EquipmentSlots;
        public EquippableItemsListPanel EquippableItemsList;

        /// <summary>
        /// The room being shown. Only ShowUI sets it; ToggleVisibility(false) and OnHide clear it.
        /// While it is null, RefreshUI, RefreshRoomStats and the other refresh steps return at
        /// once.
        /// </summary>
        private Room currentRoom;

        // ----- METHODS -----
        public void Start()
        {
            // Add necessary listener
            if (InstantConstructionButton != null)
                InstantConstructionButton.onClick.AddListener(InstantButtonClicked);

            // A null slot array ends setup here, after the instant construction listener is
            // already attached, so only the equipment callbacks are skipped.
            if (EquipmentSlots == null)
                return;

            //set up equpiment slot links
            Action<EquipmentSlotUIItem> onRemove = EquipmentSlotClicked;
            // Both callbacks are shared by every slot. A click hands the slot to
            // EquipmentSlotClicked, which opens the equippable list. Each equip refreshes the stat
            // texts and adds 1 to the EquipRooms achievement.
            Action<EquipmentSlotUIItem> onEquip = (EquipmentSlotUIItem uiSlot) =>
            {
                //refresh the room stats ui to display new stats after equipping
                this.RefreshRoomStats();
                // increate the Achievement progress
                AchievementsManager.Instance.AddProgress(AchievementType.EquipRooms, 1);
            };
            for (int i = 0; i < this.EquipmentSlots.Length; i++)
            {
                this.EquipmentSlots[i].AddOnClickAction(onRemove);
                this.EquipmentSlots[i].AddOnEquipItemAction(onEquip);
            }
        }

        /// <summary>
        /// Check to make sure if the UI should update or not
        /// </summary>
        private bool ShouldDisplayUI(Room newRoom)
        {
            // Verify game state is what it should be
            if (newRoom == null)
                return false;
            // A room is ignored unless the game is already in the RoomDetails state, so that state
            // must be set before the panel is shown.
            if (GameStateManager.Instance.CurrentGameState != GameState.RoomDetails)
                return false;

            // Otherwise, should be fine
            return true;
        }

        private void ShowUI(Room room)
        {
            if (!ShouldDisplayUI(room))
                return;

            currentRoom = room;
            if (currentRoom == null)
                return;

            // Exactly one center group is shown: construction buttons with the stats panel hidden,
            // or room buttons with the stats panel shown.
            if (currentRoom.IsUnderConstruction)
            {
                RefreshConstructionUI();
                // Toggle flags for buttons
                ToggleCenterPanelElements(true);
                UIUtil.ShowHideUiElement(RoomStatsPanel, false);
            }
            else
            {
                RefreshOpenRoomUI();
                ToggleCenterPanelElements(false);
                UIUtil.ShowHideUiElement(RoomStatsPanel, true);
            }

            //init the queue ui
            QueueController.Init(currentRoom);
        }

        /// <summary>
        /// Runs every physics step except while a hospital is loading; RefreshUI then does nothing
        /// unless a room is being shown.
        /// </summary>
        public void FixedUpdate()
        {
            // Doesn't do anything if not supposed to
            if (GameStateManager.IsLoadingHospital)
                return;

            RefreshUI();
        }

        public void RefreshUI()
        {
            if (currentRoom == null)
                return;

            // Go ahead with updates
            RefreshLocalizationLabels();
            RefreshBasicDetails();
            if (currentRoom.IsUnderConstruction)
            {
                RefreshConstructionUI();
            }
            else if (!currentRoom.IsRoomOpen)
            {
                // A room that is neither open nor under construction closes the panel. During the
                // guided tutorial the details are requested again through DetailsTapped; otherwise
                // the game returns to idle. ToggleVisibility(false) then clears currentRoom, so
                // later steps stop refreshing.
                if (TutorialManager.Instance.IsGuidedTutorialActive)
                    GameController.Instance.DetailsTapped(currentRoom);
                else
                    GameController.Instance.RevertToIdle();
                ToggleVisibility(false);
                UIController.Instance.UpdateUIState();
            }
            else
            {
                RefreshOpenRoomUI();
            }
        }

        /// <summary>
        /// Rewrites all eight fixed labels on each refresh, so a language change shows up on the
        /// next physics step.
        /// </summary>
        private void RefreshLocalizationLabels()
        {
            LabelPatientHealth.text = LocalizationManager.GetText("UI_PATIENTHEALTH_TEXT");
            LabelPatientHappiness.text = LocalizationManager.GetText("UI_PATIENTHAPPINESS_TEXT");
            LabelEquipment.text = LocalizationManager.GetText("EQUIPMENT_DESCRIPTION_TEXT");
            LabelTime.text = LocalizationManager.GetText("UI_ROOMSELECT_TIME_TEXT");
            LabelIncome.text = LocalizationManager.GetText("UI_ROOMSELECT_INCOME_TEXT");
            LabelCapacity.text = LocalizationManager.GetText("UI_ROOMSELECT_CAPACITY_TEXT");
            ButtonLabelUpgrade.text = LocalizationManager.GetText("UI_ROOMSELECT_UPGRADE_TEXT");
            ButtonLabelQueue.text = LocalizationManager.GetText("UI_ROOMSELECT_QUEUE_TEXT");
        }

        private void RefreshBasicDetails()
        {
            if (currentRoom == null)
                return;

            if (RoomName != null)
                RoomName.text = currentRoom.GetName();
            // Level is shown plus one: a stored Level of 2 is displayed as 3.
            if (RoomLevel != null)
                RoomLevel.text = "" + (currentRoom.Level + 1);
            if (RoomIcon != null)
                RoomIcon.sprite = RoomDefinition.GetRoomIcon(currentRoom.RoomType);

            // Equipment list panel toggling
            var shouldShowEquipment = currentRoom.IsRoomOpen && !RoomDefinition.IsRoomUtilityRoom(currentRoom.RoomType);
            // The equipment panel is visible only for open rooms that are not utility rooms, yet
            // the slots are re-linked on the next line in every case.
            UIUtil.ShowHideUiElement(this.RoomEquipmentPanel, shouldShowEquipment);
            this.LinkEquipmentSlots();
        }


        private void RefreshOpenRoomUI()
        {
            if (currentRoom == null)
                return;

            this.LinkEquipmentSlots();
            RefreshRoomStats();
            ToggleShownStaffButtons();
            ToggleUpgradeButton();
            ToggleQueueButton();
        }

        private void ToggleShownStaffButtons()
        {
            if (currentRoom == null)
                return;

            // A null StaffSlots list counts as zero slots, which hides the whole staff button
            // through StaffButtonText's parent object.
            int staffSlotCount = 0;
            if (currentRoom.StaffSlots != null)
            {
                staffSlotCount = currentRoom.StaffSlots.Count;
            }
            if (staffSlotCount == 0)
            {
                //currentRoom does not support staff
                StaffButtonText.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                StaffButtonText.transform.parent.gameObject.SetActive(true);
                // Only the first staff slot is read.
                RoomStaffSlot slot = currentRoom.GetStaffSlotAt(0); //only one staff slot per room
                string text = string.Empty;
                // With no staff assigned, the localized missing-staff format is filled with the
                // staff type name and the portrait sprite is left unchanged. The last two lines
                // then show the missing-staff icon in place of the portrait.
                if (slot.Staff == null)
                {
                    text = string.Format(LocalizationManager.GetText("ROOM_MISC_MISSINGSTAFF_TEXT"), PersonManager.GetPersonTypeLocalizedString(slot.GetStaffMemberType(), false, true));
                }
                else
                {
                    text = PersonManager.GetPersonTypeLocalizedString(slot.GetStaffMemberType(), false, true);
                    this.StaffButtonPortrait.sprite = slot.Staff.GetPortrait();
                }
                StaffButtonText.text = text;
                StaffButtonPortrait.gameObject.SetActive(slot.Staff != null);
                MissingStaffIcon.gameObject.SetActive(slot.Staff == null);
            }
        }

        private void ToggleUpgradeButton()
        {
            var shouldShowUpgradeButton = false;
            // The button depends only on the room type not being marked unupgradeable; cost and
            // player level are not checked here.
            if (!RoomDefinition.IsRoomUnupgradeable(currentRoom.RoomType))
            {
                shouldShowUpgradeButton = true;
            }
            UpgradeButton.gameObject.SetActive(shouldShowUpgradeButton);
        }

        public void RefreshRoomStats()
        {
            if (currentRoom == null)
                return;

            if (RoomHealthText != null)
            {
                // Totals are cast to int, so any fractional part is dropped before the plus sign
                // is added; a total of 4.7 would read +4.
                var totalHealthBonus = (int)currentRoom.GetTotalTreatmentHealthBonus();
                RoomHealthText.text = "+" + totalHealthBonus;
            }
            if (RoomHappinessText != null)
            {
                var totalHappiness = (int)currentRoom.GetTotalTreatmentHappinessBonus();
                RoomHappinessText.text = "+" + totalHappiness;
            }
            // The three treatment texts are written only when all three fields are assigned; if
            // any one is missing, none of them change.
            if ((StatsTimeText != null && StatsIncomeText != null) && StatsCapacityText != null)
            {
                // These are the room's totals for treatment time, income per treatment and maximum
                // stored money, while the upgrade panel shows base values.
                string time = StringUtil.GetTimeString(currentRoom.GetTotalTreatmentTime());
                string income = currentRoom.GetTotalIncomePerTreatment().ToString();
                string capacity = currentRoom.GetMaxStoredMoney().ToString();

                StatsTimeText.text = time;
                StatsIncomeText.text = income;
                StatsCapacityText.text = capacity;
            }
        }

        private void ToggleQueueButton()
        {
            // Handyman closets and staff rooms get no queue button; every other type shows it.
            var showQueueButton = currentRoom.RoomType != RoomType.HandymanCloset && currentRoom.RoomType != RoomType.StaffRoom;
            if (QueueButton != null)
            {
                QueueButton.gameObject.SetActive(showQueueButton);
            }
        }

        private void ToggleCenterPanelElements(bool underConstruction)
        {
            UIUtil.ShowHideUiElement(ConstructionButtonsPanel, underConstruction);
            UIUtil.ShowHideUiElement(RoomButtonsGroup, !underConstruction);
            // The mask is shown in both modes.
            UIUtil.ShowHideUiElement(RoomUIMask, true);
        }

        private void RefreshConstructionUI()
        {
            // Does nothing unless the room is under construction and has a construction timer.
            if (currentRoom == null || !currentRoom.IsUnderConstruction || currentRoom.ConstructionTimer == null)
                return;

            // The price is taken from the remaining construction time truncated to a whole number;
            // 125.8 remaining is priced as 125.
            int instantCost = RoomManager.GetRoomInstantConstructionCost((int)currentRoom.ConstructionTimer.TimeRemaining);
            string instantCostText = StringUtil.GetPremiumCostString(instantCost, true, true);
            if (InstantConstructionCostText != null)
            {
                InstantConstructionCostText.text = instantCostText;
            }
            if (InstantConstructionLabelText != null)
            {
                InstantConstructionLabelText.text = LocalizationManager.GetText("GENERIC_INFO_INSTANT_ACTION_INFO");
            }
        }

        public void InstantButtonClicked()
        {
            // Ignored while visiting a hospital or when no room is shown.
            if (GameStateManager.IsVisitingHospital || currentRoom == null)
                return;

            // FinishInstantConstruction is only attempted for a room still under construction.
            // When it returns true, the room buttons replace the construction buttons, and ShowUI
            // re-reads GameController's current room to build the open-room view.
            if (currentRoom.IsUnderConstruction && currentRoom.FinishInstantConstruction())
            {
                // Hide and show current panel to update state
                ToggleCenterPanelElements(false);
                ShowUI(GameController.Instance.CurrentRoom);
            }
        }

        private void LinkEquipmentSlots()
        {
            if (this.currentRoom == null)
                return;

            for (int i = 0; i < this.currentRoom.PermanentEquipment.Count; i++)
            {
                // Each slot is bound to the equipment entry at the same index and then redrawn.
                this.EquipmentSlots[i].Init(currentRoom.PermanentEquipment[i]);
                this.EquipmentSlots[i].Refresh();
            }
        }

        private void EquipmentSlotClicked(EquipmentSlotUIItem slot)
        {
            // Null slots are ignored; any other slot is passed to EquippableItemsList.Refresh.
            if (slot == null)
                return;
            this.EquippableItemsList.Refresh(slot);
        }

        /// <summary>
        /// Showing runs ShowUI with GameController's current room. The main left and right buttons
        /// are always set opposite to the panel. Hiding clears currentRoom only after those buttons
        /// are restored.
        /// </summary>
        public void ToggleVisibility(bool flag)
        {
            // Flip visibility state
            UIUtil.ShowHideUiElement(RoomUIMask, flag);
            UIUtil.ShowHideUiElement(RoomUIPanel, flag);

            if (flag) {
                ShowUI(GameController.Instance.CurrentRoom);
            }

            // Change state of buttons and main UI
            UIController.Instance.ToggleMainLeftRightButtons(!flag);

            // Remove current reference
            if (!flag)
                currentRoom = null;
        }

        public void OnHide()
        {
            // Returns the game to idle, updates the main UI, hides the equippable items list and
            // clears currentRoom so FixedUpdate stops refreshing.
            GameController.Instance.RevertToIdle();
            UIController.Instance.UpdateUIState();
            EquippableItemsList.ToggleVisibility(false);
            currentRoom = null;
        }
    }
}
