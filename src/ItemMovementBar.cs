using UnityEngine;

/// <summary>
/// The bar of move, rotate and confirm buttons that follows a grid item while it is placed or
/// moved. UIController creates it from HorizontalMovementBarPrefab and positions it.
/// </summary>
public class ItemMovementBar : MonoBehaviour
{
    public void ToggleVisibility(bool flag)
    {
        gameObject.SetActive(flag);
    }
}
