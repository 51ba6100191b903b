using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;

/// <summary>
/// Leaderboard list showing players from all different cities in the selected leaderboard category,
/// data is retrieved from the server.
/// </summary>
public class GlobalLeaderboardList : EnhancedListController
{
    /// <summary>
    /// Request leaderboard when this is created.
    /// </summary>
    public void ShowLeaderboard()
    {
        // Online, the list fills when the server response is passed to LeaderboardDataArrived;
        // locally it is filled at once with dummy rows.
        if (!GameStateManager.LocalPlay)
        {
            NeighbourRequestManager.Instance.RequestLeaderboard();
        }
        else
        {
            LeaderboardDataArrived(null);
        }
    }

    public void LeaderboardDataArrived(GetLeaderboardResponseData responseData)
    {
        RefreshList(responseData);
        ToggleVisibility(true);
    }

    /// <summary>
    /// Refreshes list with leaderboard data, passing in null shows dummy data for local play.
    /// </summary>
    /// <param name="leaderboardData"></param>
    void RefreshList(GetLeaderboardResponseData leaderboardData)
    {
        // Null data online leaves the previous list untouched but still shows the panel.
        if (leaderboardData == null || leaderboardData.LeaderboardPlayers == null)
        {
            // local play
            if (GameStateManager.LocalPlay)
            {
                ShowDummyData();
            }
            return;
        }

        // sort by rank
        leaderboardData.LeaderboardPlayers.Sort(delegate (LeaderboardPlayerContainer l1, LeaderboardPlayerContainer l2) {
            return l1.Rank.CompareTo(l2.Rank);
        });

        Data = new List<object>();
        for (int i = 0; i < leaderboardData.LeaderboardPlayers.Count; i++)
        {
            LeaderboardPlayerContainer container = leaderboardData.LeaderboardPlayers[i];
            // The own player is matched by rank, not id, so it relies on ranks being unique.
            container.IsOwnPlayer = container.Rank == leaderboardData.PlayerRank;
            Data.Add(container);
        }
        ScrollView.ReloadData();
    }

    public void ToggleVisibility(bool flag)
    {
        DoozyUI.UIElement uielement = GetComponent<DoozyUI.UIElement>();
        UIUtil.ShowHideUiElement(uielement, flag);
    }

    public void OnShow()
    {
    }

    public void OnHide()
    {
    }

    /// <summary>
    /// Twenty fake rows with rising score and beauty for local play; clears Data, so Data must
    /// already exist.
    /// </summary>
    private void ShowDummyData()
    {
        Data.Clear();
        for (int i = 0, count = 20; i < count; i++)
        {
            LeaderboardPlayerContainer container = new LeaderboardPlayerContainer();
            container.Level = 15;
            container.Name = "Test " + i;
            container.Rank = i;
            container.Score = i * 10;
            container.Beauty = i * 5;
            Data.Add(container);
        }
        ScrollView.ReloadData();
    }

    /// <summary>
    /// Refreshes a single cell in the list.
    /// </summary>
    /// <param name="cellView"></param>
    /// <param name="dataIndex"></param>
    /// <param name="cellIndex"></param>
    public override void RefreshCellViewData(EnhancedScrollerCellView cellView, int dataIndex, int cellIndex)
    {
        PlayerLeaderboardListItem item = cellView as PlayerLeaderboardListItem;

        // Assumes every entry in Data is a LeaderboardPlayerContainer.
        LeaderboardPlayerContainer container = Data[dataIndex] as LeaderboardPlayerContainer;
        item.RefreshListItem(container.Rank, container.PlayerId, container.Name, container.Score, container.Level, container.Beauty, container.IsOwnPlayer);
    }
}
