/*
 * Runs the staff hiring panel. It shows hire candidates for one staff type, charges the player
 * when a candidate is picked, and updates the refresh timer and instant-refresh cost labels. Init
 * builds a fixed pool of list items once, and RefreshStaffSelectionList fills that pool from the
 * StaffHiringManager list chosen by currentHiringMode. ShowHiringListForSlot or a tab button sets
 * the mode. A successful hire refreshes the list, hides the panel and reopens the room staff panel
 * for the slot stored in currentSlot. Buying an instant refresh with premium currency regenerates
 * every list and redraws the one on screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DoozyUI;
using AlleTro.Analytics;
using TMPro;

public class StaffHiringUIController : MonoBehaviour
{
    /// <summary>
    /// DoozyUI element names that ToggleVisibility shows or hides together as one panel.
    /// </summary>
    private static readonly string[] DoozyUIElements = new string[]
    {
        "hiring_list_panel",
        "hiring_list_mask"
    };

    // The mode (staff type being hired) that we're showing on the list
    private PersonType currentHiringMode;

    // The staff members that can be hired
    public GameObject HiringListParentPanel;
    /// <summary>
    /// Pool created once in Init and reused by index on every refresh; items beyond the current
    /// list length stay inactive.
    /// </summary>
    private List<StaffHiringListItem> StaffHireSelectionButtons;

    // Text components
    public TextMeshProUGUI ListRefreshTimeLabel;
    public TextMeshProUGUI InstantRefreshListCostLabel;
    public TextMeshProUGUI HiringListHeadline;
    public TextMeshProUGUI TabDoctorsLabel;
    public TextMeshProUGUI TabNursesLabel;
    public TextMeshProUGUI TabHandymenLabel;

    // Room convenience field to store reference to room slot that the HirePanel will be showing staff for
    private RoomStaffSlot currentSlot = null;

    /// <summary>
    /// Set at the end of Init so a second call, from Awake or elsewhere, does not create a second
    /// pool.
    /// </summary>
    private bool initialized = false;
    #region Init

    private void Init()
    {
        if (this.initialized == true)
        {
            return;
        }

        this.StaffHireSelectionButtons = new List<StaffHiringListItem>();
        // One delegate is shared by every pooled item, so any click lands in HireListItemClicked
        // with that item's StaffContainer.
        var onClickAction = new Action<StaffContainer>(this.HireListItemClicked);

        // Create all XXL buttons but don't show them - the active ones will be refreshed as needed
        for (int i = 0; i < GalvoviaSettings.HiringListDoctors; i++)
        {
            // The pool size is GalvoviaSettings.HiringListDoctors for every staff type. A nurse or
            // handyman list longer than that is cut off in RefreshStaffSelectionList.
            var listItem = GameObject.Instantiate(ResourcesManager.Instance.HiringListItemPrefab, HiringListParentPanel.transform.position, Quaternion.identity);
            // Passing false keeps the prefab's local layout instead of preserving the world
            // position given to Instantiate.
            listItem.transform.SetParent(this.HiringListParentPanel.transform, false);

            var hireListItem = listItem.GetComponent<StaffHiringListItem>();
            hireListItem.AddOnClickAction(onClickAction);
            this.StaffHireSelectionButtons.Add(hireListItem);
        }

        this.initialized = true;
    }
    #endregion

    #region Loop

    void Awake()
    {
        this.Init();
    }

    /// <summary>
    /// Runs on every physics step so the countdown and the affordability colour stay current while
    /// the panel is open.
    /// </summary>
    private void FixedUpdate()
    {
        this.RefreshInstantTimeAndCostLabels();
    }

    private void RefreshInstantTimeAndCostLabels()
    {
        // Skips formatting and localization lookups while the panel is hidden.
        if (this.ListRefreshTimeLabel.gameObject.activeInHierarchy == false)
        {
            return;
        }

        // Manage the Refresh timer info
        if (ListRefreshTimeLabel != null)
        {
            var timeString = StringUtil.GetTimeString(StaffHiringManager.RefreshTimer.TimeRemaining, true);
            this.ListRefreshTimeLabel.text = string.Format(LocalizationManager.GetText("UI_HIRINGLIST_LISTREFRESHESIN_TEXT"), timeString);
        }

        if (InstantRefreshListCostLabel != null)
        {
            // Instant list refresh cost
            var costToInstantRefresh = GalvoviaSettings.InstantStaffListRefreshCost;
            var costString = StringUtil.GetPremiumCostString(costToInstantRefresh, true, true);
            // White when the player can pay the premium cost, red otherwise, so the button shows
            // affordability before it is pressed.
            var colorString = PlayerProfile.CurrentPlayer.CanPay(costToInstantRefresh, Currency.Premium) ? Constants.HexColorWhite : Constants.HexColorRed;
            var buttonString = LocalizationManager.GetText("UI_HIRINGLIST_BUTTON_INSTANTREFRESH_TEXT");
            var buttonTextWithCost = string.Format(buttonString, UIUtil.GetColoredText(colorString, costString));

            this.InstantRefreshListCostLabel.text = buttonTextWithCost;
        }

    }
    #endregion

    #region Refresh

    /// <summary>
    /// Labels first, then the list; both are rebuilt from current data each time.
    /// </summary>
    private void Refresh()
    {
        this.RefreshLocalizationLabels();
        this.RefreshStaffSelectionList();
    }

    private void RefreshLocalizationLabels()
    {
        this.HiringListHeadline.text = LocalizationManager.GetText("UI_HIRINGLIST_HIRINGLIST_HEADLINE");
        this.TabDoctorsLabel.text = LocalizationManager.GetText("PERSON_TYPE_DOCTOR_PLURAL");
        this.TabNursesLabel.text = LocalizationManager.GetText("PERSON_TYPE_NURSE_PLURAL");
        this.TabHandymenLabel.text = LocalizationManager.GetText("PERSON_TYPE_HANDYMAN_PLURAL");
    }

    /// <summary>
    /// Hides every pooled button, then activates only as many as there are candidates. For example,
    /// with 5 pooled buttons and 3 candidates, buttons 0 to 2 are initialized and shown and 3 to 4
    /// stay hidden. A null list leaves all of them hidden.
    /// </summary>
    private void RefreshStaffSelectionList()
    {
        int i;
        StaffHiringListItem staffSelectionButton;
        for (i = 0; i < this.StaffHireSelectionButtons.Count; i++)
        {
            staffSelectionButton = this.StaffHireSelectionButtons[i];
            staffSelectionButton.gameObject.SetActive(false);
        }

        var currentStaffList = this.CurrentHiringList;

        if (currentStaffList == null)
        {
            return;
        }

        // Bounded by both counts, so a candidate list longer than the pool is cut off, not indexed
        // past it.
        for (i = 0; i < currentStaffList.Count && i < this.StaffHireSelectionButtons.Count; i++)
        {
            // Refresh info on the active buttons and activate them
            var hireListItem = this.StaffHireSelectionButtons[i];
            hireListItem.Init(currentStaffList[i]);
            hireListItem.gameObject.SetActive(true);
        }
    }
    #endregion

    #region OnClick

    public void HireListItemClicked(StaffContainer staffCont)
    {
        if (staffCont == null)
        {
            return;
        }

        // TryToHire has already taken the payment, so HireStaff runs only after the cost is paid.
        if (TryToHire(staffCont))
        {
            StaffHiringManager.HireStaff(staffCont);
            this.Refresh();
            AudioManager.Instance.PlaySoundFX(AudioManager.SoundFXType.SimpleBlip);
            // The panel is hidden before the room staff panel is shown again.
            this.ToggleVisibility(false);
            this.ReturnToRoomStaffSelection();
        }
        else
        {
            string messageText = string.Empty;

            // The failure reason is worked out by checking the limit again; any other failure,
            // including a failed payment, is reported as not enough money.
            if (this.InactiveStaffLimitReached() == true)
            {
                messageText = LocalizationManager.GetText("UI_HIRINGLIST_TOOMANYHIRED_MESSAGE");
            }
            else
            {
                messageText = LocalizationManager.GetText("NO_MONEY_INFO_TEXT");
            }

            UIController.Instance.ShowInfoMessage(messageText);
        }
    }

    /// <summary>
    /// Checks capacity before paying, so a player at the limit is never charged. On success the UI
    /// gets the cost as a negative amount and a purchase analytics event is sent with the person
    /// type.
    /// </summary>
    private bool TryToHire(StaffContainer container)
    {
        if (container == null)
        {
            return false;
        }

        // See if we're at capacity for adding new staff
        if (InactiveStaffLimitReached() == true)
        {
            return false;
        }

        // Hire them if we can afford them
        var cost = container.GetStaffCost();
        var costType = container.GetStaffCurrency();
        if (PlayerProfile.CurrentPlayer.Pay(cost, costType))
        {
            UIController.Instance.PlayerReceivedMoney(-cost);
            var analyticsParams = EventDefinitions.CreatePurchaseParams("Staff", "StaffHire", container.PersonType.ToString(), EventDefinitions.GetCurrencyParams(cost, costType));
            AnalyticsManager.SendAlleTroBalanceChangeEvent(analyticsParams);
	        return true;
        }

        return false;
    }

    /// <summary>
    /// A null inactive list counts as the limit being reached, which blocks hiring.
    /// </summary>
    private bool InactiveStaffLimitReached()
    {
        if (this.CurrentInactiveStaffList == null)
        {
            return true;
        }

        // For example, with a maximum of 3 and 3 inactive staff of this type, the result is true
        // and the hire is refused.
        int inactiveStaffCount = this.CurrentInactiveStaffList.Count;

        // if we're over or equal to the max number of staff, we don't want to be able add more
		return inactiveStaffCount >= GalvoviaSettings.MaxNumberOfInactiveStaff;
    }
    #endregion

    #region Buttons

    /// <summary>
    /// Charges the premium cost first. If payment fails, nothing else happens and no message is
    /// shown.
    /// </summary>
    public void InstantRefreshListButtonClicked()
    {
        var cost = GalvoviaSettings.InstantStaffListRefreshCost;
        if (PlayerProfile.CurrentPlayer.Pay(cost, Currency.Premium))
        {
            // Regenerates the lists for every type, then redraws only the current mode.
            StaffHiringManager.GenerateNewHiringLists();
            this.Refresh();
            UIController.Instance.PlayerReceivedPremiumMoney(-cost);
            var analyticsParams = EventDefinitions.CreatePurchaseParams("Staff", "StaffListRefresh", string.Empty, EventDefinitions.GetDiamondParams(cost));
            AnalyticsManager.SendAlleTroBalanceChangeEvent(analyticsParams);
        }
    }

    /// <summary>
    /// Takes an int so it can be wired from a UI button event, then casts it to PersonType.
    /// </summary>
    public void ChangeHiringListButtonClicked(int personType)
    {
        try
        {
            this.ChangeHiringMode((PersonType)personType);
        }
        catch (InvalidCastException e)
        {
            Debug.LogError("Bad hiring mode code passed : " + personType);
            Debug.LogError(e.StackTrace);
        }
    }

    /// <summary>
    /// A null slot is ignored and leaves the current mode and slot unchanged.
    /// </summary>
    public void ShowHiringListForSlot(RoomStaffSlot slot)
    {
        if (slot == null)
        {
            return;
        }

        this.currentSlot = slot; // Save it for later access for assignment
        this.ChangeHiringMode(slot.GetStaffMemberType()); // Sets the value and refreshes display.
    }

    /// <summary>
    /// Changes which hiring list is being shown and refreshes the UI called by onclick events
    /// </summary>
    /// <param name="personType"></param>
    private void ChangeHiringMode(PersonType personType)
    {
        this.currentHiringMode = personType;
        this.Refresh();
    }
    #endregion

    #region UIExtensions

    /// <summary>
    /// Rebuilds labels and the list each time the panel is shown.
    /// </summary>
    public void OnShow()
    {
        this.Refresh();
    }

    /// <summary>
    /// Opens the slot's room details only if a slot was stored. The room staff panel is refreshed
    /// with 0 and shown in either case.
    /// </summary>
    public void ReturnToRoomStaffSelection()
    {
        if (currentSlot != null)
        {
            GameController.Instance.DetailsTapped(currentSlot.Room);
        }

        UIController.Instance.RoomStaffUIController.Refresh(0);
        UIController.Instance.RoomStaffUIController.ToggleVisibility(true);
    }

    public void ToggleVisibility(bool flag)
    {
        for (int i = 0; i < DoozyUIElements.Length; ++i)
        {
            UIUtil.ShowHideUiElement(DoozyUIElements[i], flag);
        }
    }
    #endregion

    #region Properties and Helpers

    /// <summary>
    /// Doctor and Nurse map to their lists; any other PersonType value falls through to the
    /// handyman list.
    /// </summary>
    private List<StaffContainer> CurrentHiringList
    {
        get
        {
            if (this.currentHiringMode == PersonType.Doctor)
            {
                return StaffHiringManager.DoctorSelection;
            }

            if (this.currentHiringMode == PersonType.Nurse)
            {
                return StaffHiringManager.NurseSelection;
            }

            return StaffHiringManager.HandymanSelection;
        }
    }

    /// <summary>
    /// Counted per current mode, so the inactive staff limit applies separately to each staff type.
    /// </summary>
    private List<Staff> CurrentInactiveStaffList
    {
        get
        {
            return StaffManager.Instance.GetInactiveStaffMembersOfType(this.currentHiringMode);
        }
    }
    #endregion

}
