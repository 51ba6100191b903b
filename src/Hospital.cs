using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The hospital being shown: builds its grid, loads it from a container and places its rooms and
/// props. The own hospital's data waits in DataContainer; a visited one is remembered apart, so the
/// way back reloads the own hospital. Lives in the grid scene.
/// </summary>
public class Hospital : MonoBehaviour
{
    public static Hospital Instance { get; private set; }

    /// <summary>
    /// The own hospital to load; null for a new game or when nothing was loaded yet.
    /// </summary>
    public static HospitalContainer DataContainer { get; set; }

    private static HospitalContainer visitedContainer;

    /// <summary>
    /// True once the own (not a visited) hospital has been built, so clearing it keeps its state.
    /// </summary>
    private static bool ownHospitalShown;

    public GridCell HospitalEntrance
    {
        get { return GridManager.Instance.GetEntranceCell(); }
    }

    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// Rooms, props and people advance every fixed step while the game loop runs.
    /// </summary>
    private void FixedUpdate()
    {
        if (!GameLoopController.ShouldRunUpdate())
        {
            return;
        }
        StepHospital(Time.deltaTime);
    }

    /// <summary>
    /// Steps every room, construction site, prop, patient and staff member once. The lists are
    /// copied first, since a step may add or remove items.
    /// </summary>
    public static void StepHospital(float deltaTime)
    {
        List<GridItem> items = new List<GridItem>(RoomManager.PlacedRooms);
        items.AddRange(RoomManager.ConstructionSites);
        items.AddRange(PropManager.PlacedProps);
        for (int i = 0; i < items.Count; i++)
        {
            items[i].UpdateStep(deltaTime);
        }

        List<Person> people = new List<Person>(PersonManager.PatientsInHospital);
        PersonType[] staffTypes = { PersonType.Doctor, PersonType.Nurse, PersonType.Handyman };
        for (int i = 0; i < staffTypes.Length; i++)
        {
            List<Staff> staff = StaffManager.Instance.GetStaffMembersOfType(staffTypes[i]);
            if (staff != null)
            {
                people.AddRange(staff);
            }
        }
        for (int i = 0; i < people.Count; i++)
        {
            people[i].UpdateStep(deltaTime);
        }
    }

    /// <summary>
    /// While visiting, the container is kept as the visited hospital; otherwise it becomes the own
    /// hospital's data.
    /// </summary>
    public static void RememberHospitalContainer(HospitalContainer container)
    {
        if (GameStateManager.IsVisitingHospital)
        {
            visitedContainer = container;
        }
        else
        {
            DataContainer = container;
        }
    }

    /// <summary>
    /// Empties the shown hospital so another can be loaded. Leaving the own hospital first keeps its
    /// current state in DataContainer.
    /// </summary>
    public static void ClearHospital()
    {
        if (ownHospitalShown && GameStateManager.HospitalLoadedSuccessfully)
        {
            DataContainer = HospitalContainer.CompleteHospitalToContainer();
        }
        ClearHospitalObjects();
        GameStateManager.HospitalLoadedSuccessfully = false;
    }

    /// <summary>
    /// Clears the hospital and removes its grid as well; the next CreateHospital builds a new one
    /// from the current grid definition.
    /// </summary>
    public static void DestroyHospital()
    {
        ClearHospitalObjects();
        GridManager.Instance.DestroyGrid();
        if (HospitalEnvironmentManager.Instance != null)
        {
            HospitalEnvironmentManager.Instance.ClearEnvironment();
        }
        GameStateManager.HospitalLoadedSuccessfully = false;
        ownHospitalShown = false;
    }

    private static void ClearHospitalObjects()
    {
        if (GameController.Instance != null)
        {
            GameController.Instance.ClearSelection();
            GameController.Instance.DestroyGameObjectChildren();
        }
        ClearList(RoomManager.PlacedRooms);
        ClearList(RoomManager.ConstructionSites);
        ClearList(RoomManager.StoredRooms);
        ClearList(PropManager.PlacedProps);
        ClearList(PersonManager.PatientsInHospital);
        ClearList(PersonManager.VipPatientsInHospital);
        ClearList(PersonManager.SpecialPatientsInHospital);
        PatientBlockerManager.Instance.ClearBlockers();
        PersonType[] staffTypes = { PersonType.Doctor, PersonType.Nurse, PersonType.Handyman };
        for (int i = 0; i < staffTypes.Length; i++)
        {
            ClearList(StaffManager.Instance.GetStaffMembersOfType(staffTypes[i]));
        }
        if (FilthManager.FilthyCells != null)
        {
            FilthManager.FilthyCells.Clear();
        }
        RoomWallManager.Clear();
        if (GridManager.Instance.IsGridCreated)
        {
            PathManager.Instance.Init();
        }
    }

    private static void ClearList(System.Collections.IList list)
    {
        if (list != null)
        {
            list.Clear();
        }
    }

    /// <summary>
    /// Loading phase 2: a fresh grid with only the starting blocks open, and fresh stats.
    /// </summary>
    public void CreateHospital()
    {
        ClearHospitalObjects();
        GridManager.Instance.DestroyGrid();
        PlayerStatsManager.Init();
        InitManagers();
        GridManager.Instance.CreateGrid();
        ownHospitalShown = !GameStateManager.IsVisitingHospital;
    }

    /// <summary>
    /// Every manager of a hospital's state starts empty before a hospital is loaded into it; the
    /// loaded container then fills them.
    /// </summary>
    private static void InitManagers()
    {
        Warehouse.InitPlayerWarehouse();
        HospitalGlobalEffects.Instance.Clear();
        WarehouseDailyStore.Instance.Clear();
        DailyLoginManager.Instance.Clear();
        AchievementsManager.Instance.Clear();
        GiftManager.Instance.Init();
        IllnessManager.Init();
        SpecialSymptomManager.Init();
        QuestManager.Init();
        ResearchCraftManager.Instance.Init();
        BlueprintStore.Instance.Init();
        CityPatientGroupManager.Instance.Init();
        SpecialPatientGenerator.Clear();
        StaffHiringManager.Clear();
        CityEventManager.Init();
        PatientCommentManager.Instance.Init();
        PatientThoughtManager.Instance.Init();
        PatientThoughtDisplayManager.Instance.Init();
        TutorialManager.Instance.Init();
        GeneralTipManager.Init();
        AnalyticsManager.Init();
        if (VFXManager.Instance != null)
        {
            VFXManager.Instance.Init();
        }
        if (AudioManager.Instance != null)
        {
            AudioManager.Instance.Init();
        }
    }

    /// <summary>
    /// Loading phase 3: fills the grid from the visited hospital, the own save, or for a new (or
    /// reset) player the starting layout.
    /// </summary>
    public void InitHospital()
    {
        HospitalContainer container = GetContainerToLoad();
        if (container == null || container.PaintShopContainer == null)
        {
            PaintShop.Instance.Init();
        }

        if (container != null)
        {
            container.InitHospital(this);
        }
        else
        {
            GridManager.Instance.FindAllReachableCells();
            PatientGenerator.Instance.Init(null);
        }

        if (StaffHiringManager.RefreshTimer == null)
        {
            StaffHiringManager.InitRefreshTimer();
        }

        // A new hospital (the starting layout holds no quests) begins the tutorial quest chain and
        // turns tips back on.
        if (!GameStateManager.IsVisitingHospital && (container == null || container.PlayerQuests == null))
        {
            QuestManager.Clear();
            QuestManager.InitStartingQuest();
            GeneralTipManager.InitNewHospital();
        }
    }

    private static HospitalContainer GetContainerToLoad()
    {
        if (GameStateManager.IsVisitingHospital)
        {
            return visitedContainer;
        }
        bool newPlayer = PlayerProfile.CurrentPlayer != null && PlayerProfile.CurrentPlayer.IsNewlyRegistered;
        if (DataContainer != null && !newPlayer)
        {
            return DataContainer;
        }
        TextAsset startingLayout = ResourcesManager.Instance.StartingLayoutAsset;
        return startingLayout == null ? null : HospitalContainer.LoadHospitalDataFromString(startingLayout.text);
    }

    /// <summary>
    /// Builds a finished room at the cell; null when the cell is missing or taken.
    /// </summary>
    public static Room CreateRoom(RoomType roomType, Vector2 gridPosition, ItemRotation rotation, long itemId, int level = 0)
    {
        Room room = PrepareRoom(roomType, gridPosition, rotation, itemId);
        if (room == null)
        {
            return null;
        }
        room.SetLevel(level);
        PlaceRoom(room);
        return room;
    }

    /// <summary>
    /// Builds a room whose construction runs between the two Unix times.
    /// </summary>
    public static Room CreateConstructionSite(RoomType roomType, Vector2 gridPosition, ItemRotation rotation, long constructionStart, long constructionEnd, long itemId)
    {
        Room room = PrepareRoom(roomType, gridPosition, rotation, itemId);
        if (room == null)
        {
            return null;
        }
        room.ConstructionTimer = new TimeObject(TimeManager.UnixTimeStampToDateTime(constructionStart), TimeManager.UnixTimeStampToDateTime(constructionEnd));
        PlaceRoom(room);
        return room;
    }

    public static Prop CreateProp(PropType propType, Vector2 gridPosition, ItemRotation rotation, int modelVariation, long itemId)
    {
        Prop prop = PrepareProp(propType, modelVariation, itemId);
        prop.CurrentItemRotation = rotation;
        GridCell cell = GridManager.Instance.GetGridCell(gridPosition);
        if (cell != null)
        {
            prop.MoveToCell(cell, true);
        }
        // A prop that doesn't fit is returned unplaced, since the loader sets its stored values
        // without a null check.
        if (cell == null || !prop.IsPositionValid())
        {
            Debug.LogWarning("Prop " + propType + " doesn't fit at " + gridPosition);
            DestroyModel(prop);
            return prop;
        }
        PlaceProp(prop);
        return prop;
    }

    /// <summary>
    /// A new room turned and moved onto the cell but not yet placed; null when it doesn't fit.
    /// </summary>
    public static Room PrepareRoom(RoomType roomType, Vector2 gridPosition, ItemRotation rotation, long itemId)
    {
        GridCell cell = GridManager.Instance.GetGridCell(gridPosition);
        if (cell == null)
        {
            return null;
        }
        Room room = NewRoom(roomType, itemId);
        room.SetRoomRotation(rotation);
        room.MoveToCell(cell, true);
        if (!room.IsPositionValid())
        {
            Debug.LogWarning("Room " + roomType + " doesn't fit at " + gridPosition);
            DestroyModel(room);
            return null;
        }
        return room;
    }

    /// <summary>
    /// A new room with its model, not yet on the grid. With itemId -1 it takes a new id.
    /// </summary>
    public static Room NewRoom(RoomType roomType, long itemId)
    {
        Room room = roomType == RoomType.HandymanCloset ? new HandymanCloset() : new Room();
        AttachModel(room, "Room_" + roomType, GameController.Instance != null ? GameController.Instance.RoomsParent : null);
        if (itemId != -1)
        {
            room.ItemId = itemId;
        }
        room.Init(roomType);
        return room;
    }

    public static Prop PrepareProp(PropType propType, int modelVariation, long itemId)
    {
        Prop prop = new Prop(propType, modelVariation);
        AttachModel(prop, "Prop_" + propType, GameController.Instance != null ? GameController.Instance.PropsParent : null);
        if (itemId != -1)
        {
            prop.ItemId = itemId;
        }
        return prop;
    }

    /// <summary>
    /// The room's own placement registers it (paying for a new room outside of loading), then
    /// refreshes reachability and walls.
    /// </summary>
    public static void PlaceRoom(Room room)
    {
        room.FinishRoomPlacement();
    }

    /// <summary>
    /// Fixing a prop's position registers it (paying for a new prop outside of loading).
    /// </summary>
    public static void PlaceProp(Prop prop)
    {
        prop.FixPosition();
    }

    private static void AttachModel(GridItem item, string objectName, Transform parent)
    {
        if (item.GridItemController == null)
        {
            GridItemModelController.Create(item, objectName, parent);
        }
    }

    public static void DestroyModel(GridItem item)
    {
        if (item.GridItemController != null && item.GridItemController.GetGameObject() != null)
        {
            Destroy(item.GridItemController.GetGameObject());
        }
    }
}
