/*
 * Hosts the global and Facebook leaderboard lists. Start writes the localized titles, and
 * ShowGlobalLeaderboard asks the global list to load, shows this panel and hides the Facebook
 * list. OnHide hides both lists, while the panel's own visibility goes through the DoozyUI element
 * on the same GameObject.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// Panel with global and local leaderboards, does not contain systems for the Global leaderboards itself, this lives in the individual list components.
/// </summary>
public class LeaderboardPanel : MonoBehaviour
{
    public GlobalLeaderboardList GlobalLeaderboard;
    public FacebookFriendList FacebookLeaderboard;

    // Title & global tab title text
    public TextMeshProUGUI PanelTitle;
    public TextMeshProUGUI GlobalLeaderboardTabTitle;

	// Use this for initialization
	void Start ()
    {
        UpdateInfoLabels();
    }

    void UpdateInfoLabels()
    {
        if (PanelTitle != null)
        {
            string text = LocalizationManager.GetText("UI_CITY_GLOBAL_LEADERBOARD_TEXT");
            PanelTitle.text = text;
        }

        if (GlobalLeaderboardTabTitle != null)
        {
            string text = LocalizationManager.GetText("UI_CITY_GLOBAL_LEADERBOARD_TAB_TEXT");
            GlobalLeaderboardTabTitle.text = text;
        }
    }

    public void ShowGlobalLeaderboard()
    {
        if (GlobalLeaderboard != null)
        {
            GlobalLeaderboard.ShowLeaderboard();
        }

        // The global list makes itself visible in LeaderboardDataArrived, so only this panel and
        // the Facebook list are toggled here.
        ToggleVisibility(true);
        ToggleFacebookLeaderboard(false);
    }

    void ToggleGlobalLeaderboard(bool flag)
    {
        if (GlobalLeaderboard != null)
        {
            GlobalLeaderboard.ToggleVisibility(flag);
        }
    }

    void ToggleFacebookLeaderboard(bool flag)
    {
        if (FacebookLeaderboard != null)
        {
            FacebookLeaderboard.ToggleVisibility(flag);
        }
    }

    public void ToggleVisibility(bool flag)
    {
        // Needs a DoozyUI.UIElement on this GameObject; the component is looked up again on every
        // toggle.
        DoozyUI.UIElement uielement = GetComponent<DoozyUI.UIElement>();
        UIUtil.ShowHideUiElement(uielement, flag);
    }

    public void OnShow()
    {

    }

    public void OnHide()
    {
        ToggleGlobalLeaderboard(false);
        ToggleFacebookLeaderboard(false);
    }
}
