using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The game's three scenes (and the diagnosis prototype's) as code: the objects and references that the start-up and the jobs reach,
/// with the game's own MonoBehaviours, and no art.
/// </summary>
public static class Scenes
{
    public const string StartScene = "startscene";

    public static void Register()
    {
        SceneManager.RegisterScene(StartScene, () => { BuildStart(); Startup.AtSceneEnd(); });
        SceneManager.RegisterScene(SceneController.LoginSceneName, () => { BuildLogin(); Startup.AtSceneEnd(); });
        SceneManager.RegisterScene(SceneController.GameSceneName, () => { BuildGrid(); Startup.AtSceneEnd(); });
        SceneManager.RegisterScene(TestLabScene, BuildTestLab);
    }

    /// <summary>The symptom-diagnosis prototype's scene (SIProcessor); no game scene loads it.</summary>
    public const string TestLabScene = "testlab";

    /// <summary>
    /// MC_IllnessProcessor with its texts and five labelled buttons: two diagnoses, three rooms.
    /// </summary>
    static void BuildTestLab()
    {
        var lab = Wiring.Create<MC_IllnessProcessor>("MC_IllnessProcessor");
        lab.buttonList = new UnityEngine.UI.Button[5];
        for (int i = 0; i < lab.buttonList.Length; i++)
        {
            lab.buttonList[i] = Wiring.Create<UnityEngine.UI.Button>("Button " + i, lab.transform);
            Wiring.Create<UnityEngine.UI.Text>("Text", lab.buttonList[i].transform);
        }
        // Each button calls its press, as the editor hooked them: Button1Press..Button5Press.
        lab.buttonList[0].onClick.AddListener(lab.Button1Press);
        lab.buttonList[1].onClick.AddListener(lab.Button2Press);
        lab.buttonList[2].onClick.AddListener(lab.Button3Press);
        lab.buttonList[3].onClick.AddListener(lab.Button4Press);
        lab.buttonList[4].onClick.AddListener(lab.Button5Press);
    }

    /// <summary>
    /// The start scene: the services that live through every scene, and the start-up script with the
    /// analytics object it creates on a first launch.
    /// </summary>
    static void BuildStart()
    {
        var services = new GameObject("Services");
        services.AddComponent<UnityMainThreadDispatcher>();
        services.AddComponent<WebSocketCommunicator>();
        Wiring.Create<AudioManager>("AudioManager");
        Wiring.Create<MobusiImplementation>("MobusiImplementation");
        var start = Wiring.Create<StartSceneManager>("StartSceneManager");
        var analytics = EngineLoop.MakeAsset(new GameObject("AlleTroAnalytics"));
        analytics.AddComponent<AlleTro.Analytics.Analytics>();
        start.AlleTroAnalyticsPrefab = analytics;
    }

    static void BuildLogin()
    {
        new GameObject("Main Camera").AddComponent<Camera>();
        Wiring.Create<LoginUIController>("LoginUIController");
        Wiring.Panel<GenericAdvisorDialog>("GenericAdvisorDialog");
    }

    /// <summary>
    /// The hospital scene: the simulation and its managers, the camera, and the UI with every panel
    /// its controllers point to.
    /// </summary>
    static void BuildGrid()
    {
        new GameObject("Pooled objects");
        var camera = new GameObject("Main Camera");
        camera.AddComponent<Camera>();
        Wiring.Create<CameraManager>("CameraManager");
        Wiring.Create<Hospital>("Hospital");
        Wiring.Create<GameController>("GameController");
        Wiring.Create<InputManager>("InputManager");
        Wiring.Create<KeyInputManager>("KeyInputManager");
        Wiring.Create<HospitalEnvironmentManager>("HospitalEnvironmentManager");
        Wiring.Create<VFXManager>("VFXManager");
        Wiring.Panel<GenericAdvisorDialog>("GenericAdvisorDialog");
        Wiring.Panel<GenericInputDialog>("GenericInputDialog");
        var settings = Wiring.Create<UISingletonManager>("UISingletonManager").SettingsUIPrefab;
        AddLanguageButtons(settings);
        AddDebugButtons(settings);
        var ui = Wiring.Create<UIController>("UIController");
        AddSpecialPatientPins(ui.CityUIController);
        AddPatientGroupPins(ui.CityUIController);
        AddNeighbourHospitals(ui.CityUIController);
        AddVehicleSlots(ui.AmbulanceUIController, PatientClass.Special, typeof(AmbulanceSlotUIItem), GalvoviaSettings.MaxAmbulanceSlots);
        AddVehicleSlots(ui.HelicopterUIController, PatientClass.Vip, typeof(HelicopterSlotUIItem), 1);
        // The info message shows its text in a child label.
        new GameObject("info_text", typeof(TMPro.TextMeshProUGUI)).transform.SetParent(ui.GeneralInfoMessage.transform, false);
        // The name dialog starts hidden, its panel and mask alike.
        Startup.HideAtStart(ui.PlayerNameDialog.NamePanel);
        Startup.HideAtStart(ui.PlayerNameDialog.BlackMask);
        Wiring.Create<GameLoopController>("GameLoopController");
        Wiring.Create<UnityShopHandler>("UnityShopHandler");
        BuildTutorials();
    }

    /// <summary>
    /// The city map's patient pins: one per patient the ambulances (Special) and the helicopter (Vip)
    /// offer, each group under its own parent, as a pin's sibling index is its offer's index.
    /// </summary>
    static void AddSpecialPatientPins(CityUIController city)
    {
        foreach (var (type, count) in new[] { (PatientClass.Special, GalvoviaSettings.MaxSpecialPatientsOffered), (PatientClass.Vip, 1) })
        {
            var pins = new GameObject(type + "_patient_pins").transform;
            pins.SetParent(city.CityUIPanel.transform, false);
            for (int i = 0; i < count; i++)
            {
                var pin = (MapSpecialPatientItem)Wiring.Child(typeof(MapSpecialPatientItem), "pin " + i, pins, 0);
                pin.GeneratorType = type;
                city.SpecialPatientItems.Add(pin);
            }
        }
    }

    /// <summary>
    /// The ambulance and helicopter garages: the panel's vehicle class and a slot row per vehicle
    /// the generator can own, in slot order.
    /// </summary>
    static void AddVehicleSlots(AmbulancePanelController panel, PatientClass type, System.Type slotType, int count)
    {
        panel.GeneratorType = type;
        for (int i = 0; i < count; i++)
            Wiring.Child(slotType, "slot " + i, panel.AmbulanceSlotsParent.transform, 0);
    }

    /// <summary>The city event's patient-group pins on the map, in group order.</summary>
    static void AddPatientGroupPins(CityUIController city)
    {
        var groups = new GameObject("patient_group_pins").transform;
        groups.SetParent(city.CityUIPanel.transform, false);
        for (int i = 0; i < CityPatientGroupManager.CityGroupsCount; i++)
            Wiring.Child(typeof(MapPatientGroupItem), "patient_group_pin " + i, groups, 0);
    }

    /// <summary>The neighbours' plots on the city map.</summary>
    const int NeighbourPlots = 8;

    /// <summary>
    /// The city map's neighbour hospitals: a building and a details card per plot, in step; the card's
    /// small form selects it and its large form's button visits the neighbour.
    /// </summary>
    static void AddNeighbourHospitals(CityUIController city)
    {
        var plots = new GameObject("neighbour_hospitals").transform;
        plots.SetParent(city.CityUIPanel.transform, false);
        for (int i = 0; i < NeighbourPlots; i++)
        {
            var building = new GameObject("neighbour_building " + i);
            building.transform.SetParent(plots, false);
            city.NeighbourBuildings.Add(building);
            var card = (CityPlayerDetailsPanel)Wiring.Child(typeof(CityPlayerDetailsPanel), "neighbour_card " + i, plots, 0);
            card.SmallDetailsPanel.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(card.SmallDetailsButtonTapped);
            var visit = new GameObject("visit_button", typeof(UnityEngine.UI.Button));
            visit.transform.SetParent(card.LargeDetailsPanel.transform, false);
            visit.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(card.VisitPlayerButtonClicked);
            city.NeighbourHospitalItems.Add(card);
        }
    }

    /// <summary>
    /// The settings screen's debug buttons, which it shows only in the editor: simulate an hour,
    /// load the full hospital.
    /// </summary>
    static void AddDebugButtons(SettingsUIController settings)
    {
        var parent = settings.transform.Find("settings_screen") ?? settings.transform;
        settings.DebugButtons = new[] { "debug_simulate_time", "debug_load_full_hospital" }
            .Select(name => Wiring.Create<UnityEngine.UI.Button>(name, parent).gameObject).ToArray();
    }

    /// <summary>
    /// The settings screen's languages tab: a button per language, with its label as a child.
    /// </summary>
    static void AddLanguageButtons(SettingsUIController settings)
    {
        var tab = new GameObject("settings_languages_tab").transform;
        tab.SetParent(settings.transform.Find("settings_screen") ?? settings.transform, false);
        foreach (LanguageType language in System.Enum.GetValues(typeof(LanguageType)))
        {
            var button = new GameObject("language_" + language, typeof(UnityEngine.UI.Button));
            button.transform.SetParent(tab, false);
            button.AddComponent<LanguageSelectButton>().ButtonLanguage = language;
            new GameObject("Label", typeof(TMPro.TextMeshProUGUI)).transform.SetParent(button.transform, false);
        }
    }

    /// <summary>
    /// The guided tutorials as Tutorial Master holds them: one frame per text key, the frames' events
    /// going to TutorialManager.
    /// </summary>
    static void BuildTutorials()
    {
        var tutorials = new GameObject("TutorialMaster").AddComponent<TutorialMasterScript>();
        foreach (var tutorial in LocalizationKeys.TutorialKeys.OrderBy(t => t.Key))
        {
            var entry = new TutorialMasterScript.tutorialClass { name = "Tutorial " + tutorial.Key };
            foreach (var key in tutorial.Value)
                entry.myFrames.Add(new TutorialMasterScript.frameClass { name = key });
            tutorials.myTutorials.Add(entry);
        }
        tutorials.OnTutorialStart.AddListener(() => TutorialManager.Instance.TutorialStarted());
        tutorials.OnTutorialEnd.AddListener(() => TutorialManager.Instance.TutorialFinished());
        tutorials.OnFrameStart.AddListener(() => TutorialManager.Instance.TutorialFrameStarted());
        tutorials.OnFrameStart.AddListener(UpdatePointer);
        tutorials.OnTutorialEnd.AddListener(UpdatePointer);
    }

    /// <summary>The tutorial overlay's arrow and text follow each frame and hide when it ends.</summary>
    static void UpdatePointer()
    {
        if (UIController.Instance != null && UIController.Instance.TutorialUIController != null)
            UIController.Instance.TutorialUIController.UpdateTutorialPointerArrow();
    }
}
