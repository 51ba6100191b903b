/*
 * Fills an enhanced scroller list with one data row per defined beauty level and binds each reused
 * cell to its level index. Start runs the base setup first, so the rows are added after it.
 */
using EnhancedUI.EnhancedScroller;
using UnityEngine;


public class BeautyLevelsListController : EnhancedListController
{
    protected override void Start()
    {
        base.Start();
        LoadData();
    }

    private void LoadData()
    {
        // Appends to Data without clearing it. Only Start calls this, so the rows are built once.
        for (int i = 0; i < AestheticsDefinition.BeautyQualityLevels.Count; i++)
        {
            Data.Add(new BeautyLevelListData(i));
        }
        
        if (ScrollView != null)
            ScrollView.ReloadData();
    }

    /// <summary>
    /// Clamps the row into the list. The panel passes current level − 1, so being at level 0 asks
    /// for −1, which becomes row 0.
    /// </summary>
    public void ReloadViewWithScroll(int dataIndex)
    {
        dataIndex = Mathf.Clamp(dataIndex, 0,GetNumberOfCells(ScrollView)-1);

        if (ScrollView != null)
        {
            ScrollView.ReloadData();
            ScrollView.JumpToDataIndex(dataIndex);    
        }
    }

    public override void RefreshCellViewData(EnhancedScrollerCellView cellView, int dataIndex, int cellIndex)
    {
        var cell = cellView as BeautyLevelListItem;
        // Every row holds a BeautyLevelListData, so the index goes straight to the card.
        var data = Data[dataIndex] as BeautyLevelListData;
        cell.Refresh(data.LevelIndex);
    }
}
