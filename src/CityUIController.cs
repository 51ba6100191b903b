/*
 * Drives the city map screen: its buttons either hide the panel, ask NeighbourRequestManager to
 * return home, or request city data. When CityDataArrived is called with the neighbour list,
 * Refresh fills the neighbour panels and ShowCityMap marks the map as shown. In local play no
 * request is made, and Refresh runs with no neighbours. While the map is shown, FixedUpdate steps
 * each special patient item, and Update eases the scroll view toward a target set by
 * ScrollMapToTargetPin until it arrives or a drag stops it. The instantlyShowLeagues flag carries
 * a leagues request through the city data request and is cleared once the league group is shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DoozyUI;

public class CityUIController : MonoBehaviour
{
    public UIElement CityUIPanel;
    public bool IsShowingCityMap;
    /// <summary>
    /// Set by the leagues button so that ShowCityMap opens the league group once the map is up;
    /// ShowCityMap clears it again.
    /// </summary>
    private bool instantlyShowLeagues;

    public CityPlayerDetailsPanel CurrentPlayerHospitalItem;
    public List<MapSpecialPatientItem> SpecialPatientItems;
    public List<CityPlayerDetailsPanel> NeighbourHospitalItems;
    public List<GameObject> NeighbourBuildings;

    public LocalLeaderboardPanel LocalLeaderboard;

    public TextMeshProUGUI LocalLeaderboardTitle;
    public TextMeshProUGUI CityReturnButtonText;
    public TextMeshProUGUI FacebookFriendsButtonText;
    public TextMeshProUGUI GlobalLeaderboardButtonText;
    public TextMeshProUGUI LeaguesButtonText;

    //Map scrolling (when MapSpecialPatientItem is clicked).
    private Vector2 scrollTarget;
    /// <summary>
    /// True while Update is moving the scroll view toward scrollTarget; arrival or
    /// StopAutoscrolling clears it.
    /// </summary>
    private bool isScrolling;
    /// <summary>
    /// The first ScrollRect found under CityUIPanel; UpdateMapScrolling uses it directly, so the
    /// panel must contain one.
    /// </summary>
    private ScrollRect scrollRect;

    private void Awake()
    {
        // Every neighbour panel is marked as not the player's own; the player's own hospital uses
        // CurrentPlayerHospitalItem instead.
        for (int i = 0; i < NeighbourHospitalItems.Count; i++)
        {
            NeighbourHospitalItems[i].IsOwnHospital = false;
        }

        //Set up autoscrolling.
        isScrolling = false;
        scrollRect = CityUIPanel.gameObject.GetComponentInChildren<ScrollRect>();
    }

    private void Start()
    {
        UpdateInfoLabels();
    }

    //Note: only basic labels, not patient specific.
    private void UpdateInfoLabels()
    {
        // Each label is optional; any that is not assigned is skipped.
        if (LocalLeaderboardTitle != null)
        {
            string text = LocalizationManager.GetText("UI_CITY_LOCAL_LEADERBOARD_TITLE_TEXT");
            LocalLeaderboardTitle.text = text;
        }

        if (CityReturnButtonText != null)
        {
            string text = LocalizationManager.GetText("UI_CITY_RETURN_TEXT");
            CityReturnButtonText.text = text;
        }

        if (FacebookFriendsButtonText != null)
        {
            string text = LocalizationManager.GetText("UI_CITY_FB_FRIENDS_TEXT");
            FacebookFriendsButtonText.text = text;
        }

        if (GlobalLeaderboardButtonText != null)
        {
            string text = LocalizationManager.GetText("UI_CITY_GLOBAL_LEADERBOARD_TEXT");
            GlobalLeaderboardButtonText.text = text;
        }

        if (LeaguesButtonText != null)
        {
            string text = LocalizationManager.GetText("UI_LEAGUES_TITLE_TEXT");
            LeaguesButtonText.text = text;
        }
    }

    //Non-visual updates.
    private void FixedUpdate() 
    {
        // Special patient items are stepped only while the map is shown, at the fixed physics
        // rate.
        if (!IsShowingCityMap)
        {
            return;
        }

        UpdateSpecialPatients();
    }

    private void Update()
    {
        UpdateMapScrolling();
    }

    private void UpdateMapScrolling()
    {
        if (isScrolling)
        {
            float deltaTime = Time.deltaTime;
            // MoveTowards with deltaTime as the maximum step moves at most one normalized unit per
            // second, so going from (0,0) to (1,0.6), a distance of about 1.17, takes about 1.17
            // seconds.
            Vector2 newPos = Vector2.MoveTowards(scrollRect.normalizedPosition, scrollTarget, deltaTime);
            scrollRect.normalizedPosition = newPos;

            // MoveTowards returns the target itself once it is within one step, so this test
            // passes on arrival; the position then snaps and scrolling stops.
            if ((scrollTarget - newPos).sqrMagnitude < 0.1f * deltaTime * deltaTime)
            {
                scrollRect.normalizedPosition = scrollTarget;
                isScrolling = false;
            }
        }
    }

    /// <summary>
    /// Called by map patient items when their card opens; the target is in normalized scroll
    /// coordinates, 0 to 1 on each axis.
    /// </summary>
    public void ScrollMapToTargetPin(Vector2 target)
    {
        scrollTarget = target;
        isScrolling = true;
    }

    //User input methods (For Instant response, these are called by some button's onClick, bound in Unity's Editor).
    public void StopAutoscrolling()
    {
        isScrolling = false;
    }

    /// <summary>
    /// Three cases: a shown map is hidden, a visit to another hospital is ended, and otherwise the
    /// map is requested.
    /// </summary>
    public void ShowCityButtonClicked()
    {
        if (IsShowingCityMap)
        {
            ToggleVisibility(false);
        }
        else if (GameStateManager.IsVisitingHospital)
        {
            //Return to own hospital.
            NeighbourRequestManager.Instance.RequestReturnToHospital();
        }
        else
        {
            RequestCityMap();
        }
    }

    public void ShowLeaguesButtonClicked()
    {
        // The flag must be set before the request so that ShowCityMap still sees it after the data
        // comes back.
        instantlyShowLeagues = true;
        RequestCityMap();
    }

    private void RequestCityMap()
    {
        // Local play makes no server request and shows the map straight away.
        if (GameStateManager.LocalPlay)
        {
            Debug.Log("City map is not visible during local play - showing UI only.");
            ShowCityMap();
        }
        else
        {
            NeighbourRequestManager.Instance.RequestCityData();
        }
    }

    public void CityDataArrived(List<PlayerContainer> neighbours)
    {
        // A null list changes nothing, and the map is not shown.
        if (neighbours == null)
        {
            return;
        }

        // Refresh also makes the panel visible before the local leaderboard is refreshed.
        Refresh(neighbours);

        if (LocalLeaderboard != null)
        {
            LocalLeaderboard.Refresh();
        }

        ShowCityMap();
    }

    public void NeighbourDataArrived(HospitalContainer container)
    {
        if (container == null)
        {
            return;
        }

        // The map is hidden before the visit starts; ToggleVisibility also clears
        // IsShowingCityMap.
        ToggleVisibility(false);
        GameLoopController.Instance.VisitHospital(container);
    }

    private void ShowCityMap()
    {
        // With no neighbour data in local play, Refresh(null) shows only the player's own
        // hospital; outside local play, Refresh has already run in CityDataArrived.
        if (GameStateManager.LocalPlay)
        {
            Refresh(null);
        }

        IsShowingCityMap = true;

        //If the leagues are requested, show league panel immediately.
        if (instantlyShowLeagues)
        {
            UIController.Instance.LeaguePanel.ShowLeagueGroup();
            instantlyShowLeagues = false;
        }
    }

    public void Refresh(List<PlayerContainer> neighbours)
    {
        // The player's own panel is filled first, and the panel is made visible even when the
        // neighbour lists are not linked.
        CurrentPlayerHospitalItem.Init(PlayerContainer.PlayerToContainer(false));
        this.ToggleVisibility(true);

        int i = 0;

        //Start by disabling all neighbour items and buildings.
        if (NeighbourHospitalItems != null)
        {
            // NeighbourBuildings is indexed alongside NeighbourHospitalItems, so it needs at least
            // as many entries.
            for (i = 0; i < NeighbourHospitalItems.Count; i++)
            {
                NeighbourHospitalItems[i].gameObject.SetActive(false);
                NeighbourBuildings[i].gameObject.SetActive(false);
            }
        }
        else
        {
            Debug.LogError("Error: hospital buttons/stats panels not linked to city ui controller!");
            return;
        }

        //Index of the currently initialized neighbour hospital item.
        int targetIdx = 0;

        //Next, init as many panels as there are neighbours.
        if (neighbours != null)
        {
            // The loop stops when the neighbours run out or every panel is used, and any extra
            // neighbours are dropped. For example, with five neighbours, one of them the player,
            // and three panels, the first three other players fill panels 0 to 2.
            for (i = 0; i < neighbours.Count && targetIdx < NeighbourHospitalItems.Count; i++)
            {
                PlayerContainer neighbour = neighbours[i];  //note this could be null!
                // A null entry or the player's own entry is skipped without using a panel, so
                // targetIdx advances only for neighbours that are shown.
                if (neighbour == null || neighbour.PlayerId == PlayerProfile.CurrentPlayer.Id)
                {
                    continue;
                }

                NeighbourHospitalItems[targetIdx].Init(neighbour);
                NeighbourBuildings[targetIdx].gameObject.SetActive(true);
                targetIdx++;
            }
        }
    }

    public void ToggleVisibility(bool flag)
    {
        UIUtil.ShowHideUiElement(CityUIPanel, flag, false);
        // Kept in step with the panel, so that the map toggle and FixedUpdate see the current
        // state.
        IsShowingCityMap = flag;
    }

    public void OnShow()
    {
        // On show, all camera layers are culled so that only the city UI is drawn, and the league
        // buttons are refreshed.
        CameraManager.Instance.CullEverything();
        UIController.Instance.LeaguePanel.RefreshLeagueButtons();
    }

    public void OnHide()
    {
        CameraManager.Instance.ResetCameraCullMask();
        // Clearing the selections through their setters closes any open patient card; leaving the
        // screen also restores the camera mask and hides the league panel.
        CityPlayerDetailsPanel.SelectedDetailsPanel = null;
        MapSpecialPatientItem.SelectedItem = null;
        UIController.Instance.LeaguePanel.ToggleVisibility(false);
    }

    public void UpdateSpecialPatients()
    {
        for (int i = 0; i < SpecialPatientItems.Count; i++)
        {
            // Each item polls its generator for its own patient slot.
            SpecialPatientItems[i].UpdateStep();
        }
    }
}
