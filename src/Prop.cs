using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A hall object on the grid: decor (plants, statues), benches, bins and vending machines. Shape
/// and interaction cell come from its PropDefinition, turned by the rotation (the definitions are
/// drawn facing LEFT). While placed it gives its walk modifiers to the cells in its beauty range
/// and, as a bin, takes the filth of those cells.
///
/// Life cycle: create with its type and variation, place with MoveToCell, then FixPosition.
/// While the hospital is loading that registers it as it is; otherwise a new prop is paid first.
/// A registered prop that is fixed again has been moved. ItemDeleted takes it away and refunds
/// part of its price.
///
/// Interactable props serve one person at a time: the first in the queue is called to the
/// interaction cell and used the prop for its interaction time, then the prop applies its effect
/// (a bin is emptied, a vending machine earns its use cost) and hands the person back
/// (Staff.InteractedWithProp, Patient.FinishPropInteraction).
/// </summary>
public class Prop : GridItem
{
    public PropType PropType { get; set; }
    public int ModelVariation { get; set; }
    public Person InteractingPerson { get; set; }

    private int storedFilth;
    private TimeObject interactionTimer;
    private Person lastServedPerson;
    private List<GridCell> occupiedCells = new List<GridCell>();
    private List<GridCell> rangeCells = new List<GridCell>();

    public Prop() { }

    public Prop(PropType propType, int modelVariation)
    {
        PropType = propType;
        ModelVariation = modelVariation;
    }

    /// <summary>
    /// Cells already marked with the old id get the new one; the id counter moves past loaded ids.
    /// </summary>
    public override void ChangeItemId(long newVal)
    {
        bool occupied = occupiedCells.Count > 0;
        if (occupied)
        {
            ClearOverlappedCells();
        }
        base.ChangeItemId(newVal);
        if (newVal >= ItemIdGenerator)
        {
            ItemIdGenerator = newVal + 1;
        }
        if (occupied)
        {
            OccupyCells();
        }
    }

    #region Kinds

    public bool IsBin
    {
        get { return PropType == PropType.Bin; }
    }

    public bool IsBench
    {
        get { return PropDefinition.IsPropTypeBench(PropType); }
    }

    public bool IsVendingMachine
    {
        get { return PropDefinition.IsPropTypeVendingMachine(PropType); }
    }

    /// <summary>
    /// Vending machines are used one at a time, so people queue for them.
    /// </summary>
    public bool IsQueueable
    {
        get { return IsVendingMachine; }
    }

    public bool IsRegistered
    {
        get { return PropManager.PlacedProps.Contains(this); }
    }

    public bool FreeToInteract
    {
        get { return InteractingPerson == null && !IsBeingRelocated; }
    }

    #endregion

    #region Filth & money

    public int FilthCapacity
    {
        get { return PropDefinition.GetPropFilthCapacity(PropType, ModelVariation); }
    }

    public int StoredFilth
    {
        get { return storedFilth; }
        set { storedFilth = Mathf.Clamp(value, 0, FilthCapacity); }
    }

    public int EmptySpace()
    {
        return FilthCapacity - StoredFilth;
    }

    /// <summary>
    /// A bin is worth a handyman's trip once it is at least half full.
    /// </summary>
    public bool CanBeEmptied()
    {
        return IsBin && StoredFilth > 0 && StoredFilth * 2 >= FilthCapacity && !IsBeingRelocated;
    }

    public override int GetMaxStoredMoney()
    {
        return IsVendingMachine ? GalvoviaSettings.MaxPropMoney : 0;
    }

    #endregion

    #region Cells

    /// <summary>
    /// Turns an offset drawn for a prop facing LEFT to the current rotation.
    /// </summary>
    private Vector2 RotateOffset(Vector2 offset)
    {
        switch (CurrentItemRotation)
        {
            case ItemRotation.UP:
                return new Vector2(offset.y, -offset.x);
            case ItemRotation.RIGHT:
                return new Vector2(-offset.x, -offset.y);
            case ItemRotation.DOWN:
                return new Vector2(-offset.y, offset.x);
            default:
                return offset;
        }
    }

    private GridCell GetCellAtOffset(GridCell center, Vector2 offset)
    {
        if (center == null)
        {
            return null;
        }
        Vector2 rotated = RotateOffset(offset);
        return GridManager.Instance.GetGridCell(center.GridX + (int)rotated.x, center.GridY + (int)rotated.y);
    }

    private GridCell GetInteractionCell(GridCell center)
    {
        return GetCellAtOffset(center, PropDefinition.GetPropInteractionPosition(PropType));
    }

    /// <summary>
    /// The cell a person stands on to use the prop.
    /// </summary>
    public GridCell CurrentInteractionCell
    {
        get { return GetInteractionCell(CenterCell); }
    }

    /// <summary>
    /// The bin's interaction cell while a person can stand on it; null otherwise.
    /// </summary>
    public GridCell GetBinInteractionCell()
    {
        GridCell cell = CurrentInteractionCell;
        if (!IsBin || cell == null || !cell.IsPropFree || cell.IsRoomOwned || !cell.IsOpen)
        {
            return null;
        }
        return cell;
    }

    public override List<GridCell> GetShapeOverlap(GridCell centerCell)
    {
        List<GridCell> cells = new List<GridCell>();
        List<Vector2> shape = PropDefinition.GetPropShape(PropType);
        for (int i = 0; i < shape.Count; i++)
        {
            cells.Add(GetCellAtOffset(centerCell, shape[i]));
        }
        return cells;
    }

    /// <summary>
    /// All shape cells exist, and an interactable prop keeps a free floor cell to be used from.
    /// </summary>
    public override bool CanFitOntoCell(GridCell cell)
    {
        if (cell == null || GetShapeOverlap(cell).Contains(null))
        {
            return false;
        }
        if (!PropDefinition.GetIsPropInteractable(PropType))
        {
            return true;
        }
        GridCell interactionCell = GetInteractionCell(cell);
        return interactionCell != null && interactionCell.IsOpen && !interactionCell.IsRoomOwned
            && (interactionCell.IsPropFree || interactionCell.PlacedProp == this);
    }

    public override bool IsGridCellValid(GridCell cell)
    {
        return cell != null && !cell.IsRoomOwned && (cell.IsPropAvailable || cell.PlacedProp == this);
    }

    /// <summary>
    /// Takes the shape cells and gives the prop's modifiers (and bin service) to the cells in range.
    /// </summary>
    private void OccupyCells()
    {
        ClearOverlappedCells();
        if (CenterCell == null)
        {
            return;
        }
        List<GridCell> cells = GetShapeOverlap(CenterCell);
        for (int i = 0; i < cells.Count; i++)
        {
            if (cells[i] != null)
            {
                cells[i].PropId = ItemId;
                occupiedCells.Add(cells[i]);
            }
        }
        int range = PropDefinition.GetPropBeautyRange(PropType, ModelVariation);
        if (range > 0)
        {
            rangeCells = GridManager.Instance.GetCellsInRange(CenterCell, range);
        }
        ApplyRangeEffects(1);
    }

    public override void ClearOverlappedCells()
    {
        for (int i = 0; i < occupiedCells.Count; i++)
        {
            if (occupiedCells[i].PlacedProp == this)
            {
                occupiedCells[i].FreeFromProp();
            }
        }
        occupiedCells.Clear();
        ApplyRangeEffects(-1);
        rangeCells = new List<GridCell>();
    }

    private void ApplyRangeEffects(int sign)
    {
        int happiness = PropDefinition.GetPropHappinessWalkModifier(PropType, ModelVariation) * sign;
        int healthLoss = PropDefinition.GetPropHealthLossWalkModifier(PropType, ModelVariation) * sign;
        int filth = PropDefinition.GetPropFilthWalkModifier(PropType, ModelVariation) * sign;
        for (int i = 0; i < rangeCells.Count; i++)
        {
            GridCell cell = rangeCells[i];
            if (cell == null)
            {
                continue;
            }
            cell.IncreaseHappinessModifier(happiness);
            cell.IncreaseHealthLossModifier(healthLoss);
            cell.IncreaseFilthModifier(filth);
            if (IsBin)
            {
                if (sign > 0)
                {
                    cell.AddBinInRange(this);
                }
                else
                {
                    cell.RemoveBinInRange(this);
                }
            }
        }
    }

    private void RefreshGridState()
    {
        if (GameStateManager.IsLoadingHospital)
        {
            return;
        }
        GridManager.Instance.FindAllReachableCells();
        PathManager.Instance.GridStateChanged(CenterCell != null ? CenterCell.BlockRegion : -1);
    }

    #endregion

    #region Placement

    /// <summary>
    /// Fixes the prop where it stands: registers (and pays for) a new prop, or finishes a move.
    /// </summary>
    public override void FixPosition()
    {
        if (CenterCell == null)
        {
            base.FixPosition();
            return;
        }
        bool isNewProp = !IsRegistered;
        bool isLoading = GameStateManager.IsLoadingHospital;
        if (isNewProp && !isLoading && !PayForProp())
        {
            Debug.LogWarning("Can't pay for " + GetDebugDesc());
            return;
        }
        bool wasMoved = !isNewProp && HasBeenMoved();
        base.FixPosition();
        if (isNewProp)
        {
            PropManager.PlacedProps.Add(this);
        }
        OccupyCells();
        OldItemCell = null;
        if (wasMoved)
        {
            ItemMoved();
        }
        RefreshGridState();
        if (isNewProp && !isLoading)
        {
            PatientThoughtManager.Instance.GridItemPlaced(this);
        }
    }

    /// <summary>
    /// Pays the price in the prop's currency and grants the placing experience.
    /// </summary>
    private bool PayForProp()
    {
        int price = PropDefinition.GetPropPrice(PropType, ModelVariation);
        Currency currency = PropDefinition.GetPropCurrency(PropType, ModelVariation);
        if (!PlayerProfile.CurrentPlayer.Pay(price, currency))
        {
            return false;
        }
        float expReward = currency == Currency.Premium ? price * GalvoviaSettings.PremiumPropExpReward : price * GalvoviaSettings.RegularPropExpReward;
        PlayerProfile.CurrentPlayer.ReceiveExp((int)expReward);
        return true;
    }

    public override bool CanBeMoved()
    {
        return !GameStateManager.IsVisitingHospital;
    }

    public override bool CanRevertRelocation()
    {
        return OldItemCell != null;
    }

    public override void BeginRelocation()
    {
        base.BeginRelocation();
        ClearOverlappedCells();
        ReleaseInteraction();
    }

    /// <summary>
    /// A prop that was never placed has nothing to go back to.
    /// </summary>
    public override void CancelRelocation()
    {
        if (!IsRegistered)
        {
            SetIsBeingRelocated(false);
            return;
        }
        base.CancelRelocation();
    }

    /// <summary>
    /// Sends the people who use the prop to its new place.
    /// </summary>
    public override void ItemMoved()
    {
        ReleaseInteraction();
        List<Person> users = GetUsers();
        for (int i = 0; i < users.Count; i++)
        {
            Staff staff = users[i] as Staff;
            Patient patient = users[i] as Patient;
            if (staff != null)
            {
                staff.CurrentPropMoved();
            }
            else if (patient != null)
            {
                patient.WaitNearCurrentProp();
            }
        }
    }

    /// <summary>
    /// Takes the prop out of the hospital, refunding part of its price, and sends its users away.
    /// </summary>
    public override void ItemDeleted()
    {
        bool wasPlaced = PropManager.PlacedProps.Remove(this);
        ClearOverlappedCells();
        ReleaseInteraction();
        List<Person> users = GetUsers();
        PersonQueue.Clear();
        for (int i = 0; i < users.Count; i++)
        {
            Staff staff = users[i] as Staff;
            Patient patient = users[i] as Patient;
            if (staff != null)
            {
                staff.CurrentPropRemoved();
            }
            else if (patient != null)
            {
                patient.CurrentTargetProp = null;
                patient.WaitInsideHospital();
            }
        }
        if (IsBin)
        {
            FilthManager.BinCleaned(this);
        }
        if (wasPlaced && !GameStateManager.IsLoadingHospital)
        {
            int refund = (int)(PropDefinition.GetPropPrice(PropType, ModelVariation) * GalvoviaSettings.PropRefundFactor);
            if (PropDefinition.GetPropCurrency(PropType, ModelVariation) == Currency.Premium)
            {
                PlayerProfile.CurrentPlayer.ReceivePremiumMoney(refund);
            }
            else
            {
                PlayerProfile.CurrentPlayer.ReceiveMoney(refund);
            }
        }

        GameObject model = GridItemController.GetGameObject();
        if (model != null)
        {
            model.SetActive(false);
            MonoPoolObject pooled = model.GetComponent<MonoPoolObject>();
            if (pooled != null)
            {
                pooled.ReturnToPool();
            }
        }
        RefreshGridState();
    }

    #endregion

    #region Interaction

    /// <summary>
    /// Everyone queued at, using or (handymen) heading for this prop.
    /// </summary>
    private List<Person> GetUsers()
    {
        List<Person> users = new List<Person>(PersonQueue);
        List<Staff> handymen = StaffManager.Instance.GetActiveStaffMembersOfType(PersonType.Handyman);
        for (int i = 0; i < handymen.Count; i++)
        {
            if (handymen[i] != null && handymen[i].CurrentTargetProp == this && !users.Contains(handymen[i]))
            {
                users.Add(handymen[i]);
            }
        }
        return users;
    }

    public override bool ShouldHandleQueue()
    {
        return base.ShouldHandleQueue() && FreeToInteract;
    }

    private void ReleaseInteraction()
    {
        InteractingPerson = null;
        interactionTimer = null;
    }

    public override void UpdateStep(float deltaTime)
    {
        base.UpdateStep(deltaTime);
        if (!IsRegistered || IsBeingRelocated || PropDefinition.GetPropInteractionTime(PropType) <= 0f)
        {
            return;
        }
        if (lastServedPerson != null && lastServedPerson.CurrentTargetProp != this)
        {
            lastServedPerson = null;
        }

        if (InteractingPerson != null)
        {
            UpdateInteraction();
            return;
        }

        Person arrived = FindArrivedPerson();
        if (arrived != null)
        {
            InteractingPerson = arrived;
            UpdateInteraction();
        }
        else if (ShouldHandleQueue())
        {
            Person next = PersonQueue.Find(person => person != null && person != lastServedPerson && person.CurrentTargetProp == this);
            if (next != null)
            {
                InteractingPerson = next;
                next.CurrentDestination = CurrentInteractionCell;
            }
        }
    }

    /// <summary>
    /// The timer starts once the person stands on the interaction cell; when it runs out the
    /// interaction is finished.
    /// </summary>
    private void UpdateInteraction()
    {
        if (InteractingPerson.CurrentTargetProp != this)
        {
            ReleaseInteraction();
            return;
        }
        if (interactionTimer == null)
        {
            if (InteractingPerson.CurrentCell == CurrentInteractionCell)
            {
                float time = PropDefinition.GetPropInteractionTime(PropType);
                interactionTimer = new TimeObject(TimeManager.Now, TimeManager.GetFutureDateTime(time));
            }
        }
        else if (interactionTimer.HasFinished)
        {
            FinishInteraction();
        }
    }

    /// <summary>
    /// A person who targets this prop and already stands on its interaction cell: the first such
    /// in the queue, or a handyman come to empty the bin.
    /// </summary>
    private Person FindArrivedPerson()
    {
        GridCell cell = CurrentInteractionCell;
        if (cell == null)
        {
            return null;
        }
        Person arrived = PersonQueue.Find(person => person != null && person != lastServedPerson && person.CurrentTargetProp == this && person.CurrentCell == cell);
        if (arrived == null && IsBin && StoredFilth > 0)
        {
            List<Staff> handymen = StaffManager.Instance.GetActiveStaffMembersOfType(PersonType.Handyman);
            arrived = handymen.Find(staff => staff != null && staff != lastServedPerson && staff.CurrentTargetProp == this && staff.CurrentCell == cell);
        }
        return arrived;
    }

    private void FinishInteraction()
    {
        Person person = InteractingPerson;
        ReleaseInteraction();
        lastServedPerson = person;
        DequeuePerson(person);
        if (IsBin)
        {
            StoredFilth = 0;
            FilthManager.BinCleaned(this);
        }
        else if (IsVendingMachine)
        {
            StoredMoney += PropDefinition.GetPropUseCost(PropType, ModelVariation);
        }

        Staff staff = person as Staff;
        Patient patient = person as Patient;
        if (staff != null)
        {
            staff.InteractedWithProp(this);
        }
        else if (patient != null)
        {
            patient.FinishPropInteraction();
        }
    }

    #endregion

    public override string GetName()
    {
        return PropDefinition.GetPropName(PropType, ModelVariation);
    }

    public override string GetShortDescription()
    {
        return PropDefinition.GetPropGenericName(PropType);
    }

    public override string GetLongDescription()
    {
        return PropDefinition.GetPropDescription(PropType, ModelVariation);
    }

    public override string GetDebugDesc()
    {
        return "Prop #" + ItemId + " " + PropType + " variation " + ModelVariation;
    }
}
