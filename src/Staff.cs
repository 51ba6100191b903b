using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A hired staff member: attributes, equipment, energy and rest. The shared steps walk the member
/// to the assigned room, to rest (staff room or a walk) and out of the hospital; Doctor and
/// Handyman add their work on top through the virtual steps.
/// </summary>
public abstract class Staff : Person
{
    public Room AssignedRoom;
    public int Skill;
    public int Charisma;
    public int ModelVariation;
    public List<IEquipmentSlot> EquipmentSlots = new List<IEquipmentSlot>();

    /// <summary>
    /// End of the rest under way (staff room or walk); null while working.
    /// </summary>
    public TimeObject RestTimer;
    public TimeObject WalkingRestTimer;
    public bool IsResting;
    /// <summary>
    /// Set once the member is out of energy or was sent to rest, until the rest ends.
    /// </summary>
    public bool ShouldRest;
    public float WanderingTimer;

    private int baseStamina;
    private float currentEnergy;

    public abstract PersonType PersonType { get; }

    protected override PersonType GetPersonType()
    {
        return PersonType;
    }

    #region Attributes

    /// <summary>
    /// Reads with the base stamina bonus; set without it (the stored value).
    /// </summary>
    public int Stamina
    {
        get { return baseStamina + GalvoviaSettings.BaseStaminaBonus; }
        set { baseStamina = value; }
    }

    public float CurrentEnergy
    {
        get { return currentEnergy; }
        set { currentEnergy = Mathf.Clamp(value, 0f, GetTotalStamina()); }
    }

    public override float MaxHappiness
    {
        get { return GalvoviaSettings.MaxStaffHappiness; }
    }

    public bool IsUnhappy
    {
        get { return Happiness < GalvoviaSettings.UnhappyStaffThreshold; }
    }

    /// <summary>
    /// Unhappy staff lose part of their skill and charisma: 1 at the unhappy threshold or above,
    /// down to 1 - MaxUnhappyStaffAttributeLoss at zero happiness.
    /// </summary>
    public float GetAttributeHappinessModifier()
    {
        if (!GalvoviaSettings.StaffHappinessInfluencesAttributes || !IsUnhappy)
        {
            return 1f;
        }
        float unhappiness = 1f - Happiness / GalvoviaSettings.UnhappyStaffThreshold;
        return 1f - GalvoviaSettings.MaxUnhappyStaffAttributeLoss * unhappiness;
    }

    public int GetEquipmentSkillBonus()
    {
        int bonus = 0;
        for (int i = 0; EquipmentSlots != null && i < EquipmentSlots.Count; i++)
        {
            if (EquipmentSlots[i].CanBeUsed())
            {
                bonus += WarehouseItemDefinition.GetItemSkillBonus(EquipmentSlots[i].GetCurrentEquipment());
            }
        }
        return bonus;
    }

    public int GetEquipmentCharismaBonus()
    {
        int bonus = 0;
        for (int i = 0; EquipmentSlots != null && i < EquipmentSlots.Count; i++)
        {
            if (EquipmentSlots[i].CanBeUsed())
            {
                bonus += WarehouseItemDefinition.GetItemCharismaBonus(EquipmentSlots[i].GetCurrentEquipment());
            }
        }
        return bonus;
    }

    public int GetEquipmentStaminaBonus()
    {
        int bonus = 0;
        for (int i = 0; EquipmentSlots != null && i < EquipmentSlots.Count; i++)
        {
            if (EquipmentSlots[i].CanBeUsed())
            {
                bonus += WarehouseItemDefinition.GetItemStaminaBonus(EquipmentSlots[i].GetCurrentEquipment());
            }
        }
        return bonus;
    }

    public float GetTotalSkill()
    {
        return (Skill + GetEquipmentSkillBonus()) * GetAttributeHappinessModifier();
    }

    public float GetTotalCharisma()
    {
        return (Charisma + GetEquipmentCharismaBonus()) * GetAttributeHappinessModifier();
    }

    public int GetTotalStamina()
    {
        return Stamina + GetEquipmentStaminaBonus();
    }

    public virtual int GetPortraitIndex()
    {
        return 0;
    }

    public override Sprite GetPortrait()
    {
        return PersonManager.GetStaffPortrait(PersonType, Gender, GetPortraitIndex());
    }

    #endregion

    #region Hospital and room

    /// <summary>
    /// A newly hired member appears at the entrance, not yet assigned.
    /// </summary>
    public void EnterHospital()
    {
        CurrentCell = Hospital.Instance.HospitalEntrance;
        CurrentEnergy = GetTotalStamina();
        BecomeInactive();
    }

    public virtual void AssignToRoom(Room room, RoomStaffSlot preferredSlot = null)
    {
        if (room == null)
        {
            return;
        }
        if (AssignedRoom != null && AssignedRoom != room)
        {
            RemoveFromRoom();
        }
        CancelRest();
        AssignedRoom = room;
        room.StaffAssigned(this, preferredSlot);
        CurrentTargetRoom = room;
        if (CurrentPersonState == PersonState.RoomInteracting)
        {
            CurrentPersonState = PersonState.Idle;
        }
    }

    /// <summary>
    /// Gives up the assigned room; the room's slot no longer holds the member.
    /// </summary>
    public void RemoveFromRoom()
    {
        Room room = AssignedRoom;
        AssignedRoom = null;
        if (room == null)
        {
            return;
        }
        for (int i = 0; i < room.StaffSlots.Count; i++)
        {
            if (room.StaffSlots[i].Staff == this)
            {
                room.StaffSlots[i].Staff = null;
            }
        }
        if (CurrentTargetRoom == room)
        {
            LeaveTargetRoom();
        }
    }

    /// <summary>
    /// Without a room the member wanders around until assigned.
    /// </summary>
    public virtual void BecomeInactive()
    {
        LeaveTargetRoom();
        CancelRest();
        CurrentDestination = null;
        CurrentPersonState = PersonState.Idle;
        // The inactive member's interval: a subclass marks itself inactive only after this call.
        WanderingTimer = GalvoviaSettings.StaffMemberWanderingInterval;
    }

    /// <summary>
    /// Fired: the member leaves the room and walks out; subclasses set the way out.
    /// </summary>
    public virtual void LeaveRoomAndHospital()
    {
        RemoveFromRoom();
        LeaveTargetRoom();
        CancelRest();
        CurrentPersonState = PersonState.Idle;
    }

    public override void LeftTheHospital()
    {
        if (AssignedRoom != null)
        {
            RemoveFromRoom();
        }
        DeletePerson();
    }

    protected override void Unregister()
    {
        StaffManager.Instance.RemoveStaffMember(this);
    }

    public virtual bool IsFired()
    {
        return false;
    }

    private void LeaveTargetRoom()
    {
        if (CurrentRoomSlot != null && CurrentRoomSlot.CurrentPerson == this)
        {
            CurrentRoomSlot.ClearSlot();
        }
        CurrentRoomSlot = null;
        if (CurrentTargetRoom != null)
        {
            CurrentTargetRoom.DequeuePerson(this);
        }
        CurrentTargetRoom = null;
    }

    #endregion

    #region Steps

    protected override void IdleStep()
    {
        CheckShouldRest();
    }

    protected override void RoomInteractingStep()
    {
        // The staff room took the member in at its door: the rest inside begins now.
        if (CurrentDestination != null && CurrentRoomSlot != null && CurrentRoomSlot.IsActive && CurrentRoomSlot.CurrentPerson == this && CurrentRoomSlot.Room == CurrentTargetRoom)
        {
            BeginRoomInteraction();
        }
        CheckShouldRest();
    }

    /// <summary>
    /// An exhausted member goes to rest as soon as resting is allowed.
    /// </summary>
    private void CheckShouldRest()
    {
        if (!IsResting && CanGetTired() && CurrentEnergy <= 0f)
        {
            ShouldRest = true;
        }
        if (ShouldRest && !IsResting && CanRest())
        {
            FinishRoomInteraction();
            GoToRest();
        }
    }

    /// <summary>
    /// Counts the wander timer down while not walking and sends the member to a new cell when it
    /// runs out.
    /// </summary>
    protected void WanderingUpdateStep()
    {
        if (CurrentPersonState == PersonState.Walking || CurrentPersonState == PersonState.RoomInteracting)
        {
            return;
        }
        WanderingTimer -= UpdateDeltaTime;
        if (WanderingTimer > 0f || !ShouldWander())
        {
            return;
        }
        WanderingTimer = GetWanderingInterval();
        WanderToNewCell();
    }

    protected virtual bool ShouldWander()
    {
        return CurrentPersonState != PersonState.Walking && CurrentPersonState != PersonState.RoomInteracting;
    }

    protected virtual float GetWanderingInterval()
    {
        return GalvoviaSettings.StaffMemberWanderingInterval;
    }

    public virtual void WanderToNewCell()
    {
        GridCell destination = NewRandomDestination();
        if (destination != null)
        {
            CurrentDestination = destination;
            isWanderingWalk = true;
        }
    }

    /// <summary>
    /// A free cell of the block of the assigned room (or of the current cell), else a valid
    /// wandering cell nearby (never outside, as at the entrance).
    /// </summary>
    public virtual GridCell NewRandomDestination()
    {
        GridCell origin = AssignedRoom != null && AssignedRoom.RoomExit != null ? AssignedRoom.RoomExit : CurrentCell;
        if (origin == null)
        {
            return null;
        }
        GridCell cell = PathManager.Instance.GetWanderingDestinationCell(origin.BlockId);
        if (cell == null)
        {
            List<GridCell> cells = AStarPathfinder.ReachableNeighbourhood(origin, GalvoviaSettings.HandymanWanderingRange);
            cells.RemoveAll(c => c == CurrentCell || !PathManager.IsCellValidWanderingTarget(c));
            cell = cells.Count > 0 ? cells.Choose() : null;
        }
        return cell;
    }

    #endregion

    #region Arrivals and room interaction

    public override void ArrivedAtDestination()
    {
        if (CurrentTargetProp != null && CurrentCell != null && CurrentCell == (CurrentTargetProp.IsBin ? CurrentTargetProp.GetBinInteractionCell() : CurrentTargetProp.CurrentInteractionCell))
        {
            isInteractingWithProp = true;
            CurrentPersonState = PersonState.Idle;
            return;
        }
        if (CurrentTargetRoom != null)
        {
            ArrivedAtTreatmentRoom();
        }
    }

    protected virtual void ArrivedAtTreatmentRoom()
    {
    }

    /// <summary>
    /// Starts working (or resting) inside the target room.
    /// </summary>
    public virtual void BeginRoomInteraction()
    {
        CurrentDestination = null;
        CurrentPersonState = PersonState.RoomInteracting;
        PositionModelForRoomInteraction();
    }

    /// <summary>
    /// Leaves the room interaction; a staff-room slot is given back.
    /// </summary>
    public virtual void FinishRoomInteraction()
    {
        if (CurrentRoomSlot != null && CurrentRoomSlot.CurrentPerson == this && CurrentRoomSlot.Room != AssignedRoom)
        {
            CurrentRoomSlot.ClearSlot();
            CurrentRoomSlot = null;
        }
        if (CurrentPersonState == PersonState.RoomInteracting)
        {
            CurrentPersonState = PersonState.Idle;
        }
        if (CurrentTargetRoom != null && CurrentTargetRoom != AssignedRoom)
        {
            CurrentTargetRoom.DequeuePerson(this);
        }
        CurrentTargetRoom = null;
    }

    /// <summary>
    /// The prop has served the member; the target is dropped on the next step.
    /// </summary>
    public virtual void InteractedWithProp(Prop prop)
    {
        isInteractingWithProp = false;
        finishedProp = prop;
    }

    private Prop finishedProp;

    public override void UpdateStep(float deltaTime)
    {
        if (finishedProp != null)
        {
            if (CurrentTargetProp == finishedProp)
            {
                CurrentTargetProp = null;
            }
            finishedProp = null;
        }
        base.UpdateStep(deltaTime);
    }

    protected virtual void CancelPropInteraction()
    {
        isInteractingWithProp = false;
        Prop prop = CurrentTargetProp;
        CurrentTargetProp = null;
        if (prop != null)
        {
            prop.DequeuePerson(this);
            if (prop.InteractingPerson == this)
            {
                prop.InteractingPerson = null;
            }
        }
    }

    public virtual void CurrentRoomMoved()
    {
    }

    public virtual void CurrentRoomRemoved()
    {
    }

    public virtual void CurrentPropMoved()
    {
    }

    public virtual void CurrentPropRemoved()
    {
    }

    protected virtual void CheckHappinessLoss()
    {
    }

    #endregion

    #region Energy and rest

    /// <summary>
    /// Adds energy (negative amounts tire the member, unless an active timed booster blocks staff
    /// energy loss).
    /// </summary>
    public void EnergyGained(float amount)
    {
        if (amount < 0f && HospitalGlobalEffects.Instance.StaffEnergyLossBlocked)
        {
            return;
        }
        CurrentEnergy += amount;
        if (CurrentEnergy <= 0f && CanGetTired())
        {
            ShouldRest = true;
        }
    }

    public virtual bool CanGetTired()
    {
        return true;
    }

    public virtual bool CanRest()
    {
        return !IsResting && !IsFired() && CanGetTired();
    }

    /// <summary>
    /// The member stops working and rests now.
    /// </summary>
    public virtual void ForceRest()
    {
        if (IsResting)
        {
            return;
        }
        ShouldRest = true;
        FinishRoomInteraction();
        GoToRest();
    }

    /// <summary>
    /// A free active staff room is used when there is one; otherwise the member rests by walking
    /// around for a time that grows with the missing energy.
    /// </summary>
    protected void GoToRest()
    {
        IsResting = true;
        ShouldRest = true;
        CurrentTargetRoom = null;
        List<Room> staffRooms = RoomManager.GetPlacedRoomsOfType(RoomType.StaffRoom);
        for (int i = 0; staffRooms != null && i < staffRooms.Count; i++)
        {
            Room room = staffRooms[i];
            RoomTreatmentSlot slot = room.IsRoomActive ? room.NextAvailableSlot() : null;
            if (slot == null)
            {
                continue;
            }
            slot.InitSlot(this);
            CurrentTargetRoom = room;
            RestTimer = new TimeObject(TimeManager.Now, TimeManager.GetFutureDateTime(room.GetTotalTreatmentTime()));
            StartedGoingToStaffRoom();
            CurrentDestination = room.RoomExit;
            return;
        }

        float missing = 1f - CurrentEnergy / Mathf.Max(1, GetTotalStamina());
        float restTime = Mathf.Lerp(GalvoviaSettings.MinStaffWanderingRestTime, GalvoviaSettings.MaxStaffWanderingRestTime, missing);
        WalkingRestTimer = new TimeObject(TimeManager.Now, TimeManager.GetFutureDateTime(restTime));
        RestTimer = WalkingRestTimer;
        CurrentDestination = null;
        CurrentPersonState = PersonState.Wandering;
        StartedWalkingRest();
    }

    public virtual void StartedWalkingRest()
    {
    }

    public virtual void StartedGoingToStaffRoom()
    {
    }

    /// <summary>
    /// Ends the rest and sends the member back to the assigned room. A full rest restores all
    /// energy and a little happiness.
    /// </summary>
    public virtual void RestComplete(bool fullyRested = true)
    {
        bool inStaffRoom = CurrentTargetRoom != null && CurrentTargetRoom != AssignedRoom;
        if (fullyRested)
        {
            CurrentEnergy = GetTotalStamina();
            if (inStaffRoom)
            {
                Happiness += MaxHappiness * GalvoviaSettings.StaffRoomHappinessGained;
            }
        }
        CancelRest();
        if (inStaffRoom)
        {
            FinishRoomInteraction();
        }
        if (CurrentPersonState == PersonState.Wandering || CurrentPersonState == PersonState.RoomInteracting)
        {
            CurrentPersonState = PersonState.Idle;
        }
        if (AssignedRoom != null && !IsFired())
        {
            CurrentTargetRoom = AssignedRoom;
            CurrentDestination = AssignedRoom.RoomExit;
        }
    }

    private void CancelRest()
    {
        IsResting = false;
        ShouldRest = false;
        RestTimer = null;
        WalkingRestTimer = null;
    }

    public virtual bool CanForceBackToWork()
    {
        return IsResting;
    }

    /// <summary>
    /// Ends the rest early; the member loses happiness for the energy still missing.
    /// </summary>
    public virtual void ForceBackToWork()
    {
        if (!CanForceBackToWork())
        {
            return;
        }
        Happiness -= GetHappinessLossFromForceBackToWork();
        if (CurrentRoomSlot != null && CurrentRoomSlot.CurrentPerson == this && CurrentRoomSlot.Room != AssignedRoom)
        {
            CurrentRoomSlot.ClearSlot();
        }
        RestComplete(false);
    }

    public virtual int GetHappinessLossFromForceBackToWork()
    {
        int missingEnergy = Mathf.CeilToInt(GetTotalStamina() - CurrentEnergy);
        return Mathf.Max(0, missingEnergy) * GalvoviaSettings.ForceWorkHappinessLossPerEnergy;
    }

    #endregion

    public override string GetShortDescription()
    {
        return LocalizationManager.GetText("STAFF_STATUS_WORKING_TEXT");
    }
}
