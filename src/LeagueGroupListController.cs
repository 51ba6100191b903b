/*
 * Builds a league group list with divider rows. RefreshData ranks the players by descending score,
 * marks the current player and inserts null placeholders into Data for the promotion and
 * relegation dividers. GetCellView maps those placeholder indexes to the divider prefabs and every
 * other index to a player cell, so all cell setup happens there and RefreshCellViewData is empty.
 * promotionIndex and relegationIndex are shared by both methods, with -1 meaning there is no
 * divider.
 */
using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;
using UnityEngine;

public class LeagueGroupListController : EnhancedListController
{
    [SerializeField]
    EnhancedScrollerCellView PromotionCellPrefab;

    [SerializeField]
    EnhancedScrollerCellView RelegationCellPrefab;

    int promotionIndex;
    int relegationIndex;

    public void RefreshData(List<LeaderboardPlayerContainer> leagueGroup)
    {
        // A null or empty group returns early, leaving the previous Data and divider indexes in
        // place.
        if (leagueGroup == null || leagueGroup.IsEmpty())
        {
            return;
        }

        // sort by score
        leagueGroup.Sort(delegate (LeaderboardPlayerContainer l1, LeaderboardPlayerContainer l2) {
            return -l1.Score.CompareTo(l2.Score);
        });

        Data = new List<object>();
        for (int i = 0; i < leagueGroup.Count; i++)
        {
            leagueGroup[i].IsOwnPlayer = string.Compare(leagueGroup[i].PlayerId, PlayerProfile.CurrentPlayer.Id) == 0;
            // Rank is the zero-based position after sorting, so the top scorer gets 0 and equal
            // scores still get distinct ranks in whatever order the sort left them.
            leagueGroup[i].Rank = i;
            Data.Add(leagueGroup[i]);
        }

        // Add promotion cell at correct index
        if (LeagueManager.Instance.CurrentLeague.PromotedPlayers == 0)
        {
            promotionIndex = -1;
        }
        else
        {
            promotionIndex = LeagueManager.Instance.CurrentLeague.PromotedPlayers;
            // The divider goes after the first PromotedPlayers entries, so 3 promoted puts it at
            // index 3, below the top three; clamping keeps the insert inside Data when more
            // players are promoted than exist.
            promotionIndex = Mathf.Clamp(promotionIndex, 0, Data.Count);
            Data.Insert(promotionIndex, null);
        }

        // Add relegation cell at correct index
        if (LeagueManager.Instance.CurrentLeague.RelegatedPlayers == 0)
        {
            relegationIndex = -1;
        }
        else
        {
            // Index is computed after the promotion insert, hence +1; e.g. 10 players, 3 relegated
            // gives 8, above the last three. The +1 applies only when a promotion divider was inserted.
            relegationIndex = leagueGroup.Count - LeagueManager.Instance.CurrentLeague.RelegatedPlayers + (promotionIndex >= 0 ? 1 : 0);
            relegationIndex = Mathf.Clamp(relegationIndex, 0, Data.Count);
            Data.Insert(relegationIndex, null);
            // If the relegation divider lands at or before the promotion divider, the promotion
            // row moves down one place, so its index is moved to match.
            if (relegationIndex <= promotionIndex) promotionIndex++;
        }
        
        ScrollView.ReloadData();
    }

    public override EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        EnhancedUI.EnhancedScroller.EnhancedScrollerCellView cellView = null;

        // Divider indexes are checked first because their Data entries are null; only the last
        // branch reads a player container.
        if (dataIndex == promotionIndex)
        {
            // use promotion prefab
            cellView = ScrollView.GetCellView(PromotionCellPrefab);

            RelegationPromotionListItem pItem = cellView as RelegationPromotionListItem;
            pItem.Refresh(true);
        }
        else if (dataIndex == relegationIndex)
        {
            // use relegation prefab
            cellView = ScrollView.GetCellView(RelegationCellPrefab);

            RelegationPromotionListItem pItem = cellView as RelegationPromotionListItem;
            pItem.Refresh(false);
        }
        else
        {
            // Regular cell
            cellView = ScrollView.GetCellView(CellPrefab);

            LeaguePlayerListItem item = cellView as LeaguePlayerListItem;
            LeaderboardPlayerContainer data = Data[dataIndex] as LeaderboardPlayerContainer;
            item.Refresh(data, data.Rank);
        }

        if (cellView != null)
        {
            cellView.gameObject.SetActive(true);
        }

        return cellView;
    }

    public override void RefreshCellViewData(EnhancedScrollerCellView cellView, int dataIndex, int cellIndex)
    {
        // Everything currently done in GetCellView
    }
}
