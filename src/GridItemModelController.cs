using UnityEngine;

/// <summary>
/// The world object of a room or prop, created by Hospital when the item is built. There is no mesh
/// to draw, so the placement tint, highlight and markers are kept as state on the object.
/// </summary>
public class GridItemModelController : MonoBehaviour, IGridItemController, IGridItemUIController
{
    public static readonly Vector3 ClaimMoneyMarkerOffset = new Vector3(0f, 1.5f, 0f);

    public GridItem Item;
    public ItemPlacementState PlacementState { get; private set; }
    public bool IsHighlighted { get; private set; }
    public bool IsRangeImageShown { get; private set; }
    public bool IsUnreachableImageShown { get; private set; }

    public static GridItemModelController Create(GridItem item, string objectName, Transform parent)
    {
        GameObject model = new GameObject(objectName);
        if (parent != null)
        {
            model.transform.SetParent(parent);
        }
        GridItemModelController controller = model.AddComponent<GridItemModelController>();
        controller.Item = item;
        item.GridItemController = controller;
        item.GridItemUIController = controller;
        return controller;
    }

    public void UpdateModelPosition(Vector3 position)
    {
        transform.position = position + GalvoviaSettings.GridItemMeshOffset;
    }

    /// <summary>
    /// Free ends the placement tint and any selection highlight.
    /// </summary>
    public void PaintGridItem(ItemPlacementState state)
    {
        PlacementState = state;
        if (state == ItemPlacementState.Free)
        {
            IsHighlighted = false;
        }
    }

    public void SetColliderLayer(int layer)
    {
        gameObject.layer = layer;
    }

    public void HighlightObjectSelection()
    {
        IsHighlighted = true;
    }

    public GameObject GetGameObject()
    {
        return gameObject;
    }

    public Vector3 GetClaimMoneyMarkerPosition()
    {
        return transform.position + ClaimMoneyMarkerOffset;
    }

    public void ToggleRangeImage(bool flag)
    {
        IsRangeImageShown = flag;
    }

    public void ToggleUnreachableImage(bool flag)
    {
        IsUnreachableImageShown = flag;
    }
}
