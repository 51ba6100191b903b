using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Anyone who walks the hospital grid: patients and staff. Holds identity, position and the path
/// being walked; UpdateStep runs the step of the current person state. Subclasses react through the
/// virtual steps and arrival callbacks.
/// </summary>
public abstract class Person : IInfoObject
{
    public enum PersonState
    {
        Idle,
        Walking,
        Wandering,
        RoomInteracting
    }

    /// <summary>
    /// Next id handed to a new person; SceneController seeds it from the clock, loaded people keep
    /// their saved id.
    /// </summary>
    public static long IdGenerator = 1;

    public long PersonId;
    public string Name;
    public PersonGender Gender;
    /// <summary>
    /// Name pool indexes and gender, see PersonContainer.Info.
    /// </summary>
    public int[] Info = new int[3];
    public float MovementSpeed = GalvoviaSettings.PersonMovementSpeed;
    public float UpdateDeltaTime;

    public IPersonModelController ModelController;
    public IPersonUIController PersonUIController;

    public PersonState CurrentPersonState = PersonState.Idle;
    public Queue<GridCell> CurrentPath;
    public Room CurrentTargetRoom;
    public Prop CurrentTargetProp;
    public RoomTreatmentSlot CurrentRoomSlot;

    protected string shortName;
    protected bool isInteractingWithProp;
    /// <summary>
    /// Set while the walk in progress is a wandering walk, so arriving returns to Wandering.
    /// </summary>
    protected bool isWanderingWalk;

    private float happiness;
    private GridCell currentCell;
    private GridCell currentDestination;
    private Vector3 position;
    private float remakePathTimer;

    protected Person()
    {
        PersonId = IdGenerator++;
    }

    #region Properties

    public virtual float MaxHappiness
    {
        get { return GalvoviaSettings.MaxStaffHappiness; }
    }

    /// <summary>
    /// Kept between MinPersonHappiness and MaxHappiness.
    /// </summary>
    public virtual float Happiness
    {
        get { return happiness; }
        set { happiness = Mathf.Clamp(value, GalvoviaSettings.MinPersonHappiness, MaxHappiness); }
    }

    public Vector3 Position
    {
        get { return position; }
        set
        {
            position = value;
            if (ModelController != null)
            {
                ModelController.SetModelPosition(value);
            }
        }
    }

    /// <summary>
    /// Setting the cell places the person on it; walking moves the cell without a jump.
    /// </summary>
    public GridCell CurrentCell
    {
        get { return currentCell; }
        set
        {
            currentCell = value;
            if (value != null)
            {
                Position = value.Position;
            }
        }
    }

    /// <summary>
    /// Setting a destination (even the same one again) plans a new path from the current cell and
    /// starts walking; null stops the walk.
    /// </summary>
    public GridCell CurrentDestination
    {
        get { return currentDestination; }
        set
        {
            currentDestination = value;
            isWanderingWalk = false;
            if (value == null)
            {
                CurrentPath = null;
                if (CurrentPersonState == PersonState.Walking)
                {
                    CurrentPersonState = PersonState.Idle;
                }
                return;
            }
            List<GridCell> path = PathManager.Instance.GetPath(CurrentCell, value, GetPersonType());
            CurrentPath = path != null ? new Queue<GridCell>(path) : new Queue<GridCell>();
            // The path starts on the current cell, which is already reached.
            if (CurrentPath.Count > 0 && CurrentPath.Peek() == CurrentCell)
            {
                CurrentPath.Dequeue();
            }
            if (path == null)
            {
                // No way there yet: keep the destination and try again later.
                CurrentPersonState = PersonState.Walking;
                remakePathTimer = 1f;
                return;
            }
            CurrentPersonState = PersonState.Walking;
        }
    }

    protected abstract PersonType GetPersonType();

    #endregion

    #region Steps

    public virtual void UpdateStep(float deltaTime)
    {
        UpdateDeltaTime = deltaTime;
        switch (CurrentPersonState)
        {
            case PersonState.Walking:
                WalkingStep();
                break;
            case PersonState.RoomInteracting:
                RoomInteractingStep();
                break;
            default:
                IdleStep();
                break;
        }
    }

    protected virtual void IdleStep()
    {
    }

    protected virtual void RoomInteractingStep()
    {
    }

    /// <summary>
    /// Moves towards the next cell of the path; the cell counts as reached once ShouldMove says so.
    /// Reaching the last cell calls ArrivedAtDestination.
    /// </summary>
    protected virtual void WalkingStep()
    {
        if (CurrentPersonState != PersonState.Walking)
        {
            return;
        }
        if (ShouldRemakePath())
        {
            RemakePath();
            return;
        }
        if (CurrentPath == null)
        {
            return;
        }
        if (CurrentPath.Count == 0)
        {
            if (CurrentDestination == null || CurrentCell == CurrentDestination)
            {
                ReachedDestination();
            }
            return;
        }

        GridCell nextCell = CurrentPath.Peek();
        float speed = MovementSpeed * (ModelController != null ? ModelController.GetMovementSpeedModifier() : 1f);
        Vector3 target = nextCell.Position;
        Vector3 newPosition = Vector3.MoveTowards(Position, target, speed * UpdateDeltaTime);
        if (GameStateManager.IsSimulatingTime)
        {
            // Simulated time skips the in-between frames.
            newPosition = target;
        }
        if (ModelController != null && newPosition != Position)
        {
            ModelController.RotateModelTowards(target - Position);
        }
        Position = newPosition;

        if (ShouldMove())
        {
            CurrentPath.Dequeue();
            currentCell = nextCell;
            CellWalkedOver(nextCell);
            if (CurrentPersonState == PersonState.Walking && CurrentPath != null && CurrentPath.Count == 0)
            {
                ReachedDestination();
            }
        }
    }

    private void ReachedDestination()
    {
        bool wandering = isWanderingWalk;
        CurrentPath = null;
        isWanderingWalk = false;
        CurrentPersonState = wandering ? PersonState.Wandering : PersonState.Idle;
        ArrivedAtDestination();
    }

    /// <summary>
    /// True once the person is close enough to the next cell of the path to count as on it.
    /// </summary>
    public virtual bool ShouldMove()
    {
        if (CurrentPath == null || CurrentPath.Count == 0)
        {
            return false;
        }
        return GetShouldMoveDistance(CurrentPath.Peek()) < 0.01f;
    }

    protected float GetShouldMoveDistance(GridCell cell)
    {
        if (cell == null)
        {
            return float.MaxValue;
        }
        return Vector3.Distance(Position, cell.Position);
    }

    /// <summary>
    /// A path is remade when none was found, or when its next cell can no longer be walked on;
    /// tries are spaced a second apart.
    /// </summary>
    public virtual bool ShouldRemakePath()
    {
        if (CurrentDestination == null)
        {
            return false;
        }
        bool blocked = CurrentPath == null
            || (CurrentPath.Count == 0 && CurrentCell != CurrentDestination)
            || (CurrentPath.Count > 0 && CurrentPath.Peek() != CurrentDestination && !AStarPathfinder.IsCellWalkable(CurrentPath.Peek()));
        if (!blocked)
        {
            return false;
        }
        remakePathTimer -= UpdateDeltaTime;
        if (remakePathTimer > 0f)
        {
            return false;
        }
        remakePathTimer = 1f;
        return true;
    }

    /// <summary>
    /// Drops the current path; subclasses then choose where to go.
    /// </summary>
    public virtual void RemakePath()
    {
        CurrentPath = null;
    }

    public virtual void ArrivedAtDestination()
    {
    }

    public virtual void CellWalkedOver(GridCell cell)
    {
    }

    #endregion

    #region Targets

    /// <summary>
    /// Heads for a prop: queueable props take the person into their queue, others are walked to.
    /// </summary>
    public virtual void GoToProp(Prop prop)
    {
        if (prop == null)
        {
            return;
        }
        CurrentTargetProp = prop;
        isInteractingWithProp = false;
        GridCell cell = prop.IsBin ? prop.GetBinInteractionCell() : prop.CurrentInteractionCell;
        if (prop.IsQueueable)
        {
            prop.EnqueuePerson(this);
        }
        else if (cell != null)
        {
            CurrentDestination = cell;
        }
    }

    /// <summary>
    /// Leaves the target prop and its queue.
    /// </summary>
    public virtual void FinishPropInteraction()
    {
        Prop prop = CurrentTargetProp;
        isInteractingWithProp = false;
        CurrentTargetProp = null;
        if (prop == null)
        {
            return;
        }
        prop.DequeuePerson(this);
        if (prop.InteractingPerson == this)
        {
            prop.InteractingPerson = null;
        }
        if (prop.IsBin)
        {
            FilthManager.BinCleaned(prop);
        }
    }

    /// <summary>
    /// Stands the model on the room cell the person is on, facing into the room.
    /// </summary>
    public void PositionModelForRoomInteraction()
    {
        if (CurrentCell != null)
        {
            Position = CurrentCell.Position;
        }
        if (ModelController != null)
        {
            if (CurrentTargetRoom != null && CurrentTargetRoom.CenterCell != null && CurrentCell != null)
            {
                ModelController.RotateModelTowards(CurrentTargetRoom.CenterCell.Position - CurrentCell.Position);
            }
            ModelController.PersonStateChanged();
        }
    }

    /// <summary>
    /// Takes the person out of the hospital at once: out of every queue, slot and manager list,
    /// with the world objects removed.
    /// </summary>
    public void DeletePerson()
    {
        Unregister();
        if (CurrentTargetRoom != null)
        {
            CurrentTargetRoom.DequeuePerson(this);
        }
        if (CurrentRoomSlot != null && CurrentRoomSlot.CurrentPerson == this)
        {
            CurrentRoomSlot.ClearSlot();
        }
        CurrentRoomSlot = null;
        FinishPropInteraction();
        CurrentTargetRoom = null;
        CurrentPath = null;
        if (GameController.Instance != null && GameController.Instance.CurrentPerson == this)
        {
            GameController.Instance.ClearSelection();
        }
        if (ModelController != null)
        {
            ModelController.Destroy();
        }
        if (PersonUIController != null)
        {
            PersonUIController.Destroy();
        }
    }

    public abstract void LeftTheHospital();

    /// <summary>
    /// Removes the person from the list of the manager that keeps them.
    /// </summary>
    protected abstract void Unregister();

    #endregion

    #region Info

    public virtual string GetName()
    {
        return Name;
    }

    public virtual string GetShortName()
    {
        if (shortName == null)
        {
            shortName = Name != null ? Name.Split(' ')[0] : string.Empty;
        }
        return shortName;
    }

    public abstract string GetShortDescription();

    public abstract Sprite GetPortrait();

    public virtual string GetDebugDesc()
    {
        return GetPersonType() + " #" + PersonId + " " + Name + " at " + (CurrentCell != null ? CurrentCell.ToString() : "nowhere");
    }

    public override string ToString()
    {
        return GetDebugDesc();
    }

    public GridItem GetGridItem()
    {
        return null;
    }

    public Person GetPerson()
    {
        return this;
    }

    public Vector3 GetPosition()
    {
        return Position;
    }

    #endregion
}
