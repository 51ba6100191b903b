/*
 * Drives a handyman staff member through a state machine held in CurrentHandymanState, layered
 * over the base Staff walking, idle and room-interaction steps. Once assigned to a closet he is
 * filled with supplies and wanders, cleaning filthy floor cells and emptying bins within his
 * closet's range. Each cleaned cell or bin costs supplies, and at zero he walks back to the closet
 * to resupply. Repairs run WalkingToFix, then Fixing on a timer, then back to Wandering; resting,
 * leaving and room or prop relocation redirect his destination according to the current state.
 * HandymanTimer is shared by resupplying, fixing and cleaning, so only one of these runs at a
 * time.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Handyman : Staff {

    public enum HandymanState {
        Inactive,
        Resupplying,
        Wandering,
        ReturningToCloset,
        WalkingToFix,
        Fixing,
        RestingByWalking,
        GoingToStaffRoom,
        RestingInStaffRoom,
        CleaningCell,
        Leaving,
    }

    public HandymanState CurrentHandymanState;
    /// <summary>
    /// Backing field; writes go through Supplies so the value stays within 0..GetMaxSupplies().
    /// </summary>
    private float supplies;
    public TimeObject HandymanTimer;

    public override PersonType PersonType {
        get {
            return PersonType.Handyman;
        }
    }

    public float Supplies {
        get { return supplies; }
        set {
            // The upper bound depends on current stamina and is only applied on a write, so a
            // lower maximum takes effect at the next change.
            supplies = Mathf.Clamp(value, 0, GetMaxSupplies());
        }
    }

    public int GetMaxSupplies() {
        int maxMopStrengths = StaffManager.Instance.GetMaxSupplies(GetTotalStamina());
        return maxMopStrengths;
    }

    /// <summary>
    /// Null when no room is assigned or the assigned room is not a HandymanCloset;
    /// NewRandomDestination then falls back to the base behaviour.
    /// </summary>
    private HandymanCloset assignedCloset {
        get { return AssignedRoom as HandymanCloset; }
    }

    #region Visuals
    public override int GetPortraitIndex() {
        return HandymanContainer.GetPortraitIndex(Gender, ModelVariation, Name);
    }

    public override string GetShortDescription() {
        string description = string.Empty;
        switch (CurrentHandymanState) {
            case HandymanState.Resupplying:
                description = LocalizationManager.GetText("STAFF_STATUS_HANDY_RESUPPLYING_TEXT");
                break;
            case HandymanState.ReturningToCloset:
                description = LocalizationManager.GetText("STAFF_STATUS_HANDY_RETURNINGRESUP_TEXT");
                break;
            case HandymanState.Wandering:
                // While wandering, a bin target means he is heading for or emptying a bin rather
                // than sweeping floors.
                if(CurrentTargetProp != null && CurrentTargetProp.IsBin) {
                    description = LocalizationManager.GetText("STAFF_STATUS_HANDY_EMPTYTRASH_TEXT");
                }
                else {
                    description = LocalizationManager.GetText("STAFF_STATUS_HANDY_WANDERCLEAN_TEXT");
                }
                break;
            case HandymanState.WalkingToFix:
                if(CurrentTargetRoom != null) {
                    description = string.Format(LocalizationManager.GetText("STAFF_STATUS_HANDY_GOINGTOFIX_TEXT"), RoomDefinition.GetRoomName(CurrentTargetRoom.RoomType));
                }
                else {
                    description = LocalizationManager.GetText("STAFF_STATUS_HANDY_GOINGFIXROOM_TEXT");
                }
                break;
            case HandymanState.Fixing:
                if(CurrentTargetRoom != null) {
                    description = string.Format(LocalizationManager.GetText("STAFF_STATUS_HANDY_FIXING_TEXT"), RoomDefinition.GetRoomName(CurrentTargetRoom.RoomType));
                }
                else {
                    description = LocalizationManager.GetText("STAFF_STATUS_HANDY_FIXINGROOM_TEXT");
                }
                break;
            case HandymanState.RestingInStaffRoom:
                description = LocalizationManager.GetText("STAFF_STATUS_RESTING_STAFF_TEXT");
                break;
            case HandymanState.RestingByWalking:
                description = LocalizationManager.GetText("STAFF_STATUS_RESTING_WALKING_TEXT");
                break;
            case HandymanState.GoingToStaffRoom:
                description = LocalizationManager.GetText("STAFF_STATUS_GOING_STAFF_TEXT");
                break;
            case HandymanState.CleaningCell:
                description = LocalizationManager.GetText("STAFF_STATUS_HANDY_CLEANINGFLOORS_TEXT");
                break;
            case HandymanState.Inactive:
                description = UIUtil.GetColoredText(Constants.HexColorRed, LocalizationManager.GetText("STAFF_STATUS_HANDY_NOTASSIGNED_TEXT"));
                break;
            default:
                description = LocalizationManager.GetText("STAFF_STATUS_WORKING_TEXT");
                break;
        }
        return description;
    }
    #endregion

    #region Called from StaffMember

    protected override void WalkingStep() {
        base.WalkingStep();

        // A walking rest ends when its timer runs out, and RestComplete then sends him back toward
        // the closet.
        if (CurrentHandymanState == HandymanState.RestingByWalking) {
            if (WalkingRestTimer != null && WalkingRestTimer.HasFinished) {
                RestComplete();
            }
        }
    }

    /// <summary>
    /// While wandering this returns true only when GetShouldMoveDistance to the next path cell is
    /// under 0.02 with a prop target, or under 0.5 otherwise; a missing or empty path returns
    /// false.
    /// </summary>
    public override bool ShouldMove() {
        if (CurrentHandymanState == HandymanState.Wandering) {
            if (CurrentPath == null || CurrentPath.Count == 0) {
                return false;
            }
            GridCell nextCell = CurrentPath.Peek();
            float distance = GetShouldMoveDistance(nextCell);

            if(CurrentTargetProp != null) {
                return distance < 0.02f;
            }
            return distance < 0.5f;
        }
        else {
            return base.ShouldMove();
        }
    }

    protected override void IdleStep() {
        base.IdleStep();

        // Cleaning finishes during idle steps because BeginCleaningCell clears the destination,
        // leaving him standing on the cell.
        if (CurrentHandymanState == HandymanState.CleaningCell) {
            if (HandymanTimer.HasFinished) {
                FinishCleaningCell(CurrentCell);
            }
        }

        if (CurrentHandymanState == HandymanState.Inactive || CurrentHandymanState == HandymanState.Wandering) {
			// Outside time simulation, a wandering handyman's timer is zeroed before
			// WanderingUpdateStep runs, matching the 0 interval that GetWanderingInterval returns
			// in that case.
			if (CurrentHandymanState == HandymanState.Wandering && !GameStateManager.IsSimulatingTime) {
                WanderingTimer = 0f;
            }
            WanderingUpdateStep();
        }
    }

    public override void BecomeInactive() {
        base.BecomeInactive();
        this.CurrentHandymanState = HandymanState.Inactive;
    }

    #endregion

    #region Reacting to navigation from StaffMember

    /// <summary>
    /// Arrival is handled by priority. Standing inside the target room starts the interaction.
    /// Otherwise the destination is re-aimed at the room entrance, or at DoctorTargetCell for the
    /// staff room. His own closet is left alone while it is being relocated.
    /// </summary>
    protected override void ArrivedAtTreatmentRoom() {
        if (CurrentTargetRoom == null) {
            return;
        }
        else if (this.CurrentCell.OwningRoomId == CurrentTargetRoom.ItemId) {
            BeginRoomInteraction();
        }
        else if (this.CurrentTargetRoom == this.AssignedRoom) {
            if (!CurrentTargetRoom.IsBeingRelocated) {
                this.CurrentDestination = CurrentTargetRoom.RoomEntrance;
            }
        }
        else if (CurrentHandymanState == HandymanState.WalkingToFix) {
            CurrentDestination = CurrentTargetRoom.RoomEntrance;
        }
        else if (CurrentHandymanState == HandymanState.GoingToStaffRoom) {
            CurrentDestination = CurrentTargetRoom.DoctorTargetCell;
        }
    }

    /// <summary>
    /// Dispatches by state: the staff room uses the base rest interaction, a fix starts the repair
    /// timer, and reaching the closet while returning or wandering starts resupply. The person
    /// state becomes RoomInteracting even when no branch matched.
    /// </summary>
    public override void BeginRoomInteraction() {
        if (CurrentHandymanState == HandymanState.GoingToStaffRoom) {
            base.BeginRoomInteraction();
        }
        else if (CurrentHandymanState == HandymanState.WalkingToFix) {
            this.BeginFixingRoom(CurrentTargetRoom);
        }
        else if(CurrentHandymanState == HandymanState.ReturningToCloset || CurrentHandymanState == HandymanState.Wandering) {
            BeginResupply();
        }
        this.CurrentPersonState = PersonState.RoomInteracting;
    }

    /// <summary>
    /// Timers are polled here. When one finishes, the work is applied, then the room is released,
    /// then wandering resumes. This order lets FinishRoomInteraction still see Fixing and clear
    /// FixingHandyman.
    /// </summary>
    protected override void RoomInteractingStep() {
        base.RoomInteractingStep();
        if(CurrentHandymanState == HandymanState.Resupplying) {
            if (HandymanTimer.HasFinished) {
                ResupplyAtCloset();
                FinishRoomInteraction();
                BeginWandering();
            }
        }
        else if (CurrentHandymanState == HandymanState.Fixing) {
            if (HandymanTimer.HasFinished) {
                FixRoom(CurrentTargetRoom);
                FinishRoomInteraction();
                BeginWandering();
            }
        }
    }

    public override void FinishRoomInteraction() {
        if(CurrentTargetRoom == null) {
            return;
        }

        // The room's fixing claim is released only when the interaction was a repair.
        if (CurrentHandymanState == HandymanState.Fixing || CurrentHandymanState == HandymanState.WalkingToFix) {
            CurrentTargetRoom.FixingHandyman = null;
        }

        base.FinishRoomInteraction();
    }

    /// <summary>
    /// Replaces the base check with a flat loss of 1 happiness per call.
    /// </summary>
    protected override void CheckHappinessLoss() {
        this.Happiness -= 1;
    }
    #endregion

    public void BeginResupply() {
        this.CurrentHandymanState = HandymanState.Resupplying;
        float time = StaffManager.Instance.GetResupplyTime();
        // IsResting is set so that ForceBackToWork can cut resupply short; ResupplyAtCloset clears
        // it again.
        this.HandymanTimer = new TimeObject(TimeManager.Now, TimeManager.GetFutureDateTime(time));
        IsResting = true;
    }

    public void ResupplyAtCloset(bool fullResupply = true) {
        if (fullResupply) {
            Supplies = GetMaxSupplies();
        }
        else {
            // A partial refill adds the elapsed fraction of max supplies, then truncates. Example:
            // max 10, 2 left, timer 40% done gives 2 + 0.4 * 10 = 6. A zero duration counts as
            // fully elapsed.
            float percentageResupplied = 1;
            if(HandymanTimer.Duration > 0) {
                percentageResupplied = 1 - (HandymanTimer.TimeRemaining / HandymanTimer.Duration);
            }
            int maxSupplies = GetMaxSupplies();
            float amountToAdd = percentageResupplied * maxSupplies;
            float suppliesLeft = Supplies + amountToAdd;
            Supplies = (int)suppliesLeft;
        }
        IsResting = false;
    }

    public void ReturnToCloset() {
        if (AssignedRoom != null) {
            CurrentHandymanState = HandymanState.ReturningToCloset;
            // Heads for the closet's RoomExit first; ArrivedAtTreatmentRoom then re-aims at
            // RoomEntrance. With no assigned room the state is left unchanged.
            CurrentDestination = AssignedRoom.RoomExit;
            CurrentTargetRoom = AssignedRoom;
        }
    }

    public override void InteractedWithProp(Prop prop) {
        if(prop == null) {
            return;
        }
        base.InteractedWithProp(prop);
        // Emptying a bin costs 2 supplies, twice a floor cell, and DecreaseSupplies then chooses
        // between wandering on and returning to resupply.
        if (CurrentTargetProp.IsBin) {
            DecreaseSupplies(2);
        }
    }

    #region LeavingRoommaintenance

    public void BeginFixingRoom(Room room) {
        if(room == null) {
            return;
        }
        this.CurrentHandymanState = HandymanState.Fixing;
        // Patience is passed as 0, so in this call only total skill varies the fixing time.
        float patienceLevel = 0;
        float time = StaffManager.Instance.GetFixingTime(GetTotalSkill(), patienceLevel);
        this.HandymanTimer = new TimeObject(TimeManager.Now, TimeManager.GetFutureDateTime(time));
    }

    public void FixRoom(Room room) {
        if (room != null) {
            room.RoomFixed();
        }
    }
    #endregion

    public override void CellWalkedOver(GridCell cell) {
        // Crossed cells are only considered while wandering or already cleaning, and never while a
        // prop is targeted.
        if(CurrentHandymanState != HandymanState.Wandering && CurrentHandymanState != HandymanState.CleaningCell) {
            return;
        }

        if(CurrentTargetProp != null) {
            return;
        }

        if (ShouldCleanCell(cell)) {
            BeginCleaningCell(cell);
        }
    }

    #region Entrances nad exits
    public override void ArrivedAtDestination() {
        base.ArrivedAtDestination();
        // Without an assigned room, reaching the hospital entrance removes him. With one, a
        // walking rest picks another random cell, and the Leaving state removes him wherever he
        // arrives.
        if (AssignedRoom == null) {
            if (CurrentCell == Hospital.Instance.HospitalEntrance) {
                LeftTheHospital();
            }
        }
        else {
            if (CurrentHandymanState == HandymanState.RestingByWalking) {
                CurrentDestination = NewRandomDestination();
            }
            else if (CurrentHandymanState == HandymanState.Leaving) {
                LeftTheHospital();
            }
        }
    }

    public override void AssignToRoom(Room room, RoomStaffSlot preferredSlot = null) {
        // Only a HandymanCloset is accepted and other rooms are ignored without effect; assignment
        // fills supplies to max and starts wandering.
        if (room != null && room.RoomType == RoomType.HandymanCloset) {
            base.AssignToRoom(room, preferredSlot);
            ResupplyAtCloset();
            BeginWandering();
        }
    }

    public override void LeaveRoomAndHospital() {
        // Drops any prop and room target before heading for the entrance; IsFired reports true
        // from this state on.
        base.LeaveRoomAndHospital();
        FinishPropInteraction();
        CurrentTargetRoom = null;
        CurrentHandymanState = HandymanState.Leaving;
        CurrentDestination = Hospital.Instance.HospitalEntrance;
    }

    public void GoToFixRoom(Room room) {
        if(room == null) {
            return;
        }
        CurrentTargetRoom = room;
        // Heads for RoomExit; ArrivedAtTreatmentRoom re-aims at RoomEntrance, and arrival inside
        // the room starts the fix.
        CurrentDestination = room.RoomExit;
        CurrentHandymanState = HandymanState.WalkingToFix;
    }
    #endregion

    #region Cleaning

    public void BeginCleaningCell(GridCell cell) {
        if(cell == null) {
            // A null cell gets an already-finished timer and leaves the state unchanged.
            HandymanTimer = new TimeObject(TimeManager.Now, TimeManager.Now);
            return;
        }
        float time = StaffManager.Instance.GetCleaningTime(GetTotalSkill(), cell.Filth);
        this.HandymanTimer = new TimeObject(TimeManager.Now, TimeManager.GetFutureDateTime(time));
        this.CurrentHandymanState = HandymanState.CleaningCell;
        // Clearing the destination keeps him on the cell until IdleStep sees the timer finish.
        this.CurrentDestination = null;
    }

    public void FinishCleaningCell(GridCell cell) {
        if(cell == null) {
            return;
        }
        // The effect on the cell is left to its WalkedOver handling, called with the handyman
        // type; this method then pays one supply.
        cell.WalkedOver(PersonType.Handyman);
        DecreaseSupplies(1);
    }

    public void DecreaseSupplies(int amount) {
        Supplies -= amount;
        // Example: with 1 supply left, cleaning brings Supplies to 0 and he returns to the closet;
        // with 3 left he goes back to wandering. The clamp stops it going below 0, so a bin taken
        // with 1 left also ends at 0.
        if(Supplies <= 0) {
            ReturnToCloset();
        }
        else {
            BeginWandering();
        }
    }

    public bool ShouldCleanCell(GridCell cell) {
        if(cell == null) {
            return false;
        }
        // The threshold is medium filth, while destination searching requires IsReallyFilthy, so
        // he also cleans moderately dirty cells he happens to cross.
        return cell.Filth >= GalvoviaSettings.MediumCellFilth;
    }
    #endregion

    #region Wandering
    private void BeginWandering() {
        CurrentPersonState = PersonState.Idle;
        this.CurrentHandymanState = HandymanState.Wandering;
        // The interval is 0 outside time simulation, so he looks for the next target straight
        // away.
        this.WanderingTimer = GetWanderingInterval();
    }

    protected override bool ShouldWander() {
        if (CurrentTargetProp != null) {
            return false;
        }

        return base.ShouldWander();
    }

    /// <summary>
    /// A bin is only approached when FilthManager.BinIsBeingCleaned reports true for it; otherwise
    /// he wanders as normal.
    /// </summary>
    public override void WanderToNewCell() {
        Prop filthyProp = FindBinToClean();
        if (filthyProp != null) {
            if (FilthManager.BinIsBeingCleaned(filthyProp)) {
                GoToProp(filthyProp);
            }
            else {
                base.WanderToNewCell();
            }
        }
        else {
            base.WanderToNewCell();
        }
    }

    private Prop FindBinToClean() {
        // The region is the block region of the closet's centre cell, or -1 when no room is
        // assigned.
        Prop closestBin = FilthManager.GetFilthiestBinInRegion(GetHandyBlockRegion());
        if(closestBin != null && closestBin.CanBeEmptied()) {
            return closestBin;
        }
        return null;
    }

    private int GetHandyBlockRegion() {
        if (AssignedRoom != null) {
            return AssignedRoom.CenterCell.BlockRegion;
        }
        return -1;
    }

    /// <summary>
    /// Search order: a really filthy, unclaimed cell near him inside closet range; then the first
    /// such cell in the closet's range list; then a random wandering cell 3 to range minus 1 cells
    /// away; finally the closet exit. During simulation he stays on his current cell instead of
    /// taking a random cell.
    /// </summary>
    public override GridCell NewRandomDestination() {
        if (assignedCloset == null || CurrentHandymanState == HandymanState.Inactive) {
            return base.NewRandomDestination();
        }

        GridCell cellToClean = GetNearbyFilthyCell();
        if (cellToClean != null) {
            return cellToClean;
        }

        //First we try finding a cell in cleaning distance from assigned closet that is really filthy
        for (int i = 0; i < assignedCloset.CellsInRange.Count; i++) {
            if (IsCellReallyFilthyAndUnclaimed(assignedCloset.CellsInRange[i])) {
                return assignedCloset.CellsInRange[i];
            }
        }

        if (GameStateManager.IsSimulatingTime) {
            return CurrentCell;
        }

        //Fallback - we go to some random place within cleaning range. But not too close - so he's not just wandering around
        List<GridCell> wanderingCells = assignedCloset.GetWanderingCells();
        // Returning null here leaves him with no destination.
        if(wanderingCells == null || wanderingCells.IsEmpty()) {
            return null;
        }
        // The capacity is only an initial size; the list grows as needed.
        List<GridCell> fartherCells = new List<GridCell>(wanderingCells.Count/2);

        for (int i = 0; i < wanderingCells.Count; i++) {
            if(wanderingCells[i] == null) {
                continue;
            }
            int gridDistance = wanderingCells[i].GridDistance(CurrentCell);
            if (gridDistance > 2 && gridDistance < GalvoviaSettings.HandymanWanderingRange) {
                fartherCells.Add(wanderingCells[i]);
            }
        }

        if(fartherCells.Count == 0) {
            return assignedCloset.RoomExit;
        }
        return fartherCells.Choose();
    }

    private GridCell GetNearbyFilthyCell() {
        // Skipped during simulation, so no pathfinding neighbourhood is computed there.
        if (GameStateManager.IsSimulatingTime) {
            return null;
        }
        int wanderingRadius = GalvoviaSettings.HandymanWanderingRange;
        List<GridCell> closeCells = AStarPathfinder.ReachableNeighbourhood(CurrentCell, wanderingRadius);
        // His own cell is excluded so he does not pick the cell he is standing on.
        closeCells.Remove(CurrentCell);
        if (closeCells != null && !closeCells.IsEmpty()) {
            for (int i = 0; i < closeCells.Count; i++) {
                GridCell cell = closeCells[i];
                if (cell == null) {
                    continue;
                }
                if (IsCellReallyFilthyAndUnclaimed(cell) && assignedCloset != null && assignedCloset.CellsInRange.Contains(cell)) {
                    return cell;
                }
            }
        }
        return null;
    }

    private bool IsCellReallyFilthyAndUnclaimed(GridCell cell) {
        if (cell == null || !cell.IsReallyFilthy) {
            return false;
        }

        //The cell must be reachable, open, walkable and not inside a room
        bool isCellEmpty = cell.IsCurrentlyReachable && !cell.IsRoomOwned && cell.IsOpen && AStarPathfinder.IsCellWalkable(cell);
        if (!isCellEmpty) {
            return false;
        }
        // During simulation the claim check across handymen is skipped, so several can pick the
        // same cell.
        if (GameStateManager.IsSimulatingTime) {
            return true;
        }

        //test if the cell is not targeted
        List<Staff> handymen = StaffManager.Instance.GetActiveStaffMembersOfType(PersonType.Handyman);
        for (int i = 0; i < handymen.Count; i++) {
            Staff s = handymen[i];
            Handyman h = s as Handyman;
            // Because && binds tighter than ||, this reads as (on the cell and cleaning) or
            // (heading to the cell and wandering).
            if (h.CurrentCell == cell && h.CurrentHandymanState == HandymanState.CleaningCell || h.CurrentDestination == cell && h.CurrentHandymanState == HandymanState.Wandering) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Inactive handymen use the base interval, time simulation scales it by
    /// HandymanTimeSimulationWanderingMod, and live play returns 0.
    /// </summary>
    protected override float GetWanderingInterval() {
        if (CurrentHandymanState == HandymanState.Inactive) {
            return base.GetWanderingInterval();
        }
        else if (GameStateManager.IsSimulatingTime) {
            float wanderingInterval = base.GetWanderingInterval();
            return wanderingInterval * GalvoviaSettings.HandymanTimeSimulationWanderingMod;
        }
        else {
            return 0;
        }
    }
    #endregion Wandering

    #region Resting
    public override bool CanGetTired() {
        return GalvoviaSettings.HandymenGetTired;
    }

    public override bool CanRest() {
        if (!base.CanRest()) {
            return false;
        }

        // Rest is only allowed between jobs, never while fixing, cleaning a cell, walking to a fix
        // or leaving.
        return CurrentHandymanState == HandymanState.Wandering 
            || CurrentHandymanState == HandymanState.ReturningToCloset
            || CurrentHandymanState == HandymanState.Resupplying;
    }

    public override void RestComplete(bool fullyRested = true) {
        // The state is set before the base call so that anything the base does already sees
        // ReturningToCloset.
        CurrentHandymanState = HandymanState.ReturningToCloset;
        base.RestComplete(fullyRested);
    }

    public override void StartedWalkingRest() {
        CurrentHandymanState = HandymanState.RestingByWalking;
    }

    public override void StartedGoingToStaffRoom() {
        CurrentHandymanState = HandymanState.GoingToStaffRoom;
    }

    public override void ForceRest() {
        // An already resting handyman is left alone. Otherwise room and prop work are dropped, and
        // if handymen cannot tire he simply returns to resupply.
        if (IsResting) {
            return;
        }
        FinishRoomInteraction();
        FinishPropInteraction();
        if (!CanGetTired()) {
            ReturnToCloset();
        }
        else {
            base.ForceRest();
        }
        
    }

    public override void ForceBackToWork() {
        if (!CanForceBackToWork()) {
            return;
        }
        // Keeps the part of the resupply already earned, then resumes wandering. The happiness
        // cost is computed after the refill from the supplies still missing: max 10 refilled to 6
        // costs 4 * ForceWorkHappinessLossPerEnergy.
        ResupplyAtCloset(false);
        FinishRoomInteraction();
        BeginWandering();
        int happinessLoss = GetHappinessLossFromForceBackToWork();
        Happiness -= happinessLoss;
    }

    public override bool CanForceBackToWork() {
        if (!IsResting) {
            return false;
        }
        // A resting handyman with an empty stock cannot be forced back.
        return Supplies > 0;
    }

    public override int GetHappinessLossFromForceBackToWork() {
        int difference = GetMaxSupplies() - (int)Supplies;
        int energyLossMod = GalvoviaSettings.ForceWorkHappinessLossPerEnergy;
        return energyLossMod * difference;
    }
    #endregion

    #region Room/prop actions
    public override void CurrentRoomMoved() {
        if (CurrentTargetRoom == null) {
            return;
        }

        // When the target room moves, he snaps to its new entrance if working inside it, or to its
        // DoctorTargetCell if resting there. If he is still walking to it, he is re-routed to its
        // exit.
        if (CurrentHandymanState == HandymanState.Fixing || CurrentHandymanState == HandymanState.Resupplying) {
            CurrentCell = CurrentTargetRoom.RoomEntrance;
        }
        else if (CurrentHandymanState == HandymanState.RestingInStaffRoom) {
            CurrentCell = CurrentTargetRoom.DoctorTargetCell;
            CurrentDestination = null;
        }
        else if (CurrentHandymanState == HandymanState.ReturningToCloset || CurrentHandymanState == HandymanState.WalkingToFix || CurrentHandymanState == HandymanState.GoingToStaffRoom) {
            CurrentDestination = CurrentTargetRoom.RoomExit;
        }
    }

    public override void CurrentRoomRemoved() {
        if (CurrentTargetRoom == null) {
            return;
        }

        // Only removal of a room other than his closet changes anything. The target is dropped,
        // and he either looks for rest again or, if it was a repair, returns to the closet.
        if(CurrentTargetRoom != AssignedRoom) {
            CurrentDestination = null;
            CurrentTargetRoom = null;
            if (CurrentHandymanState == HandymanState.RestingInStaffRoom || CurrentHandymanState == HandymanState.GoingToStaffRoom) {
                GoToRest();
            }
            else if (CurrentHandymanState == HandymanState.Fixing || CurrentHandymanState == HandymanState.WalkingToFix) {
                CurrentDestination = AssignedRoom.RoomExit;
                CurrentTargetRoom = AssignedRoom;
                CurrentHandymanState = HandymanState.ReturningToCloset;
            }
        }
    }

    public override bool ShouldRemakePath() {
        return base.ShouldRemakePath();
    }

    public override void RemakePath() {
        base.RemakePath();

        if (CurrentHandymanState == HandymanState.GoingToStaffRoom || CurrentHandymanState == HandymanState.WalkingToFix || CurrentHandymanState == HandymanState.ReturningToCloset) {
            // Assigning the destination to itself runs the CurrentDestination setter again with
            // the unchanged target.
            this.CurrentDestination = CurrentDestination;
        }
        else if(CurrentHandymanState == HandymanState.RestingByWalking) {
            CurrentDestination = NewRandomDestination();
        }
        else if (CurrentHandymanState == HandymanState.Wandering || CurrentHandymanState == HandymanState.Inactive) {
            // A bin whose interaction cell is gone is released to FilthManager and dropped before
            // he wanders elsewhere.
            if (CurrentTargetProp != null && CurrentTargetProp.IsBin) {
                GridCell binCell = CurrentTargetProp.GetBinInteractionCell();
                if (binCell != null) {
                    GoToProp(CurrentTargetProp);
                }
                else {
                    FilthManager.InteractingBinMovedOrActionCancelled(GetHandyBlockRegion(), CurrentTargetProp);
                    CancelPropInteraction();
                    WanderToNewCell();
                }
            }
            else{
                WanderToNewCell();
            }
        }
        else if(CurrentHandymanState == HandymanState.Leaving) {
            CurrentDestination = Hospital.Instance.HospitalEntrance;
        }
    }

    public override bool IsFired() {
        return CurrentHandymanState == HandymanState.Leaving;
    }
    #endregion

    #region Props
    public override void CurrentPropMoved() {
        // A move during the interaction cancels it. Otherwise he follows the bin if it stays in
        // his region and gives it up if it left.
        if (isInteractingWithProp){
            FilthManager.InteractingBinMovedOrActionCancelled(GetHandyBlockRegion(), CurrentTargetProp);
            CancelPropInteraction();
        }
        else if(CurrentTargetProp.CenterCell.BlockRegion == GetHandyBlockRegion()) {
            GoToProp(CurrentTargetProp);
        }
        else {
            FilthManager.InteractingBinMovedOrActionCancelled(GetHandyBlockRegion(), CurrentTargetProp);
            CancelPropInteraction();
        }
    }

    public override void CurrentPropRemoved() {
        // A removed bin is reported to FilthManager as cleaned before the interaction is
        // cancelled.
        FilthManager.BinCleaned(CurrentTargetProp);
        CancelPropInteraction();
    }

    protected override void CancelPropInteraction() {
        base.CancelPropInteraction();
        // After any cancel he walks again in the Wandering state, whatever the state was before.
        this.CurrentPersonState = Person.PersonState.Walking;
        this.CurrentHandymanState = HandymanState.Wandering;
    }
    #endregion
}
