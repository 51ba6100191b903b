/*
 * Feeds a scroller with room shop cards. At Start it builds one data entry per room type except
 * NONE, sorted by unlock level. ReloadData then filters those entries into a visible list for a
 * shop mode and asks the scroll view to rebuild. The cell count and cell contents both read the
 * filtered list, not the full data.
 */
using EnhancedUI.EnhancedScroller;
using System;
using System.Collections.Generic;
using UnityEngine;

public class RoomListController : EnhancedListController {
    /// <summary>
    /// The subset of Data shown for the current shop mode; created empty at Start, it stays empty
    /// until ReloadData runs.
    /// </summary>
    private List<ShopCardRoomData> visibleRooms;

    protected override void Start() {
        base.Start();
        CreateRoomListData();
        visibleRooms = new List<ShopCardRoomData>();
    }

    private void CreateRoomListData() {
        var enumValues = EnumUtil.GetValues<RoomType>();
        // sort rooms by unlock value first
        Array.Sort(enumValues, (RoomType r1, RoomType r2) => {
            int unlock1 = RoomDefinition.GetRoomUnlockLevel(r1);
            int unlock2 = RoomDefinition.GetRoomUnlockLevel(r2);
            int comparison = unlock1.CompareTo(unlock2);
            // Ties on unlock level fall back to enum order, e.g. two rooms both unlocking at level
            // 3 keep their declared order, so the list order is repeatable.
            if (comparison == 0) {
                return r1.CompareTo(r2);
            }
            return comparison;
        });

        for (int i = 0; i < enumValues.Length; i++) {
            RoomType r = enumValues[i];
            if (r == RoomType.NONE) {
                continue;
            }

            var roomCardData = new ShopCardRoomData(r);
            Data.Add(roomCardData);
        }
    }

    public void ReloadData(ShopModeRooms shopMode) {
        visibleRooms.Clear();
        for (int r = 0; r < Data.Count; r++) {
            var data = Data[r] as ShopCardRoomData;
            // hide certain room cards based on shop mode
            bool showCard = ShouldRoomCardBeShown(shopMode, data.RoomType);
            if (showCard) {
                visibleRooms.Add(data);
            }
        }

        ScrollView.ReloadData();
    }

    private bool ShouldRoomCardBeShown(ShopModeRooms shopMode, RoomType roomType) {
        switch (shopMode) {
            case ShopModeRooms.Diagnostic:
                // Reception is added to the diagnostic tab on top of the diagnosis rooms; any mode
                // not listed here shows no cards.
                return RoomDefinition.IsRoomDiagnosisRoom(roomType) || roomType == RoomType.Reception;
            case ShopModeRooms.Treatment:
                return RoomDefinition.IsRoomTreatmentRoom(roomType);
            case ShopModeRooms.Utility:
                return RoomDefinition.IsRoomUtilityRoom(roomType);
        }
        return false;
    }

    public override void RefreshCellViewData(EnhancedScrollerCellView cellView, int dataIndex, int cellIndex) {
        var card = cellView as ShopCardRoom;
        // dataIndex indexes the filtered list, matching the count from GetNumberOfCells.
        var data = visibleRooms[dataIndex];
        card.Init(data.RoomType);
    }

    public override int GetNumberOfCells(EnhancedScroller scroller) {
        return visibleRooms.Count;
    }
}
