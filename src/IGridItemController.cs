using UnityEngine;

/// <summary>
/// The world model of a grid item: where it stands, how it is tinted while placed and which layer
/// its colliders use.
/// </summary>
public interface IGridItemController
{
    void UpdateModelPosition(Vector3 position);

    void PaintGridItem(ItemPlacementState state);

    void SetColliderLayer(int layer);

    void HighlightObjectSelection();

    GameObject GetGameObject();
}
