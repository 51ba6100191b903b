/*
 * Supplies leaderboard entries to an EnhancedScroller list. Server data is sorted by rank, the
 * player's own row is marked, the rows are stored in Data and the scroller is reloaded.
 * RefreshOwnLeaderboardScore later updates the player's own score locally, re-sorts by score and
 * renumbers the ranks. RefreshCellViewData fills each cell from Data by index.
 */
using System.Collections.Generic;

using EnhancedUI.EnhancedScroller;

using DoozyUI;

public class CityEventLeaderboardList : EnhancedListController {

    public void LeaderboardDataArrived(GetLeaderboardResponseData responseData) {
        FormDataList(responseData);
        ToggleVisibility(true);
    }

    void FormDataList(GetLeaderboardResponseData leaderboardData) {
        // Missing data leaves the current list as it is, except in local play, where sample rows
        // are shown.
        if(leaderboardData == null || leaderboardData.LeaderboardPlayers == null) {
            if(GameStateManager.LocalPlay) {
                ShowDummyData();
            }
            return;
        }

        // Sorts the response's own list in place, lowest rank first.
        leaderboardData.LeaderboardPlayers.Sort((LeaderboardPlayerContainer l1, LeaderboardPlayerContainer l2) => {
            return l1.Rank.CompareTo(l2.Rank);
        });

        Data = new List<object>();
        for(int i = 0; i < leaderboardData.LeaderboardPlayers.Count; i++) {
            LeaderboardPlayerContainer curLeaderboard = leaderboardData.LeaderboardPlayers[i];
            // Only rows whose rank equals the response's PlayerRank are marked as the player's
            // own.
            curLeaderboard.IsOwnPlayer = curLeaderboard.Rank == leaderboardData.PlayerRank;
            Data.Add(curLeaderboard);
        }

        ScrollView.ReloadData();
    }

    public void RefreshOwnLeaderboardScore() {
        for(int i = 0; i < Data.Count; i++) {
            LeaderboardPlayerContainer l1 = Data[i] as LeaderboardPlayerContainer;
            if(l1.IsOwnPlayer) {
                // Only the marked row receives the manager's current score; the other scores stay
                // as received.
                l1.Score = CityEventManager.CurrentEventScore;
            }
        }

        // Sorts by descending score; List.Sort is not stable, so rows with equal scores may change
        // order.
        Data.Sort((object d1, object d2) => {

            LeaderboardPlayerContainer l1 = d1 as LeaderboardPlayerContainer;
            LeaderboardPlayerContainer l2 = d2 as LeaderboardPlayerContainer;
            return l2.Score.CompareTo(l1.Score);
        });

        // Ranks become zero-based positions, so the highest score gets Rank 0.
        for(int i = 0; i < Data.Count; i++) {
            LeaderboardPlayerContainer curLeaderboard = Data[i] as LeaderboardPlayerContainer;
            curLeaderboard.Rank = i;
        }

        ScrollView.ReloadData();
    }

    public void ToggleVisibility(bool flag) {
        UIElement uiElement = this.GetComponent<UIElement>();
        UIUtil.ShowHideUiElement(uiElement, flag, false);
    }

    public void OnShow() { }
    public void OnHide() { }

    /// <summary>
    /// Builds 20 rows where row i has rank i, score 10*i and beauty 5*i; row 10 is marked as the
    /// player's own.
    /// </summary>
    void ShowDummyData() {
        Data.Clear();
        int dataCount = 20;

        for(int i = 0; i < dataCount; i++) {
            LeaderboardPlayerContainer dummyContainer = new LeaderboardPlayerContainer();
            dummyContainer.Level = 15;
            dummyContainer.Name = "Event player " + i;
            dummyContainer.Rank = i;
            dummyContainer.Score = 10*i;
            dummyContainer.Beauty = 5 * i;
            if(i == dataCount/2) {
                dummyContainer.IsOwnPlayer = true;
            }
            Data.Add(dummyContainer);
        }
        ScrollView.ReloadData();
    }

    /// <summary>
    /// dataIndex indexes Data, so each cell shows that entry's rank, name, score, level, beauty and
    /// own-player flag.
    /// </summary>
    public override void RefreshCellViewData(EnhancedScrollerCellView cellView, int dataIndex, int cellIndex) {

        PlayerLeaderboardListItem itemView = cellView as PlayerLeaderboardListItem;
        LeaderboardPlayerContainer itemData = Data[dataIndex] as LeaderboardPlayerContainer;
        itemView.RefreshListItem(itemData.Rank, itemData.PlayerId, itemData.Name, itemData.Score, itemData.Level, itemData.Beauty, itemData.IsOwnPlayer);
    }

}
