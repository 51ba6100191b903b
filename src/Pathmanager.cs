using UnityEngine;
using System.Collections.Generic;

public class PathManager
{
    #region singleton

    private static PathManager instance = null;
    public static PathManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PathManager();
            }
            return instance;
        }
        set { instance = value; }
    }

    #endregion

    #region saved paths
    public class SavedPath
    {
        public GridCell Origin;
        public GridCell Destination;
        public List<GridCell> Path;

        public SavedPath(GridCell origin, GridCell destination, List<GridCell> path)
        {
            Origin = origin;
            Destination = destination;

            if (path == null)
            {
                path = new List<GridCell>();
            }

            Path = path;
        }

        public override bool Equals(object obj)
        {
            if (obj is SavedPath)
            {
                SavedPath savedPathObj = (obj as SavedPath);

                // Equality uses origin and destination only and ignores the cells of the path; a
                // null Origin throws here.
                return (savedPathObj.Origin.Equals(Origin) &&
                    savedPathObj.Destination.Equals(Destination));
            }
            return base.Equals(obj);
        }

        public long GetPathHashCode()
        {
            return GetHashCode(Origin, Destination);
        }

        public static long GetHashCode(GridCell origin, GridCell destination)
        {
            int origHashCode, destHashCode;

            origHashCode = origin.GetHashCode();
            destHashCode = destination.GetHashCode();
            
            // The cache key is a pair hash of the two cells' hash codes, so origin to destination
            // and the reverse direction are stored separately.
            return MathUtil.PerfectHash(origHashCode, destHashCode);
        }
    }
    #endregion SavedPaths

    public Dictionary<long, SavedPath> SavedPaths;
    public Dictionary<long, List<GridCell>> RoomReachableNeighbourhoods;
    public Dictionary<long, List<Prop>> BenchesNearRooms;
    public Dictionary<int, List<GridCell>> AvailableStaffWanderingTargets;

    /// <summary>
    /// Initializes the saved paths and reachable neighborhoods
    /// </summary>
    public void Init()
    {
        RoomReachableNeighbourhoods = new Dictionary<long, List<GridCell>>();
        BenchesNearRooms = new Dictionary<long, List<Prop>>();
        SavedPaths = new Dictionary<long, SavedPath>();
        AvailableStaffWanderingTargets = new Dictionary<int, List<GridCell>>();
    }

    /// <summary>
    /// Tells the PathManager that the grid has changed and a bunch of 
    /// states are now invalid.  Something should be recalucated before
    /// it is used again
    /// </summary>
    public void GridStateChanged(int regionId=-1)
    {
        // Cached paths, wandering targets and closet wandering cells all depend on the layout and
        // are dropped on any change, even one limited to a single region.
        ClearSavedPaths();

        // Update all rooms reachable neighbourhoods
        var rooms = RoomManager.PlacedRooms;

        // With a region id, only that region's rooms have their neighbourhoods and benches
        // rebuilt; entries for other rooms stay as they were.
        if (regionId != -1)
        {
            rooms = RoomManager.GetPlacedRoomsInRegion(regionId);
        }

        UpdateReachableNeighbourhoodForRoomList(rooms);
        UpdateBenchesForRoomList(rooms);
    }

    /// <summary>
    /// Clears all saved paths -- this is mostly useful as a
    /// workaround to A* reliability issues
    /// </summary>
    public void ClearSavedPaths()
    {
        SavedPaths.Clear();
        AvailableStaffWanderingTargets.Clear();

        var closets = RoomManager.GetPlacedRoomsOfType(RoomType.HandymanCloset);

        for (int i = 0; i < closets.Count; i++)
        {
            var closet = (closets[i] as HandymanCloset);
            if (closet != null)
            {
                closet.ClearWanderingCells();
            }
        }
    }

    /// <summary>
    /// Over an entire path in between two grid cells, returning null if no path is possible.
    /// </summary>
    /// <param name="origin">the Grid cell that you start the search from</param>
    /// <param name="destination">The place that you want to go</param>
    /// <param name="strategy">Which pathfinder should be used</param>
    /// <returns>returns a path from the source to the destination, or null</returns>
    public List<GridCell> GetPath(GridCell origin, GridCell destination, PersonType personType, PathfinderStrategy strategy = PathfinderStrategy.Auto)
    {
        if (origin == null || destination == null)
        {
            return null;
        }

        // Check if path was saved
        SavedPath savedPath = GetSavedPath(origin, destination);

        // Return saved path if present
        if (savedPath != null)
        {
            // The cached list is returned as is, not copied, so callers that modify it change the
            // cache.
            return savedPath.Path;
        }

        if (strategy == PathfinderStrategy.Auto)
        {
            strategy = GetBestPathfinderStrategy(origin, destination, personType);
        }

        // Determine whether to get path instantly (for massive simulation)
        // or to use A* (for accurate pathfinding)
        List<GridCell> path;

        // Instant paths are a straight two-cell hop and are never cached, so they never mask a
        // later A* result.
        if (strategy == PathfinderStrategy.Instant) 
        {
            // Get instant path from origin to destination
            path = new List<GridCell>();
            path.Add(origin);
            path.Add(destination);
        }
        else 
        {
            // Get path from A* for most precision
            path = AStarPathfinder.GetPathToCell(origin, destination);

            // Save path for future use
            SavePath(origin, destination, path);
        }

        return path;
    }

    /// <summary>
    /// Determines the best pathfinder strategy based on time simulation
    /// 1) If the GameStateManager is not simulating time, return AStar strategy 
    /// 2) If the personType is Patient and origin and destination is less than a specified cell distance, return Instant strategy
    /// 3) If the HospitalTimeSimulator says the time to simulate is small, return AStar strategy
    /// 4) Otherwise return the Instant strategy
    /// </summary>
    /// <param name="origin">Origin cell</param>
    /// <param name="destination">Destination cell</param>
    /// <param name="personType">PersonType</param>
    /// <returns>The pathfinder strategy</returns>
    public static PathfinderStrategy GetBestPathfinderStrategy(GridCell origin, GridCell destination, PersonType personType)
    {
        if (origin == null || destination == null)
        {
            return PathfinderStrategy.Instant;
        }

        if (!GameStateManager.IsSimulatingTime)
        {
            return PathfinderStrategy.AStar;
        }

        float minSimSecondsForInstant;

        if (personType == PersonType.Patient) 
        {
            int dist = origin.GridDistance(destination);
            int instantPathDistanceThresholdForPatients = 3;

            // A patient less than 3 cells away, e.g. 2, always takes the instant hop while time is
            // being simulated.
            if (dist < instantPathDistanceThresholdForPatients)
            {
                return PathfinderStrategy.Instant;
            }

            // Set min seconds to never use instant strategy for Patients
            minSimSecondsForInstant = float.MaxValue;
        }
        else if (personType == PersonType.Handyman) 
        {
            // Handymen go instant whenever any time is being simulated; other staff only when an
            // hour or more (3600 s) remains.
            minSimSecondsForInstant = 0;
        }
        else 
        {
            minSimSecondsForInstant = 3600f;
        }

        if (HospitalTimeSimulator.GetSecondsToSimulate() >= minSimSecondsForInstant)
        {
            return PathfinderStrategy.Instant;
        }

        return PathfinderStrategy.AStar;
    }

    /// <summary>
    /// Saves the path from origin to destination for faster computation of multiple paths
    /// </summary>
    private void SavePath(GridCell origin, GridCell destination, List<GridCell> path)
    {
        if (origin == null || destination == null || path == null || path.IsEmpty())
        {
            return;
        }

        // Create new SavedPath
        SavedPath savedPath = new SavedPath(origin, destination, path);

        // Add saved path to SavedPaths dictionary
        SavedPaths.Add(savedPath.GetPathHashCode(), savedPath);
    }

    /// <summary>
    /// Gets the saved path from origin to destination
    /// </summary>
    /// <returns>The saved SavedPath object. Null if no saved path found</returns>
    private SavedPath GetSavedPath(GridCell origin, GridCell destination)
    {
        if (origin == null || destination == null)
        {
            return null;
        }

        long key = SavedPath.GetHashCode(origin, destination);

        if (SavedPaths.ContainsKey(key))
        {
            return SavedPaths[key];
        }

        return null;
    }

    public bool SavedPathExists(GridCell origin, GridCell destination)
    {
        if (origin == null || destination == null)
        {
            return false;
        }

        var key = SavedPath.GetHashCode(origin, destination);
        return SavedPaths.ContainsKey(key);
    }

    #region reachable neighbourhoods
    
    public void UpdateReachableNeighbourhoodForRoomList(List<Room> rooms)
    {
        if (rooms == null || rooms.IsEmpty())
        {
            return;
        }

        for (int i = 0; i < rooms.Count; i++)
        {
            UpdateRoomReachableNeighbourhood(rooms[i]);
        }
    }

    public void UpdateRoomReachableNeighbourhood(Room room)
    {
        if (room == null)
        {
            return;
        }

        int nSize = GetRoomNeighbourhoodSize(room.RoomType);

        List<GridCell> reachableCells = AStarPathfinder.ReachableNeighbourhood(room.RoomExit, nSize);

        if (reachableCells == null)
        {
            return;
        }

        // Always exclude opaque cells (walls)
        reachableCells.RemoveAll(cell => cell.IsRoomOwned);

        // Store as new entry if not present, else update the old cell entry
        if (RoomReachableNeighbourhoods.ContainsKey(room.ItemId))
        {
            // Remove-then-Add replaces the entry; a null result above leaves any stale entry in
            // place.
            RoomReachableNeighbourhoods.Remove(room.ItemId);
        }

        RoomReachableNeighbourhoods.Add(room.ItemId, reachableCells);
    }

    private static int GetRoomNeighbourhoodSize(RoomType roomType)
    {
        // reception has a shorter waiting area than others
        if (roomType == RoomType.Reception)
        {
            return GalvoviaSettings.PatientReceptionWaitDistance;
        }
        // Other rooms use a fixed neighbourhood size of 8.
        return 8;
    }

    public List<GridCell> GetRoomReachableNeighbourhood(Room room)
    {
        if (room == null)
        {
            return null;
        }

        // Calculate  the room's reachable neighbourhood if currently not present
        if (!RoomReachableNeighbourhoods.ContainsKey(room.ItemId))
        {
            UpdateRoomReachableNeighbourhood(room);
        }

        // Get the neighbourhood cells stored
        if (RoomReachableNeighbourhoods.ContainsKey(room.ItemId))
        {
            return RoomReachableNeighbourhoods[room.ItemId];
        }

        return null;
    }
    #endregion

    #region BenchesNearRooms

    public void UpdateBenchesForRoomList(List<Room> rooms)
    {
        if ((rooms == null) || rooms.IsEmpty())
        {
            return;
        }

        for (int i = 0; i < rooms.Count; i++)
        {
            FindBenchesNearRoom(rooms[i]);
        }
    }

    /// <summary>
    /// Retrieve the list of benches that are in a bounding box near the given
    /// room.
    /// </summary>
    /// <param name="room"></param>
    /// <returns></returns>
    public List<Prop> GetBenchesNearRoom(Room room)
    {
        if (room == null)
        {
            return null;
        }

        // Calculate the room's nearby benches if currently not present
        if (!BenchesNearRooms.ContainsKey(room.ItemId))
        {
            FindBenchesNearRoom(room);
        }

        // Get the benches stored
        if (BenchesNearRooms.ContainsKey(room.ItemId))
        {
            return BenchesNearRooms[room.ItemId];
        }

        return null;
    }

    /// <summary>
    /// Find all the benches that are within a certain boundary of a room object, and store the list
    /// for later access using the GetBenchesNearRoom method.
    /// </summary>
    /// <param name="room"></param>
    public void FindBenchesNearRoom(Room room)
    {
        if (room == null)
        {
            return;
        }

        // Create the new list
        List<Prop> benches = new List<Prop>();

        // Loop through all the tiles that are Props.  For each Prop
        // tile that's a Bench, check if it's within a certain manhattan
        // distance of the given room object.  If it is, add it to the
        // list of benches for that room object.
        for (int i = 0; i < PropManager.GetCorridorProps().Count; i++)
        {
            Prop prop = PropManager.GetCorridorProps()[i];
            if (prop != null && prop.IsBench)
            {
                int manhattanDistance = GridManager.Instance.GridDistance(prop.CurrentInteractionCell, room.RoomExit);
                // Benches are within 8 grid-distance steps of the room exit, the same size as the
                // default neighbourhood.
                if (manhattanDistance <= 8)
                {
                    // If the boundary check is valid, store it in the list
                    benches.Add(prop);
                }
            }
        }
        // The indexer overwrites, so recomputing for a room replaces its old list.
        BenchesNearRooms[room.ItemId] = benches;
    }

    /// <summary>
    /// Returns a cell that is Walkable, and has no person, and is
    /// in the same block as the current staff member
    /// </summary>
    /// <returns></returns>
    public GridCell GetWanderingDestinationCell(int blockId)
    {
        List<GridCell> wanderingCells = null;
        if (!AvailableStaffWanderingTargets.ContainsKey(blockId))
        {
            CalculateWanderingTargets(blockId);
        }

        // A missing block leaves no entry, so the lookup fails and the result is null; the
        // calculation is retried on the next call.
        if (!AvailableStaffWanderingTargets.TryGetValue(blockId, out wanderingCells))
        {
            return null;
        }

        if (wanderingCells.IsEmpty())
        {
            return null;
        }
        return wanderingCells.Choose();
    }

    /// <summary>
    /// Calculate and store the possible wandering Targets for
    /// Staff in a specific block.
    /// </summary>
    private void CalculateWanderingTargets(int blockId)
    {
        GridBlock gridBlock = BlockManager.Instance.GetBlockById(blockId);

        if (gridBlock == null)
        {
            return;
        }

        List<GridCell> validWanderCells = new List<GridCell>(gridBlock.Cells.Count);

        for (int i = 0; i < gridBlock.Cells.Count; i++)
        {
            GridCell cell = gridBlock.Cells[i];

            if (cell == null)
            {
                continue;
            }

            bool cellValid = IsCellValidWanderingTarget(cell);
            if (cellValid)
            {
                validWanderCells.Add(cell);
            }
        }

        // set or update the list in the dictionary
        AvailableStaffWanderingTargets[blockId] = validWanderCells;
    }

    public static bool IsCellValidWanderingTarget(GridCell cell)
    {
        return (cell != null)
            && cell.IsCurrentlyReachable
            && !cell.IsRoomOwned
            && cell.IsOpen
            && AStarPathfinder.IsCellWalkable(cell)
            && !(cell.IsOutside);
    }
    #endregion
}
