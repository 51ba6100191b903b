using Newtonsoft.Json;

public class TimedContentDataContainer
{
    [JsonProperty("props")]
    public PropType[] Props;

    [JsonProperty("prop_variations")]
    public int[] PropVariations;

    [JsonProperty("outer_walls")]
    public OuterWallPaintType[] OuterWalls;

    [JsonProperty("inner_walls")]
    public InnerWallPaintType[] InnerWalls;

    [JsonProperty("floors")]
    public FloorPaintType[] Floors;

    public TimedContentDataContainer() {}

    /// <summary>
    /// Props and PropVariations are parallel arrays: index i pairs a prop with its variation. The
    /// loop stops at the shorter array, so an unpaired tail never matches.
    /// </summary>
    public bool IsPropContained(PropType propType, int variation)
    {
        for (int i = 0; i < Props.Length && i < PropVariations.Length; i++)
        {
            if (Props[i] == propType && PropVariations[i] == variation)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Throws if OuterWalls was not in the JSON and stayed null; the same holds for the other
    /// lookups.
    /// </summary>
    public bool IsOuterWallContained(OuterWallPaintType OuterWallType)
    {
        for (int i = 0; i < OuterWalls.Length; i++)
        {
            if (OuterWalls[i] == OuterWallType)
            {
                return true;
            }
        }

        return false;
    }

    public bool IsInnerWallContained(InnerWallPaintType InnerWallType)
    {
        for (int i = 0; i < InnerWalls.Length; i++)
        {
            if (InnerWalls[i] == InnerWallType)
            {
                return true;
            }
        }

        return false;
    }

    public bool IsFloorContained(FloorPaintType FloorType)
    {
        for (int i = 0; i < Floors.Length; i++)
        {
            if (Floors[i] == FloorType)
            {
                return true;
            }
        }

        return false;
    }
}
