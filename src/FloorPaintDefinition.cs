using UnityEngine;

/// <summary>
/// One floor paint of the PaintDefinition catalogue. Its assets are loaded from Paint/Floor by
/// ResourcesManager and looked up by PaintType.
/// </summary>
public class FloorPaintDefinition : PaintDefinition
{
    public FloorPaintType PaintType;

    public FloorPaintDefinition(FloorPaintType paintType, string name, string materialName, string spriteName, int price,
        Currency currency = Currency.Regular, int blueprintsPrice = 0, bool isExtraContent = false)
        : base(name, materialName, spriteName, price, currency, blueprintsPrice, isExtraContent)
    {
        PaintType = paintType;
    }

    public override Material GetMaterial()
    {
        return ResourcesManager.Instance.GetPaintMaterial(PaintType);
    }

    /// <summary>
    /// Sprites are only present once ResourcesManager has loaded its paint resources.
    /// </summary>
    public override Sprite GetSprite()
    {
        return ResourcesManager.Instance.GetPaintSprite(PaintType);
    }
}
