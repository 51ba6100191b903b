using System;
using UnityEngine;

/// <summary>
/// One place inside a room where a person is treated (or a staff member rests in the staff room).
/// InitSlot reserves it for a person on the way in; BeginTreatment starts the timer once they are
/// inside; the room finishes the treatment when the timer runs out.
/// </summary>
public class RoomTreatmentSlot
{
    public Room Room;
    public Person CurrentPerson { get; private set; }
    public bool IsActive { get; private set; }
    public TimeObject SlotTimer { get; private set; }

    public RoomTreatmentSlot(Room room)
    {
        Room = room;
    }

    public bool IsAvailable
    {
        get { return CurrentPerson == null; }
    }

    /// <summary>
    /// Where the slot's occupant is shown: the room's patient cell.
    /// </summary>
    public Vector3 SlotDisplayPosition
    {
        get
        {
            GridCell cell = Room.PatientTargetCell;
            return cell != null ? cell.Position : Room.Position;
        }
    }

    /// <summary>
    /// Reserves the slot for a person (who now holds it as CurrentRoomSlot); the treatment has not
    /// begun yet.
    /// </summary>
    public void InitSlot(Person person)
    {
        CurrentPerson = person;
        if (person != null)
        {
            person.CurrentRoomSlot = this;
        }
        IsActive = false;
        SlotTimer = null;
    }

    /// <summary>
    /// The timer runs from now until the given end (used when a saved treatment is restored).
    /// </summary>
    public void InitSlotTimer(DateTime endTime)
    {
        SlotTimer = new TimeObject(TimeManager.Now, endTime);
    }

    /// <summary>
    /// Starts the treatment for the full treatment time of the room. Does nothing without a person
    /// or when already running.
    /// </summary>
    public void BeginTreatment()
    {
        if (CurrentPerson == null || IsActive)
        {
            return;
        }
        IsActive = true;
        InitSlotTimer(TimeManager.GetFutureDateTime(Room.GetTotalTreatmentTime()));
        Room.TreatmentStarted(this);
    }

    /// <summary>
    /// Full treatment time while the person has not started, the time left once started.
    /// </summary>
    public float GetRemainingTime()
    {
        if (!IsActive || SlotTimer == null)
        {
            return Room.GetTotalTreatmentTime();
        }
        return SlotTimer.TimeRemaining;
    }

    /// <summary>
    /// Starts a running treatment over from the full time.
    /// </summary>
    public void ResetSlotTimer()
    {
        if (!IsActive)
        {
            return;
        }
        InitSlotTimer(TimeManager.GetFutureDateTime(Room.GetTotalTreatmentTime()));
    }

    /// <summary>
    /// Ends the treatment now (timer run out or paid instant finish) and frees the slot; the
    /// room applies the results. The time still left is reported as skipped.
    /// </summary>
    public void FinishTreatment()
    {
        Person person = CurrentPerson;
        if (person == null)
        {
            return;
        }
        float timeSkipped = GetRemainingTime();
        ClearSlot();
        Room.TreatmentFinished(person, timeSkipped);
    }

    /// <summary>
    /// Frees the slot without any result.
    /// </summary>
    internal void ClearSlot()
    {
        if (CurrentPerson != null && CurrentPerson.CurrentRoomSlot == this)
        {
            CurrentPerson.CurrentRoomSlot = null;
        }
        CurrentPerson = null;
        IsActive = false;
        SlotTimer = null;
    }

    internal void UpdateStep()
    {
        // The guided tutorial holds the timers while it waits for a tap (it resets them then).
        if (IsActive && SlotTimer != null && SlotTimer.HasFinished && TutorialActionManager.AreRoomTimersEnabled())
        {
            FinishTreatment();
        }
    }
}
