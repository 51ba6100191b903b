using UnityEngine;

/// <summary>
/// The player's hand in the hospital: what is selected (room, prop or person) and the placement or
/// movement of a grid item, mirrored in GameStateManager's state. Lives in the grid scene.
/// </summary>
public class GameController : MonoBehaviour
{
    public static GameController Instance { get; private set; }

    public Transform RoomsParent;
    public Transform PropsParent;
    public GameObject ThoughtBubblesParent;

    public Room CurrentRoom { get; private set; }
    public Prop CurrentProp { get; private set; }
    public Person CurrentPerson { get; private set; }

    private static readonly ItemRotation[] rotationOrder = { ItemRotation.UP, ItemRotation.RIGHT, ItemRotation.DOWN, ItemRotation.LEFT };

    private void Awake()
    {
        Instance = this;
        CreateGameObjectParents();
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// Creates the parents of the world objects that are still missing.
    /// </summary>
    public void CreateGameObjectParents()
    {
        if (RoomsParent == null)
        {
            RoomsParent = CreateParent("Rooms").transform;
        }
        if (PropsParent == null)
        {
            PropsParent = CreateParent("Props").transform;
        }
        if (ThoughtBubblesParent == null)
        {
            ThoughtBubblesParent = CreateParent("ThoughtBubbles");
        }
    }

    private GameObject CreateParent(string objectName)
    {
        GameObject parent = new GameObject(objectName);
        parent.transform.SetParent(transform);
        return parent;
    }

    public void DestroyGameObjectChildren()
    {
        Transform[] parents = { RoomsParent, PropsParent, ThoughtBubblesParent != null ? ThoughtBubblesParent.transform : null };
        for (int i = 0; i < parents.Length; i++)
        {
            if (parents[i] == null)
            {
                continue;
            }
            for (int j = parents[i].childCount - 1; j >= 0; j--)
            {
                Destroy(parents[i].GetChild(j).gameObject);
            }
        }
    }

    private GridItem CurrentGridItem
    {
        get { return CurrentRoom != null ? (GridItem)CurrentRoom : CurrentProp; }
    }

    private Vector3 GetPlacementSearchPosition()
    {
        if (CameraManager.Instance != null)
        {
            return CameraManager.Instance.GetScreenCenter();
        }
        GridCell entrance = GridManager.Instance.GetEntranceCell();
        return entrance != null ? entrance.Position : Vector3.zero;
    }

    /// <summary>
    /// Starts placing a new room of the type on the free cell nearest the screen center. Paying
    /// happens when the placement is confirmed.
    /// </summary>
    public bool BuyNewRoom(RoomType roomType)
    {
        if (GameStateManager.IsVisitingHospital || !RoomManager.CanPurchaseRoom(roomType))
        {
            return false;
        }
        RevertToIdle();

        Room room = Hospital.NewRoom(roomType, -1);
        GridCell cell = room.GetNearestValidCell(GetPlacementSearchPosition());
        if (cell == null)
        {
            Hospital.DestroyModel(room);
            return false;
        }
        room.BeginRelocation();
        room.MoveToCell(cell, true);
        CurrentRoom = room;
        GameStateManager.Instance.CurrentGameState = GameState.RoomPlacement;
        TutorialActionManager.RoomPlacementStarted(room);
        return true;
    }

    /// <summary>
    /// Starts placing a new prop; false when it is locked for the player's level or not affordable.
    /// </summary>
    public bool BuyNewProp(PropType propType, int variation)
    {
        if (GameStateManager.IsVisitingHospital || PlayerProfile.CurrentPlayer.Level < PropDefinition.GetPropUnlockLevel(propType, variation)
            || !PlayerProfile.CurrentPlayer.CanPay(PropDefinition.GetPropPrice(propType, variation), PropDefinition.GetPropCurrency(propType, variation)))
        {
            return false;
        }
        RevertToIdle();

        Prop prop = Hospital.PrepareProp(propType, variation, -1);
        GridCell cell = prop.GetNearestValidCell(GetPlacementSearchPosition());
        if (cell == null)
        {
            Hospital.DestroyModel(prop);
            return false;
        }
        prop.BeginRelocation();
        prop.MoveToCell(cell, true);
        CurrentProp = prop;
        GameStateManager.Instance.CurrentGameState = GameState.PropPlacement;
        TutorialActionManager.PropPlacementStarted(prop);
        return true;
    }

    /// <summary>
    /// Moves the item being placed or moved onto the cell.
    /// </summary>
    public void MoveCurrentItemToCell(GridCell cell)
    {
        if (GameStateManager.Instance.IsMovingGridItem() && CurrentGridItem != null)
        {
            CurrentGridItem.MoveToCell(cell, false);
        }
    }

    public void MoveCurrentItemToCell(int x, int y)
    {
        MoveCurrentItemToCell(GridManager.Instance.GetGridCell(x, y));
    }

    /// <summary>
    /// Turns the item being placed or moved a quarter clockwise, on its current cell.
    /// </summary>
    public void RotateCurrentItem()
    {
        GridItem item = CurrentGridItem;
        if (!GameStateManager.Instance.IsMovingGridItem() || item == null)
        {
            return;
        }
        ItemRotation next = rotationOrder[((int)item.CurrentItemRotation + 1) % rotationOrder.Length];
        if (CurrentRoom != null)
        {
            CurrentRoom.SetRoomRotation(next);
        }
        else
        {
            item.CurrentItemRotation = next;
        }
        item.MoveToCell(item.CenterCell, true);
    }

    /// <summary>
    /// Selected room or prop starts moving, when it may be moved.
    /// </summary>
    public bool StartItemMovement()
    {
        GameState state = GameStateManager.Instance.CurrentGameState;
        GridItem item = CurrentGridItem;
        if ((state != GameState.RoomDetails && state != GameState.PropDetails) || item == null || !item.CanBeMoved())
        {
            return false;
        }
        item.DetailsDeselected();
        item.BeginRelocation();
        GameStateManager.Instance.CurrentGameState = CurrentRoom != null ? GameState.RoomMovement : GameState.PropMovement;
        return true;
    }

    /// <summary>
    /// Places the new item or fixes the moved one at its current cell; the item's own placement
    /// pays for a new item (a new room starts its construction). False when the spot is invalid or
    /// the player can't pay, and the placement goes on.
    /// </summary>
    public bool ConfirmItemPlacement()
    {
        GridItem item = CurrentGridItem;
        if (!GameStateManager.Instance.IsMovingGridItem() || item == null || !item.IsPositionValid())
        {
            return false;
        }

        // The placement ends before the item lands, so that what its landing sets off (the handyman
        // tutorial selects the new closet) stands; a failed landing takes the placement back up.
        Room room = CurrentRoom;
        Prop prop = CurrentProp;
        GameState placementState = GameStateManager.Instance.CurrentGameState;
        ClearSelection();
        if (room != null)
        {
            Hospital.PlaceRoom(room);
        }
        else
        {
            Hospital.PlaceProp(prop);
        }
        if (room != null ? !room.IsRegistered : !prop.IsRegistered)
        {
            CurrentRoom = room;
            CurrentProp = prop;
            GameStateManager.Instance.CurrentGameState = placementState;
            return false;
        }

        if (UIController.Instance != null)
        {
            UIController.Instance.UpdateUIState();
        }
        return true;
    }

    /// <summary>
    /// The movement bar's store button: the selected placed room leaves the hospital and is kept in
    /// storage at its level.
    /// </summary>
    public bool StoreCurrentRoom()
    {
        Room room = CurrentRoom;
        if (room == null || !RoomManager.PlacedRooms.Contains(room))
        {
            return false;
        }
        RevertToIdle();
        room.ItemDeleted();
        RoomManager.StoreRoom(room.RoomType, room.Level);
        return true;
    }

    /// <summary>
    /// Drops a placement, puts a moved item back and deselects whatever was selected.
    /// </summary>
    public void RevertToIdle()
    {
        GridItem item = CurrentGridItem;
        switch (GameStateManager.Instance.CurrentGameState)
        {
            case GameState.RoomPlacement:
            case GameState.PropPlacement:
                if (item != null)
                {
                    Hospital.DestroyModel(item);
                }
                break;
            case GameState.RoomMovement:
            case GameState.PropMovement:
                if (item != null)
                {
                    item.CancelRelocation();
                }
                break;
            case GameState.RoomDetails:
            case GameState.PropDetails:
                if (item != null)
                {
                    item.DetailsDeselected();
                }
                break;
        }
        ClearSelection();
    }

    /// <summary>
    /// Forgets the selection without touching the game state; an item that was never placed is
    /// dropped.
    /// </summary>
    public void DeselectCurrentItem()
    {
        if (CurrentRoom != null && !RoomManager.PlacedRooms.Contains(CurrentRoom) && !RoomManager.ConstructionSites.Contains(CurrentRoom))
        {
            Hospital.DestroyModel(CurrentRoom);
        }
        else if (CurrentProp != null && !PropManager.PlacedProps.Contains(CurrentProp))
        {
            Hospital.DestroyModel(CurrentProp);
        }
        else if (CurrentGridItem != null)
        {
            CurrentGridItem.DetailsDeselected();
        }
        CurrentRoom = null;
        CurrentProp = null;
        CurrentPerson = null;
    }

    public void ClearSelection()
    {
        CurrentRoom = null;
        CurrentProp = null;
        CurrentPerson = null;
        GameStateManager.Instance.CurrentGameState = GameState.Idle;
    }

    /// <summary>
    /// Selects a room, prop or person for its details panel; ignored while an item is being placed
    /// or moved and while visiting.
    /// </summary>
    public void DetailsTapped(IInfoObject infoObject)
    {
        if (infoObject == null || GameStateManager.IsVisitingHospital || GameStateManager.Instance.IsMovingGridItem())
        {
            return;
        }
        RevertToIdle();

        GridItem item = infoObject.GetGridItem();
        Person person = infoObject.GetPerson();
        if (item is Room)
        {
            CurrentRoom = (Room)item;
            GameStateManager.Instance.CurrentGameState = GameState.RoomDetails;
            item.DetailsSelected();
            TutorialActionManager.RoomDetailsSelected(CurrentRoom);
        }
        else if (item is Prop)
        {
            CurrentProp = (Prop)item;
            GameStateManager.Instance.CurrentGameState = GameState.PropDetails;
            item.DetailsSelected();
        }
        else if (person != null)
        {
            CurrentPerson = person;
            GameStateManager.Instance.CurrentGameState = GameState.PersonDetails;
            TutorialActionManager.PersonSelected(person);
        }
    }
}
