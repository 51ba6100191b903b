/*
 * Holds the state of one grid cell: its position and coordinates, its room, block, prop and exit
 * membership, its filth and its per-cell modifiers, plus availability checks built from those
 * flags. Init must run first. It assigns the unique id that equality and hashing use, and it sets
 * the owning block that Elevation, BlockId and BlockRegion read. Filth changes go through the
 * Filth setter into UpdateFilth, which notifies the filth and patient-thought managers and takes
 * or returns a pooled graphic. Neighbour lists are fetched from the grid manager once and then
 * cached on the cell.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GridCell
{
    /// <summary>
    /// Counter shared by every cell and starting at 1, so a cellId of -1 always means AssignCellID
    /// has not run yet.
    /// </summary>
    public static int IdGenerator = 1;
    
    private int cellId = -1;
    public int CellId { get { return cellId; } }
    /// <summary>
    /// Post-increment hands out the current counter value and then advances it: the first call
    /// gives 1, the next gives 2. Calling it again on a cell gives that cell a new id.
    /// </summary>
    public void AssignCellID()
    {
        cellId = IdGenerator++;
    }
    /// <summary>
    /// Hashing and equality use only CellId, so two cells with the same id match whatever their
    /// coordinates are, and cells that were never given an id all share -1.
    /// </summary>
    public override int GetHashCode()
    {
        return CellId;
    }
    public override bool Equals(object obj)
    {
        return (((obj is GridCell)) && CellId == ((GridCell) obj).CellId);
    }
    
    public Vector3 Position;
    public int GridX;
    public int GridY;

    private bool isCurrentlyReachable;
    public bool IsCurrentlyReachable { get { return isCurrentlyReachable; }
        set { isCurrentlyReachable = value; } }
    
    private bool isCorridor;
    public bool IsCorridor { get { return isCorridor; } set { isCorridor = value; } }
    
    private bool isOutside;
    public bool IsOutside { get { return isOutside; } set { isOutside = value; } }
    
    public bool isLobby;
    public bool IsLobby { get { return isLobby; } set { isLobby = value; } }

    public bool IsOpen { get; set; }

    public int elevation = -1000;
    /// <summary>
    /// Reads lazily, using -1000 to mean unresolved. On the first read a lobby cell takes the lobby
    /// elevation setting, otherwise the owning block's elevation is used, otherwise 0. The result
    /// is cached, so later changes to IsLobby or OwningBlock are ignored until the setter stores
    /// -1000 again.
    /// </summary>
    public int Elevation {
        get { if (elevation == -1000)
            {
                if (IsLobby)
                {
                    elevation = (int)GalvoviaSettings.LobbyBlockElevation;
                }
                else if (OwningBlock != null)
                {
                    elevation = OwningBlock.Elevation;
                }
                else
                {
                    elevation = 0;
                }

            }
            return elevation;
        }
        set { elevation = value; }
    }

    private bool isWalkForbidden;
    public bool IsWalkForbidden { get { return isWalkForbidden; } set { isWalkForbidden = value; } }
    
    private bool isBeingOverlapped;
    public bool IsBeingOverlapped { get { return isBeingOverlapped; }
        set { isBeingOverlapped = value; } }
    
    public GridCell ElevatorNeighbour;
    public bool IsElevator { get {return ElevatorNeighbour != null; } }

    /// <summary>
    /// Unlike IsPropAvailable, this rejects room-owned cells and wide exits but accepts room
    /// entrances.
    /// </summary>
    public bool IsRoomAvailable { get { return !IsRoomOwned && IsPropFree && !IsRoomExit && !IsRoomWideExit && !IsCorridor && IsOpen && !IsLobby && !IsOutside; } }

    /// <summary>
    /// Does not check room ownership or wide exits, so a free cell inside a room can hold a prop,
    /// but a room entrance cannot.
    /// </summary>
    public bool IsPropAvailable { get { return IsPropFree && !IsRoomExit && !IsRoomEntrance && !IsCorridor && IsOpen && !IsLobby && !IsOutside; } }

    private long owningRoomId = -1;
    public long OwningRoomId { get { return owningRoomId; } set { owningRoomId = value; } }

    /// <summary>
    /// -1 is the marker for "no room"; any other id counts as owned.
    /// </summary>
    public bool IsRoomOwned { get { return owningRoomId != -1; } }

    /// <summary>
    /// Clears the owner and the corner and entrance flags only; the exit list and IsRoomWideExit
    /// are left as they are.
    /// </summary>
    public void FreeFromRoomOwnership()
    {
        OwningRoomId = -1;
        IsRoomCorner = false;
        IsRoomEntrance = false;
    }

    private bool isRoomCorner;
    public bool IsRoomCorner { get { return isRoomCorner; } set { isRoomCorner = value; } }

    private int blockId;
    /// <summary>
    /// A cell can gather filth only if it is unowned, not a corridor, outside or lobby cell, and
    /// has no prop on it.
    /// </summary>
    public bool CanGetFilthy { get { if (IsRoomOwned || IsCorridor || IsOutside || IsLobby || !IsPropFree)
            {
                return false;
            }

            return true; } }
    
    /// <summary>
    /// Getter is derived from the owning block, and is -1 when there is none.
    /// </summary>
    public int BlockId { get { if (owningBlock != null)
            {
                return owningBlock.BlockId;
            } else
            {
                return -1;
            } }
        set { blockId = value; } }

    private GridBlock owningBlock;
    public GridBlock OwningBlock { get { return owningBlock; } set { owningBlock = value; } }

    /// <summary>
    /// Same pattern as BlockId: read through OwningBlock, and -1 without one.
    /// </summary>
    public int BlockRegion { get { if (OwningBlock != null)
            {
                return OwningBlock.BlockRegion;
            } else
            {
                return -1;
            } } }

    private long propId = -1;
    /// <summary>
    /// Setting the id also looks up PlacedProp, so the reference stays in step; IsPropFree checks
    /// the reference, not the id.
    /// </summary>
    public long PropId { get { return propId; } set
        {
            propId = value;
            PlacedProp = PropManager.GetPropById(propId);
        } }
    public bool IsPropFree { get { return PlacedProp == null; } }
    /// <summary>
    /// Nulls PlacedProp after the setter's lookup, so the cell reads as free whatever the lookup of
    /// -1 returns.
    /// </summary>
    public void FreeFromProp()
    {
        PropId = -1;
        PlacedProp = null;
    }

    public Prop PlacedProp { get; set; }
    
    /// <summary>
    /// Created lazily; both null and empty mean the cell is not an exit.
    /// </summary>
    private List<long> roomsExiting;
    public List<long> RoomsExiting { get { return roomsExiting; } }

    public bool IsRoomExit
    {
        get
        {
            return (roomsExiting != null && roomsExiting.Count > 0);
        }
    }

    private bool isRoomWideExit;
    public bool IsRoomWideExit { get { return isRoomWideExit; } set { isRoomWideExit = value; } }

    /// <summary>
    /// Room ids are stored at most once each, so adding the same room twice leaves a single entry.
    /// </summary>
    public void AddRoomExit(long roomId)
    {
        if (roomsExiting == null)
        {
            roomsExiting = new List<long>(2); //default to two since any more will result in a larger List allocation
        }

        if (!roomsExiting.Contains(roomId))
        {
            roomsExiting.Add(roomId);
        }
    }

    /// <summary>
    /// Does nothing if the list was never created. An emptied list is kept, and IsRoomExit treats
    /// it as not an exit because it checks Count.
    /// </summary>
    public void RemoveRoomExit(long roomId)
    {
        if (roomsExiting == null)
        {
            return;
        }
        roomsExiting.Remove(roomId);
    }

    private bool isRoomEntrance;
    public bool IsRoomEntrance { get { return isRoomEntrance; } set { isRoomEntrance = value; } }

    private int filth;
    /// <summary>
    /// Clamps to the min..max filth settings before notifying, and every set runs UpdateFilth, even
    /// when the value did not change.
    /// </summary>
    public int Filth { get { return filth; } set {
            filth = Mathf.Clamp(value, GalvoviaSettings.MinCellFilth, GalvoviaSettings.MaxCellFilth);
            UpdateFilth();
        } }

    public GridCellFilth FilthObject;
    /// <summary>
    /// At or above medium filth, the managers are told the cell is filthy and the graphic is made
    /// and updated. At exactly the minimum, the cleaned notifications fire and the graphic is
    /// returned. Values in between change nothing, so an existing graphic stays.
    /// </summary>
    private void UpdateFilth ()
    {
        if (filth >= GalvoviaSettings.MediumCellFilth) {
            FilthManager.CellBecameFilthy(this);
            CreateFilthGraphic();
            if (FilthObject != null)
            {
                FilthObject.SetFilth(filth);
            }
        } else if (filth == GalvoviaSettings.MinCellFilth) {
            FilthManager.CellCleaned(this);
            PatientThoughtManager.Instance.CellCleaned(this);
            DestroyFilthGraphic();
        }
    }
    private void CreateFilthGraphic()
    {
        // Graphics are skipped in testing mode, and the pool may return null, so FilthObject can
        // stay null.
        if (FilthObject == null && !GalvoviaSettings.IsTesting)
        {
            FilthObject = FilthManager.GetFilthFromPool();
            if (FilthObject != null)
            {
                FilthObject.Init(this);
            }
        }
    }
    private void DestroyFilthGraphic()
    {
        if (FilthObject != null && !GalvoviaSettings.IsTesting)
        {
            FilthObject.ReturnToPool();
            FilthObject = null;
        }
    }

    public bool IsReallyFilthy { get { return filth >= GalvoviaSettings.MediumCellFilth; } }

    private List<Prop> binsInRange;
    /// <summary>
    /// The bins list is created lazily, so the add, remove and search methods call this first.
    /// </summary>
    private void CheckBinsList() { if (binsInRange == null) { binsInRange = new List<Prop>(); } }
    public void AddBinInRange(Prop bin)
    {
        CheckBinsList();
        if (binsInRange.Contains(bin)) { return; }
        binsInRange.Add(bin);
    }
    public void RemoveBinInRange (Prop bin)
    {
        CheckBinsList();
        if (!binsInRange.Contains(bin)) { return; }
        binsInRange.Remove(bin);
    }
    /// <summary>
    /// Picks the bin with the largest EmptySpace, keeping the earlier bin on ties, and adds the
    /// whole amount to it. Example: spaces 3, 7, 7 choose index 1. If every bin reports 0, the
    /// index is set but the space check fails, so it returns false.
    /// </summary>
    public bool AddFilthToBin (int amount)
    {
        int maxEmptySpace = -1;
        int index = -1;
        CheckBinsList();

        for (int i = 0; i < binsInRange.Count; i++)
        {
            if (binsInRange[i].EmptySpace() > maxEmptySpace)
            {
                maxEmptySpace = binsInRange[i].EmptySpace();
                index = i;
            }
        }
        if (index >= 0 && maxEmptySpace > 0)
        {
            binsInRange[index].StoredFilth += amount;
            return true;
        }

        return false;
    }

    private int happinessModifier;
    /// <summary>
    /// The raw value is stored unclamped and clamped only on read. If raw goes 5 above the max, a
    /// later decrease of 3 still reads as the max.
    /// </summary>
    public int HappinessModifier { get { return Mathf.Clamp(happinessModifier,
            GalvoviaSettings.MinCellHappinessModifier, GalvoviaSettings.MaxCellHappinessModifier); } }
    public void SetHappinessModifier (int newValue) { happinessModifier = newValue; }
    public void IncreaseHappinessModifier (int increaseValue) { happinessModifier += increaseValue; }

    private int healthLossModifier;
    public int HealthLossModifier { get { return Mathf.Clamp(healthLossModifier,
            GalvoviaSettings.MinCellHealthLossReductionModifier, GalvoviaSettings.MaxCellHealthLossReductionModifier); } }
    public void SetHealthLossModifier (int newValue) { healthLossModifier = newValue; }
    public void IncreaseHealthLossModifier (int increaseValue) { healthLossModifier += increaseValue; }

    private int filthModifier;
    public int FilthModifier { get { return Mathf.Clamp(filthModifier,
            GalvoviaSettings.MinCellFilthModifier, GalvoviaSettings.MaxCellFilthModifier); } }
    public void SetFilthModifier(int newValue) { filthModifier = newValue; }
    public void IncreaseFilthModifier(int increaseValue) { filthModifier += increaseValue; }

    public float FilthProtectedTime;
    /// <summary>
    /// Only a handyman acts: filth drops to the minimum, which fires the cleaned notifications, and
    /// FilthProtectedTime is set to now plus the protection period. Other person types change
    /// nothing.
    /// </summary>
    public void WalkedOver(PersonType personType) {
        if (personType == PersonType.Handyman) {
            Filth = GalvoviaSettings.MinCellFilth;
            FilthProtectedTime = Time.time + GalvoviaSettings.CellFilthProtectionTime;
        }

    }
    
    /// <summary>
    /// Gives the cell a fresh id and marks it unreachable; the cached elevation and neighbour lists
    /// are not reset.
    /// </summary>
    public void Init(Vector3 cellPos, int x, int y, GridBlock block)
    {
        Position = cellPos;
        GridX = x;
        GridY = y;
        OwningBlock = block;
        IsCurrentlyReachable = false;
        AssignCellID();
    }

    private List<GridCell> neighbours;
    private List<GridCell> diagonalNeighbours;
    /// <summary>
    /// Each mode is filled once from the grid manager, with the elevator partner appended. The
    /// cached list itself is returned, so edits by callers persist, and later changes to
    /// ElevatorNeighbour are not picked up.
    /// </summary>
    public List<GridCell> GetCellNeighbours(bool diagonal=false)
    {
        if (diagonal)
        {
            if (diagonalNeighbours == null)
            {
                diagonalNeighbours = GridManager.Instance.GetCellNeighbours(this, diagonal);
                if (IsElevator)
                {
                    diagonalNeighbours.Add(ElevatorNeighbour);
                }
            }
            
            return diagonalNeighbours;
        } else
        {
            if (neighbours == null)
            {
                neighbours = GridManager.Instance.GetCellNeighbours(this, diagonal);
                if (IsElevator)
                {
                    neighbours.Add(ElevatorNeighbour);
                }
            }

            return neighbours;
        }
    }

    /// <summary>
    /// Returns null for an unowned cell. Otherwise returns the non-diagonal neighbours, including
    /// an elevator partner, whose room id differs; unowned neighbours (-1) are included.
    /// </summary>
    public List<GridCell> GetOuterHospitalCellNeighbours()
    {
        if (OwningRoomId == -1)
        {
            return null;
        }
        List<GridCell> allNeighbours = GetCellNeighbours(false);
        if (allNeighbours == null)
        {
            return null;
        }
        List<GridCell> outerHospitalCellNeighbours = new List<GridCell>();
        for (int i = 0; i < allNeighbours.Count; i++)
        {
            if (allNeighbours[i] != null && allNeighbours[i].OwningRoomId != OwningRoomId)
            {
                outerHospitalCellNeighbours.Add(allNeighbours[i]);
            }
        }

        return outerHospitalCellNeighbours;
    }

    /// <summary>
    /// Both distance helpers pass straight through to the grid manager.
    /// </summary>
    public int GridDistance(GridCell other)
    {
        return GridManager.Instance.GridDistance(this, other);
    }
    public float EuclideanDistance(GridCell other)
    {
        return GridManager.Instance.EuclideanDistance(this, other);
    }
    public override string ToString()
    {
        return "GridCell #" + CellId + " (" + GridX + "," + GridY + ")";
    }
}
