/*
 * Feeds paint shop cards to an EnhancedScroller for one slot at a time. On the first ReloadData it
 * builds card data for every value of all three paint enums except None. Each reload then copies
 * the chosen slot's cards into visibleCards and drops unavailable ones, so timed content that runs
 * out disappears on the next reload. The scroller callbacks count and index only visibleCards.
 */
using EnhancedUI.EnhancedScroller;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PaintShopListController : EnhancedListController {

    private List<PaintShopCardData> floorPaintShopCards;
    private List<PaintShopCardData> outerWallPaintShopCards;
    private List<PaintShopCardData> innerWallPaintShopCards;
    /// <summary>
    /// The filtered list for the current mode; cell data indexes point into this list.
    /// </summary>
    private List<PaintShopCardData> visibleCards;

    private bool initialized;
    private PaintShopMode currentPaintShopMode = PaintShopMode.Floors;

    /// <summary>
    /// Builds the lists for all three slots, not only floors, and sets initialized so this runs
    /// only once.
    /// </summary>
    private void CreateFloorPaintListData() {

        FloorPaintType[] floorTypes = EnumUtil.GetValues<FloorPaintType>();
        floorPaintShopCards = new List<PaintShopCardData>();
        for (int i = 0; i < floorTypes.Length; ++i) {
            FloorPaintType type = floorTypes[i];

            // None is the no-preview marker, not a paint, so it gets no card.
            if (type == FloorPaintType.None) {
                continue;
            }

            FloorPaintShopCardData data = new FloorPaintShopCardData(type);
            floorPaintShopCards.Add(data);
        }

        OuterWallPaintType[] outerWallTypes = EnumUtil.GetValues<OuterWallPaintType>();
        outerWallPaintShopCards = new List<PaintShopCardData>();
        for (int i = 0; i < outerWallTypes.Length; ++i) {
            OuterWallPaintType type = outerWallTypes[i];

            if (type == OuterWallPaintType.None) {
                continue;
            }

            OuterWallPaintShopCardData data = new OuterWallPaintShopCardData(type);
            outerWallPaintShopCards.Add(data);
        }

        InnerWallPaintType[] innerWallTypes = EnumUtil.GetValues<InnerWallPaintType>();
        innerWallPaintShopCards = new List<PaintShopCardData>();
        for (int i = 0; i < innerWallTypes.Length; ++i) {
            InnerWallPaintType type = innerWallTypes[i];

            if (type == InnerWallPaintType.None) {
                continue;
            }

            InnerWallPaintShopCardData data = new InnerWallPaintShopCardData(type);
            innerWallPaintShopCards.Add(data);
        }

        visibleCards = new List<PaintShopCardData>();

        initialized = true;
    }

    /// <summary>
    /// Needs to be called before the scroller shows anything, because the card lists are built
    /// here.
    /// </summary>
    public void ReloadData(PaintShopMode paintShopMode) {
        if (!initialized) {
            CreateFloorPaintListData();
        }

        currentPaintShopMode = paintShopMode;
        UpdateVisibleCards();

        ScrollView.ReloadData();
    }

    void UpdateVisibleCards() {

        visibleCards.Clear();
        switch (currentPaintShopMode) {
            case PaintShopMode.Floors:
                visibleCards.AddRange(floorPaintShopCards);
                break;
            case PaintShopMode.OuterWalls:
                visibleCards.AddRange(outerWallPaintShopCards);
                break;
            case PaintShopMode.InnerWalls:
                visibleCards.AddRange(innerWallPaintShopCards);
                break;
        }

        // Walking backwards keeps the indices valid while removing: with 3 cards, removing index 2
        // leaves indices 0 and 1 unchanged.
        for (int i = visibleCards.Count - 1; i >= 0; i--) {
            if (!visibleCards[i].IsAvailable()) {
                visibleCards.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Expects the scroller's cell prefab to be a PaintShopCard, and dataIndex to fall within
    /// visibleCards.
    /// </summary>
    public override void RefreshCellViewData(EnhancedScrollerCellView cellView, int dataIndex, int cellIndex) {
        PaintShopCard card = cellView as PaintShopCard;

        PaintShopCardData data = visibleCards[dataIndex];

        card.Init(data);
    }

    public override int GetNumberOfCells(EnhancedScroller scroller) {
        // Returns 0 before the first ReloadData, while visibleCards is still null.
        if (!initialized) {
            return 0;
        }

        return visibleCards.Count;
    }
}
