/*
 * Coordinates which panels, bars and dialogs are visible as the game changes state, hospitals
 * load, visits start and end, and player totals change. UpdateUIState is the hub. It first clears
 * the idle-level widgets through HideUIForIdle, then opens the widgets for the current
 * GameStateManager state, reading the selected prop, room or person from GameController. Panel
 * references are serialized fields, while the movement bar and finger-hold bar are built from
 * ResourcesManager prefabs on first use. Resource gains reach MainUIController only for the
 * player's own hospital, and a coroutine hides each info message again after a short time.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System.Collections.Generic;
using DoozyUI;
using System.Collections;

/// <summary>
/// Central switch for the game's panels. Most public methods return early while
/// GalvoviaSettings.IsTesting is set, so tests can run without any UI objects wired up.
/// </summary>
public class UIController : MonoBehaviour
{
    /// <summary>
    /// Cached result of the scene search done by Instance; it stays null until an access finds a
    /// UIController.
    /// </summary>
    private static UIController instance;

    public PatientInfoController PatientInfoController;
    public VipPatientInfoController VipPatientInfoController;
    public StaffInfoUIController StaffInfoController;
    public CanvasUI.RoomUIController RoomUIController;
    public RoomUpgradeUIController RoomUpgradeUIController;
    public PatientOverviewUIController PatientOverviewController;
    public ShopUIController ShopUIController;
    public StaffSelectionUIController RoomStaffUIController;
    public LoadingScreenUIController LoadingScreenUIController;
    public LevelUpUIController LevelUpUIController;
    public PatientUnlockedPopupUI PatientUnlockedPopup;
    public ReputationLevelUpUIController ReputationLevelUpUIController;
    public QuestUIController QuestUIController;
    public ManualCureUIController ManualCureUIController;
    public WelcomeUIController WelcomeUIController;
    public StaffPanelController StaffPanelController;
    public PatientDialogPanel PatientDialogPanel;
    public VipPatientDialogPanel VipPatientDialogPanel;
    public WarehouseShopUIController WarehouseShopController;
    public CraftingUIController CraftingUIController;
    public ResearchUIController ResearchUIController;
    public CraftingGuessUIController CraftingGuessUIController;
    public GlobalEffectsUIController GlobalEffectsController;
    public StaffHiringUIController StaffHiringUIController;
    public PlayerNameDialog PlayerNameDialog;
    public FeedbackDialog FeedbackDialog;
    public PlayerLevelDialog PlayerLevelDialog;
    public ReputationLevelDialog ReputationLevelDialog;
    public TutorialUIController TutorialUIController;
    public GameObject MainResourceBars;
    public GameObject ReturnToHospitalButton;
    public TextMeshProUGUI ReturnToHospitalButtonText;
    public CityUIController CityUIController;
    public LeagueUIManager LeaguePanel;
    public CityEventPanel CityEventsPanel;
    public DailyStreakRewardsUIPanel DailyStreakUIPanel;
    public PaintShopUIPanel PaintShopUIPanel;
    public GeneralTipManager TipManager;
    public AmbulancePanelController AmbulanceUIController;
    public AmbulancePanelController HelicopterUIController;

    public UIElement GeneralInfoMessage;
    /// <summary>
    /// Found among GeneralInfoMessage's children in Awake; while it is null, ShowInfoMessage does
    /// nothing.
    /// </summary>
    private TextMeshProUGUI GeneralInfoText;
    /// <summary>
    /// Every entry is hidden by HideAllPopupBubbles, which runs on each UpdateUIState through
    /// HideUIForIdle.
    /// </summary>
    public UIElement[] PopupBubbles;

    private ItemMovementBar movementBar;
    private GameObject fingerHoldBar;
    /// <summary>
    /// Re-fetched from fingerHoldBar on every FingerHoldBar read, so it is only set once that
    /// property has been read.
    /// </summary>
    private FingerHeldDownBar fingerHoldBarScript;

    public MainUIController MainUIController;
    public AdvisorUIController AdvisorUIController;

    /// <summary>
    /// Set by PlayerLeveledUp when the popup has to wait; WelcomeDialogHidden clears it and shows
    /// the level-up then.
    /// </summary>
    public bool ShouldShowDelayedLevelUp = false;

    /// <summary>
    /// Seconds an info message stays visible; each new ShowInfoMessage restarts this countdown.
    /// </summary>
    private static float infoMessageTimeShown = 2f;
    /// <summary>
    /// Handle of the pending hide, kept so that a newer message can cancel it.
    /// </summary>
    private Coroutine infoHideCoroutine;

    /// <summary>
    /// Shown or hidden by ToggleCheatButtons; any button left unassigned is skipped.
    /// </summary>
    public GameObject MoneyCheatButton;
    public GameObject ExpCheatButton;
    public GameObject PremiumMoneyCheatButton;
    public GameObject RepCheatButton;

    /// <summary>
    /// Finds the scene's UIController with FindObjectOfType on first use and caches it. If none
    /// exists, it returns null and searches again on the next access.
    /// </summary>
    public static UIController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = UnityEngine.Object.FindObjectOfType<UIController>();
            }
            return instance;
        }
    }

    /// <summary>
    /// Instantiates the ResourcesManager movement bar prefab on first read and keeps the
    /// ItemMovementBar found in its children. In testing mode nothing is built and null is
    /// returned.
    /// </summary>
    public ItemMovementBar MovementBar
    {
        get
        {
            if (movementBar == null)
            {
                if (!GalvoviaSettings.IsTesting)
                {
                    var obj = Instantiate(ResourcesManager.Instance.HorizontalMovementBarPrefab);
                    movementBar = obj.GetComponentInChildren<ItemMovementBar>();
                }
            }

            return movementBar;
        }
    }

    /// <summary>
    /// Creates the finger-hold bar from its prefab on first read. Every read then re-fetches the
    /// FingerHeldDownBar script into fingerHoldBarScript, which UpdateFingerHoldBar relies on.
    /// </summary>
    public GameObject FingerHoldBar
    {
        get
        {
            if (fingerHoldBar == null)
            {
                fingerHoldBar = Instantiate(ResourcesManager.Instance.FingerHeldBarPrefab);
            }
            fingerHoldBarScript = fingerHoldBar.GetComponentInChildren<FingerHeldDownBar>();
            return fingerHoldBar;
        }
    }

    /// <summary>
    /// Sets the initial panel layout for the current game state and the cheat buttons' visibility,
    /// then caches the info message's text component.
    /// </summary>
    void Awake()
    {
        UpdateUIState();
        ToggleCheatButtons();

        if (GeneralInfoMessage != null)
        {
            GeneralInfoText = GeneralInfoMessage.GetComponentInChildren<TextMeshProUGUI>();
        }
    }

    void Start()
    {
        // The return button is hidden and labeled only when its text field is assigned.
        if (ReturnToHospitalButtonText != null)
        {
            ReturnToHospitalButton.gameObject.SetActive(false);

            string msg = LocalizationManager.GetText("UI_CITY_RETURN_TEXT");
            ReturnToHospitalButtonText.text = msg;
        }
    }

    /// <summary>
    /// Advances the advisor only while the game loop allows updates and the game is idle.
    /// </summary>
    void FixedUpdate()
    {
        if (!GameLoopController.ShouldRunUpdate())
            return;

        if (GameStateManager.Instance.CurrentGameState == GameState.Idle)
        {
            AdvisorUIController.UpdateStep();
        }
    }

    /// <summary>
    /// Shows the loading screen; HospitalLoadingFinished hides it again.
    /// </summary>
    public void HospitalLoadingStarted()
    {
        if (GalvoviaSettings.IsTesting)
            return;

        LoadingScreenUIController.ToggleLoadingScreen(true);
    }

    /// <summary>
    /// Ends hospital loading in a fixed order. When visiting another hospital, it only drops the
    /// loading screen after the camera setup. For the own hospital it starts the tutorial or shows
    /// the welcome dialog, refreshes the main UI, warehouse shop and vehicle panels, and reopens
    /// the city view when coming back from a neighbour. The loading screen is hidden last, after
    /// all of these are set.
    /// </summary>
    public void HospitalLoadingFinished()
    {
        if (GalvoviaSettings.IsTesting)
            return;

        // Snapping to MaxZoomLevel first makes the zoom animation toward InitialCameraZoom start
        // from the same value on every load.
        Camera.main.orthographicSize = GalvoviaSettings.MaxZoomLevel;
        CameraManager.Instance.AnimateCameraZoom(GalvoviaSettings.InitialCameraZoom, 4.0f);

        if (GameStateManager.IsVisitingHospital)
        {
            LoadingScreenUIController.ToggleLoadingScreen(false);
            return;
        }

        // New players go straight into the first tutorial and skip InitTutorialState and the
        // welcome dialog. Returning players get their tutorial state restored and see either the
        // guided pointer or the welcome dialog.
        if (PlayerProfile.CurrentPlayer.IsNewlyRegistered)
        {
            TutorialManager.Instance.StartFirstTutorial();
        }
        else
        {
            TutorialManager.Instance.InitTutorialState();

            if (TutorialManager.Instance.IsGuidedTutorialActive)
                TutorialUIController.UpdateTutorialPointerArrow();
            else
                WelcomeUIController.ToggleVisibility(true);
        }

        MainUIController.HospitalLoaded();

        WarehouseShopController.Refresh();
        HelicopterUIController.HospitalLoadingFinished();
        AmbulanceUIController.HospitalLoadingFinished();

        // The flag is cleared right after use, so the city panel opens only on the first load
        // after returning from a neighbour.
        if (NeighbourRequestManager.Instance.ReturningFromNeighbour)
        {
            CityUIController.ToggleVisibility(true);
            NeighbourRequestManager.Instance.ReturningFromNeighbour = false;
        }

        LoadingScreenUIController.ToggleLoadingScreen(false);
    }

    public void AppRegainedFocus()
    {
        RateGameUIController.Instance.AppRegainedFocus();
    }

    #region UI Logic
    /// <summary>
    /// HideAllUIElements reverts to idle and rebuilds the UI. The visiting layout then shows only
    /// the return button, with the main buttons and resource bars off.
    /// </summary>
    public void VisitHospital()
    {
        HideAllUIElements();

        ReturnToHospitalButton.gameObject.SetActive(true);
        ToggleMainLeftRightButtons(false);
        ToggleMainResourceBars(false);
    }

    /// <summary>
    /// Both toggles still hide their elements while IsVisitingHospital is set, so that flag has to
    /// be cleared before this call for the buttons and bars to appear.
    /// </summary>
    public void ReturnToOwnHospital()
    {
        ReturnToHospitalButton.gameObject.SetActive(false);
        ToggleMainLeftRightButtons(true);
        ToggleMainResourceBars(true);
    }

    /// <summary>
    /// Runs only the first matching follow-up: a delayed level-up comes before a claimable daily
    /// reward, which comes before the premium sale popup, so at most one of them opens per call.
    /// </summary>
    public void WelcomeDialogHidden()
    {
        if (ShouldShowDelayedLevelUp == true)
        {
            ShouldShowDelayedLevelUp = false;
            LevelUpUIController.Refresh();
        }
        else if (DailyLoginManager.Instance.IsRewardAvailableForClaiming)
        {
            DailyStreakUIPanel.ToggleVisibility(true);
        }
        else if (PremiumSaleUIDialog.ShouldShowPopupOnLoad())
        {
            PremiumSaleUIDialog.Instance.ToggleVisibility(true);
        }
    }

    /// <summary>
    /// Clears the idle-level widgets first so that each state starts from the same base. A state
    /// not listed in the switch is left with only that cleared layout.
    /// </summary>
    public void UpdateUIState()
    {
        HideUIForIdle();

        switch (GameStateManager.Instance.CurrentGameState)
        {
            case GameState.Idle:
                ShowIdleStateUI();
                break;
            case GameState.RoomPlacement:
                ShowNewRoomUI();
                break;
            case GameState.PropPlacement:
                ShowNewPropUI();
                break;
            case GameState.PropDetails:
                ShowPropDetailsUI();
                break;
            case GameState.RoomDetails:
                ShowRoomDetailsUI();
                break;
			case GameState.RoomMovement:
                ShowRoomMovementUI();
				break;
			case GameState.PropMovement:
                ShowPropMovementUI();
				break;
			case GameState.PersonDetails:
                ShowPersonDetailsStateUI();
                break;
        }
    }

    private void ShowIdleStateUI()
    {
        ToggleMainLeftRightButtons(true);
    }

    /// <summary>
    /// Requests to show are turned into hides while visiting another hospital, and hide requests
    /// pass through unchanged. For example, ToggleMainLeftRightButtons(true) during a visit hides
    /// both button groups.
    /// </summary>
    public void ToggleMainLeftRightButtons(bool flag)
    {
        if (flag)
        {
            if (GameStateManager.IsVisitingHospital)
                flag = false;
        }

        UIUtil.ShowHideUiElement("main_right_buttons", flag, false);
        UIUtil.ShowHideUiElement("main_left_buttons", flag, false);
    }

    /// <summary>
    /// Applies the same visiting rule as the main buttons to the resource bars object.
    /// </summary>
    public void ToggleMainResourceBars(bool flag)
    {
        if (flag)
        {
            if (GameStateManager.IsVisitingHospital)
                flag = false;
        }

        MainResourceBars.gameObject.SetActive(flag);
    }

    /// <summary>
    /// Does nothing when no prop is selected.
    /// </summary>
    private void ShowPropDetailsUI()
    {
		Prop prop = GameController.Instance.CurrentProp;
		if (prop == null)
			return;

        ShowItemDetailsStateUI();

        // Hide main buttons while an item details window is shown
        ToggleMainLeftRightButtons(false);
    }

    /// <summary>
    /// Opens the room panel for the selected room and hides the movement bar; nothing happens when
    /// no room is selected.
    /// </summary>
    private void ShowRoomDetailsUI()
    {
        if (GameController.Instance.CurrentRoom == null)
            return;

        Room room = GameController.Instance.CurrentRoom;

        ShowItemDetailsStateUI();

        RoomUIController.ToggleVisibility(true);

        MovementBar.ToggleVisibility(false);

        int roomCount = 0;
        if (room.IsUnderConstruction)
        {
            roomCount = RoomManager.ConstructionSites.Count;
        }
        else
        {
            roomCount = RoomManager.PlacedRooms.Count;
        }
    }

    /// <summary>
    /// The selected prop needs a GridItemController, because the movement bar is placed at its
    /// GameObject; without one nothing is shown.
    /// </summary>
    private void ShowNewPropUI()
    {
        if (GameController.Instance.CurrentProp == null || GameController.Instance.CurrentProp.GridItemController == null)
            return;

        ShowNewItemStateUI();

        UpdateMovementBarPosition(GameController.Instance.CurrentProp.GridItemController.GetGameObject());

        TipManager.ShowTipForItem(GameController.Instance.CurrentProp);
    }

    /// <summary>
    /// Room counterpart of ShowNewPropUI, which also shows the placement tip for the room.
    /// </summary>
    private void ShowNewRoomUI()
    {
        if (GameController.Instance.CurrentRoom == null || GameController.Instance.CurrentRoom.GridItemController == null)
            return;

        ShowNewItemStateUI();

        UpdateMovementBarPosition(GameController.Instance.CurrentRoom.GridItemController.GetGameObject());

        TipManager.ShowTipForItem(GameController.Instance.CurrentRoom);
    }

    private void ShowPropMovementUI()
    {
        ShowItemMovementStateUI();
    }

    private void ShowRoomMovementUI()
    {
        ShowItemMovementStateUI();
    }

    /// <summary>
    /// New items get the same layout as existing items being moved: movement bar on, main buttons
    /// off.
    /// </summary>
    private void ShowNewItemStateUI()
    {
        ShowItemMovementStateUI();
    }

    private void ShowItemMovementStateUI()
    {
        MovementBar.ToggleVisibility(true);
        ToggleMainLeftRightButtons(false);
    }

    private void ShowItemDetailsStateUI()
    {
        MovementBar.ToggleVisibility(false);
    }

    /// <summary>
    /// A patient held by a PatientDialogBlocker gets the dialog panel (VIP or regular) and the
    /// method returns. Any other patient gets the matching info panel refreshed and shown, and
    /// staff get the staff info panel.
    /// </summary>
    private void ShowPersonDetailsStateUI()
    {
        if (GameController.Instance.CurrentPerson == null)
            return;

        Patient patient = GameController.Instance.CurrentPerson as Patient;

        ToggleMainLeftRightButtons(false);

        if (patient != null)
        {
            if (patient.CurrentBlocker != null && patient.CurrentBlocker is PatientDialogBlocker)
            {
                if (patient.PatientClass == PatientClass.Vip)
                {
                    VipPatientDialogPanel.Refresh(patient);
                }
                else
                    PatientDialogPanel.Refresh(patient);
                // Returning here keeps the info panels closed while the dialog is open.
                return;
            }
            else
            {
                if (patient.PatientClass == PatientClass.Vip)
                {
                    VipPatientInfoController.Refresh(patient);
                    VipPatientInfoController.ToggleVisibility(true);
                }
                else
                {
                    PatientInfoController.Refresh(patient);
                    PatientInfoController.ToggleVisibility(true);
                }
            }
        }

        Staff staff = GameController.Instance.CurrentPerson as Staff;

        if (staff != null)
        {
            StaffInfoController.ToggleVisibility(true);
        }

    }

    /// <summary>
    /// Runs at the start of every UpdateUIState, so nothing listed here stays open across a state
    /// change. Panels that are not listed keep their visibility when the state changes.
    /// </summary>
    public void HideUIForIdle()
    {
        if (GalvoviaSettings.IsTesting)
            return;

        MovementBar.ToggleVisibility(false);
        AdvisorUIController.ToggleVisibility(false);
        ShopUIController.ToggleVisibility(false);

        CityUIController.ToggleVisibility(false);

        PatientOverviewController.ToggleVisibility(false);

        PatientInfoController.ToggleVisibility(false);
        VipPatientInfoController.ToggleVisibility(false);
        StaffInfoController.ToggleVisibility(false);

        TipManager.ToggleVisibility(false);

        HideAllPopupBubbles();
    }

    /// <summary>
    /// Reverts GameController to idle and rebuilds the state UI before the testing check, so in
    /// tests only that part runs. Afterwards every panel and dialog is closed. The optional
    /// singletons are touched only when DoesInstanceExist reports one.
    /// </summary>
    public void HideAllUIElements()
    {
        GameController.Instance.RevertToIdle();

        UpdateUIState();

        if (GalvoviaSettings.IsTesting)
            return;

        RoomUpgradeUIController.ToggleVisibility(false);
        RoomUIController.ToggleVisibility(false);
        RoomUIController.QueueController.ToggleVisibility(false);
        QuestUIController.ToggleVisibility(false);

        PatientUnlockedPopup.ToggleVisibility(false);

        PatientDialogPanel.ToggleVisibility(false);
        VipPatientDialogPanel.ToggleVisibility(false);

        PatientOverviewController.ToggleVisibility(false);
        GlobalEffectsController.ToggleVisibility(false);

        LevelUpUIController.ToggleVisibility(false);
        ReputationLevelUpUIController.ToggleVisibility(false);

        PlayerLevelDialog.ToggleVisibility(false);
        ReputationLevelDialog.ToggleVisibility(false);

        StaffHiringUIController.ToggleVisibility(false);
        RoomStaffUIController.ToggleVisibility(false);

        StaffPanelController.ToggleVisibility(false);

        CityUIController.ToggleVisibility(false);

        WarehouseShopController.ToggleVisibility(false);
        CraftingUIController.ToggleVisibility(false);
        ResearchUIController.ToggleVisibility(false);
        AdvisorUIController.ToggleVisibility(false);

        AmbulanceUIController.ToggleVisibility(false);
        HelicopterUIController.ToggleVisibility(false);
        WelcomeUIController.ToggleVisibility(false);
        PaintShopUIPanel.ToggleVisibility(false);
        GenericAdvisorDialog.Instance.ToggleVisibility(false);

        if (PremiumSaleUIDialog.DoesInstanceExist())
        {
            PremiumSaleUIDialog.Instance.ToggleVisibility(false);
        }

        if (GiftBoxUIController.DoesInstanceExist())
        {
            GiftBoxUIController.Instance.ToggleVisibility(false);
        }

        if (SettingsUIController.DoesInstanceExist())
        {
            SettingsUIController.Instance.ToggleVisibility(false);
        }

        if (GenericOptionDialog.DoesInstanceExist())
        {
            GenericOptionDialog.Instance.ToggleVisibility(false);
        }

        if (PurchaseBlockPanel.DoesInstanceExist())
        {
            PurchaseBlockPanel.Instance.ToggleVisibility(false);
        }

        if (BeautyLevelDialog.DoesInstanceExist())
        {
            BeautyLevelDialog.Instance.ToggleVisibility(false);
        }

        if (PatientLibraryPanel.DoesInstanceExist())
        {
            PatientLibraryPanel.Instance.ToggleVisibility(false);
        }

        if (WarehouseUIController.DoesInstanceExist())
        {
            WarehouseUIController.Instance.ToggleVisibility(false);
        }


        GenericInputDialog.Instance.ToggleVisibility(false);
        FeedbackDialog.ToggleVisibility(false);
    }

    /// <summary>
    /// A null PopupBubbles array is allowed and skipped.
    /// </summary>
    public void HideAllPopupBubbles()
    {
        if (PopupBubbles != null)
        {
            for (int i = 0; i < PopupBubbles.Length; i++)
            {
                UIUtil.ShowHideUiElement(PopupBubbles[i], false, false);
            }
        }
    }

    #endregion

    /// <summary>
    /// Moves the movement bar to the object's position plus a fixed offset of (-15, 19, -15) and
    /// shows it. Example: an object at (10, 0, 10) puts the bar at (-5, 19, -5). A null object, or
    /// no bar in testing mode, leaves everything unchanged.
    /// </summary>
    public void UpdateMovementBarPosition(GameObject WorldObject)
    {
        if (WorldObject == null || MovementBar == null)
            return;

        Vector3 mapObjectPosition = WorldObject.transform.position + new Vector3(-15, 19f, -15);
        MovementBar.transform.position = mapObjectPosition;

        MovementBar.ToggleVisibility(true);
    }

    /// <summary>
    /// When an object is given, the bar is placed at its position plus (1, 1, 1); otherwise the bar
    /// stays where it was. timeDown is then passed to the bar script. Reading FingerHoldBar first
    /// also sets fingerHoldBarScript.
    /// </summary>
    public void UpdateFingerHoldBar(GameObject worldObject, float timeDown)
    {
        if (FingerHoldBar == null)
            return;

        if (worldObject != null)
        {
            Vector3 mapObjectPosition = worldObject.transform.position + new Vector3(1, 1f, 1f);
            FingerHoldBar.transform.position = mapObjectPosition;
        }

        fingerHoldBarScript.UpdateBar(timeDown);
    }

    /// <summary>
    /// Opens the dialog through its Instance directly, without the DoesInstanceExist check that
    /// HideAllUIElements uses; the library and warehouse buttons below do the same.
    /// </summary>
    public void SettingsButtonClicked()
    {
        SettingsUIController.Instance.ToggleVisibility(true);
    }

    public void LibraryButtonClicked()
    {
        PatientLibraryPanel.Instance.ToggleVisibility(true);
    }

    public void WarehouseButtonClicked()
    {
        WarehouseUIController.Instance.ToggleVisibility(true);
    }

    /// <summary>
    /// Either opens the level-up popup now or, while the hospital is loading or time is being
    /// simulated, sets ShouldShowDelayedLevelUp for WelcomeDialogHidden to handle.
    /// </summary>
    public void PlayerLeveledUp()
    {
        if (ShouldShowLevelUpPopup())
        {
            if (ShouldDelayLevelUpPopup())
                ShouldShowDelayedLevelUp = true;
            else
                LevelUpUIController.Refresh();

        }
    }

    /// <summary>
    /// No popup is shown in tests, on visits, during the guided tutorial, or at level 0.
    /// </summary>
    private bool ShouldShowLevelUpPopup()
    {
        if (GalvoviaSettings.IsTesting || GameStateManager.IsVisitingHospital)
            return false;

        if (TutorialManager.Instance.IsGuidedTutorialActive)
            return false;


        if (PlayerProfile.CurrentPlayer.Level == 0)
            return false;

        return true;
    }

    private bool ShouldDelayLevelUpPopup()
    {
        if (GameStateManager.IsLoadingHospital || GameStateManager.IsSimulatingTime)
            return true;

        return false;
    }

    /// <summary>
    /// Only the displayed amount changes here. The cheat handlers below first credit PlayerProfile
    /// and then call these methods so the display matches.
    /// </summary>
    public void PlayerReceivedMoney(long amount)
    {
        if (GalvoviaSettings.IsTesting || GameStateManager.IsVisitingHospital)
            return;

        MainUIController.AddShownMoney(amount);
    }

    /// <summary>
    /// Currency.Normal goes to the money display; every other currency is shown as premium money.
    /// </summary>
    public void PlayerReceivedMoney(long amount, Currency currency)
    {
        if (GalvoviaSettings.IsTesting || GameStateManager.IsVisitingHospital)
            return;

        if (currency == Currency.Normal)
        {
            MainUIController.AddShownMoney(amount);
        }
        else
        {
            MainUIController.AddShownPremiumMoney(amount);
        }
    }

    /// <summary>
    /// Besides the displayed total, the experience bar in the level dialog is refreshed.
    /// </summary>
    public void PlayerReceivedExp(long amount)
    {
        if (GalvoviaSettings.IsTesting || GameStateManager.IsVisitingHospital)
            return;

        MainUIController.AddShownExp(amount);
        PlayerLevelDialog.RefreshExpBar();
    }

    public void PlayerReceivedRep(long amount)
    {
        if (GalvoviaSettings.IsTesting || GameStateManager.IsVisitingHospital)
            return;

        MainUIController.AddShownRep(amount);
        ReputationLevelDialog.RefreshReputationBar();
    }

    public void PlayerReceivedPremiumMoney(long amount)
    {
        if (GalvoviaSettings.IsTesting || GameStateManager.IsVisitingHospital)
            return;

        MainUIController.AddShownPremiumMoney(amount);
    }

    public void PlayerIncreasedHospitalBeauty(long amount)
    {
        if (GalvoviaSettings.IsTesting || GameStateManager.IsVisitingHospital)
            return;

        MainUIController.AddShownHospitalBeauty(amount);
    }

    /// <summary>
    /// Shows the text and schedules its hide. A pending hide is cancelled first, so each message
    /// gets the full time: a message at 0 s followed by another at 1.5 s stays up until 3.5 s. Null
    /// text or a missing text component makes this a no-op.
    /// </summary>
    public void ShowInfoMessage(string text)
    {
        if (GalvoviaSettings.IsTesting)
            return;

        if (text == null || GeneralInfoText == null)
            return;

        GeneralInfoText.text = text;
        UIUtil.ShowHideUiElement(GeneralInfoMessage, true, false);

        if (infoHideCoroutine != null)
            StopCoroutine(infoHideCoroutine);
        infoHideCoroutine = StartCoroutine(HideInfoMessageCoroutine());
    }

    /// <summary>
    /// Waits infoMessageTimeShown seconds of scaled time, then hides the message only if it is
    /// still active in the hierarchy.
    /// </summary>
    IEnumerator HideInfoMessageCoroutine()
    {
        if (GeneralInfoMessage == null)
            yield break;

        yield return new WaitForSeconds(infoMessageTimeShown);

        if (GeneralInfoMessage.gameObject.activeInHierarchy)
            UIUtil.ShowHideUiElement(GeneralInfoMessage, false, false);
    }

    /// <summary>
    /// The cheat buttons appear only when GalvoviaSettings.IsDebug is set. Each handler checks the
    /// flag again.
    /// </summary>
    public void ToggleCheatButtons()
    {
        bool debug = GalvoviaSettings.IsDebug;

        if (MoneyCheatButton != null)
            MoneyCheatButton.gameObject.SetActive(debug);

        if (ExpCheatButton != null)
            ExpCheatButton.gameObject.SetActive(debug);

        if (PremiumMoneyCheatButton != null)
            PremiumMoneyCheatButton.gameObject.SetActive(debug);

        if (RepCheatButton != null)
            RepCheatButton.gameObject.SetActive(debug);
    }

    /// <summary>
    /// Credits the profile first and then the display, so both show the same 5000.
    /// </summary>
    public void MoneyCheatButtonClicked()
    {
        if (GalvoviaSettings.IsDebug)
        {
            int amount = 5000;
            PlayerProfile.CurrentPlayer.ReceiveMoney(amount);
            PlayerReceivedMoney(amount);
        }
        else
        {
            Debug.LogWarning("Cheating is not enabled, cannot add money and exp!");
        }
    }

    /// <summary>
    /// Grants a third of the current level's experience span, scaled by a random factor from 1 to
    /// 1.5. Example: 1000 needed for the next level and 400 for the current one gives a span of
    /// 600; a third of that is 200, so the grant is 200 to 300 experience.
    /// </summary>
    public void ExpCheatButtonClicked()
    {
        if (GalvoviaSettings.IsDebug)
        {
            long requiredExp = PlayerProfile.CurrentPlayer.ExpRequiredForNextLevel();
            long requiredExpCurrent = PlayerProfile.CurrentPlayer.ExpRequiredForCurrentLevel();
            long diff = requiredExp - requiredExpCurrent;
            // Long division truncates: a span of 601 also gives 200.
            diff = diff / 3;

            // The float product is truncated back to a long.
            long amount = (long)(diff * (1f + Random.Range(0f, 0.5f)));
            PlayerProfile.CurrentPlayer.ReceiveExp(amount);
            Instance.PlayerReceivedExp(amount);
        }
        else
        {
            Debug.LogWarning("Cheating is not enabled, cannot add exp!");
        }
    }

    public void PremiumMoneyCheatButtonClicked()
    {
        if (GalvoviaSettings.IsDebug)
        {
            int amount = 100;
            PlayerProfile.CurrentPlayer.ReceivePremiumMoney(amount);
            PlayerReceivedPremiumMoney(amount);
        }
        else
        {
            Debug.LogWarning("Cheating is not enabled, cannot add premium money!");
        }
    }

    public void ReputationCheatButtonClicked()
    {
        if (GalvoviaSettings.IsDebug)
        {
            int amount = 5;
            PlayerProfile.CurrentPlayer.ReceiveReputation(amount);
            Instance.PlayerReceivedRep(amount);
        }
        else
        {
            Debug.LogWarning("Cheating is not enabled, cannot add reputation!");
        }
    }
}
