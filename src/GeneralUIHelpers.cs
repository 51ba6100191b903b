using UnityEngine;
using EnhancedUI.EnhancedScroller;

/// <summary>
/// Helper script to route calls based on action ids from the tutorial manager
/// </summary>
public class GeneralUIHelpers : MonoBehaviour
{
    public static void GoToWarehouseStore()
    {
        var warehouseShopButton = UIController.Instance.WarehouseShopController.WarehouseShopWorldButton;
        // The camera moves only if the world button exists; the shop opens either way.
        if (warehouseShopButton != null)
        {
            CameraManager.Instance.AnimateCameraOverTarget(warehouseShopButton.transform.position, false);
        }
        UIController.Instance.WarehouseShopController.ToggleVisibility(true);
        UIController.Instance.WarehouseShopController.ToggleProductionPanel(true);
        UIController.Instance.WarehouseShopController.Refresh();
    }

    /// <summary>
    /// Selects the person given and centers the camera on them.
    /// </summary>
    /// <param name="person">Person.</param>
    public static void SelectPerson(Person person)
    {
        // Null is ignored so callers can pass a lookup result without checking.
        if (person == null) return;
        CameraManager.Instance.AnimateCameraOverTarget(person.Position, false);
        GameController.Instance.DetailsTapped(person);
        UIController.Instance.UpdateUIState();
    }
}
