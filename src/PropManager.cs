using System.Collections.Generic;

/// <summary>
/// The props placed in the hospital.
/// </summary>
public static class PropManager
{
    public static List<Prop> PlacedProps = new List<Prop>();

    /// <summary>
    /// Null for -1 or an id no placed prop has.
    /// </summary>
    public static Prop GetPropById(long id)
    {
        if (id == -1)
        {
            return null;
        }
        return PlacedProps.Find(prop => prop.ItemId == id);
    }

    /// <summary>
    /// Props of the type in the given variation; a negative variation counts every variation.
    /// </summary>
    public static int GetPlacedPropsCount(PropType propType, int variation = -1)
    {
        return PlacedProps.FindAll(prop => prop.PropType == propType && (variation < 0 || prop.ModelVariation == variation)).Count;
    }

    public static List<Prop> GetPlacedPropsOfType(PropType propType)
    {
        return PlacedProps.FindAll(prop => prop.PropType == propType);
    }

    /// <summary>
    /// Props standing in the halls, outside every room (the ones the hospital save keeps).
    /// </summary>
    public static List<Prop> GetCorridorProps()
    {
        return PlacedProps.FindAll(prop => prop.CenterCell != null && !prop.CenterCell.IsRoomOwned);
    }
}
