/*
 * Stores a grid item's centre cell and rotation as a three-element Coords array, while also
 * accepting separate grid_x, grid_y and rotation fields. After loading, UpdateLoadedContainer
 * fills whichever form is missing from the other. Before saving, the separate fields are nulled so
 * only Coords is written.
 */
using Newtonsoft.Json;
using UnityEngine;

public class GridItemContainer : HospitalItemContainer
{
    [JsonProperty("grid_x", NullValueHandling = NullValueHandling.Ignore)]
    public int? GridX;

    [JsonProperty("grid_y", NullValueHandling = NullValueHandling.Ignore)]
    public int? GridY;

    [JsonProperty("rotation", NullValueHandling = NullValueHandling.Ignore)]
    public int? Rotation;

    [JsonProperty("coords")]
    public int[] Coords;

    public GridItemContainer()
    {
    }
    public GridItemContainer(GridItem gridItem)
    {
        if (gridItem == null)
        {
            return;
        }

        GridX = null;
        GridY = null;
        Rotation = null;
        // The order is x, y, rotation. The separate fields stay null so they are left out of the
        // JSON.
        Coords = new int[3];
        Coords[0] = gridItem.CenterCell.GridX;
        Coords[1] = gridItem.CenterCell.GridY;
        Coords[2] = (int)gridItem.CurrentItemRotation;
    }

    public override void UpdateLoadedContainer()
    {
        base.UpdateLoadedContainer();

        // Example: JSON with grid_x 4, grid_y 7 and no coords gives Coords {4, 7, 0}, because
        // missing values become 0.
        if (Coords == null)
        {
            Coords = new int[3];
            Coords[0] = GridX.GetValueOrDefault();
            Coords[1] = GridY.GetValueOrDefault();
            Coords[2] = Rotation.GetValueOrDefault();
        }
        else
        {
            // When Coords is present, it overrides any separate fields that were also loaded.
            GridX = Coords[0];
            GridY = Coords[1];
            Rotation = Coords[2];
        }
    }

    public override void PrepareContainerForSave()
    {
        base.PrepareContainerForSave();

        GridX = null;
        GridY = null;
        Rotation = null;
    }
}
