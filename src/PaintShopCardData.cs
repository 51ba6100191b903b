/*
 * Adapts one paint type to the data that a shop card shows and the actions it offers. The abstract
 * base sets the shape. The floor, outer-wall and inner-wall subclasses each hold one enum value,
 * read name, price, currency, blueprints, sprite and the extra-content flag from PaintDefinition,
 * and send buy, apply and preview to PaintShop.Instance. Extra content is timed: while unowned,
 * TimedContentManager decides whether it is listed and how much time is left. A remaining time of
 * -1 means there is no countdown.
 */
using UnityEngine;

public abstract class PaintShopCardData {
    public abstract string GetName();
    public abstract int GetPrice();
    public abstract Currency GetCurrency();
    public abstract int GetBlueprintsPrice();
    public abstract Sprite GetSprite();

    public abstract void Purchase();
    public abstract void Apply();
    public abstract void SetPreview();

    public abstract bool IsOwned();
    public abstract bool IsSelected();
    public abstract bool IsAvailable();
    public abstract bool IsExtraContent();

    /// <summary>
    /// -1 is the no-countdown value; the card shows a timer only for values above 0.
    /// </summary>
    public virtual float GetRemainingContentTime() {
        return -1.0f;
    }
}

/// <summary>
/// Floor version; the outer and inner wall classes below follow the same pattern with their own
/// PaintShop and TimedContentManager members.
/// </summary>
public class FloorPaintShopCardData : PaintShopCardData {

    private FloorPaintType paintType;
    public FloorPaintShopCardData(FloorPaintType paintType) {
        this.paintType = paintType;
    }

    /// <summary>
    /// Uses the non-preview path, so an unowned paint is ignored and an owned one also clears the
    /// floor preview.
    /// </summary>
    public override void Apply() {
        PaintShop.Instance.SetFloorPaint(paintType);
    }

    public override int GetBlueprintsPrice() {
        return PaintDefinition.GetFloorDefinition(paintType).GetBlueprintsPrice();
    }

    public override string GetName() {
        return PaintDefinition.GetFloorDefinition(paintType).GetName();
    }

    public override int GetPrice() {
        return PaintDefinition.GetFloorDefinition(paintType).GetPrice();
    }

    public override Currency GetCurrency()  {
        return PaintDefinition.GetFloorDefinition(paintType).GetCurrency();
    }

    public override Sprite GetSprite() {
        return PaintDefinition.GetFloorDefinition(paintType).GetSprite();
    }

    public override bool IsOwned() {
        return PaintShop.Instance.IsFloorPaintOwned(paintType);
    }

    /// <summary>
    /// True only for the applied floor paint while no floor preview is active, so starting a
    /// preview deselects every floor card.
    /// </summary>
    public override bool IsSelected() {
        return paintType == PaintShop.Instance.CurrentFloorPaint && PaintShop.Instance.CurrentPreviewFloorPaint == FloorPaintType.None;
    }

    /// <summary>
    /// Owned paints and regular paints are always listed; only unowned extra content depends on
    /// TimedContentManager.
    /// </summary>
    public override bool IsAvailable() {
        if (IsOwned()) {
            return true;
        }

        if (IsExtraContent()) {
            return TimedContentManager.Instance.IsFloorAvailable(paintType);
        } else {
            return true;
        }
    }

    public override bool IsExtraContent() {
        return PaintDefinition.GetFloorDefinition(paintType).IsExtraContent;
    }

    /// <summary>
    /// Owned or regular paints get -1 from the base. Unowned extra content asks TimedContentManager
    /// for its remaining time.
    /// </summary>
    public override float GetRemainingContentTime() {
        
        if (IsOwned() || !IsExtraContent()) {
            return base.GetRemainingContentTime();
        }

        return TimedContentManager.Instance.GetMaxRemainingFloorTime(paintType);
    }

    /// <summary>
    /// BuyFloorPaint is called with its default setActive of true, so the bought paint is applied
    /// at once.
    /// </summary>
    public override void Purchase() {
        PaintShop.Instance.BuyFloorPaint(paintType);
    }

    /// <summary>
    /// The preview flag skips the ownership check, so unowned paints can be shown on the floor.
    /// </summary>
    public override void SetPreview() {
        PaintShop.Instance.SetFloorPaint(paintType, true);
    }
}

/// <summary>
/// The outer-wall slot, wired to the outer-wall members of PaintShop, PaintDefinition and
/// TimedContentManager.
/// </summary>
public class OuterWallPaintShopCardData : PaintShopCardData {

    private OuterWallPaintType paintType;
    public OuterWallPaintShopCardData(OuterWallPaintType paintType) {
        this.paintType = paintType;
    }

    public override void Apply() {
        PaintShop.Instance.SetOuterWallPaint(paintType);
    }

    public override int GetBlueprintsPrice() {
        return PaintDefinition.GetOuterWallDefinition(paintType).GetBlueprintsPrice();
    }

    public override string GetName() {
        return PaintDefinition.GetOuterWallDefinition(paintType).GetName();
    }

    public override int GetPrice() {
        return PaintDefinition.GetOuterWallDefinition(paintType).GetPrice();
    }

    public override Currency GetCurrency() {
        return PaintDefinition.GetOuterWallDefinition(paintType).GetCurrency();
    }

    public override Sprite GetSprite() {
        return PaintDefinition.GetOuterWallDefinition(paintType).GetSprite();
    }

    public override bool IsOwned() {
        return PaintShop.Instance.IsOuterWallPaintOwned(paintType);
    }

    public override bool IsSelected() {
        // A preview of any outer-wall paint makes this false for every outer-wall card.
        return paintType == PaintShop.Instance.CurrentOuterWallPaint && PaintShop.Instance.CurrentPreviewOuterWallPaint == OuterWallPaintType.None;
    }

    /// <summary>
    /// Unowned extra content is listed only while TimedContentManager reports it as available.
    /// </summary>
    public override bool IsAvailable() {
        if (IsOwned()) {
            return true;
        }

        if (IsExtraContent()) {
            return TimedContentManager.Instance.IsOuterWallAvailable(paintType);
        } else {
            return true;
        }
    }

    public override float GetRemainingContentTime() {

        if (IsOwned() || !IsExtraContent()) {
            return base.GetRemainingContentTime();
        }

        return TimedContentManager.Instance.GetMaxRemainingOuterWallTime(paintType);
    }

    public override bool IsExtraContent() {
        return PaintDefinition.GetOuterWallDefinition(paintType).IsExtraContent;
    }

    public override void Purchase() {
        PaintShop.Instance.BuyOuterWallPaint(paintType);
    }

    public override void SetPreview() {
        PaintShop.Instance.SetOuterWallPaint(paintType, true);
    }
}

/// <summary>
/// The inner-wall slot; its Apply and SetPreview repaint the corners of every room through
/// PaintShop.
/// </summary>
public class InnerWallPaintShopCardData : PaintShopCardData {

    private InnerWallPaintType paintType;
    public InnerWallPaintShopCardData(InnerWallPaintType paintType) {
        this.paintType = paintType;
    }

    public override void Apply() {
        PaintShop.Instance.SetInnerWallPaint(paintType);
    }

    public override int GetBlueprintsPrice() {
        return PaintDefinition.GetInnerWallDefinition(paintType).GetBlueprintsPrice();
    }

    public override string GetName() {
        return PaintDefinition.GetInnerWallDefinition(paintType).GetName();
    }

    public override int GetPrice() {
        return PaintDefinition.GetInnerWallDefinition(paintType).GetPrice();
    }

    public override Currency GetCurrency() {
        return PaintDefinition.GetInnerWallDefinition(paintType).GetCurrency();
    }

    public override Sprite GetSprite() {
        return PaintDefinition.GetInnerWallDefinition(paintType).GetSprite();
    }

    public override bool IsOwned() {
        return PaintShop.Instance.IsInnerWallPaintOwned(paintType);
    }

    public override bool IsSelected() {
        return paintType == PaintShop.Instance.CurrentInnerWallPaint && PaintShop.Instance.CurrentPreviewInnerWallPaint == InnerWallPaintType.None;
    }

    public override bool IsAvailable() {
        if (IsOwned()) {
            return true;
        }

        if (IsExtraContent()) {
            return TimedContentManager.Instance.IsInnerWallAvailable(paintType);
        } else {
            return true;
        }
    }

    /// <summary>
    /// Same rule as the other slots: -1 unless the paint is unowned extra content.
    /// </summary>
    public override float GetRemainingContentTime() {

        if (IsOwned() || !IsExtraContent()) {
            return base.GetRemainingContentTime();
        }

        return TimedContentManager.Instance.GetMaxRemainingInnerWallTime(paintType);
    }

    public override bool IsExtraContent() {
        return PaintDefinition.GetInnerWallDefinition(paintType).IsExtraContent;
    }

    public override void Purchase() {
        PaintShop.Instance.BuyInnerWallPaint(paintType);
    }

    public override void SetPreview() {
        // As a preview, this paints the corners but leaves CurrentInnerWallPaint unchanged.
        PaintShop.Instance.SetInnerWallPaint(paintType, true);
    }
}
