using UnityEngine;

/// <summary>
/// Turns taps on the grid into selections: a room or prop opens its details (or, holding stored
/// money, pays it to the player), a closed block offers its purchase, any other cell becomes the
/// selected cell. While an item is placed or moved, a tap moves it. Lives in the grid scene.
/// </summary>
public class InputManager : MonoBehaviour
{
    public static InputManager Instance { get; private set; }

    public GridCell SelectedCell { get; set; }

    public bool CanSelectItems { get; private set; } = true;
    public bool CanBuyBlocks { get; private set; } = true;
    public bool CanMoveCamera { get; private set; } = true;

    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// A visited hospital can only be looked at; the camera follows the tutorial's locks.
    /// </summary>
    public void UpdateAllowedInput()
    {
        bool visiting = GameStateManager.IsVisitingHospital;
        CanSelectItems = !visiting;
        CanBuyBlocks = !visiting;
        CanMoveCamera = TutorialActionManager.CanMoveCamera();
    }

    public void TapCell(int x, int y)
    {
        TapCell(GridManager.Instance.GetGridCell(x, y));
    }

    public void TapCell(GridCell cell)
    {
        UpdateAllowedInput();
        if (cell == null || GameStateManager.IsLoadingHospital)
        {
            return;
        }
        if (GameStateManager.Instance.IsMovingGridItem())
        {
            GameController.Instance.MoveCurrentItemToCell(cell);
            return;
        }
        if (cell.OwningBlock != null && !cell.OwningBlock.IsOpen)
        {
            if (CanBuyBlocks)
            {
                GameController.Instance.RevertToIdle();
                PurchaseBlockPanel.Instance.Refresh(cell.BlockRegion);
            }
            return;
        }
        if (!CanSelectItems)
        {
            return;
        }

        IInfoObject target = null;
        if (cell.PlacedProp != null)
        {
            target = cell.PlacedProp;
        }
        else if (cell.IsRoomOwned)
        {
            target = RoomManager.GetRoomById(cell.OwningRoomId, true);
        }

        GridItem tappedItem = target != null ? target.GetGridItem() : null;
        if (tappedItem != null && tappedItem.CanCollectMoney())
        {
            // The coin marker over a room or vending machine with stored money takes the tap.
            tappedItem.CollectMoney();
            SelectedCell = null;
        }
        else if (target != null && TutorialActionManager.CanSelectItem(target))
        {
            GameController.Instance.DetailsTapped(target);
            SelectedCell = null;
        }
        else
        {
            GameController.Instance.RevertToIdle();
            SelectedCell = cell;
        }
        if (UIController.Instance != null)
        {
            UIController.Instance.UpdateUIState();
        }
    }
}
