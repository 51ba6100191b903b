using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A square hospital room on the grid (Size x Size cells around its center cell, walls on the
/// edge). The door is on the side the rotation points to: the entrance is the edge cell there and
/// the exit the cell just outside. Patients queue at the room, are called into a treatment slot
/// and treated once the room's staff is inside; the room earns stored money per treatment.
///
/// Life cycle: create, Init(type), place with SetRoomRotation/MoveToCell, then
/// FinishRoomPlacement. While the hospital is loading that registers the room as it is (a
/// construction site if a ConstructionTimer is set); otherwise a new room takes a stored room of
/// its type or pays its price and becomes a construction site. A registered room that is placed
/// again has been moved. ItemDeleted takes it out of the hospital.
/// </summary>
public class Room : GridItem
{
    /// <summary>
    /// Equipment slots of every non-utility room.
    /// </summary>
    public const int PermanentEquipmentSlots = 2;

    public RoomType RoomType { get; private set; }
    public List<RoomStaffSlot> StaffSlots = new List<RoomStaffSlot>();
    public List<RoomTreatmentSlot> TreatmentSlots = new List<RoomTreatmentSlot>();
    public List<EquipmentSlot> PermanentEquipment = new List<EquipmentSlot>();
    public RoomSelectionHighlight RoomUIController { get; private set; }

    // Level dependent stats, worked out again whenever Level changed; the debug keys may
    // overwrite the treatment time.
    private int statsLevel = -1;
    private float baseTreatmentTime;
    private int baseTreatmentIncome;
    private int maxStoredMoney;

    public Handyman FixingHandyman;
    private int roomCondition = GalvoviaSettings.MaxRoomCondition;

    private TimeObject constructionTimer;
    public bool IsUnderConstruction { get; private set; }
    public bool IsBeingUpgraded { get; private set; }
    public TimeObject UpgradeTimer { get; private set; }
    private RoomDefinition.RoomLevelDefinition upgradingLevel;

    private List<GridCell> occupiedCells = new List<GridCell>();
    private GridCell occupiedExit;
    private float staffCheckTimer;

    /// <summary>
    /// Marks the selected or highlighted state of a room in the world (tutorial pointers).
    /// </summary>
    public class RoomSelectionHighlight
    {
        private Room room;
        public bool IsSelected { get; private set; }

        public RoomSelectionHighlight(Room room)
        {
            this.room = room;
        }

        public void RoomSelected()
        {
            IsSelected = true;
            room.GridItemController.HighlightObjectSelection();
            room.GridItemUIController.ToggleRangeImage(true);
        }

        public void RoomDeselected()
        {
            IsSelected = false;
            room.GridItemUIController.ToggleRangeImage(false);
            room.PaintItem(ItemPlacementState.Free);
        }
    }

    public Room() { }

    public virtual void Init(RoomType roomType)
    {
        RoomType = roomType;
        RoomUIController = new RoomSelectionHighlight(this);

        StaffSlots = new List<RoomStaffSlot>();
        if (RoomDefinition.GetDoesRoomRequireDoctor(roomType))
        {
            StaffSlots.Add(new RoomStaffSlot(this));
        }

        TreatmentSlots = new List<RoomTreatmentSlot>();
        for (int i = 0; i < RoomDefinition.GetRoomAllowedPeople(roomType); i++)
        {
            TreatmentSlots.Add(new RoomTreatmentSlot(this));
        }

        PermanentEquipment = new List<EquipmentSlot>();
        if (!RoomDefinition.IsRoomUtilityRoom(roomType))
        {
            for (int i = 0; i < PermanentEquipmentSlots; i++)
            {
                EquipmentSlot slot = new EquipmentSlot();
                slot.Init(EquipmentSlotType.Room);
                PermanentEquipment.Add(slot);
            }
        }

        roomCondition = GalvoviaSettings.MaxRoomCondition;
        statsLevel = -1;
        SetLevel(Level);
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

    #region State

    /// <summary>
    /// Placed or under construction in the hospital (not a room still being placed).
    /// </summary>
    public bool IsRegistered
    {
        get { return RoomManager.PlacedRooms.Contains(this) || RoomManager.ConstructionSites.Contains(this); }
    }

    public bool IsRoomOpen
    {
        get { return !IsUnderConstruction && !IsBeingRelocated && RoomManager.PlacedRooms.Contains(this); }
    }

    /// <summary>
    /// Open, not broken down and staffed (closets only need to be open).
    /// </summary>
    public bool IsRoomActive
    {
        get { return IsRoomOpen && !IsBrokenDown && (RoomType == RoomType.HandymanCloset || CanBeOpened()); }
    }

    public bool RequiresStaff
    {
        get { return StaffSlots.Count > 0; }
    }

    /// <summary>
    /// A room without staff slots always works; others need at least one staff member.
    /// </summary>
    public bool CanBeOpened()
    {
        return StaffSlots.Count == 0 || StaffSlots.Exists(slot => slot.Staff != null);
    }

    public int RoomCondition
    {
        get { return roomCondition; }
        set { roomCondition = Mathf.Clamp(value, 0, GalvoviaSettings.MaxRoomCondition); }
    }

    public bool IsBrokenDown
    {
        get { return RoomCondition <= 0 || PermanentEquipment.Exists(slot => slot.IsBrokenDown()); }
    }

    public bool IsCurrentlyTreatingPatient
    {
        get { return TreatmentSlots.Exists(slot => slot.IsActive); }
    }

    #endregion

    #region Cells

    private int HalfSize
    {
        get { return RoomDefinition.GetRoomSize(RoomType) / 2; }
    }

    private GridCell GetCellFromCenter(GridCell center, int steps)
    {
        if (center == null)
        {
            return null;
        }
        Vector2 dir = RotationDirectionVectors[CurrentItemRotation];
        return GridManager.Instance.GetGridCell(center.GridX + (int)dir.x * steps, center.GridY + (int)dir.y * steps);
    }

    /// <summary>
    /// Edge cell on the door side.
    /// </summary>
    public GridCell RoomEntrance
    {
        get { return GetCellFromCenter(CenterCell, HalfSize); }
    }

    /// <summary>
    /// Corridor cell in front of the door; people walk to it to enter or leave.
    /// </summary>
    public GridCell RoomExit
    {
        get { return GetCellFromCenter(CenterCell, HalfSize + 1); }
    }

    public GridCell PatientTargetCell
    {
        get { return CenterCell; }
    }

    /// <summary>
    /// The cell behind the patient, away from the door.
    /// </summary>
    public GridCell DoctorTargetCell
    {
        get { return GetCellFromCenter(CenterCell, -1); }
    }

    public override List<GridCell> GetShapeOverlap(GridCell centerCell)
    {
        List<GridCell> cells = new List<GridCell>();
        if (centerCell == null)
        {
            return cells;
        }
        int half = HalfSize;
        for (int x = -half; x <= half; x++)
        {
            for (int y = -half; y <= half; y++)
            {
                cells.Add(GridManager.Instance.GetGridCell(centerCell.GridX + x, centerCell.GridY + y));
            }
        }
        return cells;
    }

    /// <summary>
    /// Every cell of the shape must exist and the exit must be open floor outside any room.
    /// </summary>
    public override bool CanFitOntoCell(GridCell cell)
    {
        if (cell == null)
        {
            return false;
        }
        if (GetShapeOverlap(cell).Contains(null))
        {
            return false;
        }
        GridCell exit = GetCellFromCenter(cell, HalfSize + 1);
        return exit != null && exit.IsOpen && !exit.IsOutside && exit.IsPropFree
            && (!exit.IsRoomOwned || exit.OwningRoomId == ItemId);
    }

    public override bool IsGridCellValid(GridCell cell)
    {
        return cell != null && (cell.IsRoomAvailable || cell.OwningRoomId == ItemId);
    }

    /// <summary>
    /// Marks the cells under the room as its own and the exit cell as its exit.
    /// </summary>
    private void OccupyCells()
    {
        ClearOverlappedCells();
        if (CenterCell == null)
        {
            return;
        }
        int half = HalfSize;
        GridCell entrance = RoomEntrance;
        List<GridCell> cells = GetShapeOverlap(CenterCell);
        for (int i = 0; i < cells.Count; i++)
        {
            GridCell cell = cells[i];
            if (cell == null)
            {
                continue;
            }
            cell.OwningRoomId = ItemId;
            cell.IsRoomCorner = Mathf.Abs(cell.GridX - CenterCell.GridX) == half && Mathf.Abs(cell.GridY - CenterCell.GridY) == half;
            cell.IsRoomEntrance = cell == entrance;
            occupiedCells.Add(cell);
        }
        occupiedExit = RoomExit;
        if (occupiedExit != null)
        {
            occupiedExit.AddRoomExit(ItemId);
        }
    }

    public override void ClearOverlappedCells()
    {
        for (int i = 0; i < occupiedCells.Count; i++)
        {
            if (occupiedCells[i].OwningRoomId == ItemId)
            {
                occupiedCells[i].FreeFromRoomOwnership();
            }
        }
        occupiedCells.Clear();
        if (occupiedExit != null)
        {
            occupiedExit.RemoveRoomExit(ItemId);
            occupiedExit = null;
        }
    }

    public void SetRoomRotation(ItemRotation rotation)
    {
        CurrentItemRotation = rotation;
        if (CenterCell != null)
        {
            MoveToCell(CenterCell, true);
        }
    }

    /// <summary>
    /// Reachability, cached paths and walls follow a change of the layout (not while loading).
    /// </summary>
    private void RefreshGridState()
    {
        if (GameStateManager.IsLoadingHospital)
        {
            return;
        }
        GridManager.Instance.FindAllReachableCells();
        PathManager.Instance.GridStateChanged(CenterCell != null ? CenterCell.BlockRegion : -1);
        RoomWallManager.RebuildRoomWalls(new List<Room> { this });
    }

    #endregion

    #region Placement

    /// <summary>
    /// Called once the room stands on a valid spot: registers a new room (paid or taken from
    /// storage), or finishes a move of a registered one.
    /// </summary>
    public virtual void FinishRoomPlacement()
    {
        if (CenterCell == null)
        {
            return;
        }
        bool isNewRoom = !IsRegistered;
        bool isLoading = GameStateManager.IsLoadingHospital;
        if (isNewRoom && !isLoading && !IsUnderConstruction && !BeginNewRoom())
        {
            Debug.LogWarning("Can't pay for " + GetDebugDesc());
            return;
        }

        bool wasMoved = !isNewRoom && HasBeenMoved();
        FixPosition();
        OccupyCells();
        OldItemCell = null;
        if (isNewRoom)
        {
            if (IsUnderConstruction)
            {
                RoomManager.ConstructionSites.Add(this);
            }
            else
            {
                RoomManager.PlacedRooms.Add(this);
            }
        }
        else if (wasMoved)
        {
            ItemMoved();
        }

        RefreshGridState();
        if (isNewRoom && !isLoading)
        {
            PatientThoughtManager.Instance.GridItemPlaced(this);
            TutorialActionManager.RoomPlaced(this);
        }
    }

    /// <summary>
    /// A stored room of the type is placed as it was; otherwise the price is paid and the
    /// construction starts.
    /// </summary>
    private bool BeginNewRoom()
    {
        StoredRoomContainer stored = RoomManager.StoredRooms.Find(item => item != null && item.RoomType == RoomType);
        if (stored != null)
        {
            RoomManager.StoredRooms.Remove(stored);
            SetLevel(stored.Level);
            return true;
        }

        if (!PlayerProfile.CurrentPlayer.Pay(RoomDefinition.GetRoomPrice(RoomType), Currency.Regular))
        {
            return false;
        }
        float time = RoomManager.GetRoomConstructionTime(RoomType);
        ConstructionTimer = new TimeObject(TimeManager.Now, TimeManager.GetFutureDateTime(time));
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

    /// <summary>
    /// The room frees its cells while it is dragged, so it never blocks itself.
    /// </summary>
    public override void BeginRelocation()
    {
        base.BeginRelocation();
        ClearOverlappedCells();
    }

    public override void CancelRelocation()
    {
        base.CancelRelocation();
        if (IsRegistered)
        {
            OccupyCells();
            OldItemCell = null;
            RefreshGridState();
        }
    }

    /// <summary>
    /// Sends everyone who uses the room to its new place.
    /// </summary>
    public override void ItemMoved()
    {
        OccupyCells();
        // A closet tells its own handymen (HandymanCloset.ItemMoved).
        for (int i = 0; i < StaffSlots.Count && !(this is HandymanCloset); i++)
        {
            Staff staff = StaffSlots[i].Staff;
            if (staff != null && staff.CurrentTargetRoom == this)
            {
                staff.CurrentRoomMoved();
            }
        }
        if (FixingHandyman != null && FixingHandyman.CurrentTargetRoom == this)
        {
            FixingHandyman.CurrentRoomMoved();
        }
        for (int i = 0; i < TreatmentSlots.Count; i++)
        {
            RoomTreatmentSlot slot = TreatmentSlots[i];
            Person person = slot.CurrentPerson;
            if (person == null)
            {
                continue;
            }
            Staff staff = person as Staff;
            if (staff != null)
            {
                staff.CurrentRoomMoved();
            }
            else if (slot.IsActive)
            {
                person.CurrentCell = PatientTargetCell;
                person.PositionModelForRoomInteraction();
            }
            else
            {
                person.CurrentDestination = PatientTargetCell;
            }
        }
        for (int i = 0; i < PersonQueue.Count; i++)
        {
            Patient patient = PersonQueue[i] as Patient;
            if (patient != null && patient.CurrentRoomSlot == null)
            {
                patient.WaitNearCurrentRoom();
            }
        }
        RefreshGridState();
    }

    /// <summary>
    /// Takes the room out of the hospital: its staff become inactive, its patients look for
    /// another room, its cells are freed and its model is hidden.
    /// </summary>
    public override void ItemDeleted()
    {
        RoomManager.PlacedRooms.Remove(this);
        RoomManager.ConstructionSites.Remove(this);
        ClearOverlappedCells();

        for (int i = 0; i < StaffSlots.Count; i++)
        {
            Staff staff = StaffSlots[i].Staff;
            StaffSlots[i].Staff = null;
            if (staff != null)
            {
                staff.RemoveFromRoom();
                staff.BecomeInactive();
            }
        }
        if (FixingHandyman != null && FixingHandyman.CurrentTargetRoom == this)
        {
            FixingHandyman.CurrentRoomRemoved();
        }
        FixingHandyman = null;

        List<Person> people = new List<Person>(PersonQueue);
        for (int i = 0; i < TreatmentSlots.Count; i++)
        {
            if (TreatmentSlots[i].CurrentPerson != null && !people.Contains(TreatmentSlots[i].CurrentPerson))
            {
                people.Add(TreatmentSlots[i].CurrentPerson);
            }
            TreatmentSlots[i].ClearSlot();
        }
        PersonQueue.Clear();
        for (int i = 0; i < people.Count; i++)
        {
            Staff staff = people[i] as Staff;
            Patient patient = people[i] as Patient;
            if (staff != null)
            {
                staff.CurrentRoomRemoved();
            }
            else if (patient != null && patient.CurrentTargetRoom == this)
            {
                patient.CurrentTargetRoom = null;
                patient.TryToEnqueueForTreatment();
            }
        }

        ScatterPeople();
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
        if (!GameStateManager.IsLoadingHospital)
        {
            GridManager.Instance.FindAllReachableCells();
            PathManager.Instance.GridStateChanged();
            RoomWallManager.RebuildRoomWalls(RoomManager.PlacedRooms);
            RoomWallManager.RebuildRoomWalls(RoomManager.ConstructionSites);
        }
    }

    #endregion

    #region Construction

    /// <summary>
    /// Setting a timer turns the room into a construction site (it moves to the construction
    /// sites if it was already placed).
    /// </summary>
    public TimeObject ConstructionTimer
    {
        get { return constructionTimer; }
        set
        {
            constructionTimer = value;
            if (value != null && !IsUnderConstruction)
            {
                IsUnderConstruction = true;
                if (RoomManager.PlacedRooms.Remove(this))
                {
                    RoomManager.ConstructionSites.Add(this);
                }
            }
        }
    }

    /// <summary>
    /// Finishes the construction once its timer has run out (or when there is no timer).
    /// </summary>
    public void UpdateConstruction()
    {
        if (!IsUnderConstruction)
        {
            return;
        }
        if (ConstructionTimer == null || ConstructionTimer.HasFinished)
        {
            FinishConstruction();
        }
    }

    /// <summary>
    /// Pays diamonds for the time left and opens the room now.
    /// </summary>
    public bool FinishInstantConstruction()
    {
        if (!IsUnderConstruction)
        {
            return false;
        }
        int cost = ConstructionTimer != null ? RoomManager.GetRoomInstantConstructionCost((int)ConstructionTimer.TimeRemaining) : 0;
        // The handyman tutorial has the player finish the closet for free.
        if (TutorialActionManager.ShouldInstantConstructionBeFree())
        {
            cost = 0;
        }
        if (!PlayerProfile.CurrentPlayer.Pay(cost, Currency.Premium))
        {
            return false;
        }
        FinishConstruction();
        return true;
    }

    private void FinishConstruction()
    {
        IsUnderConstruction = false;
        constructionTimer = null;
        if (RoomManager.ConstructionSites.Remove(this))
        {
            RoomManager.PlacedRooms.Add(this);
        }
        PlayerProfile.CurrentPlayer.ReceiveExp((int)(RoomDefinition.GetRoomPrice(RoomType) * GalvoviaSettings.RoomExpReward));
        if (!GameStateManager.IsLoadingHospital)
        {
            RoomWallManager.RebuildRoomWalls(new List<Room> { this });
        }
        TutorialActionManager.RoomConstructed(this);
    }

    #endregion

    #region Level & Upgrade

    public float BaseTreatmentTime
    {
        get { EnsureLevelStats(); return baseTreatmentTime; }
        set { EnsureLevelStats(); baseTreatmentTime = value; }
    }

    public int BaseTreatmentIncome
    {
        get { EnsureLevelStats(); return baseTreatmentIncome; }
    }

    public int MaxStoredMoney
    {
        get { EnsureLevelStats(); return maxStoredMoney; }
    }

    /// <summary>
    /// Level stats are the definition's values plus the gains of every level reached so far.
    /// </summary>
    private void EnsureLevelStats()
    {
        if (statsLevel == Level)
        {
            return;
        }
        statsLevel = Level;
        baseTreatmentTime = RoomDefinition.GetRoomTreatmentSpeed(RoomType);
        baseTreatmentIncome = RoomDefinition.GetRoomTreatmentCost(RoomType);
        maxStoredMoney = RoomDefinition.GetRoomMaxStoredMoney(RoomType);
        List<RoomDefinition.RoomLevelDefinition> levels = RoomDefinition.GetRoomLevels(RoomType);
        for (int i = 0; levels != null && i < Level && i < levels.Count; i++)
        {
            ApplyLevelUpgrade(levels[i]);
        }
    }

    public override void SetLevel(int level)
    {
        base.SetLevel(level);
        EnsureLevelStats();
    }

    /// <summary>
    /// Adds one level's gains: shorter treatment, more income and storage.
    /// </summary>
    public virtual void ApplyLevelUpgrade(RoomDefinition.RoomLevelDefinition newLevel)
    {
        if (newLevel == null)
        {
            return;
        }
        baseTreatmentTime = Mathf.Max(1f, baseTreatmentTime - Mathf.Abs(newLevel.TimeReduction));
        baseTreatmentIncome += newLevel.IncomeBonus;
        maxStoredMoney += newLevel.StorageIncrease;
    }

    public override bool IsMaxLevel()
    {
        return Level >= RoomDefinition.GetRoomMaxLevel(RoomType);
    }

    public RoomDefinition.RoomLevelDefinition GetNextUpgradeLevel()
    {
        return RoomDefinition.GetNextRoomLevel(RoomType, Level);
    }

    public override int GetUpgradeCost()
    {
        RoomDefinition.RoomLevelDefinition next = GetNextUpgradeLevel();
        return next != null ? next.UpgradeCost : int.MaxValue;
    }

    public int GetUpgradeBlueprintCost()
    {
        RoomDefinition.RoomLevelDefinition next = GetNextUpgradeLevel();
        return next != null ? next.BlueprintCost : 0;
    }

    public int GetUpgradeExpReward(RoomDefinition.RoomLevelDefinition level)
    {
        if (level == null)
        {
            return 0;
        }
        return (int)(level.UpgradeCost * GalvoviaSettings.RoomUpgradeExpReward);
    }

    /// <summary>
    /// An open, upgradeable room below its last level whose next level the player has reached.
    /// </summary>
    public bool IsUpgradePossible()
    {
        if (!IsRegistered || IsUnderConstruction || IsBeingUpgraded || RoomDefinition.IsRoomUnupgradeable(RoomType) || IsMaxLevel())
        {
            return false;
        }
        RoomDefinition.RoomLevelDefinition next = GetNextUpgradeLevel();
        return next != null && PlayerProfile.CurrentPlayer.Level >= next.GetRequiredLevel(RoomType);
    }

    public override bool CanBeUpgraded()
    {
        return IsUpgradePossible();
    }

    public bool CanAffordUpgrade()
    {
        RoomDefinition.RoomLevelDefinition next = GetNextUpgradeLevel();
        if (next == null || !PlayerProfile.CurrentPlayer.CanPay(next.UpgradeCost, Currency.Regular))
        {
            return false;
        }
        return next.BlueprintCost <= 0 || Warehouse.PlayerWarehouse.GetItemStocks(WarehouseItemType.Misc_Blueprint) >= next.BlueprintCost;
    }

    /// <summary>
    /// Starts the timed upgrade to the next level; with payCosts the coins and blueprints are
    /// taken first.
    /// </summary>
    public override bool Upgrade(bool payCosts = true)
    {
        if (!IsUpgradePossible())
        {
            return false;
        }
        RoomDefinition.RoomLevelDefinition next = GetNextUpgradeLevel();
        if (payCosts)
        {
            if (!CanAffordUpgrade() || !PlayerProfile.CurrentPlayer.Pay(next.UpgradeCost, Currency.Regular))
            {
                return false;
            }
            if (next.BlueprintCost > 0)
            {
                Warehouse.PlayerWarehouse.RemoveItem(WarehouseItemType.Misc_Blueprint, next.BlueprintCost);
            }
        }
        StartUpgrade(next);
        return true;
    }

    public override void UpgradeItemOneLevel()
    {
        StartUpgrade(GetNextUpgradeLevel());
    }

    public void StartUpgrade(RoomDefinition.RoomLevelDefinition nextLevel)
    {
        if (nextLevel == null)
        {
            return;
        }
        upgradingLevel = nextLevel;
        IsBeingUpgraded = true;
        UpgradeTimer = new TimeObject(TimeManager.Now, TimeManager.GetFutureDateTime(RoomManager.GetRoomUpgradeTime(Level)));
    }

    /// <summary>
    /// Raises the level now (timer run out or paid instant finish).
    /// </summary>
    public void FinishUpgrade()
    {
        if (!IsBeingUpgraded)
        {
            return;
        }
        IsBeingUpgraded = false;
        UpgradeTimer = null;
        EnsureLevelStats();
        base.SetLevel(Level + 1);
        statsLevel = Level;
        ApplyLevelUpgrade(upgradingLevel);
        upgradingLevel = null;
    }

    #endregion

    #region Staff

    public Doctor CurrentDoctor
    {
        get { return StaffSlots.Count > 0 ? StaffSlots[0].Staff as Doctor : null; }
    }

    public RoomStaffSlot GetStaffSlotAt(int index)
    {
        if (index < 0 || index >= StaffSlots.Count)
        {
            return null;
        }
        return StaffSlots[index];
    }

    public Staff GetStaffAt(int index)
    {
        RoomStaffSlot slot = GetStaffSlotAt(index);
        return slot != null ? slot.Staff : null;
    }

    /// <summary>
    /// Puts a staff member assigned to this room into the preferred free slot, or the first free
    /// one.
    /// </summary>
    public void StaffAssigned(Staff staff, RoomStaffSlot preferredSlot = null)
    {
        if (staff == null)
        {
            return;
        }
        if (staff.AssignedRoom != this)
        {
            staff.AssignedRoom = this;
        }
        if (StaffSlots.Exists(slot => slot.Staff == staff))
        {
            return;
        }
        RoomStaffSlot freeSlot = preferredSlot;
        if (freeSlot == null || !StaffSlots.Contains(freeSlot) || freeSlot.Staff != null)
        {
            freeSlot = StaffSlots.Find(slot => slot.Staff == null);
        }
        if (freeSlot != null)
        {
            freeSlot.Staff = staff;
        }
    }

    /// <summary>
    /// Fills empty slots with staff whose assigned room is this one but who were not handed over.
    /// </summary>
    private void RefreshStaffSlots()
    {
        staffCheckTimer -= UpdateDeltaTime;
        if (staffCheckTimer > 0 || !StaffSlots.Exists(slot => slot.Staff == null))
        {
            return;
        }
        staffCheckTimer = 1f;
        List<Staff> staffMembers = StaffManager.Instance.GetStaffMembersOfType(StaffSlots[0].GetStaffMemberType());
        for (int i = 0; i < staffMembers.Count; i++)
        {
            if (staffMembers[i] != null && staffMembers[i].AssignedRoom == this && !staffMembers[i].IsFired())
            {
                StaffAssigned(staffMembers[i]);
            }
        }
    }

    /// <summary>
    /// Treatment needs the doctor or nurse inside the room; rooms without staff need nobody.
    /// </summary>
    private bool IsStaffInRoom()
    {
        if (StaffSlots.Count == 0)
        {
            return true;
        }
        Doctor doctor = CurrentDoctor;
        return doctor != null && doctor.CurrentDoctorState == Doctor.DoctorState.InTreatment;
    }

    #endregion

    #region Treatment & Queue

    public override void UpdateStep(float deltaTime)
    {
        base.UpdateStep(deltaTime);
        if (!IsRegistered)
        {
            return;
        }
        if (IsUnderConstruction)
        {
            UpdateConstruction();
            return;
        }
        if (IsBeingUpgraded && UpgradeTimer != null && UpgradeTimer.HasFinished)
        {
            FinishUpgrade();
        }
        RefreshStaffSlots();
        if (IsBrokenDown)
        {
            RequestFixing();
        }

        // People who went elsewhere (left the hospital, changed target) give up their place.
        PersonQueue.RemoveAll(person => person == null || person.CurrentTargetRoom != this);
        for (int i = 0; i < TreatmentSlots.Count; i++)
        {
            RoomTreatmentSlot slot = TreatmentSlots[i];
            if (slot.CurrentPerson != null && slot.CurrentPerson.CurrentRoomSlot != slot)
            {
                slot.ClearSlot();
            }
            if (slot.CurrentPerson != null && !slot.IsActive && CanBeginTreatment(slot.CurrentPerson))
            {
                slot.BeginTreatment();
            }
            slot.UpdateStep();
        }

        if (ShouldHandleQueue())
        {
            CallInNextPerson();
        }
    }

    /// <summary>
    /// The person has reached the room (its exit or a cell inside) and, for patients, the room
    /// works and its staff is inside.
    /// </summary>
    private bool CanBeginTreatment(Person person)
    {
        GridCell cell = person.CurrentCell;
        if (cell == null || (cell != RoomExit && cell.OwningRoomId != ItemId))
        {
            return false;
        }
        if (person is Staff)
        {
            return true;
        }
        return IsRoomActive && IsStaffInRoom();
    }

    public override bool ShouldHandleQueue()
    {
        return base.ShouldHandleQueue() && IsRoomActive && HasSlotRoom();
    }

    public RoomTreatmentSlot NextAvailableSlot()
    {
        return TreatmentSlots.Find(slot => slot.IsAvailable);
    }

    public bool HasSlotRoom()
    {
        return NextAvailableSlot() != null;
    }

    /// <summary>
    /// Reserves a free slot for the first queued person not yet in one and sends them in.
    /// </summary>
    public void CallInNextPerson()
    {
        RoomTreatmentSlot slot = NextAvailableSlot();
        if (slot == null)
        {
            return;
        }
        Person next = PersonQueue.Find(person => person != null && person.CurrentRoomSlot == null);
        if (next == null)
        {
            return;
        }
        slot.InitSlot(next);
        next.CurrentTargetRoom = this;
        next.CurrentDestination = PatientTargetCell;
    }

    internal void TreatmentStarted(RoomTreatmentSlot slot)
    {
        Person person = slot.CurrentPerson;
        person.CurrentRoomSlot = slot;
        person.CurrentPersonState = Person.PersonState.RoomInteracting;
        if (person.CurrentCell != null && person.CurrentCell.OwningRoomId != ItemId)
        {
            person.CurrentCell = person is Staff ? DoctorTargetCell : PatientTargetCell;
        }
        person.PositionModelForRoomInteraction();
        if (person is Patient)
        {
            TutorialActionManager.RoomTreatmentStarted(this);
        }
    }

    /// <summary>
    /// Results of a finished treatment: a resting staff member is rested; a patient pays the room,
    /// the doctor is credited and the patient moves on through TreatedAtRoom.
    /// </summary>
    internal void TreatmentFinished(Person person, float timeSkipped)
    {
        DequeuePerson(person);
        Staff staff = person as Staff;
        if (staff != null)
        {
            staff.RestComplete(true);
            return;
        }
        Patient patient = person as Patient;
        if (patient == null)
        {
            return;
        }
        StoredMoney += GetTotalIncomePerTreatment();
        RoomCondition -= GalvoviaSettings.ConditionCostPerPatient;
        for (int i = 0; i < PermanentEquipment.Count; i++)
        {
            if (PermanentEquipment[i].HasEquipment())
            {
                PermanentEquipment[i].EquipmentUsed();
            }
        }
        Doctor doctor = CurrentDoctor;
        if (doctor != null)
        {
            doctor.TreatedPatientAtRoom();
        }
        TutorialActionManager.TreatmentFinished(this, person, timeSkipped);
        patient.TreatedAtRoom(RoomType);
    }

    /// <summary>
    /// Treats a person who has not entered yet at once (paid instant treatment).
    /// </summary>
    public void TreatPersonAtRoom(Person person, float timeSkipped)
    {
        if (person == null)
        {
            return;
        }
        TreatmentFinished(person, timeSkipped);
    }

    public bool CanTreatmentBeInstant()
    {
        return IsRoomActive && TreatmentSlots.Count > 0 && RoomType != RoomType.StaffRoom;
    }

    /// <summary>
    /// Stops the treatments under way; those patients stay first in the queue and wait outside.
    /// </summary>
    public void CancelPeopleRoomInteraction()
    {
        for (int i = 0; i < TreatmentSlots.Count; i++)
        {
            RoomTreatmentSlot slot = TreatmentSlots[i];
            Patient patient = slot.CurrentPerson as Patient;
            if (patient == null)
            {
                continue;
            }
            slot.ClearSlot();
            patient.CurrentPersonState = Person.PersonState.Idle;
            patient.WaitNearCurrentRoom();
        }
    }

    public float GetTotalTreatmentTime()
    {
        float time = BaseTreatmentTime;
        for (int i = 0; i < PermanentEquipment.Count; i++)
        {
            if (PermanentEquipment[i].CanBeUsed())
            {
                time -= WarehouseItemDefinition.GetItemRoomTimeBonus(PermanentEquipment[i].GetCurrentEquipment());
            }
        }
        return Mathf.Max(1f, time);
    }

    public int GetTotalIncomePerTreatment()
    {
        int income = BaseTreatmentIncome;
        for (int i = 0; i < PermanentEquipment.Count; i++)
        {
            if (PermanentEquipment[i].CanBeUsed())
            {
                income += WarehouseItemDefinition.GetItemRoomIncomeBonus(PermanentEquipment[i].GetCurrentEquipment());
            }
        }
        return income;
    }

    public float GetTotalTreatmentHealthBonus()
    {
        float bonus = 0f;
        for (int i = 0; i < PermanentEquipment.Count; i++)
        {
            if (PermanentEquipment[i].CanBeUsed())
            {
                bonus += WarehouseItemDefinition.GetItemRoomHealthBonus(PermanentEquipment[i].GetCurrentEquipment());
            }
        }
        return bonus;
    }

    public float GetTotalTreatmentHappinessBonus()
    {
        float bonus = 0f;
        for (int i = 0; i < PermanentEquipment.Count; i++)
        {
            if (PermanentEquipment[i].CanBeUsed())
            {
                bonus += WarehouseItemDefinition.GetItemRoomHappinessBonus(PermanentEquipment[i].GetCurrentEquipment());
            }
        }
        return bonus;
    }

    public override int GetMaxStoredMoney()
    {
        return MaxStoredMoney;
    }

    #endregion

    #region Breakdown

    /// <summary>
    /// Sends a free handyman (one of the room's region first, none on his way to a bin) to fix the broken room.
    /// </summary>
    private void RequestFixing()
    {
        if (FixingHandyman != null && FixingHandyman.CurrentTargetRoom == this && !FixingHandyman.IsFired())
        {
            return;
        }
        FixingHandyman = null;
        Handyman chosen = null;
        List<Staff> handymen = StaffManager.Instance.GetActiveStaffMembersOfType(PersonType.Handyman);
        for (int i = 0; i < handymen.Count; i++)
        {
            Handyman handyman = handymen[i] as Handyman;
            if (handyman == null || handyman.CurrentHandymanState != Handyman.HandymanState.Wandering || handyman.CurrentTargetProp != null || handyman.AssignedRoom == null)
            {
                continue;
            }
            if (chosen == null || handyman.AssignedRoom.CenterCell.BlockRegion == CenterCell.BlockRegion)
            {
                chosen = handyman;
            }
        }
        if (chosen != null)
        {
            FixingHandyman = chosen;
            chosen.GoToFixRoom(this);
        }
    }

    /// <summary>
    /// Restores the room's condition and the durability of its broken equipment.
    /// </summary>
    public void RoomFixed()
    {
        RoomCondition = GalvoviaSettings.MaxRoomCondition;
        for (int i = 0; i < PermanentEquipment.Count; i++)
        {
            if (PermanentEquipment[i].IsBrokenDown())
            {
                PermanentEquipment[i].SetDurability(PermanentEquipment[i].GetMaxDurability());
            }
        }
    }

    #endregion

    /// <summary>
    /// Plays the door animation of the room's model, when it has one.
    /// </summary>
    public void AnimateSlidingDoor()
    {
        GameObject model = GridItemController.GetGameObject();
        Animator animator = model != null ? model.GetComponentInChildren<Animator>() : null;
        if (animator != null)
        {
            animator.Play("SlidingDoor");
        }
    }

    public override string GetName()
    {
        return RoomDefinition.GetRoomName(RoomType);
    }

    public override string GetShortDescription()
    {
        return RoomDefinition.GetRoomShortName(RoomType);
    }

    public override string GetLongDescription()
    {
        return RoomDefinition.GetRoomDescription(RoomType);
    }

    public override string GetDebugDesc()
    {
        return "Room #" + ItemId + " " + RoomType + " level " + Level + (IsUnderConstruction ? " (construction)" : string.Empty);
    }
}
