/*
 * Drives a doctor or nurse through a small state machine layered on the base Staff person logic.
 * Assignment sends the doctor to its room's exit. Arrival there either starts the room interaction
 * or redirects the doctor to the room's doctor cell. Treatment, resting by walking, resting in a
 * staff room and leaving each set CurrentDoctorState. The step overrides run the base step first
 * and then the doctor-specific step picked by that state, and room moves, removals and path
 * remakes re-target CurrentDestination by the same state.
 */
using UnityEngine;

public class Doctor : Staff {
    private bool isNurse;
	public DoctorState CurrentDoctorState;
    /// <summary>
    /// Seconds left until the next single point of energy is gained during a walking rest; it is
    /// counted down by UpdateDeltaTime and reset by RefreshNextEnergyLossTime.
    /// </summary>
    private float timeUntilWalkingEnergyGain;
    /// <summary>
    /// Cached title-plus-name string built by GetName; null means it must be rebuilt.
    /// </summary>
    private string titleName;
	/// <summary>
	/// Inactive means unassigned and wandering, and Leaving is the state IsFired reports as fired.
	/// </summary>
	public enum DoctorState
	{
		Inactive,
		GoingToAssignedRoom,
		InTreatment,
		RestingByWalking,
		GoingToStaffRoom,
		RestingInStaffRoom,
        Leaving
	}

    public bool IsNurse
    {
        get { return isNurse; }
        // Clearing the cached title makes the next GetName rebuild it with the nurse or doctor
        // title that matches the new flag.
        set { isNurse = value; titleName = null; }
    }

    public override PersonType PersonType
    {
        get
        {
            if (IsNurse)
                return PersonType.Nurse;
            else
                return PersonType.Doctor;
        }
    }

    public override int GetPortraitIndex()
    {
        return DoctorContainer.GetPortraitIndex(Gender, IsNurse, ModelVariation, Name);
    }

    public override void AssignToRoom (Room room, RoomStaffSlot preferredSlot = null)
    {
        // A null room leaves assignment, destination and state untouched.
        if (room == null)
            return;

        base.AssignToRoom(room, preferredSlot);
        // Heading for the room exit first; ArrivedAtTreatmentRoom then moves the doctor on to the
        // room's doctor cell.
        CurrentDestination = AssignedRoom.RoomExit;
        CurrentTargetRoom = AssignedRoom;
		CurrentDoctorState = DoctorState.GoingToAssignedRoom;
    }

    public override void LeaveRoomAndHospital ()
    {
        base.LeaveRoomAndHospital();

        CurrentDestination = Hospital.Instance.HospitalEntrance;
        // ArrivedAtDestination finishes the exit once this state is reached at the entrance cell.
        CurrentDoctorState = DoctorState.Leaving;
    }

    public override void BecomeInactive ()
    {
        base.BecomeInactive();
        
        CurrentDoctorState = DoctorState.Inactive;
    }
    
    
    protected override void WalkingStep ()
    {
        base.WalkingStep ();

        // Walking rest gains energy while walking; staff-room rest only runs its slot consistency
        // check here.
        if (CurrentDoctorState == DoctorState.RestingByWalking)
        {
            WalkingRestStep();
        }
        else if (CurrentDoctorState == DoctorState.RestingInStaffRoom)
        {
            StaffRoomRestStep();
        }
    }

    protected override void IdleStep ()
    {
        base.IdleStep ();

        if (CurrentDoctorState == DoctorState.RestingByWalking)
        {
            WalkingRestStep();
        }
        else if (CurrentDoctorState == DoctorState.Inactive)
        {
            // InactiveStep checks the state again itself, because it is public and can be called
            // from outside this dispatch.
            InactiveStep();
        }
    }

    public void InactiveStep ()
    {
        if (CurrentDoctorState == DoctorState.Inactive)
        {
            WanderingUpdateStep();
        }
    }

    protected override void RoomInteractingStep ()
    {
        base.RoomInteractingStep ();

        if (CurrentDoctorState == DoctorState.RestingInStaffRoom)
        {
            StaffRoomRestStep();
        }
    }
    
    protected override bool ShouldWander ()
    {
        // No wandering while time is being simulated, whatever the base rule says.
        if (GameStateManager.IsSimulatingTime)
            return false;

        return base.ShouldWander ();
    }

    
    // Specific behaviours
    private void WalkingRestStep ()
    {
        // The countdown runs on every walking-rest step, even while WalkingRestTimer is null.
        timeUntilWalkingEnergyGain -= UpdateDeltaTime;

        if (WalkingRestTimer != null)
        {
            // Within one step an energy gain takes priority, so the rest can only complete on a
            // step where no point is gained.
            if (timeUntilWalkingEnergyGain <= 0)
            {
                EnergyGained(1);
                RefreshNextEnergyLossTime();
                // Floating energy text is spawned one unit above the doctor's position for each
                // point gained.
                VFXManager.Instance.CreateWorldTextParticles(Position + new Vector3(0,1,0), WorldVFXType.WorldEnergyLossUp, 1f, 0f, 1, 0.5f);
            }
            else if (WalkingRestTimer.HasFinished)
            {
                RestComplete(true);
            }
        }

        // Wandering continues during the rest, so the doctor keeps walking to random cells while
        // recovering.
        if (CurrentPersonState == PersonState.Wandering)
        {
            WanderingUpdateStep();
        }   
    }

    private void RefreshNextEnergyLossTime ()
    {
        // At full energy the countdown is pushed to 10000 so no gain fires, and the division below
        // is never reached with a zero denominator.
        if (CurrentEnergy == GetTotalStamina())
        {
            timeUntilWalkingEnergyGain = 10000f;
            return;
        }

        if (WalkingRestTimer != null)
        {
            // Spreads the remaining rest time evenly over the missing energy points. For example,
            // 20 s remaining with stamina 10 and energy 6 gives 20 / 4 = 5 s per point.
            float perc = WalkingRestTimer.TimeRemaining / ((float)GetTotalStamina() - CurrentEnergy);
            timeUntilWalkingEnergyGain = perc;
        }
        else
        {
            timeUntilWalkingEnergyGain = 1000f;
        }
    }

    public override bool CanRest ()
    {
        if (!base.CanRest ())
            return false;
        

        // Resting also needs an assigned room that is not treating a patient right now; with no
        // assigned room it is refused.
        return AssignedRoom != null && !AssignedRoom.IsCurrentlyTreatingPatient;
    }

    public override void RestComplete (bool fullyRested = true)
    {
        // The state is set before the base call, so after any rest the doctor is heading back to
        // its assigned room.
        CurrentDoctorState = DoctorState.GoingToAssignedRoom;
        base.RestComplete (fullyRested);
    }

    public override void ForceRest ()
    {
        // Already resting or at full energy: nothing to do.
        if (IsResting || CurrentEnergy == GetTotalStamina())
            return;

        if (CurrentDoctorState == DoctorState.InTreatment && AssignedRoom != null)
        {
            // A treatment in progress is cancelled first so the room interaction is released
            // before the rest begins.
            AssignedRoom.CancelPeopleRoomInteraction();
        }

        base.ForceRest ();
    }


    public override void StartedWalkingRest ()
    {
        CurrentDoctorState = DoctorState.RestingByWalking;
        RefreshNextEnergyLossTime();
        // Starts the wandering countdown at the staff interval, so walking-rest wandering runs on
        // the same timer as other staff.
        WanderingTimer = GalvoviaSettings.StaffMemberWanderingInterval;
    }

    public override void StartedGoingToStaffRoom ()
    {
        CurrentDoctorState = DoctorState.GoingToStaffRoom;
    }
    

    private void StaffRoomRestStep ()
    {
        // A null slot passes. Only a slot held by someone else is logged, and then the rest is
        // ended.
        if (CurrentRoomSlot != null && CurrentRoomSlot.CurrentPerson != this)
        {
            CrashManager.LogException("StaffRest", "Staff resting at room has slot, but slot does not point to the this member");
            RestComplete();
        }
    }

    protected override void ArrivedAtTreatmentRoom ()
    {
		// Did we arrive at the door, or already at the cell
		if (CurrentCell.OwningRoomId == CurrentTargetRoom.ItemId)
		{
			// The doctor is already on one of the target room's cells, so the interaction begins
			// immediately.
			BeginRoomInteraction();
		}
		else
		{
            // If the destination is no longer there, it's been moved
            if (CurrentTargetRoom.IsBeingRelocated)
            {
                // The room is being relocated, so the destination is dropped and the doctor stays
                // in the going-to-room state.
                CurrentDestination = null;
                CurrentDoctorState = DoctorState.GoingToAssignedRoom;
            }
            else
            {
                // Only the door was reached, so the doctor walks on to the cell where it works.
                CurrentDestination = CurrentTargetRoom.DoctorTargetCell;
            }
		}
    }

    public override void BeginRoomInteraction ()
    {
        // The same arrival path serves both the staff room and the treatment room; the prior state
        // tells which interaction this is. The state is in place before the base call runs.
        if (CurrentDoctorState == DoctorState.GoingToStaffRoom)
        {
            CurrentDoctorState = DoctorState.RestingInStaffRoom;   
        }
        else
        {
            CurrentDoctorState = DoctorState.InTreatment;
        }
		
        base.BeginRoomInteraction();
    }

	public override void ArrivedAtDestination ()
	{
		base.ArrivedAtDestination ();
				
        // Arrival counts as leaving only in the Leaving state and only at the entrance cell; any
        // other arrival just runs the base handling.
        if (CurrentDoctorState == DoctorState.Leaving && CurrentCell == Hospital.Instance.HospitalEntrance)
        {
            LeftTheHospital();
            return;
        }
	}
	
	/// <summary>
	/// Applies the per-treatment energy setting, then rolls for a happiness change.
	/// </summary>
	public void TreatedPatientAtRoom ()
	{
        EnergyGained(GalvoviaSettings.DoctorEnergyLossPerTreatment);
        CheckHappinessLoss();
	}

    protected override void CheckHappinessLoss()
    {
        float val = Random.value;
        float chance = GalvoviaSettings.DoctorHappinessLossChance;
        // Tiredness is the missing fraction of stamina. For example, energy 3 of stamina 10 gives
        // 0.7, which adds 0.7 times the tired modifier to the base chance.
        float percTired = 1f - ((float)CurrentEnergy / GetTotalStamina());
        chance += percTired * GalvoviaSettings.TiredDoctorMaxHappinessLossChanceMod;

        // Random.value is drawn from 0 to 1, so a chance of 1 or more applies the change almost
        // always.
        if (val < chance)
            Happiness += GalvoviaSettings.DoctorHappinessLossPerTreatment;
    }

    public int CharismaCheck()
    {
        // The total charisma is cast to int before StaffManager performs the roll.
        return StaffManager.Instance.DoctorCharismaCheck((int)GetTotalCharisma());
    }

    public int SkillCheck()
    {
        return StaffManager.Instance.DoctorSkillCheck((int)GetTotalSkill());
    }
	
	public override void CurrentRoomMoved()
	{
        if (CurrentTargetRoom == null)
            return;

		if (CurrentDoctorState == DoctorState.InTreatment)
        {
            // During treatment the doctor is snapped to the moved room's doctor cell and its
            // interaction pose is restored, without walking there.
            CurrentCell = CurrentTargetRoom.DoctorTargetCell;
            CurrentDestination = null;

            PositionModelForRoomInteraction();
            CurrentPersonState = PersonState.RoomInteracting;
        }
        else if (CurrentDoctorState == DoctorState.RestingInStaffRoom)
        {
            // Resting in a staff room uses that room's patient target cell as the seat.
            CurrentCell = CurrentTargetRoom.PatientTargetCell;
            CurrentDestination = null;

            PositionModelForRoomInteraction();
            CurrentPersonState = PersonState.RoomInteracting;
        }
        else if (CurrentDoctorState == DoctorState.GoingToAssignedRoom || CurrentDoctorState == DoctorState.GoingToStaffRoom)
        {
            // A doctor still on the way simply re-targets the moved room's exit.
            CurrentDestination = CurrentTargetRoom.RoomExit;
        }
	}
	
	public override void CurrentRoomRemoved ()
	{
        if (CurrentTargetRoom == null)
            return;

        // Removing the assigned room itself is not handled here; only a different target, such as
        // a staff room, is dropped.
        if (CurrentTargetRoom != AssignedRoom)
        {
            // Off to go wandering
            CurrentDestination = null;
            CurrentTargetRoom = null;

            if (CurrentDoctorState == DoctorState.RestingInStaffRoom || CurrentDoctorState == DoctorState.GoingToStaffRoom)
            {
                // A removed staff room restarts the rest search rather than leaving the doctor
                // tired.
                GoToRest();
            }
        }
        
	}
	
	public override bool ShouldRemakePath ()
	{
		return base.ShouldRemakePath ();
	}

    public override void RemakePath ()
    {
        base.RemakePath ();

        // If doctor is going to a room, let's keep trying that destination until we get there
        if (CurrentDoctorState == DoctorState.GoingToStaffRoom || CurrentDoctorState == DoctorState.GoingToAssignedRoom)
        {
            // The destination is reassigned to itself, so doctors heading for a room keep the same
            // target.
            CurrentDestination = CurrentDestination;
        }
        else if (CurrentDoctorState == DoctorState.RestingByWalking || CurrentDoctorState == DoctorState.Inactive)
        {
            // Resting or idle doctors pick a random cell; if none is found, the previous
            // destination stays.
            GridCell newDest = NewRandomDestination();

            if (newDest != null)
            {
                CurrentDestination = newDest;
            }
        }
        else if (CurrentDoctorState == DoctorState.Leaving)
        {
            CurrentDestination = Hospital.Instance.HospitalEntrance;
        }
    }


	
	public override bool IsFired ()
	{
		// Fired is taken to mean the doctor is in the Leaving state.
		return CurrentDoctorState == DoctorState.Leaving;
	}

    /// <summary>
    /// Doctors do not react to props being moved or removed.
    /// </summary>
    public override void CurrentPropMoved()
    {

    }

    public override void CurrentPropRemoved()
    {

    }

    public override string GetName()
    {
        // The title format is read from LocalizationManager once and cached until IsNurse changes.
        if (titleName == null)
        {
            if (IsNurse)
                titleName = string.Format(LocalizationManager.GetText("STAFF_TITLES_NURSE"), base.GetName());
            else
                titleName = string.Format(LocalizationManager.GetText("STAFF_TITLES_DR"), base.GetName());
        }
        
        return titleName;
    }

    public override string GetShortName()
    {
        if (shortName == null)
        {
            // The second space-separated word of Name is used, so Name must contain at least one
            // space, or indexing split[1] throws.
            var split = Name.Split(' ');

            if (IsNurse)
                shortName = string.Format(LocalizationManager.GetText("STAFF_TITLES_NURSE"), split[1]);
            else
                shortName = string.Format(LocalizationManager.GetText("STAFF_TITLES_DR"), split[1]);
        }

        return shortName;
    }

    public override string GetShortDescription()
    {
        string status = string.Empty;
        // Leaving has no case of its own and falls through to the default working text.
        switch (CurrentDoctorState)
        {
            case DoctorState.InTreatment:
                // The working text names the assigned room's type when there is one.
                if (AssignedRoom != null)
                    status = string.Format(LocalizationManager.GetText("STAFF_STATUS_WORKING_IN_TEXT"), RoomDefinition.GetRoomName(AssignedRoom.RoomType));
                else
                    status = LocalizationManager.GetText("STAFF_STATUS_WORKING_ASSIGNED_TEXT");
                break;
            case DoctorState.RestingByWalking:
                status = LocalizationManager.GetText("STAFF_STATUS_RESTING_WALKING_TEXT");
                break;
            case DoctorState.RestingInStaffRoom:
                status = LocalizationManager.GetText("STAFF_STATUS_RESTING_STAFF_TEXT");
                break;
            case DoctorState.GoingToAssignedRoom:
                if (AssignedRoom != null)
                    status = string.Format(LocalizationManager.GetText("STAFF_STATUS_RETURNING_TO_TEXT"), RoomDefinition.GetRoomName(AssignedRoom.RoomType));
                else
                    status = LocalizationManager.GetText("STAFF_STATUS_RETURNING_ASSIGNED_TEXT");
                break;
            case DoctorState.GoingToStaffRoom:
                status = LocalizationManager.GetText("STAFF_STATUS_GOING_STAFF_TEXT");
                break;
            case DoctorState.Inactive:
                status = LocalizationManager.GetText("STAFF_STATUS_NOT_ASSIGNED_TEXT");
                break;
            default:
                status = LocalizationManager.GetText("STAFF_STATUS_WORKING_TEXT");
                break;
        }
        return status;
    }
}
