using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A strip of walkable cells outside the blocks. A pathway that links blocks becomes a corridor once
/// every block it links is open; one that links none is the street outside and is always open.
/// </summary>
public class PathwayDefinition
{
    public Vector2 LowerLeft;
    public Vector2 Size;
    public int[] ConnectedBlocks;

    public PathwayDefinition(Vector2 lowerLeft, Vector2 size, params int[] connectedBlocks)
    {
        LowerLeft = lowerLeft;
        Size = size;
        ConnectedBlocks = connectedBlocks;
    }

    public bool IsOutside { get { return ConnectedBlocks == null || ConnectedBlocks.Length == 0; } }

    /// <summary>
    /// Each strip fills the gap between the facing edges of the blocks it links (see the block
    /// coordinates in GridDefinition); the first one runs from the entrance at (1, 25) to the lobby.
    /// </summary>
    public static List<PathwayDefinition> MainGridPathways = new List<PathwayDefinition>()
    {
        new PathwayDefinition(new Vector2(1f, 25f), new Vector2(4f, 1f)),
        new PathwayDefinition(new Vector2(21f, 11f), new Vector2(2f, 3f), 8, 1),
        new PathwayDefinition(new Vector2(17f, 36f), new Vector2(2f, 3f), 8, 13),
        new PathwayDefinition(new Vector2(23f, 34f), new Vector2(3f, 2f), 8, 10),
        new PathwayDefinition(new Vector2(41f, 33f), new Vector2(3f, 2f), 11, 12),
        new PathwayDefinition(new Vector2(48f, 12f), new Vector2(3f, 2f), 7, 17),
        new PathwayDefinition(new Vector2(59f, 30f), new Vector2(3f, 2f), 12, 20),
    };
}
