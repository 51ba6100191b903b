/*
 * Lists the current event's goals in a fixed pool of goal rows; the localized title and
 * description are set once at Start. Refresh walks the goals in order, fills and shows one row for
 * each, and hides the rows left over.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CityEventGoalsPanel : MonoBehaviour {

    [SerializeField] List<CityEventGoalListItem> EventGoalsList;
    [SerializeField] TextMeshProUGUI PanelTitle;
    [SerializeField] TextMeshProUGUI PanelDesc;

    void Start() {
        RefreshLocalizedLabels();
    }

    void RefreshLocalizedLabels() {
        if(PanelTitle != null) {
            string panelTitleText = LocalizationManager.GetText("UI_EVENTS_TASKS_TITLE_TEXT");
            PanelTitle.text = panelTitleText;
        }
        if(PanelDesc != null) {
            string panelDescString = LocalizationManager.GetText("UI_EVENTS_TASKS_DESC");
            PanelDesc.text = panelDescString;
        }
    }

    public void Refresh(CityEvent currentEvent) {
        RefreshEventGoals(currentEvent);
    }

    void RefreshEventGoals(CityEvent currentEvent) {
        // The display index advances once per goal, so a null row still uses up a slot.
        int currentDisplayIndex = 0;
        for(int i = 0; i < currentEvent.Goals.Count; i++) {
            CityEventGoal goal = currentEvent.Goals[i];
            // With more goals than rows, the method returns here; every row is already filled, so
            // there is nothing left to hide.
            if(currentDisplayIndex >= EventGoalsList.Count) { 
                return; 
            }

            CityEventGoalListItem goalListItem = EventGoalsList[currentDisplayIndex];
            if(goalListItem != null) {
                goalListItem.Refresh(goal);
                goalListItem.ToggleVisibility(true);
            }

            currentDisplayIndex++;
        }
        // Hides the rows after the last filled one; with 2 goals and 4 rows, rows 2 and 3 are
        // hidden.
        for(int j = currentDisplayIndex; j < EventGoalsList.Count; j++) {
            CityEventGoalListItem goalListItem = EventGoalsList[j];
            goalListItem.ToggleVisibility(false);
        }
    }

}
