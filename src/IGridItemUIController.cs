using UnityEngine;

/// <summary>
/// The world-space markers shown over a grid item.
/// </summary>
public interface IGridItemUIController
{
    Vector3 GetClaimMoneyMarkerPosition();

    void ToggleRangeImage(bool flag);

    void ToggleUnreachableImage(bool flag);
}
