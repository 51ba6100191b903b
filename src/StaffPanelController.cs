/*
 * Drives the staff overview panel: a paged list of staff of one person type (doctors, nurses or
 * handymen), a detail card for the selected member, and buttons to fire, rest, locate or equip
 * them. Start builds a fixed pool of ShownStaffItems list items, and ToggleVisibility(true) then
 * runs OnShow, which localizes the texts and switches to the doctors tab, resetting to page one
 * and selecting the first slot. Paging moves currentListStartIndex in steps of ShownStaffItems
 * over the list StaffManager returns for currentListMode. The selection lives in selectedListItem.
 * DeselectCurrentItem clears it, hides the gear panel and clears the video button target.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using TMPro;

public class StaffPanelController : MonoBehaviour
{
    [Header("Texts")]
    public TextMeshProUGUI StaffListHeadline;
    public TextMeshProUGUI TabDoctorsName;
    public TextMeshProUGUI TabNursesName;
    public TextMeshProUGUI TabHandymenName;
    public TextMeshProUGUI ButtonZoomToText;
    public TextMeshProUGUI ButtonFireText;
    public TextMeshProUGUI ButtonBoostText;

    [Header("Staff List")]
	public GameObject StaffList;
	/// <summary>
	/// Fixed pool of list items reused for every page. Entries are refreshed with different staff
	/// rather than created or destroyed.
	/// </summary>
	private List<StaffListItem> staffListItems;
	/// <summary>
	/// Page size. The pool holds this many items, and both paging and the page label step by it.
	/// </summary>
	public const int ShownStaffItems = 3;

	/// <summary>
	/// Index in the displayed staff list of the member shown in pool slot 0. It stays a multiple of
	/// ShownStaffItems because it is only changed in steps of that size or reset to 0.
	/// </summary>
	private int currentListStartIndex = 0;

	private StaffListItem selectedListItem;
	/// <summary>
	/// Derived from the selected list item rather than stored separately, so it always matches
	/// whatever staff that item currently holds.
	/// </summary>
	private Staff selectedStaff
	{
		get
		{
			if (selectedListItem != null)
			{
				return selectedListItem.Staff;
			}
			return null;
		}
	}

    [Header("Selected Info")]
	public GameObject SelectedStaffInfoPanel;
	public TextMeshProUGUI SelectedStaffName;
	public TextMeshProUGUI SelectedStaffStatus;
	public Image SelectedStaffPortrait;
	public GameObject RestButton;
	public TextMeshProUGUI RestButtonText;

    [Header("Pagination")]
	public TextMeshProUGUI ListPaginationLabel;

    [Header("Gear")]
    public EquippableItemsListPanel EquippableItemsPanel;
	private PersonType currentListMode = PersonType.Doctor;

	public EquipmentSlotUIItem BoosterSlotUIItem;
	/// <summary>
	/// One slot object reused for every booster click. BoosterSlotClicked re-inits it with the
	/// current selection.
	/// </summary>
	private StaffBoosterSlot boosterSlot;
	
	void Start ()
	{
		// The pool must exist before the panel is shown, because RefreshList and
		// SelectFirstAndRefresh index into it.
		staffListItems = new List<StaffListItem>();
		for (int i = 0; i < ShownStaffItems; ++i)
		{
			CreateNewStaffListItem();
		}
		boosterSlot = new StaffBoosterSlot();
	}

    private void CreateNewStaffListItem()
    {
	    GameObject newItem = GameObject.Instantiate(ResourcesManager.Instance.StaffListItemPrefab);
	    newItem.transform.SetParent(StaffList.transform, false);
	    StaffListItem listItem = newItem.GetComponent<StaffListItem>();
	    // New items start hidden. RefreshList activates only those that receive staff.
	    newItem.gameObject.SetActive(false);
	    staffListItems.Add(listItem);
    }

    private void Refresh()
	{
        RefreshHeadlineTabsAndTexts();
		// Going through the doctors tab handler resets the tab, page and selection each time the
		// panel opens.
		ShowDoctorsButtonClicked();
	}

	private void RefreshHeadlineTabsAndTexts()
	{
		StaffListHeadline.text = UIUtil.GetColoredText(Constants.HexColorYellow, LocalizationManager.GetText("STAFF_LIST_STAFFLIST_HEADLINE"));
		TabDoctorsName.text = LocalizationManager.GetText("PERSON_TYPE_DOCTOR_PLURAL");
		TabNursesName.text = LocalizationManager.GetText("PERSON_TYPE_NURSE_PLURAL");
		TabHandymenName.text = LocalizationManager.GetText("PERSON_TYPE_HANDYMAN_PLURAL");
		ButtonZoomToText.text = LocalizationManager.GetText("STAFF_LIST_BUTTON_ZOOMTO_TEXT");
		ButtonFireText.text = LocalizationManager.GetText("STAFF_LIST_BUTTON_FIRE_TEXT");
		ButtonBoostText.text = LocalizationManager.GetText("STAFF_LIST_BUTTON_BOOST_TEXT");
	}

	private void RefreshStaffList()
	{
        RefreshList();
        RefreshPaginationLabel();
    }

    private void RefreshList()
    {
	    // A null list from StaffManager leaves the pool untouched.
	    List<Staff> displayedStaff = GetDisplayedStaffList();
	    if (displayedStaff == null)
	    {
		    return;
	    }

	    int itemIndex = 0;
	    // Fills pool slots from currentListStartIndex until either the list or the pool runs out.
	    // For example, 7 staff with a start of 6 fills only slot 0.
	    for (int index = currentListStartIndex; index < displayedStaff.Count && itemIndex < ShownStaffItems; ++index)
	    {
		    Staff staff = displayedStaff[index];
		    StaffListItem listItem = staffListItems[itemIndex++];
		    if (listItem != null)
		    {
			    listItem.Refresh(staff);
                listItem.gameObject.SetActive(true);
		    }
	    }

	    // for the empty ones, set them to inactive
        for (int i = itemIndex; i < ShownStaffItems; ++i) 
        {
	        StaffListItem listItem = staffListItems[i];
	        if (listItem != null)
	        {
		        Staff emptyStaff = null;
		        listItem.Refresh(emptyStaff);
                listItem.gameObject.SetActive(false);
	        }
        }
    }

	public void AdvanceListDisplay()
	{
		List<Staff> displayedStaff = GetDisplayedStaffList();
		if (displayedStaff == null)
		{
			return;
		}

		// total list count - 3... difference is starting point for our advancement.
		if (currentListStartIndex >= (displayedStaff.Count - ShownStaffItems))
		{
			return;
		}
		
		// The guard above stops once the start reaches Count minus ShownStaffItems, so the last
		// page is never empty. With 7 staff the start goes 0, 3, 6 and then stops; with 6 staff it
		// goes 0, 3 and stops.
		currentListStartIndex += ShownStaffItems;

		// Selection is dropped on every page change so the detail card never shows a member whose
		// list item has just been reused for someone else.
		DeselectCurrentItem();

		RefreshStaffList();
    }
	
	public void RetreatListDisplay()
	{
		// Page one is the floor. The start cannot go below 0 because it only moves in multiples of
		// ShownStaffItems.
		if (currentListStartIndex <= 0)
		{
			return;
		}
		
		currentListStartIndex -= ShownStaffItems;

		DeselectCurrentItem();

		RefreshStaffList();
	}

	private void RefreshPaginationLabel()
	{
		if (ListPaginationLabel == null)
		{
			return;
		}

		List<Staff> displayedStaff = GetDisplayedStaffList();
		if (displayedStaff == null)
		{
			return;
		}

		// Float division, then ceiling. 7 staff gives ceil(7/3) = 3 pages, and a start of 6 gives
		// currentPage 2, shown as 3 / 3.
		int numPages = Mathf.CeilToInt((float) displayedStaff.Count / (float) ShownStaffItems);
		// at least one page.
		if (numPages == 0)
		{
			numPages = 1;
		}
		int currentPage = currentListStartIndex / ShownStaffItems;
		ListPaginationLabel.text = string.Format("{0} / {1}", currentPage + 1, numPages);
	}

	#region UI

	public void ShowDoctorsButtonClicked()
	{
		currentListMode = PersonType.Doctor;

        SelectFirstAndRefresh();
	}

	public void ShowHandymenButtonClicked()
	{
		currentListMode = PersonType.Handyman;

        SelectFirstAndRefresh();
	}

	public void ShowNursesButtonClicked()
	{
		currentListMode = PersonType.Nurse;

        SelectFirstAndRefresh();
    }

    private void SelectFirstAndRefresh()
    {
        // Each tab switch returns to page one before selecting.
        currentListStartIndex = 0;
        
        RefreshStaffList();

        // Always selects pool slot 0, even when the list is empty and that slot was just cleared
        // and hidden.
        StaffListItemClicked(staffListItems[0]);
    }

	public void StaffListItemClicked(StaffListItem listItem)
	{
		// Clears the previous item's highlight, the gear panel and the video target before the new
		// selection is stored.
		DeselectCurrentItem();

		selectedListItem = listItem;
		if (selectedListItem != null)
		{
			selectedListItem.ItemSelected();			
		}
		RefreshSelectedStaffInfo();

		// The video action button targets the clicked item's staff, read from the item directly.
		StaffStatsVideoActionButton.SetTargetedStaff(listItem.Staff);
	}

	private void RefreshSelectedStaffInfo()
	{
		// With no selection the detail card is hidden, and none of the optional fields below are
		// touched.
		if (selectedStaff == null)
		{
			SelectedStaffInfoPanel.gameObject.SetActive(false);
			return;
		}

		SelectedStaffInfoPanel.gameObject.SetActive(true);

		if (SelectedStaffName != null)
		{
			string name = selectedStaff.GetName();
			SelectedStaffName.text = name;
		}

		if (SelectedStaffStatus != null)
		{
			string jobDescription = selectedStaff.GetShortDescription();
			SelectedStaffStatus.text = jobDescription;
		}

		if (SelectedStaffPortrait != null)
		{
			int portraitIndex = selectedStaff.GetPortraitIndex();
			SelectedStaffPortrait.sprite = PersonManager.GetStaffPortrait(selectedStaff.PersonType, selectedStaff.Gender,
				portraitIndex);
		}

		if (RestButtonText != null)
		{
			// While resting, the button offers a return to work. Its text is the localized format
			// filled with the happiness loss and a sad-face icon. Otherwise it shows the plain
			// rest text.
			if (selectedStaff.IsResting)
			{
				int forceBackToWorkHappinessBonus = selectedStaff.GetHappinessLossFromForceBackToWork();
				string unresFormat = LocalizationManager.GetText("STAFF_DIALOG_BACKTOWORK_TEXT");
				string restText =
					string.Format(unresFormat, forceBackToWorkHappinessBonus, UIUtil.GetInlineIcon(UIUtil.IconType.SadFace));
				RestButtonText.text = restText;
			}
			else
			{
				RestButtonText.text = LocalizationManager.GetText("STAFF_DIALOG_REST_TEXT");
			}
		}

		// Whether the button is visible comes from StaffUIHelpers.CanDisplayRestButton,
		// independent of which text was set above.
		bool showRestButton = StaffUIHelpers.CanDisplayRestButton(selectedStaff);
		if (RestButton != null)
		{
            RestButton.SetActive(showRestButton);
		}
	}

    #region Equipment Buttons

    public void EquipmentSlotClicked(EquipmentSlotUIItem slotItem)
    {
	    EquippableItemsPanel.Refresh(slotItem);
    }

    public void BoosterSlotClicked()
    {
	    if (BoosterSlotUIItem == null)
	    {
		    return;
	    }
	    
		// The shared slot is re-initialized on every click so it reflects whoever is selected now.
		boosterSlot.Init(selectedStaff);
        BoosterSlotUIItem.Init(boosterSlot);
        EquippableItemsPanel.Refresh(BoosterSlotUIItem);
    }

	#endregion Equipment Buttons

	#region Utility 
	private List<Staff> GetDisplayedStaffList()
	{
		return StaffManager.Instance.GetStaffMembersOfType(currentListMode);
	}

	public void FireButtonClicked()
	{
		// Runs only after the user confirms in the dialog shown by StaffUIHelpers. The list jumps
		// back to page one because its contents have changed.
		System.Action onConfirm = delegate
		{
            DeselectCurrentItem();

            currentListStartIndex = 0;
            RefreshStaffList();	
		};
        StaffUIHelpers.FireButtonClicked(selectedStaff, onConfirm);
	}

	public void RestButtonClicked()
	{
		StaffUIHelpers.RestButtonClicked(selectedStaff);
        // Re-reads the staff state so the rest button's text and visibility switch after the
        // toggle.
        RefreshSelectedStaffInfo();
	}

	public void GoToCurrentStaffButtonClicked()
	{
		if (selectedStaff != null)
		{
			GeneralUIHelpers.SelectPerson(selectedStaff);
            // The panel is hidden only when there is a selected member to move to.
            ToggleVisibility(false);
		}
	}
    #endregion Utility

    #region Visibility

    /// <summary>
    /// Names of the UI elements shown and hidden together by ToggleVisibility.
    /// </summary>
    private static readonly string[] DoozyUIElements = new []
    {
        "staff_overview_list_dialog",
        "staff_list_mask",
        "room_info_equipment_card"
    };

    public void ToggleVisibility(bool flag)
    {
        for (int i = 0; i < DoozyUIElements.Length; ++i)
        {
            UIUtil.ShowHideUiElement(DoozyUIElements[i], flag);
        }

        // Showing rebuilds texts, tab and selection; hiding drops the selection.
        if (flag)
        {
            OnShow();
        }
        else
        {
            OnHide();
        }
    }

    public void OnShow()
    {
        Refresh();
    }

    public void OnHide()
    {
        DeselectCurrentItem();
    }

    private void DeselectCurrentItem()
    {
        if (selectedListItem != null)
        {
            selectedListItem.ItemDeselected();
        }
        selectedListItem = null;
        RefreshSelectedStaffInfo();

        // Deselecting also closes the gear list and clears the video button target, so neither
        // keeps acting on the old staff member.
        EquippableItemsPanel.ToggleVisibility(false);
        StaffStatsVideoActionButton.SetTargetedStaff(null);
    }
	#endregion Visibility
	#endregion UI
}
