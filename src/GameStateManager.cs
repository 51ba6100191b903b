/// <summary>
/// Holds game state shared across the hospital scene. A lazily created instance carries the
/// interaction mode, the login flag and the moment the app was left, while static flags record
/// loading, simulation, backgrounding, visiting and play mode. GameLoopController reads these flags
/// to gate its update loops, autosaves and ping loop. IsLoadingHospital and LocalPlay start true,
/// so per-tick work stays off before the first load. The CurrentGameState setter forces Idle while
/// visiting, and ResetGameFlags clears the transient flags but leaves the visiting flag, play mode
/// and loading phase unchanged.
/// </summary>
public class GameStateManager
{
    private static GameStateManager instance;

    private GameState currentGameState = GameState.Idle;

    public bool IsLoggedIn;

    public System.DateTime TimeLeftHospital;

    public static bool IsLoadingHospital = true;

    public static bool IsSimulatingTime;

    public static bool HospitalLoadedSuccessfully;

    public static bool ApplicationSentToBackground;

    public static bool PlayerSentOutsideForDialog;

    public static bool AutosaveManuallyBlocked;
    
    public static int CurrentLoadingPhase;

    private static bool isVisitingHospital;

    public static GameStateManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameStateManager();
            }

            return instance;
        }
    }

    public GameState CurrentGameState
    {
        get
        {
            return currentGameState;
        }
        set
        {
            if (IsVisitingHospital)
            {
                currentGameState = GameState.Idle;
            }
            else
            {
                currentGameState = value;
            }
        }
    }

    public static bool IsVisitingHospital
    {
        get
        {
            return isVisitingHospital;
        }
        set
        {
            isVisitingHospital = value;
        }
    }

    private static bool localPlay = true;
    public static bool LocalPlay
    {
        get { return localPlay; }
        set { localPlay = value; }
    }

    public bool IsMovingGridItem()
    {
        return CurrentGameState == GameState.PropPlacement || CurrentGameState == GameState.PropMovement || CurrentGameState == GameState.RoomMovement
            || CurrentGameState == GameState.RoomPlacement;
    }

    public static void ResetGameFlags()
    {
        ApplicationSentToBackground = false;
        PlayerSentOutsideForDialog = false;
        AutosaveManuallyBlocked = false;
        IsLoadingHospital = false;
        IsSimulatingTime = false;
        HospitalLoadedSuccessfully = false;
    }
}
