/*
 * Resolves the project's named Unity layers through one getter per fixed layer name, all going
 * through GetLayer.
 */
using UnityEngine;

public class LayerManager
{
    /// <summary>
    /// The names are mutable static fields, so reassigning one changes what its getter resolves
    /// from then on.
    /// </summary>
    public static string GridLayerName = "Grid";
    public static string ClickableLayerName = "Clickable";
    public static string DraggableLayerName = "Draggable";
    public static string RaycastPlaneLayerName = "Plane";
    public static string InactiveLayerName = "Inactive";
    public static string EmptyLayerName = "EmptyLayer";
    public static string UILayerName = "UI";
    public static string WorldUIName = "World UI";

    /// <summary>
    /// NameToLayer returns the layer index, or -1 for an unknown name. The implicit int conversion
    /// stores that index as the mask value, not as a 1 &lt;&lt; index bit.
    /// </summary>
    public static LayerMask GetLayer(string layerName)
    {
        return LayerMask.NameToLayer(layerName);
    }

    public static LayerMask GetInactiveObjectsLayer()
    {
        return GetLayer(InactiveLayerName);
    }

    public static LayerMask GetDraggableObjectsLayer()
    {
        return GetLayer(DraggableLayerName);
    }

    public static LayerMask GetClickableObjectsLayer()
    {
        return GetLayer(ClickableLayerName);
    }

    public static LayerMask GetRaycastPlaneObjectsLayer()
    {
        return GetLayer(RaycastPlaneLayerName);
    }

    public static LayerMask GetGridObjectsLayer()
    {
        return GetLayer(GridLayerName);
    }

    public static LayerMask GetEmptyLayerObjectsLayer()
    {
        return GetLayer(EmptyLayerName);
    }

    public static LayerMask GetUIObjectsLayer()
    {
        return GetLayer(UILayerName);
    }

    public static LayerMask GetWorldUIObjectsLayer()
    {
        return GetLayer(WorldUIName);
    }
}
