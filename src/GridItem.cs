using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Any item that occupies one or more spaces in the hopsital grid
/// (hospital room or prop, for example)
/// </summary>
public abstract class GridItem : IInfoObject
{
    private IGridItemController gridItemController;
    private IGridItemUIController gridItemUIController;

    public IGridItemController GridItemController
    {
        get
        {
            return gridItemController;
        }
        set
        {
            gridItemController = value;
        }
    }
    public IGridItemUIController GridItemUIController
    {
        get
        {
            return gridItemUIController;
        }
        set
        {
            gridItemUIController = value;
        }
    }

    private Vector3 position;
    public Vector3 Position
    {
        get
        {
            return position;
        }
        set
        {
            position = value;
            // Every assignment also moves the model through GridItemController, so the controller
            // must be set before Position is first written.
            GridItemController.UpdateModelPosition(position);
        }
    }

    // Item identifier
    protected long itemId = -1;
    public long ItemId
    {
        get
        {
            // The id is handed out lazily: the first read of an unset id (-1) takes the next value
            // from ItemIdGenerator, so reading ItemId has a side effect.
            if (itemId == -1)
            {
                AssignId();
            }
            return itemId;
        }
        set
        {
            // Writing the id it already has is a no-op, so ChangeItemId overrides only run on a
            // real change.
            if (itemId == value)
                return;
            ChangeItemId(value);
        }
    }
    /// <summary>
    /// Shared counter for every GridItem; each AssignId takes the current value and then advances
    /// it, so a fresh counter yields 1, 2, 3 in order.
    /// </summary>
    public static long ItemIdGenerator = 1;

    /// <summary>
    /// Generates a new id for this item
    /// </summary>
    public void AssignId()
    {
        itemId = ItemIdGenerator++;
    }

    /// <summary>
    /// Allows derived classes to handle an itemID change
    /// </summary>
    public virtual void ChangeItemId(long newVal)
    {
        itemId = newVal;
    }

    // The item's current orientation
    public ItemRotation CurrentItemRotation = ItemRotation.LEFT;
    /// <summary>
    /// Unit grid offsets per rotation, used to step one cell from the center cell; UP is +Y and
    /// LEFT is -X.
    /// </summary>
    public static Dictionary<ItemRotation, Vector2> RotationDirectionVectors = new Dictionary<ItemRotation, Vector2>
    {
        { ItemRotation.UP, new Vector2(0,1) },
        { ItemRotation.RIGHT, new Vector2(1,0) },
        { ItemRotation.DOWN, new Vector2(0,-1) },
        { ItemRotation.LEFT, new Vector2(-1,0) }
    };
    public float UpdateDeltaTime;
    protected bool positionValid = false;
    public GridCell CenterCell { get; set; }

    // Keep track of old position to allow reverting relocations
    private GridCell oldItemCell;
    protected ItemRotation oldItemRotation;

    /// The logic for this item is locked until it is placed
    public bool IsBeingRelocated = false;
    
    protected List<GridCell> overlappingCells = new List<GridCell>();
    public List<GridCell> OverlappingCells
    {
        get
        {
            // The backing list starts out non-null, so this lazy recompute only runs after
            // something has set OverlappingCells to null.
            if (overlappingCells == null)
            {
                OverlapCells();
            }
            return overlappingCells;
        }
        set
        {
            overlappingCells = value;
        }
    }

    public List<Person> PersonQueue = new List<Person>();
    /// <summary>
    /// Read once when the item is created; later changes to the setting do not reach items that
    /// already exist.
    /// </summary>
    public int QueueLimit = GalvoviaSettings.RoomQueueLimit;

    #region Constructors & Destructors

    protected GridItem() { }

    #endregion

    public virtual void UpdateStep(float deltaTime)
    {
        UpdateDeltaTime = deltaTime;
    }

    /// <summary>
    /// Returns all cells that are "overlapped" by an item's shape
    /// This is used when placing, saving and laoding items in the hospital grid.
    /// Note: Overlapping cells and overlapped cells are not the same!
    /// </summary>
    /// <param name="centerCell">the center position to calculate the overlap from</param>
    /// <returns>a list of cells occupied by an item</returns>
    public abstract List<GridCell> GetShapeOverlap(GridCell centerCell);

    /// <summary>
    /// Returns true if an item can fit onto a certain cell
    /// </summary>
    /// <param name="cell">the grid cell of interest</param>
    /// <returns>if the item can be placed onto this cell</returns>
    public abstract bool CanFitOntoCell(GridCell cell);

    /// <summary>
    /// Returns true if a grid cell is untaken and valid
    /// </summary>
    /// <param name="cell">the grid cell of interest</param>
    /// <returns>if the cell is valid in the grid</returns>
    public abstract bool IsGridCellValid(GridCell cell);

    /// <summary>
    /// Returns true if this item should not be allowed to be relocated
    /// </summary>
    public abstract bool CanBeMoved();

    /// <summary>
    /// Check if a grid item can be reverted/cancelled
    /// </summary>
    /// <returns>If a relocation cancel should be allowed</returns>
    public abstract bool CanRevertRelocation();

    /// <summary>
    /// Returns true if the block this item is on has no null cells 
    /// and all cells are valid
    /// </summary>
    /// <returns>if all items are valid</returns>
    public bool IsPositionValid()
    {
        return positionValid;
    }

    /// <summary>
    /// Removes this item from the possition it is ocupying in the grid.
    /// </summary>
    public abstract void ClearOverlappedCells();

    /// <summary>
    /// Handle an item moved notification
    /// </summary>
    public abstract void ItemMoved();

    /// <summary>
    /// Hides the current room in the grid and
    /// informs the RoomManager of the change
    /// </summary>
    public abstract void ItemDeleted();

    /// <summary>
    /// Current old cell of item (only used for resetting on failed replacement)
    /// </summary>
    public GridCell OldItemCell
    {
        get
        {
            return oldItemCell;
        }
        protected set
        {
            oldItemCell = value;
        }
    }

    /// <summary>
    /// Used to notify when the item is beign relocated
    /// </summary>
    /// <param name="value">sets to this value</param>
    public virtual void SetIsBeingRelocated(bool value)
    {
        IsBeingRelocated = value;
    }

    public void MoveToCell(GridCell cell, bool forcePositionChange = true)
    {
        if (cell == null)
        {
            return;
        }

        // Do nothing if the positions are identical
        if (!forcePositionChange && CenterCell == cell)
        {
            return;
        }

        // Order matters: SetItemPosition recomputes positionValid from this item's own cells
        // first, and only then is the result combined with the map-wide check.
        SetItemPosition(cell);
        GridManager.Instance.CheckMapValidity(this);
        // Both the item's own overlap and the map as a whole must be valid; a map that fails the
        // check turns an otherwise fitting spot red.
        positionValid = positionValid && GridManager.Instance.IsMapValid;

        if (positionValid)
        {
            PaintItem(ItemPlacementState.ValidPlacement);
        }
        else
        {
            PaintItem(ItemPlacementState.InvalidPlacement);
        }
    }

    /// <summary>
    /// Sets the center of the item to the selected cell's position
    /// </summary>
    /// <param name="roundedCell">the cell to move to /param>
    public virtual void SetItemPosition(GridCell cell)
    {
        // Move cell to new position only if we have one
        // and update validity and overlap
        if (cell == null)
        {
            return;
        }

        Position = cell.Position;
        CenterCell = cell;
        OverlapCells();
    }

    /// <summary>
    /// Paints this items tiles and gridcells according to
    /// whether it should block them or not.
    /// </summary>
    /// <param name="state">the state to paint to the tiles</param>
    public virtual void PaintItem(ItemPlacementState state)
    {
        GridItemController.PaintGridItem(state);
    }

    /// <summary>
    /// Updates the current list of cells occupied by this item
    /// Also updates positionValid.
    /// </summary>
    protected virtual void OverlapCells()
    {
        // Falls back to snapping the world position when no center cell has been assigned.
        if (CenterCell == null) // This should never happen anymore
        {
            CenterCell = GridManager.Instance.SnapToGrid(Position);
        }

        // The overlap is stored before the fit check, so the cell list is kept up to date even
        // when the position turns out invalid.
        OverlappingCells = GetShapeOverlap(CenterCell);

        // If we need to do any initialization tasks before CanFitOntoCell does its checks
        if (!CanFitOntoCell(CenterCell))
        {
            positionValid = false;
            return;
        }

        // Else, check each cell in the OverlappingCells list to see if it's free.
        List<GridCell> invalidCells = GetInvalidOverlappingCells();
        // A null list (no overlap computed) counts as invalid, the same as having any blocked
        // cell.
        positionValid = (invalidCells != null && invalidCells.Count == 0);
    }

    public List<GridCell> GetInvalidOverlappingCells()
    {
        if (overlappingCells == null)
        {
            return null;
        }

        return overlappingCells.FindAll(
            cell => !IsGridCellValid(cell)
            );
    }

    /// <summary>
    /// Notifies all associated GameObjects and IViewObjects that this item is
    /// finished being placed and can be interacted with.
    /// </summary>
    public virtual void FixPosition()
    {
        // Fix the position of the gameobjects:
        PaintItem(ItemPlacementState.Free);
        SetIsBeingRelocated(false);
        // DisableDrag sets the clickable layer, and SetLayer below sets it again; both paths give
        // the same layer.
        DisableDrag();

        // Move all the people out of this item.
        ScatterPeople();
        SetLayer((int)LayerManager.GetClickableObjectsLayer());
    }

    public virtual void BeginRelocation()
    {
        // Save old positions for a possible revert
        oldItemCell = CenterCell;
        oldItemRotation = CurrentItemRotation;
        SetIsBeingRelocated(true);
        EnableDrag();
        GridItemUIController.ToggleRangeImage(true);
    }

    /// <summary>
    /// Resets the items's position for revert in case something
    /// was invalid while trying to move it.
    /// </summary>
    public virtual void CancelRelocation()
    {
        // Rotation is restored before the move so that the overlap computed by MoveToCell uses the
        // old shape orientation.
        CurrentItemRotation = oldItemRotation;
        SetIsBeingRelocated(false);
        // If BeginRelocation was never called, oldItemCell is null and MoveToCell returns without
        // moving.
        MoveToCell(oldItemCell);
        FixPosition();
        GridManager.Instance.CheckMapValidity(this);
    }

    /// <summary>
    /// Returns whether or not this item has been moved.
    /// </summary>
    /// <returns>true if the items has been relocated</returns>
    public bool HasBeenMoved()
    {
        // No saved cell means relocation never began, so the item counts as unmoved.
        if (oldItemCell == null)
        {
            return false;
        }

        // A turn in place also counts as moved, even when the center cell is unchanged.
        return (CenterCell != null) && (!CenterCell.Equals(oldItemCell) || oldItemRotation != CurrentItemRotation);
    }
    
    /// <summary>
    /// call this before removing the item
    /// </summary>
    public virtual void RemoveItem()
    {
        PaintItem(ItemPlacementState.Free);
        ClearOverlappedCells();
    }

    /// <summary>
    /// Moves all the people who are occupying this hospital item 
    /// to move to a new place.
    /// </summary>
    public void ScatterPeople()
    {
        PersonManager.ScatterPatientsAroundGridItem(this);
        StaffManager.Instance.ScatterPatientsAroundGridItem(this);
    }

    /// <summary>
    /// Finds the grid cell in the direction indicated by the pass-in value, 
    /// relative to the center cell of this grid item.
    /// </summary>
    /// <param name="rotation">which direction to look at</param>
    /// <returns>the gridcell in that direction</returns>
    public virtual GridCell GetGridCellInDirectionForRotation(ItemRotation rotation)
    {
        // Throws a KeyNotFoundException for any rotation without an entry in
        // RotationDirectionVectors; a null CenterCell throws as well.
        Vector2 dir = RotationDirectionVectors[rotation];

        // The result may be null when the neighbour falls outside the grid.
        return GridManager.Instance.GetGridCell(
            (int)(CenterCell.GridX + dir.x), (int)(CenterCell.GridY + dir.y));
    }

    /// <summary>
    /// Returns the nearest cell to the specified position that can be occupied by this item
    /// </summary>
    /// <param name="position">The position to search from</param>
    /// <returns>The nearest valid cell</returns>
    public GridCell GetNearestValidCell(Vector3 position)
    {
        GridCell closestCell = null;
        GridCell workingCell = null;
        float closestSqrDist = float.MaxValue;

        // Try to find a valid block and cell that isn't blocked by outside cells
        GridBlock targetBlock = BlockManager.Instance.SnapToBlock(position);

        if (targetBlock != null)
        {
            for (int i = 0; i < targetBlock.Cells.Count; i++)
            {
                workingCell = targetBlock.Cells[i];
                if (workingCell == null) continue;

                float sqrDistance = (workingCell.Position - position).sqrMagnitude;

                // The distance test runs first so that CanFitOntoCell, which may be costly, is
                // only called for cells that are closer than the best found so far.
                if (sqrDistance < closestSqrDist && CanFitOntoCell(workingCell))
                {
                    closestCell = workingCell;
                    closestSqrDist = sqrDistance;
                }
            }
            
            // If the search succeeded, return the closest valid cell found
            if (closestCell != null)
            {
                return closestCell;
            }
        }

        // If unsuccessful, look through the blocks along the edges of the grid
        for (int x = 0; x < GridManager.Instance.TotalGridWidth; x++)
        {
            for (int y = 0; y < GridManager.Instance.TotalGridHeight; y++)
            {
                workingCell = GridManager.Instance.GetGridCell(x, y);
                if (workingCell == null) continue;

                float sqrDistance = (workingCell.Position - position).sqrMagnitude;

                if (sqrDistance < closestSqrDist && CanFitOntoCell(workingCell))
                {
                    closestCell = workingCell;
                    closestSqrDist = sqrDistance;
                }
            }
        }

        return closestCell;
    }

    /// <summary>
    /// Shows or hides the red overlay indicating that the item
    /// can't be reached by people
    /// </summary>
    public virtual void MarkAsUnreachable(bool reachable)
    {
        // Mark item as Unreachable using the pop up exclamation, 
        // note: the argument has to be negated since it is saying if its unreachable
        // not if its reachable
        GridItemUIController.ToggleUnreachableImage(!reachable);
    }


    #region Level & Upgrade

    private int level;
    public int Level
    {
        get { return level; }
        set
        {
            level = value;
        }
    }

    // Returns false if not able to upgrade
    public virtual bool Upgrade(bool payCosts = true)
    {
        if (!CanBeUpgraded())
        {
            return false;
        }

        // Upgrade eligibility is checked before payment, so a maxed item never charges; with
        // payCosts false the level rises for free.
        if (payCosts && !PlayerProfile.CurrentPlayer.Pay(GetUpgradeCost(), Currency.Regular))
        {
            return false;
        }

        UpgradeItemOneLevel();
        return true;
    }

    public virtual void UpgradeItemOneLevel()
    {
        SetLevel(Level + 1);
    }

    public virtual void SetLevel(int level)
    {
        Level = level;
    }

    public virtual bool CanBeUpgraded()
    {
        if (IsMaxLevel())
        {
            return false;
        }

        return true; 
    }

    public virtual bool IsMaxLevel()
    {
        // Base items report max level, so CanBeUpgraded is false unless a subclass overrides this.
        return true; // asumes item can never be upgraded
    }

    public virtual int GetUpgradeCost()
    {
        // Placeholder cost for items that cannot upgrade; Upgrade refuses before this value is
        // ever charged.
        return int.MaxValue;
    }

    #endregion

    #region Queue

    #region Interface

    /// <summary>
    /// Adds a person to the queue if it is not full already
    /// </summary>
    /// <param name="person">the person to add</param>
    /// <param name="position">at a specific position in the queue</param>
    public virtual void EnqueuePerson(Person person, int position = -1)
    {
        if (CanEnqueuePerson(person))
        {
            // Always enqueue if a specific, valid position is provided
            if (position >= 0 && position <= PersonQueue.Count)
            {
                PersonQueue.Insert(position, person);
            }
            else
            {
                PersonQueue.Add(person);
            }
        }
    }

    /// <summary>
    /// Removes a person from the queue
    /// </summary>
    /// <returns>False if the person queued wasn't in the queue</returns>
    public virtual bool DequeuePerson(Person person)
    {
        return PersonQueue.Remove(person);
    }

    /// <summary>
    /// Check whether an item can receive another person at the end of its queue
    /// </summary>
    public virtual bool CanEnqueuePerson(Person person)
    {
        if (person == null)
        {
            return false;
        }

        // Disallows multiple enqueues at once
        return HasQueueRoom() && !PersonQueue.Contains(person);
    }
    
    /// <summary>
    /// Returns if a given room has space in the queue
    /// </summary>
    public bool HasQueueRoom()
    {
        return PersonQueue.Count < QueueLimit;
    }

    /// <summary>
    /// Whether or not the item should be made to handle its queue
    /// </summary>
    public virtual bool ShouldHandleQueue()
    {
        // If the item is disabled or empty, no need to handle queue
        if (IsBeingRelocated)
        {
            return false;
        }

        if (PersonQueue.Count == 0)
        {
            return false;
        }

        return true;
    }

    #endregion 

    /// <summary>
    /// Gets a person's queue position in this item
    /// 0 means the person is being attended
    /// </summary>
    /// <param name="person">the person to lookup</param>
    /// <returns>position if person found/-1 if not</returns>
    public int GetPersonQueuePosition(Person person)
    {
        if (PersonQueue == null || PersonQueue.Count == 0)
        {
            return -1;
        }

        // Compares by reference, so only the same Person instance is found.
        for (int i = 0; i < PersonQueue.Count; i++)
        {
            if (PersonQueue[i] == person)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Changes a person's position in the queue by an offset
    /// </summary>
    /// <param name="person">person to move</param>
    /// <param name="movement">negative/positive integer to move forward/backward</param>
    public void MovePersonInQueue(Person person, int movement)
    {
        // Position is less than zero only if invalid person was passed in
        int currentPosition = GetPersonQueuePosition(person);
        if (currentPosition < 0)
        {
            return;
        }

        int newPosition = currentPosition + movement;

        // Clamped to the settings limit rather than the queue length; EnqueuePerson then appends
        // when the index is past the end, e.g. moving the last of 3 people by +5 gives index 2
        // after removal... the clamp to the limit then the append put them last.
        newPosition = Mathf.Clamp(newPosition, 0, GalvoviaSettings.RoomQueueLimit);

        // The person is removed before reinsertion, so the target index refers to the shortened
        // queue.
        DequeuePerson(person);
        EnqueuePerson(person, newPosition);
    }
    #endregion

    #region Revenue

    private int storedMoney;
    public int StoredMoney
    {
        get
        {
            return storedMoney;
        }
        set
        {
            storedMoney = value;
            // Every write is clamped to [0, GetMaxStoredMoney()]; with the base max of 0, any
            // stored amount becomes 0.
            storedMoney = Mathf.Clamp(storedMoney, 0, GetMaxStoredMoney());
        }
    }

    // Check whether the object can be claimed and return the stored money
    // Baseline: simply check if stored money is greater than zero
    public virtual bool CanCollectMoney()
    {
        // Not allowed to collect while visiting a hospital
        if (GameStateManager.IsVisitingHospital)
        {
            return false;
        }

        return (StoredMoney > 0);
    }

    public virtual bool ShouldDisplayMoneyNotification()
    {
        return CanCollectMoney();
    }

    public virtual int GetMaxStoredMoney()
    {
        return 0;
    }

    /// <summary>
    /// Claims any money that can be claimed and adds it to the player's account
    /// </summary>
    public virtual void CollectMoney()
    {
        if (CanCollectMoney())
        {
            // Add claimed money to player profile
            int collectedMoney = StoredMoney;
            PlayerProfile.CurrentPlayer.ReceiveMoney(collectedMoney);
            StoredMoney = 0;

            // Create Particle Effects
            Vector3 notificationPos = GridItemUIController.GetClaimMoneyMarkerPosition();
            VFXManager.Instance.CreateClaimParticles(notificationPos, ClaimVFXType.Coin, collectedMoney);

            // VFX: World text above item
            float worldTextYOffset = 2.0f;
            float worldTextSpeed = 1.5f;
            VFXManager.Instance.CreateWorldTextParticles(Position + new Vector3(0.8f, 1.5f, 0.8f),
                WorldVFXType.WorldMoneyStringUp, collectedMoney, 0.0f, worldTextYOffset, worldTextSpeed);

            // SFX
            AudioManager.Instance.PlaySoundFX(AudioManager.SoundFXType.CoinTotal);
        }
    }

    #endregion

    /// <summary>
    /// Enables dragging for this item.
    /// </summary>
    public void EnableDrag()
    {
        SetLayer((int)LayerManager.GetDraggableObjectsLayer());
    }

    /// <summary>
    /// Disables dragging for this item.
    /// </summary>
    public void DisableDrag()
    {
        SetLayer((int)LayerManager.GetClickableObjectsLayer());
    }

    /// <summary>
    /// Sets the model and all its associated children to be on a certain layer.
    /// </summary>
    /// <param name="layer">the layer to set it to</param>
    /// <param name="force">if the layer must be set (staff)</param>
    public virtual void SetLayer(int layer, bool force = false)
    {
        // While visiting another hospital every item is forced onto the inactive layer, whatever
        // layer was requested.
        if (GameStateManager.IsVisitingHospital)
        {
            GridItemController.SetColliderLayer((int)LayerManager.GetInactiveObjectsLayer());
            return;
        }
        GridItemController.SetColliderLayer(layer);
    }

    /// <summary>
    /// Used to abtract the Person/GridItem collection mechanism
    /// of IInfoObjects.  Allows code to fetch a GridItem in a universal way.
    /// </summary>
    /// <returns>this item</returns>
    public GridItem GetGridItem()
    {
        return this;
    }

    /// <summary>
    /// Used to fetch a Person associated with this object.
    /// </summary>
    /// <returns>the person this IInfoObject is about</returns>
    public Person GetPerson()
    {
        return null;
    }

    /// <summary>
    /// Returns the name of for this item. (ex: "Reception")
    /// </summary>
    /// <returns>the item's name</returns>
    public abstract string GetName();

    /// <summary>
    /// Returns the name of this item. (ex: "Reception")
    /// </summary>
    /// <returns>return item's name</returns>
    public string GetShortName()
    {
        return GetName();
    }

    /// <summary>
    /// Returns the short view description that is visible when hovering
    /// the mouse over this item.
    /// </summary>
    /// <returns>A representation of this item's short description</returns>
    public abstract string GetShortDescription();

    /// <summary>
    /// Returns the long view description that is visible on the second level
    /// of the 3 level info popup.
    /// </summary>
    /// <returns>A representation of this item's long description</returns>
    public abstract string GetLongDescription();

    /// <summary>
    /// Returns the position of the object that is represented by an IInfoObject.
    /// This is used for the information popup to position the item correctly.
    /// </summary>
    /// <returns>An object's position</returns>
    public virtual Vector3 GetPosition()
    {
        return Position;
    }

    /// <summary>
    /// Called when the InfoPopup is clicked directly while this info object is being
    /// shown.  Make sure to return true if the object can now be clicked and dragged by the user.
    /// </summary>
    /// <returns>true if the object is selectable and can be dragged now</returns>
    public virtual bool DetailsSelected()
    {
        EnableDrag();
        GridItemController.HighlightObjectSelection();

        GridItemUIController.ToggleRangeImage(true);
        return true;
    }

    /// <summary>
    /// Called whenever the a different InfoPopup steals focus from wherever this IInfoObject
    /// gave focus to (gives clients a chance to de-select a selected IInfoObject)
    /// </summary>
    public virtual void DetailsDeselected()
    {
        GridItemUIController.ToggleRangeImage(false);

        DisableDrag();
    }

    /// <summary>
    /// Prints a detail string with various programming-relevant stats.
    /// Used for debugging and demos
    /// </summary>
    /// <returns>A detail string that is tagged as debug</returns>
    public abstract string GetDebugDesc();
    public override string ToString()
    {
        return GetDebugDesc();
    }
}
