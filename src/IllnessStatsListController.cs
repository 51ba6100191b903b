/*
 * Shows statistics cells for discovered illnesses. Data holds one entry for each IllnessType value
 * except None and is built once, while displayedData is the filtered subset that the scroller
 * counts and draws. Refresh rebuilds that subset from the current discovery state and reloads the
 * scroller, so newly discovered illnesses appear without rebuilding Data.
 */
using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;
using UnityEngine;

public class IllnessStatsListController : EnhancedListController
{
    // List data of items that are shown in the list
    // Initialized with all illnesses, but illnesses that are not discovered are removed in RefreshDisplayedItems
    List<IllnessListData> displayedData;

    protected override void Start()
    {
        base.Start();
        
        // The list is built here only if a Refresh before Start has not already built it.
        if (displayedData == null)
        {
            InitList();
        }
    }

    private void InitList()
    {
        InitListData();

        displayedData = new List<IllnessListData>();
        RefreshDisplayedItems();
    }

    private void InitListData()
    {
        if (Data == null)
        {
            Data = new List<object>();
        }

        IEnumerable<IllnessType> types = EnumUtil.GetValues<IllnessType>();
        foreach (IllnessType type in types)
        {
            if (type == IllnessType.None)
            {
                continue;
            }

            IllnessListData data = new IllnessListData(type);
            Data.Add(data);
        }
    }
    
    void RefreshDisplayedItems()
    {
        // Covers a Refresh before Start; InitList calls back into this method, so the filter runs
        // once inside init and again below, with the same result.
        if (displayedData == null)
        {
            InitList();
        }

        // Clear current display data, re-add visible illnesses
        displayedData.Clear();
        for (int i = 0; i < Data.Count; i++)
        {
            IllnessListData item = Data[i] as IllnessListData;
            if (item != null && item.IsVisible())
            {
                displayedData.Add(item);
            }
        }
    }

    public void Refresh()
    {
        RefreshDisplayedItems();
        ScrollView.ReloadData();
    }


    public override void RefreshCellViewData(EnhancedScrollerCellView cellView, int dataIndex, int cellIndex)
    {
        IllnessListData data = null;
        if (displayedData!= null && dataIndex < displayedData.Count)
        {
            data = displayedData[dataIndex];
        }

        IllnessStatsListItem item = cellView as IllnessStatsListItem;
        item.Refresh(data);
        // dataIndex % 2 alternates between 0 and 1, so consecutive rows swap background images.
        item.SetBackground(dataIndex % 2);
    }

    /// <summary>
    /// The count comes from the filtered list, not Data, so the indexes passed to
    /// RefreshCellViewData refer to displayedData.
    /// </summary>
    public override int GetNumberOfCells(EnhancedScroller scroller)
    {
        if (displayedData == null)
        {
            return 0;
        }

        return displayedData.Count;
    }
}
