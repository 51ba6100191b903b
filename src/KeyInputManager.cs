/*
 * Reads the keyboard once per frame in LateUpdate and routes each key press to an action. Escape
 * closes the city map, returns from a visited hospital, or asks before quitting; the quit itself
 * runs as a coroutine that closes the game and then kills the process. When
 * GalvoviaSettings.IsDebug is set and none of the listed dialogs is visible, DebugKey chooses
 * exactly one debug table per frame: left shift picks the tutorial table, right shift the cheat
 * table, and otherwise the current selection decides, in the order person, room, prop, cell, and
 * then general. Three fields carry state between frames: a hospital snapshot saved by one key and
 * loaded by another, a two-press confirmation for the forced server save, and the list of cube
 * markers that DisplayIndicators creates and ClearIndicators destroys.
 */
using DoozyUI;
using HardCodeLab.TutorialMaster;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;

/// <summary>
/// Polls keys once per frame: Escape for every build, and debug hotkeys only when
/// GalvoviaSettings.IsDebug is set. Which debug table runs depends on held modifiers and the current
/// selection.
/// </summary>
public class KeyInputManager : MonoBehaviour
{
    /// <summary>
    /// Cached singleton reference. It stays null until Instance is first read.
    /// </summary>
    private static KeyInputManager instance;
    private int currentBlock = 0;
    private bool forceSaveConfirmed = false;
    private HospitalContainer debugSavedContainer;
    private List<GameObject> createdIndicators = new List<GameObject>();

    public static KeyInputManager Instance
    {
        get
        {
            // The scene is searched only while the cache is null. If no KeyInputManager exists,
            // the getter returns null and searches again on the next read.
            if (instance == null)
            {
                instance = FindObjectOfType<KeyInputManager>();
            }
            return instance;
        }
    }

    //Kept for tutorials who use it a lot
    public GridCell SelectedCell
    {
        // The selection lives in InputManager, so setting null here also clears InputManager's
        // selection.
        get { return InputManager.Instance.SelectedCell; }
        set { InputManager.Instance.SelectedCell = value; }
    }

    /// <summary>
    /// Unity calls LateUpdate after every Update of the frame, so key polling happens once per
    /// frame at that point.
    /// </summary>
    public void LateUpdate()
    {
        CheckInputKey();
    }

    IEnumerator QuitGame()
    {
        // The coroutine resumes only after the current frame has rendered, so shutdown starts
        // outside the dialog callback that launched it.
        yield return new WaitForEndOfFrame();

        // If we are running in the editor, don't quit
        if (Application.isEditor)
        { yield break; }

        // The editor exits the coroutine above, so this call and the process kill below happen
        // only in built players.
        GameLoopController.Instance.CloseApplication();

        // Wait a wee bit before actually quitting, just to be sure our scene and player states are saved!
        yield return new WaitForSeconds(0.25f);

        // Kill the game forcefully
        Process.GetCurrentProcess().Kill();
    }

    /// <summary>
    /// Handles Escape in priority order: city map, then visiting, then the quit prompt. A single
    /// press does exactly one of these.
    /// </summary>
    void DeviceEscKeyPressed()
    {
        if (UIController.Instance.CityUIController.IsShowingCityMap)
        {
            UIController.Instance.CityUIController.ToggleVisibility(false);
            // Returning here stops the same press from also opening the quit dialog or leaving the
            // visited hospital.
            return;
        }

        if (GameStateManager.IsVisitingHospital)
        {
            // While the player is visiting another hospital, Escape asks to go back to their own
            // hospital instead of offering to quit.
            NeighbourRequestManager.Instance.RequestReturnToHospital();
        }
        else
        {
            // Only the confirm callback starts QuitGame. The cancel action is null, so dismissing
            // the dialog does nothing.
            GenericOptionDialog.ShowDialog(LocalizationManager.GetText("SYSTEM_LEAVEHOSPITAL_NAME"), LocalizationManager.GetText("SYSTEM_LEAVEHOSPITAL_DESC"), () =>
            {
                StartCoroutine(QuitGame());
            },
            null, true, string.Empty, string.Empty);
        }
    }

    public void CheckInputKey()
    {
        // Escape is ignored while a guided tutorial is active, and control then falls through to
        // the debug checks.
        if (Input.GetKeyDown(KeyCode.Escape) && !TutorialManager.Instance.IsGuidedTutorialActive)
        {
            DeviceEscKeyPressed();
            // Returning here means no debug key is processed in a frame in which Escape was
            // handled.
            return;
        }

        // Release builds stop here, so every debug table below is reachable only when IsDebug is
        // set.
        bool isDebug = GalvoviaSettings.IsDebug;
        if (!isDebug)
        { return; }

        // If a dialog is open, the debug commands are disabled
        if (UIController.Instance.PlayerNameDialog.IsVisible() || UIController.Instance.FeedbackDialog.IsVisible() || GenericInputDialog.Instance.IsVisible())
        { return; }

        // Reached only in debug mode with no name, feedback or generic input dialog visible, so
        // typing into those dialogs cannot trigger debug keys.
        DebugKey();
    }

    void DebugKey()
    {
        if (Input.GetKey(KeyCode.LeftShift))
        {
            DebugTutorialKey();
        }
        else if (Input.GetKey(KeyCode.RightShift))
        {
            DebugCheatKey();
        }
        else if(GameController.Instance.CurrentPerson != null)
        {
            DebugPersonKey();
        }
        else if(GameController.Instance.CurrentRoom != null)
        {
            DebugRoomKey();
        }
        else if(GameController.Instance.CurrentProp != null)
        {
            DebugPropKey();
        }
        else if(SelectedCell != null)
        {
            DebugCellKey();
        }
        else
        {   
            DebugGeneralKey();
        }

    }


    /// <summary>
    /// Debug table used when no modifier is held and nothing is selected. The first else-if chain
    /// runs at most one action, from S through Alpha2. A second, separate chain starts at Alpha3
    /// and is checked every frame on its own.
    /// </summary>
    void DebugGeneralKey()
    {
        if (Input.GetKeyDown(KeyCode.S))
        {
            // S writes test_layout.txt and L reads back the same relative file name, so the two
            // keys round-trip a layout inside one working directory.
            SaveHospitalToFile();
        }
        else if (Input.GetKeyDown(KeyCode.L))
        {
            LoadHospitalFromFile("test_layout.txt");
        }

        else if (Input.GetKeyDown(KeyCode.Q))
        {
            // Q keeps an in-memory snapshot of the whole hospital. It is lost when the component
            // is destroyed and is not written to disk.
            debugSavedContainer = HospitalContainer.CompleteHospitalToContainer();
            Debug.Log("Saved hospital to debug container. Load it by pressing R!");
        }
        else if (Input.GetKeyDown(KeyCode.V))
        {
            // V does nothing until a snapshot exists.
            if (debugSavedContainer == null)
            {
                Debug.Log("No debug saved container to load! Press Q to save container before loading it!");
                return;
            }
            // V toggles between two states. If the player is already visiting, it returns home.
            // Otherwise it loads the snapshot as a visited hospital. Pressing V twice therefore
            // visits the snapshot and then goes back.
            if (GameStateManager.IsVisitingHospital)
            {
                GameLoopController.Instance.ReturnToOwnHospital();
                UIController.Instance.ReturnToOwnHospital();
            }
            else
            {
                // The order matters: the own hospital is cleared, the visiting flag and leave time
                // are set, the UI switches, and the snapshot is handed to Hospital before
                // StartHospital builds the hospital.
                Hospital.ClearHospital();
                GameStateManager.IsVisitingHospital = true;
                GameStateManager.Instance.TimeLeftHospital = DateTime.Now;
                UIController.Instance.VisitHospital();
                Hospital.RememberHospitalContainer(debugSavedContainer);
                Debug.Log("Loading hospital as visiting...");
                GameLoopController.Instance.StartHospital();
            }
        }

        else if (Input.GetKeyDown(KeyCode.N))
        {
            // Every block is marked open first, and the corridors are then recalculated once after
            // the loop rather than once per block.
            for (int i = 0; i < BlockManager.Instance.GridBlocks.Count; i++)
            { BlockManager.Instance.GridBlocks[i].IsOpen = true; }
            GridManager.Instance.UpdateBlockCorridors();
            Debug.Log("All blocks opened!!");
        }

        else if (Input.GetKeyDown(KeyCode.M))
        {
            // Scans the full width by height grid. GetGridCell can return null for some
            // coordinates, and those are skipped, so the cube count is width times height minus
            // the null cells.
            List<GridCell> cells = new List<GridCell>();
            // Add all cells for debug ping visualization
            for (int i = 0; i < GridManager.Instance.TotalGridWidth; i++)
            {
                for (int j = 0; j < GridManager.Instance.TotalGridHeight; j++)
                {
                    GridCell cell = GridManager.Instance.GetGridCell(i, j);
                    if (cell != null)
                    { cells.Add(cell); }
                }
            }
            DisplayIndicators(cells);
            Debug.Log("Showing all grid cells!");
        }

        else if (Input.GetKeyDown(KeyCode.Comma))        //Pathways
        {
            List<GridCell> cells = new List<GridCell>();
            // The pathway cells are copied into a new list, so DisplayIndicators receives its own
            // list rather than the PathwayManager collection.
            cells.AddRange(PathwayManager.HospitalPathwayCells);
            DisplayIndicators(cells);
            Debug.Log("Showing all pathway cells");
        }

        else if (Input.GetKeyDown(KeyCode.X))
        {
            // Simulate a day passing
            int dayAsSeconds = 4 * 60 * 60;

            // Passes 4 * 60 * 60 = 14400 seconds to the simulator and then shows the welcome
            // panel.
            DebugSimulateTimePassed(dayAsSeconds);
            UIController.Instance.WelcomeUIController.ToggleVisibility(true);
        }

        else if (Input.GetKeyDown(KeyCode.O))
        {
            Debug.Log("Daily streak continues...");
            // The streak is increased and the reward is flagged as claimable before Refresh, so
            // the panel redraws with both changes.
            DailyLoginManager.Instance.DailyStreakLength++;
            DailyLoginManager.Instance.IsRewardAvailableForClaiming = true;
            UIController.Instance.DailyStreakUIPanel.Refresh();
        }

        else if (Input.GetKeyDown(KeyCode.B))
        {
            // Simulate a hour passing
            int hourAsSeconds = 60 * 60;

            DebugSimulateTimePassed(hourAsSeconds);
            UIController.Instance.WelcomeUIController.ToggleVisibility(true);
        }

        else if (Input.GetKeyDown(KeyCode.Z))
        {
            // Simulate a minute passing
            int minuteAsSeconds = 60;
            DebugSimulateTimePassed(minuteAsSeconds);
        }

        else if (Input.GetKeyDown(KeyCode.G))
        {
            // Each press adds six boxes: one Basic, two Super and three Epic.
            GiftManager.Instance.AddGiftBox(GiftBoxType.Basic);
            GiftManager.Instance.AddGiftBox(GiftBoxType.Super);
            GiftManager.Instance.AddGiftBox(GiftBoxType.Super);
            GiftManager.Instance.AddGiftBox(GiftBoxType.Epic);
            GiftManager.Instance.AddGiftBox(GiftBoxType.Epic);
            GiftManager.Instance.AddGiftBox(GiftBoxType.Epic);

            // The integer Range excludes its upper bound, so the blueprint stack is 3 to 6.
            int blueprintStack = UnityEngine.Random.Range(3, 7);
            Warehouse.PlayerWarehouse.AddItem(WarehouseItemType.Misc_Blueprint, blueprintStack);
            Debug.Log("Added new random gift package and " + blueprintStack + "  blueprints and boosters");

            // Add new booster and craft slots to the warehouse, as well as boosters to play with
            foreach (WarehouseItemType item in EnumUtil.GetValues<WarehouseItemType>())
            {
                // Every WarehouseItemType value adds one storage slot, and only booster types also
                // receive 3 items. Each press therefore grows the warehouse by as many slots as
                // the enum has values.
                if (GlobalBoosterDefinition.IsItemBooster(item))
                {
                    Warehouse.PlayerWarehouse.AddItem(item, 3);
                }
                Warehouse.PlayerWarehouse.CreateNewStorageSlot();
            }
        }

        // Discover first five recipes
        else if (Input.GetKeyDown(KeyCode.H))
        {
            // Adds these five recipes directly to the discovered set on every press.
            ResearchCraftManager.Instance.DiscoveredRecipes.Add(ResearchCraftType.Research_BoosterTea);
            ResearchCraftManager.Instance.DiscoveredRecipes.Add(ResearchCraftType.Research_VitaminComplex);
            ResearchCraftManager.Instance.DiscoveredRecipes.Add(ResearchCraftType.Research_Corticosteroids);
            ResearchCraftManager.Instance.DiscoveredRecipes.Add(ResearchCraftType.Research_Immunobooster);
            ResearchCraftManager.Instance.DiscoveredRecipes.Add(ResearchCraftType.Research_CaffeineExtract);
        }
        // Discover recipe one by one
        else if (Input.GetKeyDown(KeyCode.J))
        {
            // None is the sentinel for "nothing found". The loop takes the first definition key
            // that is researchable and not yet discovered, in the dictionary's key order.
            ResearchCraftType recipe = ResearchCraftType.None;
            foreach (ResearchCraftType type in CraftingDefinition.ResearchCraftDefinitions.Keys)
            {
                if (ResearchCraftManager.Instance.IsRecipeResearchable(type) &&
                    !ResearchCraftManager.Instance.IsRecipeDiscovered(type))
                {
                    recipe = type;
                    break;
                }
            }
            // At most one recipe is discovered per press. Once every researchable recipe is
            // discovered, the key does nothing.
            if (recipe != ResearchCraftType.None)
            {
                ResearchCraftManager.Instance.DiscoveredRecipes.Add(recipe);
                Debug.Log("researched " + recipe);
                // The research tree is refreshed only if one currently exists in the scene.
                ResearchTreePanel tree = GameObject.FindObjectOfType<ResearchTreePanel>();
                if (tree != null)
                { tree.Refresh(); }
            }
        }

        // Poison doctors
        else if (Input.GetKeyDown(KeyCode.T))
        {
            // Add bad thoughts to all rooms
            for (int i = 0; i < RoomManager.PlacedRooms.Count; i++)
            {
                Room room = RoomManager.PlacedRooms[i];
                // Each placed room gets two negative thoughts at its center cell, attributed to
                // that room.
                PatientThoughtManager.Instance.AddThought(room.CenterCell, ThoughtType.UnkindDoctor, room);
                PatientThoughtManager.Instance.AddThought(room.CenterCell, ThoughtType.NoBench, room);
            }
            // Make the corridors smelly on block 8
            GridCell randomCell = null;
            // Block 8 is looked up by id. If no block has that id, no corridor thoughts are added.
            GridBlock outsideBlock = BlockManager.Instance.GetBlockById(8);
            if (outsideBlock != null)
            {
                int index;
                for (int i = 0; i < 5; i++)
                {
                    // Five cells are picked at random with replacement, so the same cell can be
                    // picked more than once.
                    index = UnityEngine.Random.Range(0, outsideBlock.Cells.Count);
                    randomCell = outsideBlock.Cells[index];
                    // Cells owned by a room are skipped, so fewer than five thoughts may be
                    // placed. Iterations 0, 2 and 4 add FilthyFloor, and iterations 1 and 3 add
                    // NoDrink.
                    if (!randomCell.IsRoomOwned)
                    {
                        if (i % 2 == 0)
                        { PatientThoughtManager.Instance.AddThought(randomCell, ThoughtType.FilthyFloor, null); }
                        else
                        { PatientThoughtManager.Instance.AddThought(randomCell, ThoughtType.NoDrink, null); }
                    }
                }
            }
        }

        // Beauty
        else if (Input.GetKeyDown(KeyCode.Y))
        {
            Debug.Log("Adding hospital beauty...");

            int beauty = 25;
            // A fixed 25 is passed to UpdateHospitalBeauty on each press.
            AestheticsNeedManager.Instance.UpdateHospitalBeauty(beauty);
        }

        // Blocked illnesses
        else if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            List<IllnessType> blockableIllnesses = IllnessManager.GetBlockableIllnesses();

            StringBuilder blocks = new StringBuilder();
            int amount = 0;
            // Lists every blockable illness separated by two spaces. The amount equals the list's
            // length.
            foreach (IllnessType blocked in blockableIllnesses)
            {
                blocks.Append(blocked);
                blocks.Append("  ");
                amount++;
            }

            Debug.Log("Curently blocked illnesses : " + amount);
            Debug.Log(blocks.ToString());
        }
        else if(Input.GetKeyDown(KeyCode.Alpha2))
        {
            // Generates a special patient container through the Special class generator.
            PatientContainer container = SpecialPatientGenerator.GetGenerator(PatientClass.Special).CreateNewSpecialPatient();
        }

        // This begins the second chain. Its keys are tested even in a frame where the first chain
        // already ran an action.
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            Debug.Log("Setting up screenshot mode! Press 4 return to normal.");
            // Alpha3 culls UI objects for screenshots, and Alpha4 restores the camera cull mask.
            CameraManager.Instance.CullUIObjects();
        }
        else if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            Debug.Log("Reset camera to normal.");
            CameraManager.Instance.ResetCameraCullMask();
        }
        else if (Input.GetKeyDown(KeyCode.U))
        {
            Debug.Log("Adding support gift");
            SupportGiftContainer container = new SupportGiftContainer();
            // Range upper bounds are exclusive, so money is 10 to 19 times 5 (50 to 95), exp is 5
            // to 9 times 10 (50 to 90), reputation is 5 to 9 times 2 (10 to 18), and premium money
            // is 1 to 4, along with one Super box and event id 1.
            container.Money = UnityEngine.Random.Range(10, 20) * 5;
            container.Exp = UnityEngine.Random.Range(5, 10) * 10;
            container.Reputation = UnityEngine.Random.Range(5, 10) * 2;
            container.PremiumMoney = UnityEngine.Random.Range(1, 5);
            container.GiftBoxes = new GiftBoxType[] { GiftBoxType.Super };
            container.EventId = 1;
            SupportGiftsManager.AddSupportGift(container);

        }
        // Temporary for testing gamepoints bug
        else if (Input.GetKeyDown((KeyCode.RightBracket)))
        {
            // Reloads the hospital scene through LogOut.
            LogOut();
        }
        // Start with an empty testing hospital
        else if (Input.GetKeyDown(KeyCode.Alpha5))
        {
            // Alpha5 must run first. LayoutTestingRooms refuses to work unless the testing grid
            // flag it sets is on.
            SetupTestingHospital();
        }
        else if (Input.GetKeyDown(KeyCode.Alpha6))
        {
            // The order matters: staff and patients are placed into the rooms that the layout step
            // has just created. Alpha7, Alpha8 and Alpha9 run the same steps one at a time.
            LayoutTestingRooms();
            FillRoomsWithStaff();
            FillRoomsWithPatients();
        }
        else if (Input.GetKeyDown(KeyCode.Alpha7))
        {
            LayoutTestingRooms();
        }
        else if (Input.GetKeyDown(KeyCode.Alpha8))
        {
            FillRoomsWithStaff();
        }
        else if (Input.GetKeyDown(KeyCode.Alpha9))
        {
            FillRoomsWithPatients();
        }
    }

    /// <summary>
    /// Swaps the regular environment for the testing one and rebuilds the hospital on the testing
    /// grid. An object named Environment must exist, but either child may be missing, and a missing
    /// child is simply left alone.
    /// </summary>
    void SetupTestingHospital()
    {
        Debug.Log("Setting up testing hospital grid");
        GameObject environment = GameObject.Find("Environment");
        Transform regularEnv = environment.transform.FindDeepChild("ENV_SEPTEMBER");
        Transform testEnv = environment.transform.FindDeepChild("TESTING_ENV");
        if (regularEnv != null)
        { regularEnv.gameObject.SetActive(false); }
        if (testEnv != null)
        { testEnv.gameObject.SetActive(true); }

        // The flag is set before the id generators are reset, the hospital is destroyed and the
        // hospital is started again, so the new hospital is built on the testing grid.
        GridDefinition.UsingTestingGrid = true;
        SceneController.ResetIdGenerators();
        Hospital.DestroyHospital();
        GameLoopController.Instance.StartHospital();
    }

    void LayoutTestingRooms()
    {
        // Rooms are only laid out on the testing grid.
        if (!GridDefinition.UsingTestingGrid)
        {
            Debug.LogError("Cannot layout rooms in regular grid mode! Start the testing grid by pressing 5 first.");
            return;
        }

        // Each RoomType except None is placed twice, once facing UP and once facing RIGHT. The
        // column advances by the room size plus 2 after each placement. For a type of size 3
        // starting at offset 0, the rooms go at (5,5) and (10,5), and the next type starts at
        // (15,5).
        IEnumerable<RoomType> rooms = EnumUtil.GetValues<RoomType>();
        Vector2 startPosition = new Vector2(5, 5);
        int rowWidth = 5;
        int rowHeight = 9; // y offset for each time a new row is started
        int count = 0;
        int columnOffset = 0;
        int rowOffset = 0;

        // IsLoadingHospital stays true for every CreateRoom call in the loop and is cleared
        // afterwards.
        GameStateManager.IsLoadingHospital = true;
        foreach (RoomType roomType in rooms)
        {
            if (roomType == RoomType.None) 
            { continue; }

            // After five room types, which is ten rooms, the layout wraps to a new row 9 units
            // further along y and starts again at column offset 0.
            if (count >= rowWidth)
            {
                columnOffset = 0;
                rowOffset += rowHeight;
                count = 0;
            }

            // Layout a few rows of rooms to start with
            Vector2 roomPosition = startPosition + new Vector2(columnOffset, rowOffset);
            Hospital.CreateRoom(roomType, roomPosition, ItemRotation.UP, -1L);
            columnOffset += RoomDefinition.GetRoomSize(roomType) + 2;

            // Create a new room rotated in the opposite rotation
            roomPosition = startPosition + new Vector2(columnOffset, rowOffset);
            Hospital.CreateRoom(roomType, roomPosition, ItemRotation.RIGHT, -1L);
            columnOffset += RoomDefinition.GetRoomSize(roomType) + 2;
            count++;
        }

        GameStateManager.IsLoadingHospital = false;

        // All new rooms have been built. Recalculate grid cell reachability and re-fit walls!
        GridManager.Instance.FindAllReachableCells();
        RoomWallManager.RebuildRoomWalls(RoomManager.PlacedRooms);
    }

    /// <summary>
    /// Runs in two phases. First every inactive staff member of every type leaves. Then each room
    /// that needs staff and has an empty first slot gets a newly hired member.
    /// </summary>
    void FillRoomsWithStaff()
    {
        Debug.Log("Fired all unassigned members!");
        // Fire all staff that is available, allowing us to test new rooms
        foreach (PersonType type in EnumUtil.GetValues<PersonType>())
        {
            if (type == PersonType.None)
            { continue; }

            List<Staff> staffMembers = StaffManager.Instance.GetInactiveStaffMembersOfType(type);
            for (int i = 0; i < staffMembers.Count; i++)
            {
                Staff staff = staffMembers[i];
                if (staff != null)
                {
                    // LeaveRoomAndHospital is called before LeftTheHospital for each removed
                    // member.
                    staff.LeaveRoomAndHospital();
                    staff.LeftTheHospital();
                }
            }
        }

        Debug.Log("Assigning/hiring doctors to each room!");
        // Get some new candidates
        StaffHiringManager.GenerateNewHiringLists();

        // Put staff in all treatment rooms
        for (int i = 0; i < RoomManager.PlacedRooms.Count; i++)
        {
            Room room = RoomManager.PlacedRooms[i];
            // Rooms are skipped if they need no staff, already have someone in slot 0, or are the
            // handyman closet.
            if (!room.RequiresStaff || room.StaffSlots[0].Staff != null || room.RoomType == RoomType.HandymanCloset)
            { continue; }

            PersonType staffMemberType = room.StaffSlots[0].GetStaffMemberType();
            StaffContainer container = null;
            // Nurse slots take the first nurse candidate. Every other staff type takes the first
            // doctor candidate.
            if (staffMemberType == PersonType.Nurse)
            { container = StaffHiringManager.NurseSelection[0]; }
            else
            { container = StaffHiringManager.DoctorSelection[0]; }

            Staff staff = container.CreateStaffFromContainer(false);
            staff.EnterHospital();
            staff.AssignToRoom(room);
            staff.Happiness = 0f; // No bonuses will be calculated

            // Moving the member straight to their destination cell and calling
            // ArrivedAtDestination places them in the room without walking.
            staff.CurrentCell = staff.CurrentDestination;
            staff.ArrivedAtDestination();
        }
    }

    /// <summary>
    /// Puts one patient into each room that has treatment slots with free space, skipping the staff
    /// room.
    /// </summary>
    void FillRoomsWithPatients()
    {
        Debug.Log("Assigning a patient to each room and making them stay...FOREVER");
        // Put patients in all treatment rooms
        for (int i = 0; i < RoomManager.PlacedRooms.Count; i++)
        {
            Room room = RoomManager.PlacedRooms[i];
            // Don't put patients in the room with no slots, and don't overflow them...
            if (room.TreatmentSlots.Count == 0 || !room.HasSlotRoom() ||
                room.RoomType == RoomType.StaffRoom)
            { continue; }

            // The sequence is: generate a patient, create them, enter the hospital, record
            // Reception as already visited, register with PersonManager, queue at the room, and
            // let the room call them in.
            PatientContainer container = PatientGenerator.Instance.GenerateNextPatient();
            Patient patient = container.CreatePatientFromContainer(false);
            patient.EnterHospital();
            patient.TreatedAtRoom(RoomType.Reception);
            PersonManager.AddPatient(patient);
            patient.EnqueueAtRoom(room);
            room.CallInNextPerson();


            // Make sure patient is at their destination
            patient.CurrentCell = patient.CurrentDestination;
            patient.ArrivedAtDestination();

            // Take a heckin' long time to heal the patient
            room.BaseTreatmentTime = 100000f;
        }
    }

    #region Tutorial Debugging
    /// <summary>
    /// Debug table used while left shift is held. It handles tutorial state, tutorial quests and
    /// related unlocks.
    /// </summary>
    void DebugTutorialKey()
    {
        if (Input.GetKeyDown(KeyCode.R))
        {
            Debug.Log("Skipping all tutorials, disabling useless dialogs, etc.");
            // EditorSkipEnabled is on only while the skip steps run and is switched off again at
            // the end of this block.
            GalvoviaSettings.EditorSkipEnabled = true;
            TutorialManager.Instance.SkipAllTutorials();
            TutorialManager.Instance.LevelPlayerForTutorialSkip();
            ResearchCraftManager.Instance.DiscoveredRecipes.Add(ResearchCraftType.Research_BoosterTea);
            PlayerPrefsManager.SetIsVipTutorialCompleted(true);
            PlayerPrefsManager.SetIsBeautyTutorialCompleted(true);
            // These three calls flip the mute state, so a second press turns the sounds back on.
            AudioManager.Instance.ToggleMusicMute();
            AudioManager.Instance.ToggleSoundFxMute();
            AudioManager.Instance.ToggleBackgroundNoiseMute();

            // The UI sound is toggled only when it is on, so it stays off after repeated presses.
            if (UIManager.isSoundOn)
            { UIManager.ToggleSound(); }
            GalvoviaSettings.EditorSkipEnabled = false;
        }
        else if (Input.GetKeyDown(KeyCode.Q))
        {
            // Q stops the running tutorial and W restarts whichever index is current, so the pair
            // can replay one tutorial.
            TutorialManager.Instance.StopTutorial();
            Debug.Log("Stopped current tutorial. Current tutorial ID: " + TutorialManager.Instance.CurrentTutorialIndex);
        }
        else if (Input.GetKeyDown(KeyCode.W))
        {
            Debug.Log("Starting tutorial with ID " + TutorialManager.Instance.CurrentTutorialIndex);
            TutorialManager.Instance.StartTutorial(TutorialManager.Instance.CurrentTutorialIndex);
        }
        else if (Input.GetKeyDown(KeyCode.X))
        {
            Debug.Log("Simulating hiding of UI elements when tutorial starts!");
            UIController.Instance.HideAllUIElements();
        }
        else if (Input.GetKeyDown(KeyCode.P))
        {
            Debug.Log("Prev frame...");
            frame.Prev();
        }
        else if (Input.GetKeyDown(KeyCode.N))
        {
            Debug.Log("Next frame...");
            frame.Next();
        }
        else if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            Debug.Log("Setting up handyman tutorial!");
            // After Reset, tutorials 0, 1 and 2 are each started and then stopped in turn, and
            // tutorial 3 is left running.
            TutorialManager.Instance.Reset();
            TutorialManager.Instance.StartTutorial(0);
            TutorialManager.Instance.StopTutorial();

            TutorialManager.Instance.StartTutorial(1);
            TutorialManager.Instance.StopTutorial();

            TutorialManager.Instance.StartTutorial(2);
            TutorialManager.Instance.StopTutorial();

            TutorialManager.Instance.StartTutorial(3);
        }
        else if (Input.GetKeyDown(KeyCode.D))
        {
            Debug.Log("Setting up dialog tutorial!");
            // Set up patient blocker ready to receive dialog
            PatientContainer container = PatientGenerator.CreatePatientContainer(IllnessType.CommonCold, PatientClass.None, PatientSubClass.None);
            Patient patient = container.CreatePatientFromContainer(false);
            patient.CurrentCell = Hospital.Instance.HospitalEntrance;
            PersonManager.AddPatient(patient);
            int dialogSeed = PatientManager.GetDialogSeedFromPatient(patient.Name);
            int playerLevel = PlayerProfile.CurrentPlayer.Level;
            PatientDialogBlocker dialogPatientBlocker = PatientDialogBlocker.GetDialogForType(BlockerType.TutorialDialog);
            PatientBlockerManager.Instance.BlockPatient(patient, dialogPatientBlocker);
            patient.WaitInsideHospital();

            // Tutorials will have started up while the hospital has been running. Reset their states!
            TutorialManager.Instance.Reset();
            TutorialManager.Instance.StartTutorial(0);
            TutorialManager.Instance.StopTutorial();

            TutorialManager.Instance.StartTutorial(1);
            TutorialManager.Instance.StopTutorial();

            TutorialManager.Instance.StartTutorial(2);
            TutorialManager.Instance.StopTutorial();

            TutorialManager.Instance.StartTutorial(3);
            TutorialManager.Instance.StopTutorial();

            Debug.Log("Current tutorial ID : " + TutorialManager.Instance.CurrentTutorialIndex);
            TutorialManager.Instance.StartTutorial(4);
            Debug.Log("Current tutorial ID : " + TutorialManager.Instance.CurrentTutorialIndex);

            
        }
        else if (Input.GetKeyDown(KeyCode.C))
        {
            Debug.Log("Setting up claim cure patient rewards tutorial!");
            // One cured patient and tutorial quest index 1 are set before GetNextTutorialQuest is
            // read, and the returned quest is initialised.
            PlayerStatsManager.GetCurrentPlayerStats().TotalPatientsCured = 1;
            QuestManager.CurrentTutorialQuestIndex = 1;
            QuestManager.CurrentQuest = QuestManager.GetNextTutorialQuest();
            QuestManager.CurrentQuest.Init();

            // Tutorials will have started up while the hospital has been running. Reset their states!
            TutorialManager.Instance.Reset();
            // Tutorials 0 and 1 are started and stopped, and 2 is left running.
            TutorialManager.Instance.StartTutorial(0);
            TutorialManager.Instance.StopTutorial();

            TutorialManager.Instance.StartTutorial(1);
            TutorialManager.Instance.StopTutorial();

            TutorialManager.Instance.StartTutorial(2);
        }
        else if (Input.GetKeyDown(KeyCode.T))
        {
            Debug.Log("Checking if research tutorial should begin...");
            TutorialActionManager.CheckResearchTutorialStart();
        }
        else if (Input.GetKeyDown(KeyCode.K))
        {
            UIController.Instance.PlayerNameDialog.ToggleVisibility(true);
        }
        else if (Input.GetKeyDown(KeyCode.M))
        {
            // M and H trigger the unlock handlers for the ambulance and the helicopter.
            SpecialPatientGenerator.AmbulanceBecameUnlocked();
        }
        else if (Input.GetKeyDown(KeyCode.H))
        {
            SpecialPatientGenerator.HelicopterBecameUnlocked();
        }
        else if (Input.GetKeyDown(KeyCode.C))
        {
            Debug.Log("Starting research/crafting tutorial");
            ResearchCraftManager.Instance.DiscoveredRecipes.Clear();
            TutorialActionManager.CheckResearchTutorialStart();
        }
        else if (Input.GetKeyDown(KeyCode.F))
        {
            Debug.Log("Skipping all tutorial quests!");
            // Skips every tutorial quest through QuestManager.
            QuestManager.SkipTutorial(true);
        }
        else if (Input.GetKeyDown(KeyCode.G))
        {
            Debug.Log("Generating new daily quest");
            // Generates a new daily quest through QuestManager.
            QuestManager.GenerateNewDailyQuest();
        }
        // Temporary for testing gamepoints bug
        else if (Input.GetKeyDown((KeyCode.RightBracket)))
        {
            LogOut();
        }
    }
    #endregion

    #region Cheat Debugging
    /// <summary>
    /// Debug table used while right shift is held. It grants currency, experience and achievement
    /// progress, or forces a server save.
    /// </summary>
    void DebugCheatKey()
    {
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            // Add lotsa gold
            int receivedMoney = 2500 * PlayerProfile.CurrentPlayer.Level;
            // The amount grows with the player's level. At level 4 it is 2500 * 4 = 10000. The
            // profile is credited first and the UI notification is shown with the same amount.
            PlayerProfile.CurrentPlayer.ReceiveMoney(receivedMoney);
            UIController.Instance.PlayerReceivedMoney(receivedMoney);
        }
        else if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            // A fixed 500 premium currency is granted on each press.
            int receivedPremiumCurrency = 500;
            PlayerProfile.CurrentPlayer.ReceivePremiumMoney(receivedPremiumCurrency);
            UIController.Instance.PlayerReceivedPremiumMoney(receivedPremiumCurrency);
        }
        else if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            // Add lotsa reputation
            int receivedRep = 50 * (PlayerProfile.CurrentPlayer.Level + 1);
            // At level 4 this grants 50 * (4 + 1) = 250 reputation.
            PlayerProfile.CurrentPlayer.ReceiveReputation(receivedRep);
            UIController.Instance.PlayerReceivedRep(receivedRep);
        }
        else if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            // Add exp
            int receivedExp = 5000 * (PlayerProfile.CurrentPlayer.Level + 1);
            // At level 4 this grants 5000 * 5 = 25000 exp.
            PlayerProfile.CurrentPlayer.ReceiveExp(receivedExp);
            UIController.Instance.PlayerReceivedExp(receivedExp);
        }
        else if (Input.GetKeyDown(KeyCode.Alpha5))
        {
            // Grants the last value in PlayerLevels as exp in a single press.
            long max = GalvoviaSettings.PlayerLevels[GalvoviaSettings.PlayerLevels.Length - 1];
            PlayerProfile.CurrentPlayer.ReceiveExp(max);
            UIController.Instance.PlayerReceivedExp(max);
        }
        else if (Input.GetKeyDown(KeyCode.Alpha0))
        {
            // The force save needs two presses of 0. The first only logs the device id and arms
            // the flag. The second sends the save and disarms the flag. Other keys in between do
            // not reset it.
            if(!forceSaveConfirmed)
            {
                Debug.Log("Are you sure you wish to force save the hospital? Current device id: "+ServerSettings.GetDeviceId()+". Using default device ID: "+ServerSettings.UsingDefaultDeviceId);
                forceSaveConfirmed = true;
            }
            else
            {
                Debug.Log("Forcing save of hospital on server!");
                HospitalContainer container = HospitalContainer.CompleteHospitalToContainer();
                WebSocketCommunicator.Instance.RequestForceSaveHospital(container);
                forceSaveConfirmed = false;
            }
        }

        // Give achievement progress
        else if(Input.GetKeyDown(KeyCode.Alpha9))
        {   
            Debug.Log("Cure patient progress +5");
            // Adds 5 progress to the CurePatients achievement.
            AchievementsManager.Instance.AddProgress(AchievementType.CurePatients, 5);
        }
    }
    #endregion

    #region Cell Debugging
    /// <summary>
    /// Debug table used when only a grid cell is selected. These are separate ifs, not a chain. I,
    /// F, C and T return early, while the other keys can fire together in the same frame.
    /// </summary>
    void DebugCellKey()
    {
        GridCell selectedCell = SelectedCell;
        if (selectedCell == null)
        { return; }

        if (Input.GetKeyDown(KeyCode.I))
        {
            // Logs the cell's filth, modifiers, owner, prop, corridor, elevator, walkability and
            // reachability on one line.
            Debug.Log(selectedCell +
               "(" + selectedCell.Position + "), filth: " + selectedCell.Filth +
               ", happinessLossMod: " + selectedCell.HappinessModifier +
               ", healthLossMod: " + selectedCell.HealthLossModifier +
               ", is owned: " + selectedCell.OwningRoomId +
               ", is entrance: " + selectedCell.IsRoomEntrance +
               " prop ID :" + selectedCell.PropId +
                " is corridor: " + selectedCell.IsCorridor +
                ", available for room placement: " + selectedCell.IsRoomAvailable +
                " is elevator: " + selectedCell.IsElevator +
                " is walkable: " + AStarPathfinder.IsCellWalkable(selectedCell) +
                " is reachable: " + selectedCell.IsCurrentlyReachable
               );
            return;
        }
        if (Input.GetKeyDown(KeyCode.F))
        {
            // Change the cell filth back and forth
            if (selectedCell.Filth >= GalvoviaSettings.MaxCellFilth)
            {
                selectedCell.Filth = GalvoviaSettings.MinCellFilth;
                Debug.Log("Made cell " + selectedCell.CellId + " clean!");
            }
            else
            {
                selectedCell.Filth += 10;
                Debug.Log("Increased cell " + selectedCell.CellId + " filth. New filth: " + selectedCell.Filth);
            }
            return;
        }

        // Fill all bins to max
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            // Sets StoredFilth to 60 on every placed bin.
            List<Prop> bins = PropManager.GetPlacedPropsOfType(PropType.Bin);
            foreach (Prop bin in bins)
            {
                bin.StoredFilth = 60;
            }
        }

        if (Input.GetKeyDown(KeyCode.C))
        {
            // Clearing the selection also removes the cubes. From the next frame, DebugKey routes
            // to the general table unless something else is selected.
            SelectedCell = null;
            ClearIndicators();
            return;
        }

        if (Input.GetKeyDown(KeyCode.R))
        {
            FilthManager.CreateDeathFilth(selectedCell);
        }

        if (Input.GetKeyDown(KeyCode.T))
        {
            // Shows a cube on each cell within BaseHandymanRange of the selected cell.
            List<GridCell> reachableCells = GridManager.Instance.GetCellsInRange(selectedCell, GalvoviaSettings.BaseHandymanRange);
            DisplayIndicators(reachableCells);
            return;
        }
        if (Input.GetKeyDown(KeyCode.W))
        {
            // Spawns four claim particle bursts at offsets from the cell, with counts 5, 50, 150
            // and 30.
            VFXManager.Instance.CreateClaimParticles(selectedCell.Position + new Vector3(0,0.5f,0), ClaimVFXType.Coin, 5, true);
            VFXManager.Instance.CreateClaimParticles(selectedCell.Position + new Vector3(3, 0.5f, 3), ClaimVFXType.Heart, 50, true);
            VFXManager.Instance.CreateClaimParticles(selectedCell.Position + new Vector3(1, 0.5f, 1), ClaimVFXType.Star, 150, true);
            VFXManager.Instance.CreateClaimParticles(selectedCell.Position + new Vector3(2, 0.5f, 1), ClaimVFXType.Diamond, 30, true);
        }
        if(Input.GetKeyDown(KeyCode.Y))
        {
            VFXManager.Instance.CreateWorldTextParticles(selectedCell.Position + new Vector3(0, 0.5f, 0), WorldVFXType.WorldHealthUp, 5,0f,1.25f,0.5f);
        }

        // Clean all cells
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            Debug.Log("Cleaning all cells");
            // Sets every grid cell to MinCellFilth. Alpha2 below sets every cell to MaxCellFilth.
            for (int i = 0; i < GridManager.Instance.TotalGridWidth; i++)
            {
                for (int j = 0; j < GridManager.Instance.TotalGridHeight; j++)
                {
                    GridCell cell = GridManager.Instance.GetGridCell(i, j);
                    if (cell != null)
                    { cell.Filth = GalvoviaSettings.MinCellFilth; }
                }
            }
        }

        // Turn all cells filthy
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            Debug.Log("Making all cells filthy");
            for (int i = 0; i < GridManager.Instance.TotalGridWidth; i++)
            {
                for (int j = 0; j < GridManager.Instance.TotalGridHeight; j++)
                {
                    GridCell cell = GridManager.Instance.GetGridCell(i, j);
                    if (cell != null)
                    { cell.Filth = GalvoviaSettings.MaxCellFilth; }
                }
            }
        }
    }
    #endregion

    #region Person Debugging
    /// <summary>
    /// Debug table used when a person is selected. It takes priority over the room, prop and cell
    /// tables.
    /// </summary>
    void DebugPersonKey()
    {
        Person selectedPerson = GameController.Instance.CurrentPerson;
        if (selectedPerson == null)
        { return; }

        if (Input.GetKeyDown(KeyCode.I))
        {
            string debugMessage = string.Empty;
            debugMessage = selectedPerson.GetDebugDesc() + ", current person state: " + selectedPerson.CurrentPersonState;
            if (selectedPerson.CurrentTargetProp != null)
            {
                debugMessage += ". Current target prop: " + selectedPerson.CurrentTargetProp.GetDebugDesc();
            }

            // Extra details depend on the runtime type. Patient is checked first, then Handyman,
            // then Doctor.
            if (selectedPerson is Patient)
            {
                Patient patient = selectedPerson as Patient;
                debugMessage += ", " + patient.Illness.Name;
                debugMessage += ". Current patient state: " + patient.CurrentPatientState;
                if (patient.CurrentRoomSlot != null)
                {
                    debugMessage += patient.CurrentRoomSlot.GetRemainingTime() + " remaining till treatment ends";
                }
                if (patient.CurrentPatientState == Patient.PatientState.Blocked)
                {
                    if (patient.CurrentBlocker != null)
                    {
                        debugMessage += " patient.CurrentBlocker.CanUnblock(patient)";
                    }
                    else
                    {
                        debugMessage += " patient doesn't have a blocker";
                    }
                }
            }
            else if (selectedPerson is Handyman)
            {
                Handyman handyman = selectedPerson as Handyman;
                debugMessage += ", Handyman state: " + handyman.CurrentHandymanState +
                    ", supplies: " + handyman.Supplies;
                debugMessage += " Current room : " + handyman.CurrentTargetRoom;

            }
            else if (selectedPerson is Doctor)
            {
                Doctor doctor = selectedPerson as Doctor;
                debugMessage += ", Doctor state: " + doctor.CurrentDoctorState +
                    ", is tired: " + doctor.ShouldRest +
                    ", is resting: " + doctor.IsResting +
                    (doctor.AssignedRoom != null ? ", current room: " + doctor.AssignedRoom : string.Empty);
                // The rest timer fields are printed only when the doctor has a timer.
                if(doctor.RestTimer != null)
                {
                    debugMessage += ", rest timer: " + doctor.RestTimer.EndTime +
                        " (remaining= " + doctor.RestTimer.TimeRemaining + ")";
                }
            }

            Debug.Log(debugMessage);
        }
        // Max out food need
        else if (Input.GetKeyDown(KeyCode.Y))
        {
            if (selectedPerson is Patient)
            {
                Patient patient = selectedPerson as Patient;
                // The patient's drinks need is updated to 0 and then unsated.
                patient.UpdateNeed(PatientNeedType.Drinks, 0f);
                patient.NeedController.PatientNeeds[PatientNeedType.Drinks].UnsateNeed();
                Debug.Log("Maxed out food need for " + patient.GetName());
            }
        }
        // Max out toilet need
        else if (Input.GetKeyDown(KeyCode.T))
        {
            if (selectedPerson is Patient)
            {
                Patient patient = selectedPerson as Patient;
                // The same two steps are applied to the toilet need.
                patient.UpdateNeed(PatientNeedType.Toilet, 0f);
                patient.NeedController.PatientNeeds[PatientNeedType.Toilet].UnsateNeed();
                Debug.Log("Maxed out toilet need for " + patient.GetName());
            }
        }
        // Add bad thoughts
        else if (Input.GetKeyDown(KeyCode.A))
        {
            if (selectedPerson is Patient)
            {
                Patient patient = selectedPerson as Patient;
                // Adds a BadDoctor thought, and only to patients.
                patient.AddPatientThought(ThoughtType.BadDoctor);
            }
        }

        // Reduce characteristics
        else if (Input.GetKeyDown(KeyCode.E))
        {
            Debug.Log("Reducing person energy/health");
            if (selectedPerson is Patient)
            {
                Patient patient = selectedPerson as Patient;
                // Removes 2 health from a patient. For staff, 1 energy is removed below, and a
                // handyman also loses 10 supplies.
                patient.Health -= 2;
            }

            if (selectedPerson is Staff)
            {
                Staff staff = selectedPerson as Staff;
                staff.EnergyGained(-1);
                Handyman handyman = staff as Handyman;
                if (handyman != null)
                {
                    handyman.Supplies -= 10f;
                    if (handyman.Supplies == 0)
                    {
                        Debug.Log("Handy returning to closet to resupply!");
                        handyman.ReturnToCloset();
                    }
                }
            }
        }
        else if (Input.GetKeyDown(KeyCode.H))
        {
            Debug.Log("Reducing person happiness");
            // Removes 80 happiness from any person type.
            selectedPerson.Happiness -= 80;
        }
        else if (Input.GetKeyDown(KeyCode.B))
        {
            VFXManager.Instance.CreateWorldTextParticles(selectedPerson.Position + new Vector3(0, 0.5f, 0), WorldVFXType.WorldReputationUp, 1f);
        }
        else if (Input.GetKeyDown(KeyCode.L))
        {
            Patient patient = selectedPerson as Patient;
            if (patient != null)
            {
                Debug.Log("Sending patient home");
                patient.LeaveHospital();
            }
        }
        else if (Input.GetKeyDown(KeyCode.W))
        {
            Patient patient = selectedPerson as Patient;
            if(patient != null)
            {
                Debug.Log("Fixing special patient");
                patient.FinishPropInteraction();
                // The leave timer is restarted to end 10800 seconds (three hours) from now, after
                // the prop interaction ends, and the patient then tries to queue for treatment.
                patient.HospitalLeaveTime.InitTimer(TimeManager.Now, TimeManager.GetFutureDateTime(10800d));
                patient.TryToEnqueueForTreatment();
            }
        }
    }

    #endregion

    #region Room Debugging
    /// <summary>
    /// Debug table used when a room is selected and no person is.
    /// </summary>
    void DebugRoomKey()
    {
        Room selectedRoom = GameController.Instance.CurrentRoom;
        if (selectedRoom == null)
        { return; }

        if (Input.GetKeyDown(KeyCode.I))
        {
            // Logs the position, stored money against its maximum, total treatment time, doctor,
            // and open and active flags.
            string debugMessage = selectedRoom.GetDebugDesc() + ", at " + selectedRoom.CenterCell.ToString() +
                ", stored money: " + selectedRoom.StoredMoney + "/" + selectedRoom.MaxStoredMoney +
                ". Treatment time: " + selectedRoom.GetTotalTreatmentTime() +
                (selectedRoom.CurrentDoctor != null ? ", current doctor: " + selectedRoom.CurrentDoctor.GetName() : string.Empty) +
                " is open : " + selectedRoom.IsRoomOpen +
                " is active :" + selectedRoom.IsRoomActive;

            Debug.Log(debugMessage);
        }
        else if (Input.GetKeyDown(KeyCode.B))
        {
            if (!selectedRoom.IsBrokenDown)
            {
                Debug.LogError("DOING NOTHING : ROOM CONDITION NOT LINKED YET TO NEW EQUIPMENT LOGIC ");
            }
            else
            {
                Debug.Log("Fixing room " + selectedRoom.GetDebugDesc());
                // Only a broken-down room is restored, and its condition is set to
                // MaxRoomCondition.
                selectedRoom.RoomCondition = GalvoviaSettings.MaxRoomCondition;
            }

        }
        else if(Input.GetKeyDown(KeyCode.P))
        {
            Debug.Log("Adding room stored money " + selectedRoom.GetDebugDesc());
            int debugRoomProfit = 25;
            // Adds a fixed 25 to the room's stored money on each press.
            selectedRoom.StoredMoney += debugRoomProfit;
        }
        else if (Input.GetKeyDown(KeyCode.N))
        {
            // Shows cubes on the cells that PathManager returns as the room's reachable
            // neighbourhood.
            List<GridCell> cells = PathManager.Instance.GetRoomReachableNeighbourhood(selectedRoom);
            DisplayIndicators(cells);
        }
        // Animate sliding door!
        else if(Input.GetKeyDown(KeyCode.D))
        {
            selectedRoom.AnimateSlidingDoor();
        }
        // Restore doctor energy/happiness
        else if(Input.GetKeyDown(KeyCode.F))
        {
            if (selectedRoom.CurrentDoctor != null)
            {
                // Passes 10000 to EnergyGained for the room's current doctor.
                selectedRoom.CurrentDoctor.EnergyGained(10000);
            }
        }
        else if (Input.GetKeyDown(KeyCode.H))
        {
            if (selectedRoom.CurrentDoctor != null)
            {
                // H lowers the doctor's happiness by 5 and logs the resulting attribute modifier.
                // J below raises it by 3.
                selectedRoom.CurrentDoctor.Happiness -= 5f;
                Debug.Log("Reduced happiness to " + selectedRoom.CurrentDoctor.Happiness);
                Debug.Log("Happiness penalty : " + selectedRoom.CurrentDoctor.GetAttributeHappinessModifier());
            }
        }
        else if(Input.GetKeyDown(KeyCode.J))
        {
            if (selectedRoom.CurrentDoctor != null)
            {
                selectedRoom.CurrentDoctor.Happiness += 3;
                Debug.Log("Increased happiness to " + selectedRoom.CurrentDoctor.Happiness);
            }
        }
        else if(Input.GetKeyDown(KeyCode.Q))
        {
            // The doctor is repositioned only while in treatment. The patient is repositioned only
            // when the first treatment slot exists and is active.
            if (selectedRoom.CurrentDoctor != null && selectedRoom.CurrentDoctor.CurrentDoctorState == Doctor.DoctorState.InTreatment)
            {
                selectedRoom.CurrentDoctor.PositionModelForRoomInteraction();
            }
            if (selectedRoom.TreatmentSlots.Count > 0 && selectedRoom.TreatmentSlots[0].IsActive)
            {
                Person patient = selectedRoom.TreatmentSlots[0].CurrentPerson;
                patient.PositionModelForRoomInteraction();
            }
        }
        // Temporary for testing gamepoints bug
        else if (Input.GetKeyDown((KeyCode.RightBracket)))
        {
            LogOut();
        }
    }
    #endregion

    #region Prop Debugging
    void DebugPropKey()
    {
        Prop selectedProp = GameController.Instance.CurrentProp;
        if (selectedProp == null)
        { return; }
        if (Input.GetKeyDown(KeyCode.I))
        {
            string debugMessage = selectedProp.GetDebugDesc() + ", at " + selectedProp.CenterCell.ToString() +
                ", free to use: " + selectedProp.FreeToInteract;
            if(selectedProp.InteractingPerson != null)
            { debugMessage += ", interacting person: " + selectedProp.InteractingPerson.GetName(); }
            // PersonQueue can be null. The first queued person and ShouldHandleQueue are read only
            // when the queue is not empty.
            if(selectedProp.PersonQueue != null)
            {
                debugMessage += ", people in queue: " + selectedProp.PersonQueue.Count;
                if(selectedProp.PersonQueue.Count > 0)
                {
                    debugMessage += ", first in queue: " + selectedProp.PersonQueue[0].GetName();
                    debugMessage += ", should handle queue: " + selectedProp.ShouldHandleQueue();
                }
            }
            if(selectedProp.IsBin)
            { debugMessage += ", stored filth: " + selectedProp.StoredFilth; }

            Debug.Log(debugMessage);
        }

        // Add money to props, that are based on that type.
        if (Input.GetKeyDown(KeyCode.P))
        {
            Debug.Log("Adding prop stored money " + selectedProp.GetDebugDesc());
            int debugRoomProfit = 25;
            selectedProp.StoredMoney += debugRoomProfit;
        }

        // Fill up props that are based on filth
        if (Input.GetKeyDown(KeyCode.B))
        {
            if (selectedProp.IsBin)
            {
                // Only a bin is filled, and it is filled to its own FilthCapacity.
                selectedProp.StoredFilth = selectedProp.FilthCapacity;
                Debug.Log("Filled bin!");
            }
        }
    }
    #endregion

    /// <summary>
    /// The previous cubes are always removed first, so only the latest set is shown. A null or
    /// empty list just clears the cubes, and null entries are skipped.
    /// </summary>
    public void DisplayIndicators(List<GridCell> cells)
    {
        ClearIndicators();

        if (cells == null || cells.IsEmpty())
        { return; }

        for (int i = 0; i < cells.Count; i++)
        {
            if (cells[i] == null)
            { continue; }

            GameObject indicator = CreateIndicatorAtGridCell(cells[i]);
            createdIndicators.Add(indicator);
        }

    }

    /// <summary>
    /// Creates a plain cube at half scale on the cell's position and returns it. Only cubes created
    /// through DisplayIndicators are tracked for ClearIndicators.
    /// </summary>
    public GameObject CreateIndicatorAtGridCell(GridCell cell)
    {
        if (cell == null)
        { return null; }

        GameObject indicator = GameObject.CreatePrimitive(PrimitiveType.Cube);
        indicator.transform.position = cell.Position;
        indicator.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);

        return indicator;
    }

    /// <summary>
    /// Destroys every tracked cube that still exists and then empties the list, so a second call
    /// has nothing left to destroy.
    /// </summary>
    public void ClearIndicators()
    {
        if (createdIndicators == null)
            return;

        for(int i = 0; i < createdIndicators.Count; i++)
        {
            if (createdIndicators[i] != null)
            { Destroy(createdIndicators[i]); }
        }

        createdIndicators.Clear();
    }

    /// <summary>
    /// Moves the clock forward and then simulates the gap. The new time is ServerUTC plus the given
    /// seconds, TimeManager is re-initialised from its Unix timestamp, and the simulator is run
    /// with the same seconds. For example, 3600 moves the clock one hour ahead.
    /// </summary>
    public static void DebugSimulateTimePassed(int secondsToSimulate)
    {
        DateTime newTime = TimeManager.ServerUTC.AddSeconds(secondsToSimulate);
        Debug.Log(string.Format("Jumping {0} seconds into the future, to {1}", secondsToSimulate, newTime));
        TimeManager.Init(TimeManager.DateTimeToUnixTimeStamp(newTime));
        HospitalTimeSimulator.SetSecondsToSimulate(secondsToSimulate);
        HospitalTimeSimulator.SimulateHospital();
    }

    public void SaveHospitalToFile()
    {
        string jsonString = HospitalContainer.CompleteHospitalToContainer().ToJson();
        string filename = "test_layout.txt";
        // The file path is relative to the working directory. This StreamWriter constructor
        // overwrites an existing file, and the using block disposes the writer, which flushes it.
        using (StreamWriter file = new StreamWriter(filename))
            file.Write(jsonString.ToString());

        int patientCount = PersonManager.PatientCount;
        int propCount = PropManager.PlacedProps.Count;
        // The room count includes construction sites as well as placed rooms.
        int roomCount = RoomManager.PlacedRooms.Count + RoomManager.ConstructionSites.Count;
        Debug.Log("Saved hospital to file " + filename + ". Props: " + propCount + ". Rooms: " + roomCount + ". Patients: " + patientCount);
    }

    public void LoadHospitalFromFile(string filename)
    {
        // File.ReadAllText throws if the file cannot be read, and that happens before
        // ClearHospital, so the current hospital is left as it was.
        string json = File.ReadAllText(filename);

        // The hospital is cleared, the text is parsed into a container, the container is handed to
        // Hospital, and only then is the hospital started.
        Hospital.ClearHospital();
        HospitalContainer container = HospitalContainer.LoadHospitalDataFromString(json);
        Debug.Log("Loaded container from test file!");
        Hospital.RememberHospitalContainer(container);
        GameLoopController.Instance.StartHospital();
    }

    /// <summary>
    /// Shared by the general, tutorial and room tables on the right bracket key. It closes the
    /// hospital scene and reloads it.
    /// </summary>
    private void LogOut()
    {
        Debug.Log("Logging out!");

        GameLoopController.Instance.CloseHospitalSceneAndReload(true);
    }
}
