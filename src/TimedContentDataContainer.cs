/*
 * Lists the props, wall paints and floor paints covered by a piece of timed content, and answers
 * by linear search whether a given one is included. Every array starts empty, so a field absent
 * from the JSON makes its lookup return false instead of throwing.
 */
using Newtonsoft.Json;

public class TimedContentDataContainer
{
    [JsonProperty("props")]
    public PropType[] Props = new PropType[0];

    /// <summary>
    /// Paired by index with Props: PropVariations[i] is the variation of Props[i].
    /// </summary>
    [JsonProperty("prop_variations")]
    public int[] PropVariations = new int[0];

    [JsonProperty("outer_walls")]
    public OuterWallPaintType[] OuterWalls = new OuterWallPaintType[0];

    [JsonProperty("inner_walls")]
    public InnerWallPaintType[] InnerWalls = new InnerWallPaintType[0];

    [JsonProperty("floors")]
    public FloorPaintType[] Floors = new FloorPaintType[0];

    public TimedContentDataContainer() {}

    public bool IsPropContained(PropType propType, int variation)
    {
        // The loop stops at the shorter array, so a prop with no matching variation entry is never
        // found. Three props with two variations check only the first two pairs.
        for (int i = 0; i < Props.Length && i < PropVariations.Length; i++)
        {
            if (Props[i] == propType && PropVariations[i] == variation)
            {
                return true;
            }
        }

        return false;
    }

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
