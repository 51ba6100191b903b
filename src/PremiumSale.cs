using System.Collections.Generic;

/// <summary>
/// A diamond sale sent by the server: the packages it applies to, the extra diamonds and the bonus
/// items and paints a purchase of those packages grants, and how long it runs. A one-time sale ends
/// after its first purchase.
/// </summary>
public class PremiumSale
{
    public List<DiamondPackageType> TargetPackages;
    public string SaleTitle;
    public string SaleDesc;
    public PremiumSaleType SaleType;
    public TimeObject SaleTimer;

    public bool IsOneTimeSale;
    public bool IsCompleted;

    /// <summary>
    /// Share of the package's diamonds given on top, e.g. 0.5 adds half.
    /// </summary>
    public float DiamondsBonus;
    public int BonusBlueprints;
    public GiftBoxType[] BonusBoxes;
    public FloorPaintType[] BonusFloors;
    public InnerWallPaintType[] BonusInnerWalls;
    public OuterWallPaintType[] BonusOuterWalls;

    /// <summary>
    /// Missing lists in the container become empty ones, so the sale can be read without null
    /// checks.
    /// </summary>
    public PremiumSale(PremiumSaleContainer container)
    {
        TargetPackages = container.TargetPackages != null ? new List<DiamondPackageType>(container.TargetPackages) : new List<DiamondPackageType>();
        SaleTitle = container.SaleTitle ?? string.Empty;
        SaleDesc = container.SaleDescription ?? string.Empty;
        SaleType = container.SaleType;
        IsOneTimeSale = container.IsOneTimeSale;
        IsCompleted = false;
        SaleTimer = new TimeObject(TimeManager.Now, TimeManager.UnixTimeStampToDateTime(container.EndTime));

        PremiumSaleBonusContainer bonuses = container.SaleBonuses;
        DiamondsBonus = bonuses != null ? bonuses.BonusDiamonds : 0f;
        BonusBlueprints = bonuses != null ? bonuses.BonusBlueprints : 0;
        BonusBoxes = bonuses != null && bonuses.BonusBoxes != null ? bonuses.BonusBoxes : new GiftBoxType[0];
        BonusFloors = bonuses != null && bonuses.BonusFloors != null ? bonuses.BonusFloors : new FloorPaintType[0];
        BonusInnerWalls = bonuses != null && bonuses.BonusInnerWalls != null ? bonuses.BonusInnerWalls : new InnerWallPaintType[0];
        BonusOuterWalls = bonuses != null && bonuses.BonusOuterWalls != null ? bonuses.BonusOuterWalls : new OuterWallPaintType[0];
    }

    public bool IsActive()
    {
        return !IsCompleted && SaleTimer != null && !SaleTimer.HasFinished;
    }

    public bool HasBonusPaints()
    {
        return BonusFloors.Length > 0 || BonusInnerWalls.Length > 0 || BonusOuterWalls.Length > 0;
    }

    /// <summary>
    /// The shop price of every bonus paint added together.
    /// </summary>
    public int GetBonusPaintsValue()
    {
        int value = 0;
        for (int i = 0; i < BonusFloors.Length; i++)
        {
            value += PaintDefinition.GetFloorDefinition(BonusFloors[i]).GetPrice();
        }
        for (int i = 0; i < BonusInnerWalls.Length; i++)
        {
            value += PaintDefinition.GetInnerWallDefinition(BonusInnerWalls[i]).GetPrice();
        }
        for (int i = 0; i < BonusOuterWalls.Length; i++)
        {
            value += PaintDefinition.GetOuterWallDefinition(BonusOuterWalls[i]).GetPrice();
        }
        return value;
    }
}
