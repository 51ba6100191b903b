/*
 * Holds the event leaderboard section. It sets its localized title at Start and forwards arriving
 * data and local score refreshes to its list when one is assigned. Visibility switches the whole
 * game object.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;

public class CityEventLeaderboardPanel : MonoBehaviour {

    [SerializeField] TextMeshProUGUI PanelTitle;
    [SerializeField] CityEventLeaderboardList LeaderboardList;

    private void Start() {
        RefreshLocalizedLabels();
    }

    void RefreshLocalizedLabels() {
        if(PanelTitle != null) {
            string text = LocalizationManager.GetText("UI_EVENTS_LEADERBOARD_TITLE_TEXT");
            PanelTitle.text = text;
        }
    }

    public void LeaderboardDataArrived(GetLeaderboardResponseData data) {
        if(LeaderboardList != null) {
            LeaderboardList.LeaderboardDataArrived(data);
        }
    }

    public void RefreshLeaderboardScore() {
        if(LeaderboardList != null) {
            LeaderboardList.RefreshOwnLeaderboardScore();
        }
    }

    public void ToggleVisibility(bool flag) {
        gameObject.SetActive(flag);
    }

}
