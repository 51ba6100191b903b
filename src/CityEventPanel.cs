/*
 * Coordinates the events screen and its calendar, goals, rewards, leaderboard and reward-opening
 * panels. ToggleVisibility(true) first checks for an active event, then requests the leaderboard
 * and, when needed, the calendar; in that case showing waits until EventCalendarArrived calls it
 * again. OnShow refreshes every child panel with details hidden and locks scrolling one frame
 * later. Registering, or opening the current event's details, reveals the goals, rewards and
 * leaderboard and enables horizontal scrolling.
 */
using System.Collections;
using System.Collections.Generic;

using TMPro;
using UnityEngine;
using UnityEngine.UI;

using DoozyUI;

public class CityEventPanel : MonoBehaviour {
    
    [SerializeField] TextMeshProUGUI ParticipationPrice;
    [SerializeField] CityEventGoalsPanel EventGoalsPanel;
    [SerializeField] CityEventRewardsPanel EventRewardsPanel;
    public CityEventLeaderboardPanel EventLeaderboardPanel;
    [SerializeField] CityEventRewardsOpeningPanel RewardsOpeningPanel;
    [SerializeField] CityEventCalendarPanel EventCalendarPanel;

    /// <summary>
    /// Any unclaimed gift brings up the opening panel on top. The final ToggleEventDetails(false)
    /// hides the leaderboard again, overriding the participation-based toggle just before it.
    /// </summary>
    public void Refresh() {
        if(RewardsOpeningPanel != null && RewardsOpeningPanel.ShouldShow()) {
            RewardsOpeningPanel.ToggleVisibility(true);
        }

        CityEvent currentEvent = CityEventManager.CurrentEvent;

        RefreshCalendar();

        EventGoalsPanel.Refresh(currentEvent);
        EventRewardsPanel.Refresh();
        RefreshEventFeePrice();

        EventLeaderboardPanel.ToggleVisibility(CityEventManager.IsParticipatingInEvent);

        ToggleEventDetails(false);
    }

    /// <summary>
    /// Moves the scroll view back to its left edge and either enables or locks scrolling.
    /// </summary>
    void ResetViewport(bool enableScroll) {
        ScrollRect scrolly = GetComponentInChildren<ScrollRect>();
        if(scrolly != null) {
            scrolly.enabled = enableScroll;
            scrolly.horizontalNormalizedPosition = 0;
        }
    }

    void RefreshNoEventDisplay() {
        GenericAdvisorDialog.Instance.ShowDialog(LocalizationManager.GetText("UI_EVENTS_COMING_SOON_TEXT"),
                LocalizationManager.GetText("CONFIRMATION_OK"), null, GenericAdvisorDialog.DialogType.YellowYes, true);
        ToggleVisibility(false);
    }

    public void LeaderboardDataArrived(GetLeaderboardResponseData data) {
        EventLeaderboardPanel.LeaderboardDataArrived(data);
    }

    public void RefreshCalendar() {
        EventCalendarPanel.Refresh(CityEventManager.CurrentEvent, CityEventManager.EventCalendar.Events);
    }

    void RefreshEventFeePrice() {
        if(ParticipationPrice != null) {
            ParticipationPrice.text = CityEventManager.EntryFee.ToString();
        }
    }

    /// <summary>
    /// Scrolling is enabled one frame later, after this frame's updates have run.
    /// </summary>
    public void PlayerRegisteredAsParticipant() {
        EventCalendarPanel.ShowActiveEventOnly();
        EventGoalsPanel.Refresh(CityEventManager.CurrentEvent);
        EventLeaderboardPanel.ToggleVisibility(true);
        StartCoroutine(ResetViewportWithDelay(true));
    }

    //called from event calendar trophy image
    public void OnCurrentEventTrophyClick() {
        // Jumps the scroll view to its right edge.
        ScrollRect scrolly = GetComponentInChildren<ScrollRect>();
        if(scrolly != null) {
            scrolly.horizontalNormalizedPosition = 1;
        }
    }

    public void ToggleVisibility(bool flag) {
        if(flag) {
            CityEvent currentEvent = CityEventManager.CurrentEvent;
            // Without an active event, only the advisor dialog appears and the panel is hidden.
            if(currentEvent == null || !currentEvent.IsActive) {
                RefreshNoEventDisplay();
                return;
            }
            CityEventManager.RequestLeaderboard();
            // When a calendar request is sent, showing stops here and resumes through
            // EventCalendarArrived. Hiding skips all of these checks.
            if(CityEventManager.ShouldRequestCalendar()) {
                WebSocketCommunicator.Instance.RequestEventCalendar();
                return;
            }
        }
        UIElement uiElement = this.GetComponent<UIElement>();
        UIUtil.ShowHideUiElement(uiElement, flag, false);

    }

    public void ShowActiveEventDetails() {
        EventCalendarPanel.ShowActiveEventOnly();
        ToggleEventDetails(true);
        ResetViewport(true);
    }

    /// <summary>
    /// Waits one frame before applying the viewport reset.
    /// </summary>
    IEnumerator ResetViewportWithDelay(bool enableScroll) {
        yield return null;
        ResetViewport(enableScroll);
    }

    public void OnShow() {
        Refresh();
        // Scrolling stays locked at the left edge until details are shown or the player registers.
        StartCoroutine(ResetViewportWithDelay(false));
    }
    public void OnHide() { }

    public void RefreshEventDataArrived() {
        CityEvent currentEvent = CityEventManager.CurrentEvent;
        // Only acts when no event is active; ShouldRequestCalendar is checked against the empty
        // calendar on the next ToggleVisibility(true).
        if(currentEvent == null || !currentEvent.IsActive) {
            CityEventManager.EventCalendar = new GetEventCalendarResponseData(); //will keep trying to request new calendar
            Debug.Log(CityEventManager.ShouldRequestCalendar() + " to request calendar");
        }
    }

    public void EventCalendarArrived() {
        ToggleVisibility(true);
    }

    /// <summary>
    /// The leaderboard is shown only to participants, even when details are visible.
    /// </summary>
    void ToggleEventDetails(bool visible) {
        EventGoalsPanel.gameObject.SetActive(visible);
        EventRewardsPanel.gameObject.SetActive(visible);
        EventLeaderboardPanel.ToggleVisibility(visible && CityEventManager.IsParticipatingInEvent);

    }
}
