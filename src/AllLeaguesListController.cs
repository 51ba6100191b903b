/*
 * Feeds league entries into an enhanced scroller: RefreshList reuses or creates the shared Data
 * list and copies the leagues in order, and RefreshCellViewData hands each entry and its index to
 * a league list item.
 */
using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;

public class AllLeaguesListController : EnhancedListController
{
    public void RefreshList(List<LeagueContainer> Leagues)
    {
        if (Data == null)
        {
            Data = new List<object>();
        }
        else
        {
            Data.Clear();
        }

        for (int i = 0; i < Leagues.Count; i++)
        {
            Data.Add(Leagues[i]);
        }

        // The reload runs after the copy so the cells are rebuilt from the new contents.
        ScrollView.ReloadData();
    }

    public override void RefreshCellViewData(EnhancedScrollerCellView cellView, int dataIndex, int cellIndex)
    {
        LeagueListItem listItem = cellView as LeagueListItem;
        LeagueContainer data = Data[dataIndex] as LeagueContainer;
        listItem.Refresh(data, dataIndex);
    }
}
