using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Static catalogue of the paints sold in the paint shop, one table per category (floors, inner
/// walls, outer walls). Each entry holds a localization key, the asset names ResourcesManager loads
/// from Paint/Floor, Paint/Wall and Paint/Outer, and the shop price. Every enum value except None
/// needs an entry here, because ResourcesManager and the shop list walk the whole enum.
/// </summary>
public abstract class PaintDefinition
{
    /// <summary>
    /// Localization key of the paint name; GetName returns the translated text.
    /// </summary>
    public string Name;
    /// <summary>
    /// Asset names relative to the category folder, e.g. "Floor_Wood" is loaded as
    /// Paint/Floor/Floor_Wood.
    /// </summary>
    public string MaterialName;
    public string SpriteName;
    /// <summary>
    /// Price is read together with Currency: 5000 with Currency.Regular is coins, 30 with
    /// Currency.Premium is diamonds. A price of 0 hides the price panel on the shop card.
    /// </summary>
    public int Price;
    public Currency Currency;
    /// <summary>
    /// Blueprints asked on top of the price; the shop checks them but only the money is deducted.
    /// </summary>
    public int BlueprintsPrice;
    /// <summary>
    /// Timed-offer paints: the shop lists them only while TimedContentManager reports them
    /// available, unless the player already owns them.
    /// </summary>
    public bool IsExtraContent;

    protected PaintDefinition(string name, string materialName, string spriteName, int price,
        Currency currency = Currency.Regular, int blueprintsPrice = 0, bool isExtraContent = false)
    {
        Name = name;
        MaterialName = materialName;
        SpriteName = spriteName;
        Price = price;
        Currency = currency;
        BlueprintsPrice = blueprintsPrice;
        IsExtraContent = isExtraContent;
    }

    public string GetName()
    {
        return LocalizationManager.GetText(Name);
    }

    public int GetPrice()
    {
        return Price;
    }

    public Currency GetCurrency()
    {
        return Currency;
    }

    public int GetBlueprintsPrice()
    {
        return BlueprintsPrice;
    }

    /// <summary>
    /// The loaded assets live in ResourcesManager's paint tables, keyed by the paint type each
    /// subclass holds.
    /// </summary>
    public abstract Material GetMaterial();

    public abstract Sprite GetSprite();

    #region Floors
    /// <summary>
    /// Basic is owned from the start and never bought, so it is free. The coin paint also asks
    /// for blueprints, like a room upgrade; the diamond paints are priced like premium props.
    /// </summary>
    private static readonly Dictionary<FloorPaintType, FloorPaintDefinition> floorDefinitions = new Dictionary<FloorPaintType, FloorPaintDefinition>()
    {
        { FloorPaintType.Basic, new FloorPaintDefinition(FloorPaintType.Basic, "PAINT_DEF_FLOOR_BASIC_NAME", "Floor_Basic", "floor_basic_ui", 0) },
        { FloorPaintType.Wood, new FloorPaintDefinition(FloorPaintType.Wood, "PAINT_DEF_FLOOR_WOOD_NAME", "Floor_Wood", "floor_wood_ui", 5000, blueprintsPrice: 2) },
        { FloorPaintType.Marble, new FloorPaintDefinition(FloorPaintType.Marble, "PAINT_DEF_FLOOR_MARBLE_NAME", "Floor_Marble", "floor_marble_ui", 30, Currency.Premium) },
        { FloorPaintType.Festive, new FloorPaintDefinition(FloorPaintType.Festive, "PAINT_DEF_FLOOR_FESTIVE_NAME", "Floor_Festive", "floor_festive_ui", 40, Currency.Premium, isExtraContent: true) },
    };
    #endregion

    #region Inner walls
    private static readonly Dictionary<InnerWallPaintType, WallPaintDefinition> innerWallDefinitions = new Dictionary<InnerWallPaintType, WallPaintDefinition>()
    {
        { InnerWallPaintType.Basic, new WallPaintDefinition(InnerWallPaintType.Basic, "PAINT_DEF_WALL_BASIC_NAME", "Wall_Basic", "wall_basic_ui", 0) },
        { InnerWallPaintType.Mint, new WallPaintDefinition(InnerWallPaintType.Mint, "PAINT_DEF_WALL_MINT_NAME", "Wall_Mint", "wall_mint_ui", 4000, blueprintsPrice: 2) },
        { InnerWallPaintType.Wallpaper, new WallPaintDefinition(InnerWallPaintType.Wallpaper, "PAINT_DEF_WALL_WALLPAPER_NAME", "Wall_Wallpaper", "wall_wallpaper_ui", 25, Currency.Premium) },
        { InnerWallPaintType.Festive, new WallPaintDefinition(InnerWallPaintType.Festive, "PAINT_DEF_WALL_FESTIVE_NAME", "Wall_Festive", "wall_festive_ui", 35, Currency.Premium, isExtraContent: true) },
    };
    #endregion

    #region Outer walls
    private static readonly Dictionary<OuterWallPaintType, OuterPaintDefinition> outerWallDefinitions = new Dictionary<OuterWallPaintType, OuterPaintDefinition>()
    {
        { OuterWallPaintType.Basic, new OuterPaintDefinition(OuterWallPaintType.Basic, "PAINT_DEF_OUTER_BASIC_NAME", "Outer_Basic", "outer_basic_ui", 0) },
        { OuterWallPaintType.Brick, new OuterPaintDefinition(OuterWallPaintType.Brick, "PAINT_DEF_OUTER_BRICK_NAME", "Outer_Brick", "outer_brick_ui", 6000, blueprintsPrice: 3) },
        { OuterWallPaintType.Stone, new OuterPaintDefinition(OuterWallPaintType.Stone, "PAINT_DEF_OUTER_STONE_NAME", "Outer_Stone", "outer_stone_ui", 35, Currency.Premium) },
        { OuterWallPaintType.Festive, new OuterPaintDefinition(OuterWallPaintType.Festive, "PAINT_DEF_OUTER_FESTIVE_NAME", "Outer_Festive", "outer_festive_ui", 45, Currency.Premium, isExtraContent: true) },
    };
    #endregion

    /// <summary>
    /// None and any type without an entry fall back to the Basic paint after logging an error, so
    /// the environment always receives a material.
    /// </summary>
    public static FloorPaintDefinition GetFloorDefinition(FloorPaintType paintType)
    {
        if (floorDefinitions.ContainsKey(paintType))
        {
            return floorDefinitions[paintType];
        }

        Debug.LogError("No floor paint definition for " + paintType + ", using the basic floor.");
        return floorDefinitions[FloorPaintType.Basic];
    }

    public static WallPaintDefinition GetInnerWallDefinition(InnerWallPaintType paintType)
    {
        if (innerWallDefinitions.ContainsKey(paintType))
        {
            return innerWallDefinitions[paintType];
        }

        Debug.LogError("No inner wall paint definition for " + paintType + ", using the basic wall.");
        return innerWallDefinitions[InnerWallPaintType.Basic];
    }

    public static OuterPaintDefinition GetOuterWallDefinition(OuterWallPaintType paintType)
    {
        if (outerWallDefinitions.ContainsKey(paintType))
        {
            return outerWallDefinitions[paintType];
        }

        Debug.LogError("No outer wall paint definition for " + paintType + ", using the basic outer wall.");
        return outerWallDefinitions[OuterWallPaintType.Basic];
    }
}
