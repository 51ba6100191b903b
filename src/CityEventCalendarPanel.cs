/*
 * Lays out the event calendar as one card for the current event plus a fixed pool of cards for
 * upcoming ones. Refresh fills the pool from the given list, hides unused cards, fills the current
 * card and shows the panel through its DoozyUI element. ShowActiveEventOnly hides every upcoming
 * card and switches the current card to its rank view.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

using DoozyUI;

public class CityEventCalendarPanel : MonoBehaviour {

    [SerializeField] CityEventCalendarItem CurrentEventItem;
    [SerializeField] List<CityEventCalendarItem> UpcomingEventItems;


    public void Refresh(CityEvent current, List<CityEventContainer> upcomingEvents) {
        RefreshEventList(upcomingEvents);
        CurrentEventItem.Refresh(current, true);
        ToggleVisibility(true);
    }

    void RefreshEventList(List<CityEventContainer> events) {
        // Only as many events as there are cards are shown; with 5 events and 3 cards, the last
        // two events are dropped.
        for(int i = 0; i < events.Count && i < UpcomingEventItems.Count; i++) {
            CityEventContainer nextEvent = events[i];

            CityEventCalendarItem item = UpcomingEventItems[i];
            item.Refresh(nextEvent, false);
            item.ToggleDisplay(true);
        }
        // Starts at the event count, so with 1 event and 3 cards, cards 1 and 2 are hidden; when
        // the events fill every card this loop does nothing.
        for(int i = events.Count; i < UpcomingEventItems.Count; i++) {
            CityEventCalendarItem item = UpcomingEventItems[i];
            item.ToggleDisplay(false);
        }
    }

    public void ShowActiveEventOnly() {
        for(int i = 0; i < UpcomingEventItems.Count; i++) {
            CityEventCalendarItem ceci = UpcomingEventItems[i];
            ceci.ToggleDisplay(false);
        }
        CurrentEventItem.ShowActiveEventRankDetails();
    }

    public void ToggleVisibility(bool flag) {
        UIElement uiElement = this.GetComponent<UIElement>();
        UIUtil.ShowHideUiElement(uiElement, flag, false);
    }

    public void OnShow() { }
    public void OnHide() { }
}
