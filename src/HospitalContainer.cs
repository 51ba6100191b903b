/*
 * Root save record of a hospital, gathering every subsystem's container into one JSON document.
 * HospitalFieldsToContainer snapshots player-level state from the game's singletons.
 * CompleteHospitalToContainer adds placed items, people, patient generators and player stats on
 * top of that snapshot. On load, InitHospital records the save version and restores the layout and
 * occupants. It restores player-owned data only when the player is not visiting another hospital.
 * Missing sections are skipped, not reset.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class HospitalContainer
{
    /// <summary>
    /// Set from the app bundle code when saving. After loading, InitHospital exposes it through
    /// CurrentSaveVersion.
    /// </summary>
    [JsonProperty("save_version")]
    public int SaveVersion;
    [JsonProperty("people")]
    public HospitalPeopleContainer People;
    [JsonProperty("static_items")]
    public HospitalStaticContainer StaticItems;

    // Generators
    [JsonProperty("patient_generator")]
    public PatientGeneratorContainer GeneratorContainer;
    [JsonProperty("special_patient_generator")]
    public SpecialPatientGeneratorContainer SpecialGeneratorContainer;
    /// <summary>
    /// VIP generator state reuses the special generator container type.
    /// </summary>
    [JsonProperty("vip_patient_generator")]
    public SpecialPatientGeneratorContainer VipGeneratorContainer;

    [JsonProperty("player_stats")]
    public PlayerStatsContainer PlayerStats;

    [JsonProperty("quests")]
    public QuestProgressContainer PlayerQuests;

    // gift tickets
    [JsonProperty("gacha_tickets")]
    public List<GiftBoxType> GachaTickets;

    [JsonProperty("happily_cured_patients")]
    public int HappilyCuredPatients;

    [JsonProperty("warehouse")]
    public WarehouseContainer WarehouseContainer;

    [JsonProperty("crafting")]
    public CraftingContainer CraftingContainer;

    [JsonProperty("global_effects")]
    public GlobalEffectsContainer GlobalEffectsContainer;

    [JsonProperty("daily_store")]
    public DailyStoreContainer DailyStoreContainer;

    [JsonProperty("blueprint_store")]
    public BlueprintStoreContainer BlueprintStoreContainer;

    [JsonProperty("daily_login_streak")]
    public DailyLoginStreakContainer DailyLoginStreakContainer;

    [JsonProperty("achievements_container")]
    public AchievementsContainer AchievementsContainer;

    [JsonProperty("paint_shop_container")]
    public PaintShopContainer PaintShopContainer;

    /// <summary>
    /// This field is private, but it is still read and written because of its JsonProperty
    /// attribute.
    /// </summary>
    [JsonProperty("player_prefs")]
    PlayerPrefsContainer playerPrefs;

    [JsonProperty("discovered_illnesses")]
    public List<IllnessType> DiscoveredIllnesses;
    /// <summary>
    /// Returns null for null or empty text. It also returns null on any parse error, which is
    /// logged through CrashManager under "HospitalLoading".
    /// </summary>
    public static HospitalContainer LoadHospitalDataFromString(string serverData)
    {
        if (serverData == null || serverData.Length == 0)
        {
            return null;
        }
        HospitalContainer container = null;
        try
        {
            container = JsonConvert.DeserializeObject<HospitalContainer>(serverData, GetSerializationSettings());
        }
        catch (System.Exception e)
        {
            CrashManager.LogException("HospitalLoading", e.Message);
            return null;
        }
        return container;
    }

    public string ToJson()
    {
        return JsonConvert.SerializeObject(this, GetSerializationSettings());
    }

    /// <summary>
    /// Plain default settings, used by both loading and saving.
    /// </summary>
    public static JsonSerializerSettings GetSerializationSettings()
    {
        JsonSerializerSettings settings = new JsonSerializerSettings();

        return settings;
    }

    public static HospitalContainer HospitalFieldsToContainer()
    {
        Hospital hospital = Hospital.Instance;
        if (hospital == null)
        {
            Debug.LogWarning("Couldn't find hospital to serialize to container!");
            return null;
        }

        HospitalContainer container = new HospitalContainer();

        container.SaveVersion = AppUtil.GetAppBundleCode();

        container.PlayerQuests = QuestProgressContainer.SavePlayerQuests();

        container.GachaTickets = new List<GiftBoxType>();
        // Expands each gift box count into repeated entries. For example, a count of 2 for one
        // type adds that type twice, and a count of zero adds nothing.
        foreach (var gachaItem in EnumUtil.GetValues<GiftBoxType>())
        {
            for (int i = GiftManager.Instance.GetGiftBoxCount(gachaItem); i > 0; i--)
            {
                container.GachaTickets.Add(gachaItem);
            }
        }

        container.HappilyCuredPatients = GiftManager.Instance.HappilyCuredPatients;

        container.WarehouseContainer = new WarehouseContainer(Warehouse.PlayerWarehouse);

        container.CraftingContainer = new CraftingContainer(ResearchCraftManager.Instance);

        container.GlobalEffectsContainer = new GlobalEffectsContainer(HospitalGlobalEffects.Instance);

        container.DailyStoreContainer = new DailyStoreContainer(WarehouseDailyStore.Instance);

        container.BlueprintStoreContainer = new BlueprintStoreContainer(BlueprintStore.Instance);

        container.DailyLoginStreakContainer = new DailyLoginStreakContainer(DailyLoginManager.Instance);

        container.AchievementsContainer = new AchievementsContainer(AchievementsManager.Instance);

        container.PaintShopContainer = new PaintShopContainer(PaintShop.Instance);

        // Copied into a new list so the save doesn't hold the manager's own collection.
        container.DiscoveredIllnesses = new List<IllnessType>();
        foreach (var illness in IllnessManager.DiscoveredIllnesses)
        {
            container.DiscoveredIllnesses.Add(illness);
        }

        // Saves only the player-level fields; items, people, generators and stats are left for
        // CompleteHospitalToContainer.
        container.playerPrefs = PlayerPrefsContainer.SavePlayerPrefs();

        return container;
    }

    public static HospitalContainer CompleteHospitalToContainer()
    {
        Hospital hospital = Hospital.Instance;
        if (hospital == null)
        {
            Debug.LogWarning("Couldn't find hospital to serialize to container!");
            return null;
        }

        HospitalContainer container;

        // HospitalFieldsToContainer repeats the same Hospital.Instance check, which has just
        // passed here, and its result is used directly.
        container = HospitalFieldsToContainer();
        container.StaticItems = HospitalStaticContainer.GetHospitalStaticContainer();
        container.People = HospitalPeopleContainer.GetPeopleContainer();

        container.GeneratorContainer = new PatientGeneratorContainer(PatientGenerator.Instance);
        container.SpecialGeneratorContainer = new SpecialPatientGeneratorContainer(SpecialPatientGenerator.GetGenerator(PatientClass.Special));
        container.VipGeneratorContainer = new SpecialPatientGeneratorContainer(SpecialPatientGenerator.GetGenerator(PatientClass.Vip));

        container.PlayerStats = new PlayerStatsContainer(PlayerStatsManager.GetCurrentPlayerStats());
        // Per-illness stats are added after the current stats have been wrapped.
        container.PlayerStats.SaveIllnessStats(PlayerStatsManager.GetAllStats());

        return container;
    }

    /// <summary>
    /// Save version of the hospital most recently passed to InitHospital, kept for other code to
    /// read.
    /// </summary>
    internal static int CurrentSaveVersion { get; private set; }

    public void InitHospital(Hospital hospital)
    {
        // Set before any restore step, so the subsystems initialized below can read the loaded
        // version.
        CurrentSaveVersion = SaveVersion;
        InitBaseHospitalData();
        // When visiting, only the layout, people, generators and paint shop are restored.
        // Warehouse, crafting, stores, streaks, stats, achievements, gifts, illnesses and quests
        // are not loaded from this container.
        if (!GameStateManager.IsVisitingHospital)
        {
            InitOwnHospitalData();
        }
    }

    private void InitBaseHospitalData()
    {
        if (StaticItems != null)
        {
            StaticItems.LoadHospitalStatic();
        }
        // Runs after static items are placed and before people load, so reachability reflects the
        // restored layout.
        GridManager.Instance.FindAllReachableCells();
        if (People != null)
        {
            People.LoadPeople();
        }

        // Called even when GeneratorContainer is null, so PatientGenerator.Init receives whatever
        // the save held.
        PatientGenerator.Instance.Init(GeneratorContainer);
        if (SpecialGeneratorContainer != null)
        {
            SpecialGeneratorContainer.InitSpecialPatientGenerator(SpecialPatientGenerator.GetGenerator(PatientClass.Special));
        }

        if (VipGeneratorContainer != null)
        {
            VipGeneratorContainer.InitSpecialPatientGenerator(SpecialPatientGenerator.GetGenerator(PatientClass.Vip));
        }

        if (PaintShopContainer != null)
        {
            PaintShopContainer.InitPaintShop(PaintShop.Instance);
        }
    }

    private void InitOwnHospitalData()
    {
        if (playerPrefs != null)
        {
            // Player prefs are restored first among the player's own data.
            playerPrefs.InitPlayerPrefs();
        }
        if (WarehouseContainer != null)
        {
            WarehouseContainer.InitWarehouse(Warehouse.PlayerWarehouse);
        }

        if (CraftingContainer != null)
        {
            CraftingContainer.InitCraftingManager(ResearchCraftManager.Instance);
        }

        if (GlobalEffectsContainer != null)
        {
            GlobalEffectsContainer.InitGlobalEffects(HospitalGlobalEffects.Instance);
            // Active effects are recalculated only after every booster slot has been restored.
            HospitalGlobalEffects.Instance.UpdateActiveGlobalEffects();
        }

        if (DailyStoreContainer != null)
        {
            DailyStoreContainer.InitDailyStore(WarehouseDailyStore.Instance);
        }
        if (BlueprintStoreContainer != null)
        {
            BlueprintStoreContainer.InitBlueprintStore(BlueprintStore.Instance);
        }
        if (DailyLoginStreakContainer != null)
        {
            DailyLoginStreakContainer.InitDailyLoginStreakData(DailyLoginManager.Instance);
        }

        if (PlayerStats != null)
        {
            PlayerStats.InitStats(PlayerStatsManager.GetCurrentPlayerStats());
        }

        if (AchievementsContainer != null)
        {
            AchievementsContainer.InitAchievementsManager(AchievementsManager.Instance);
        }

        if (GachaTickets != null)
        {
            // Each entry adds one gift box, rebuilding the counts that were expanded into repeated
            // entries at save time.
            for (int i = 0; i < GachaTickets.Count; i++)
            {
                GiftManager.Instance.AddGiftBox(GachaTickets[i]);
            }
        }
        // Always assigned; if the field was absent from the JSON, it is 0.
        GiftManager.Instance.HappilyCuredPatients = HappilyCuredPatients;

        if (DiscoveredIllnesses != null)
        {
            for (int i = 0; i < DiscoveredIllnesses.Count; i++)
            {
                IllnessManager.DiscoverIllness(DiscoveredIllnesses[i]);
            }
        }

        if (PlayerQuests != null)
        {
            // Quests are restored last, after all other player data.
            PlayerQuests.InitPlayerQuests();
        }
    }
}
