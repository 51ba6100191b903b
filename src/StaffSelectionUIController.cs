/*
 * Runs the dialog for choosing which staff member fills one staff slot of
 * GameController.Instance.CurrentRoom. Init builds a pool of selection items, each wired to
 * StaffSelectionButtonClicked. Refresh(index) picks the slot, clears the pending selection, and
 * redraws the current-staff card, the candidate list and the empty-state panels before showing the
 * dialog. Clicking a candidate stores it in SelectedStaff, and the assign button then swaps it in
 * for the slot's current staff through StaffUIHelpers and refreshes the same slot. Every action
 * reads CurrentStaffSlotIndex, so it applies to whatever slot the last Refresh chose.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class StaffSelectionUIController : MonoBehaviour
    {
        public StaffInfoItem CurrentStaffInfoItem;
        public StaffInfoItem SelectedStaffInfoItem;
	    
	    [Header("Assignment label texts")]
	    public TextMeshProUGUI HeadlineRoomText;
	    public GameObject NoStaffDetailsPanel;
	    public TextMeshProUGUI NoStaffDetailsText;
	    public GameObject NoHiredStaffPanel;
	    public TextMeshProUGUI NoHiredStaffText;
	    public TextMeshProUGUI NoHiredStaffOverListText;
	    public TextMeshProUGUI HospitalStaffHeadline;

	    [Header("Button texts")]
	    public TextMeshProUGUI ButtonGoToText;
        public TextMeshProUGUI ButtonAssignLabel;
	    public TextMeshProUGUI ButtonUnassignLabel;
        public TextMeshProUGUI ButtonHiringList;

	    [Header("Staff UI")]
        public Button AssignStaffButton;

        [Header("Staff List")]
        public GameObject DoctorSelectionListPanel;
        /// <summary>
        /// Pool of candidate items, sized once in Init. The list can show no more candidates than
        /// this.
        /// </summary>
        private List<StaffSelectionListItem> StaffSelectionButtons;
        
        /// <summary>
        /// Names of the UI elements shown and hidden together by ToggleVisibility.
        /// </summary>
        private static readonly string[] DoozyUIElements = new[] {"staff_selection", "staff_selection_mask"};
        
        /// <summary>
        /// Guards Init so the pool is built once, whether Start or Refresh runs first.
        /// </summary>
        private bool initialized;

        private Staff selectedStaff;
        /// <summary>
        /// Setting the property also shows or hides the selected-staff card. Writing the field
        /// directly skips that.
        /// </summary>
        public Staff SelectedStaff
        {
	        get { return selectedStaff; }
	        set
	        {
		        selectedStaff = value;

		        if (selectedStaff == null)
		        {
			        if (SelectedStaffInfoItem != null)
			        {
				        SelectedStaffInfoItem.gameObject.SetActive(false);
			        }
		        }
		        else
		        {
			        if (SelectedStaffInfoItem != null)
			        {
				        SelectedStaffInfoItem.gameObject.SetActive(true);
			        }
		        }
	        }
        }

        /// <summary>
        /// Slot of the current room that the dialog is editing. Refresh sets it.
        /// </summary>
        private int CurrentStaffSlotIndex = 0;

        /// <summary>
        /// Null when there is no current room; otherwise whatever the room holds at the edited
        /// slot.
        /// </summary>
        private Staff CurrentRoomStaff
        {
	        get
	        {
		        if (GameController.Instance.CurrentRoom != null)
		        {
			        return GameController.Instance.CurrentRoom.GetStaffAt(CurrentStaffSlotIndex);
		        }

		        return null;
	        }
        }

        public void Start()
        {
			Init();
        }

        private void Init()
        {
	        if (initialized)
	        {
		        return;
	        }

	        #region create spots in both containers
	        StaffSelectionButtons = new List<StaffSelectionListItem>();
	        if (AssignStaffButton != null) 
		        AssignStaffButton.onClick.AddListener (AssignStaffButtonClicked);

	        // One shared delegate is handed to every pool item.
	        System.Action<Staff> onClickAction = StaffSelectionButtonClicked;

	        // Doctors
	        for (int i = 0; i < GalvoviaSettings.HiringListDoctors; ++i)
	        {
		        // Pool size is GalvoviaSettings.HiringListDoctors. Each item starts hidden and is
		        // activated by RefreshStaffSelectionList.
		        GameObject newPanel = Instantiate(ResourcesManager.Instance.StaffSelectionItemPrefab, 
			        DoctorSelectionListPanel.transform.position, Quaternion.identity);
		        newPanel.transform.SetParent(DoctorSelectionListPanel.transform, false);
		        newPanel.SetActive(false);
		        StaffSelectionListItem StaffSelectionListItem = newPanel.GetComponent<StaffSelectionListItem>();
		        StaffSelectionListItem.AddOnClickAction(onClickAction);
		        StaffSelectionButtons.Add(StaffSelectionListItem);
	        }
	        
	        #endregion create spots in both containers

	       // Goes through the setter, so the selected card starts hidden.
	       SelectedStaff = null;
	       CurrentStaffSlotIndex = 0;

	       initialized = true;
        }

        public void Refresh(int index = 0)
        {
	        // Lets Refresh run before Start has called Init.
	        if (!initialized)
	        {
		        Init();
	        }

	        Room room = GameController.Instance.CurrentRoom;
	        if (room == null)
	        {
		        return;
	        }

	        HeadlineRoomText.text = string.Format(LocalizationManager.GetText("ROOM_STAFF_SELECTION_HEADLINE"), room.GetName());

	        // Any pending pick is dropped whenever the dialog is refreshed, including after a
	        // successful assignment.
	        SelectedStaff = null;
	        CurrentStaffSlotIndex = index;
 
	        // Rooms that need no staff stop here, after the headline is set but before the dialog
	        // is shown.
	        if (!room.RequiresStaff)
	        {
		        return;
	        }

	        RefreshLocalizationLabels();

	        // current doctor
	        RefreshCurrentDoctorPanel();

	        // refresh staff selection list
	        RefreshStaffSelectionList();

	        // No Hired staff
	        RefreshNoHiredStaffPanel();

	        // the overall no staff panel
	        RefreshNoActiveStaffPanel();

	        // The dialog is shown last, once every panel reflects the chosen slot.
	        ToggleVisibility(true);
        }

        public void RefreshLocalizationLabels()
        {
	        HospitalStaffHeadline.text = LocalizationManager.GetText("UI_STAFFSELECTION_HOSPITALSTAFF_HEADLINE");
	        ButtonGoToText.text = LocalizationManager.GetText("UI_STAFFSELECTION_BUTTON_GOTO_TEXT");
	        ButtonHiringList.text = LocalizationManager.GetText("UI_HIRINGLIST_HIRINGLIST_HEADLINE");
	        ButtonAssignLabel .text = LocalizationManager.GetText("UI_STAFFSELECTION_BUTTON_ASSIGN_TEXT");
	        ButtonUnassignLabel .text = LocalizationManager.GetText("UI_STAFFSELECTION_BUTTON_UNASSIGN_TEXT");
        }

        public void RefreshCurrentDoctorPanel()
        {
            Staff staff = CurrentRoomStaff;
	        // The card is hidden when the slot is empty.
	        CurrentStaffInfoItem.gameObject.SetActive(staff != null);
            if (staff != null)
            {
		        CurrentStaffInfoItem.Refresh(staff);
            }
        }

        public void RefreshSelectedStaffPanel()
        {
	        // Visibility follows the property, and the card is refreshed only when something is
	        // selected.
	        SelectedStaffInfoItem.gameObject.SetActive(SelectedStaff != null);
	        
	        if (selectedStaff == null)
	        {
		        return;
	        }

			Staff staff = CurrentRoomStaff;
            SelectedStaffInfoItem.Refresh(selectedStaff);
        }

        public void RefreshNoActiveStaffPanel()
		{
            Staff staff = CurrentRoomStaff;
            bool noStaffActive = staff == null;

            // The text defaults to empty and stays empty when the slot is filled or the room has
            // no slot 0.
            string noStaffDetailsText = string.Empty;
            if (noStaffActive)
            {
				Room room = GameController.Instance.CurrentRoom;
				if (room == null)
                {
					noStaffDetailsText = LocalizationManager.GetText("ROOM_STAFF_NOSTAFFASSIGNED_TEXT");                    
                }
                else
                {					
	                // The message uses the person type of slot 0, not of CurrentStaffSlotIndex.
	                RoomStaffSlot staffSlot = room.GetStaffSlotAt(0);
                    if (staffSlot != null)
                    {
	                    noStaffDetailsText = string.Format(LocalizationManager.GetText("ROOM_STAFF_NO_X_ASSIGNED_TEXT"),
		                    PersonManager.GetPersonTypeLocalizedString(staffSlot.GetStaffMemberType()));
                    }	                
				}
            }
            // Panel visibility depends only on whether the edited slot is empty; the text is
            // written either way.
            NoStaffDetailsPanel.gameObject.SetActive(noStaffActive);
            NoStaffDetailsText.text = noStaffDetailsText;
        }

        public void RefreshStaffSelectionList()
        {
	        // in case we are assigning staff and the room filled
	        if (GameController.Instance.CurrentRoom == null || !GameController.Instance.CurrentRoom.RequiresStaff)
	        {
		        return;
	        }

	        int i;

	        // All pool items are hidden first so candidates from an earlier refresh do not stay
	        // visible when the new list is shorter.
	        for (i = 0; i < StaffSelectionButtons.Count; ++i)
	        {
		        StaffSelectionButtons[i].gameObject.SetActive(false);
	        }

	        List<Staff> staffMembers = StaffManager.Instance.GetStaffSelectionListForRoom(GameController.Instance.CurrentRoom.RoomType);
	        if (staffMembers == null)
	        {
		        return;
	        }

	        // Shows the first min(list count, pool size) candidates. For example, 5 candidates and
	        // a pool of 3 show the first 3.
	        for (int j = 0; j < staffMembers.Count && j < StaffSelectionButtons.Count; ++j)
	        {
		        StaffSelectionListItem button = StaffSelectionButtons[j];
		        button.Refresh(staffMembers[j]);
                button.gameObject.SetActive(true);
	        }
        }

        public void RefreshNoHiredStaffPanel()
        {
	        Room room = GameController.Instance.CurrentRoom;
	        if (room == null) 
	        {
		        return;
	        }

	        List<Staff> staffMembers = StaffManager.Instance.GetStaffSelectionListForRoom(room.RoomType);
	        // A null list and an empty list both count as nothing to assign.
	        bool noStaffToAssign =
			         staffMembers == null
			         || staffMembers.IsEmpty();

            // The generic text is the fallback. It is replaced by the slot-0 person-type text only
            // when there is nothing to assign and slot 0 exists.
            string noHiredStaffText = LocalizationManager.GetText("ROOM_STAFF_NOUNASSIGNED_TEXT");
	        if (noStaffToAssign)
	        {
		        RoomStaffSlot staffSlot = room.GetStaffSlotAt(0);
		        if (staffSlot != null)
		        {
			        noHiredStaffText = string.Format(LocalizationManager.GetText("ROOM_STAFF_NO_UNASSIGNED_X_TEXT"),
				        PersonManager.GetPersonTypeLocalizedString(staffSlot.GetStaffMemberType(), true));
                }
			}

            NoHiredStaffPanel.gameObject.SetActive(noStaffToAssign);
            NoHiredStaffText.text = noHiredStaffText;
            // Both labels always get the same text, even while the panel is hidden.
            NoHiredStaffOverListText.text = noHiredStaffText;
        }

        #region Events
        public void StaffSelectionButtonClicked(Staff newStaff)
        {
	        HiringListStaffSelected(newStaff);
        }

        private void HiringListStaffSelected(Staff newStaff)
        {
	        // A null pick is ignored, so the current selection survives.
	        if (newStaff != null)
	        {
		        SelectedStaff = newStaff;
                RefreshSelectedStaffPanel();
            }	        
        }

        public void AssignStaffButtonClicked()
        {
            if (SelectedStaff == null)
            {
                return;
            }

            Room room = GameController.Instance.CurrentRoom;
            // The slot's current staff, possibly null, is passed as the member to unassign.
            Staff staff = CurrentRoomStaff;

			bool success = StaffUIHelpers.AssignDoctorToRoom(room, staff, SelectedStaff);
            if (success)
            {
                // The field is cleared directly. Refresh then sets the property to null, which
                // hides the selected card.
                this.selectedStaff = null;
                // Refreshes the same slot. The tutorial is notified only after a successful
                // assignment.
                this.Refresh(CurrentStaffSlotIndex);
                TutorialActionManager.StaffAssigned();
            }
        }

        public void UnassignStaffButtonClicked()
        {
	        if (GameController.Instance.CurrentRoom != null && GameController.Instance.CurrentRoom.RequiresStaff)
	        {
		        Room room = GameController.Instance.CurrentRoom;
		        // Unassigns the slot's current staff, which does nothing if the slot is empty,
		        // then cancels the room's ongoing people interactions before redrawing.
		        StaffUIHelpers.UnassignStaff(CurrentRoomStaff);

		        room.CancelPeopleRoomInteraction();
		        Refresh(CurrentStaffSlotIndex);
	        }
        }

        public void GoToCurrentStaffButtonClicked()
		{
			if (CurrentRoomStaff != null)
			{
				// Moves the world selection to the slot's staff and closes both this dialog and
				// the room panel.
				GeneralUIHelpers.SelectPerson(CurrentRoomStaff);
                ToggleVisibility(false);
                UIController.Instance.RoomUIController.ToggleVisibility(false);
            }
		}

        public void GoToHiringListButtonClicked()
        {
	        if (GameController.Instance.CurrentRoom == null)
	        {
		        return;
	        }
	        
	        Room room = GameController.Instance.CurrentRoom;
	        // Opens the hiring list for the edited slot, then returns the game to idle and hides
	        // the main side buttons.
	        UIController.Instance.StaffHiringUIController.ShowHiringListForSlot(room.GetStaffSlotAt(CurrentStaffSlotIndex));

	        GameController.Instance.RevertToIdle();
            UIController.Instance.ToggleMainLeftRightButtons(false);
        }
        #endregion Events

        #region Visibility

		public void ToggleVisibility(bool visible)
		{
			for (int i = 0; i < DoozyUIElements.Length; ++i)
			{
				UIUtil.ShowHideUiElement(DoozyUIElements[i], visible);
			}
		}

        public void OnShow()
        {
            // Opening the dialog hides the main left and right buttons.
            UIController.Instance.ToggleMainLeftRightButtons(false);
        }

        public void OnHide()
        {
            if (GameController.Instance.CurrentRoom != null)
            {
                // If the room can be opened, hiding returns to idle, closes the room panel and
                // updates the UI state. Otherwise the room panel is shown again.
                if (GameController.Instance.CurrentRoom.CanBeOpened())
                {
                    GameController.Instance.RevertToIdle();
                    UIController.Instance.RoomUIController.ToggleVisibility(false);
                    UIController.Instance.UpdateUIState();
                }
                else
                {
                    UIController.Instance.RoomUIController.ToggleVisibility(true);
                }
            }
        }

	    #endregion Visibility
	    #region Utility

		/// <summary>
		/// Maps a comparison result to a color: 0 gives yellow, positive gives green, negative
		/// gives red.
		/// </summary>
		private static string GetComparisonColor(int comparisonValue)
        {
            if (comparisonValue == 0)
            {
                return Constants.HexColorYellow;
            }
	        
	        if (comparisonValue > 0)
	        {
		        return Constants.HexColorGreen;
            }
            
            return Constants.HexColorRed;
        }
#endregion Utility

}
