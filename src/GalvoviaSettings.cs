/*
 * Holds the game's tuning values as static members of one class: fixed numbers as const, and
 * values that can be reassigned while the game runs as static fields. Three read-only properties
 * branch on Application.isEditor, so editor runs skip auto-login and the loading delay, while
 * builds get both. Several fields are computed from fields declared earlier, such as the patient
 * happiness thresholds taken from MaxPatientHappiness. Those fields therefore depend on the order
 * of declaration, because C# runs static field initializers from top to bottom.
 */
using UnityEngine;

using DG.Tweening;

public class GalvoviaSettings
{
    /// <summary>
    /// True only when running inside the Unity editor and false in every built player; AutoLogin
    /// and LoadingPhaseDelay both branch on it.
    /// </summary>
    public static bool IsDebug
    {
        get
        {
            if (Application.isEditor)
                return true;
            else
                return false;
        }
    }


    /// <summary>
    /// The inverse of IsDebug: a built player logs in automatically, the editor does not.
    /// </summary>
    public static bool AutoLogin
    {
        get
        {
            if (IsDebug)
                return false;
            else
                return true;
        }
    }

    /// <summary>
    /// Gives 0 seconds in the editor and AppCloseDelay (0.25 seconds) elsewhere, so the delay is
    /// non-zero only outside the editor.
    /// </summary>
    public static float LoadingPhaseDelay
    {
        get
        {
            if (IsDebug)
                return 0f;
            else
                return AppCloseDelay;
        }
    }

    public static bool EditorSkipEnabled = false;

    /// <summary>
    /// Const members are substituted as literals wherever they are read and cannot change at
    /// runtime, while the static fields can be reassigned during play.
    /// </summary>
    public const int FpsLimit = 30;
    /// <summary>
    /// The zoom bounds of 3.5 to 9 enclose the initial zoom of 5.
    /// </summary>
    public static float MinZoomLevel = 3.5f;
    public static float MaxZoomLevel = 9f;
    public static float InitialCameraZoom = 5f;

    public const float AppCloseDelay = 0.25f;

    public const float MaxBackgroundTime = 180f;
    public const float MaintenanceAutoLogoutTime = 180f;

    public const int PlayerLevelForNameChange = 3;
    public const bool PayersCanResetHospital = true;

    public const float MaxLoginSceneWaitTime = 60f;

    public static int HospitalLoadingPhases = 5;
    public static float InstantTimerCostFreeTime = 10f;

    public static Vector3 GridBottomLeft = new Vector3(-4.5f, 0f, -24.5f);
    public static float PhysicalCellWidth = 1f;
    public static float PhysicalCellHeight = 1f;

    public static int BlockPrice = 250;
    public static float BlockPriceMultiplier = 3;
    /// <summary>
    /// StartingBlock1Id reads element 0 of this array, so it needs at least one entry; an empty
    /// array would throw while the class initializes.
    /// </summary>
    public static int[] StartingBlocks = new int[] { 8 };
    public const int LowMaxNumOfFilthyCellsPerRegion = 1000;
    public const int HighMaxNumOfFilthyCellsPerRegion = 1500;
    public const int LowPlayerLevelForFilth = 4;
    public const int HighPlayerLevelForFilth = 18;
    public const float FilthCreationInterval = 0;
    public const int HandyBinSuppliesCost = 2;

    public const int SavedPathsInitialSize = 30;

    public const int PatientPropWaitDistance = 4;
    public const int PatientRoomWaitDistance = 8;

    public const float SittingDownHealthLossMod = 0.5f;
    public const float NeedRoomHealthLossMod = 0.3f;

    /// <summary>
    /// Copied from StartingBlocks[0] (8) when the class initializes. This works only because
    /// StartingBlocks is declared above: initializers run in textual order, and a later array would
    /// still be null here. Reassigning StartingBlocks afterwards does not update this value.
    /// </summary>
    public static int StartingBlock1Id = StartingBlocks[0];
    public static bool ElevatorsDisabled = true;

    public static int LobbyBlockId = 8;
    public static float LobbyBlockElevation = 0;
    public static bool PlayerPlacesLobbyDesk = true;

    public static int MinReputation = 0;
    public static int MaxReputation = 1000000;

    public static int MinCellHappinessModifier = 0;
    public static int MaxCellHappinessModifier = 100;

    public static int MinCellHealthLossReductionModifier = 0;
    public static int MaxCellHealthLossReductionModifier = 100;

    public static int MinCellFilthModifier = 0;
    public static int MaxCellFilthModifier = 100;

    public static bool RandomDecorHappinessEnabled = true;
    public static int MinCellDecorForRandomHappinessChance = 10;
    public static float DecorRandomHappinessChance = 0.05f;
    public static int MinDecorHappinessGain = 1;
    public static int MaxDecorHappinessGain = 6;

    public static int MinCellFilth = 0;
    public static int MaxCellFilth = 100;
    public static int HighCellFilth = 40;
    public static int MediumCellFilth = 25;
    public const int VipMinLvlExpectedAvgBeauty = 8;
    public const int VipMaxLvlExpectedAvgBeauty = 25;
    public const float VipFilthyCellPenalty = 0.025f;
    public const bool PlayerCanBoostVIP = false;
    public const bool CameraTracksVIP = true;
    public const float VipBoostEffect = 0.1f;
    public const bool GlobalBoostersAffectVIPs = false;

    public static float PatientWalkFilthChance = 0.05f;
    /// <summary>
    /// Takes MediumCellFilth (25) once, at class initialization; changing MediumCellFilth later
    /// leaves this at 25.
    /// </summary>
    public static int PatientWalkFilthAmount = MediumCellFilth;

    /// <summary>
    /// Evaluated once as 39 × 0.03 = 1.17.
    /// </summary>
    public static float PersonMovementSpeed = 39.0f * 0.03f;
    public static float GrandmaMovementSpeed = 0.6f;
    public static float GrandpaMovementSpeed = 0.72f;
    public static float TimeToCrossSingleCell = 1.66666667f;

    /// <summary>
    /// Staff and patient happiness share a 0 to 100 scale; UnhappyPatientThreshold of 5 sits near
    /// its bottom.
    /// </summary>
    public static float MinPersonHappiness = 0f;
    public static float MaxStaffHappiness = 100f;
    public static float MaxPatientHappiness = 100f;

    public static int PatientReceptionWaitDistance = 3;
    public static float PatientQueueWanderingInterval = 5f;

    public static float UnhappyPatientThreshold = 5f;
    /// <summary>
    /// These three values come from MaxPatientHappiness, which must stay declared above them. They
    /// work out to about 100 × 0.65 = 65 for the happy threshold, 100 × 0.57 = 57 for initial
    /// happiness and 100 × 0.05 = 5 for its deviation. Later changes to MaxPatientHappiness do not
    /// recompute them.
    /// </summary>
    public static float HappyPatientThreshold = MaxPatientHappiness * 0.65f;
    public static float InitialPatientHappiness = MaxPatientHappiness * 0.57f;
    public static float InitialPatientHappinessDeviation = MaxPatientHappiness * 0.05f;
    public static float PatientLowHealthIndicator = 0.25f;
    public static int MaxQueuePositionForNeeds = 2;
    public static int MaxQueuePositionForMedicalRooms = 4;

    public static int HappyCuredPatientRepReward = 1;
    public static bool ReputationLossAllowed = false;

    public static float InstantTreatmentCostPerSecond = 0.06f;
    public static float InstantRestingCostPerSecondStaffRoom = 0.132f;
    public static float InstantRestingCostPerSecondRoaming = 0.039f;

    public static float MinPatientHealth = 0.0f;
    public static float MaxPatientHealth = 100.0f;
    /// <summary>
    /// The initial health range of 10 to 20 lies inside the 0 to 100 health range above.
    /// </summary>
    public static float MinPatientInitialHealth = 10f;
    public static float MaxPatientInitialHealth = 20f;

    public static bool IllnessDefinedInitialHealth = true;
    public static float IllnessInitialHealthDeviation = 5f;
    public static float CuredIdleStepDuration = 1.35f;
    public static float CuredIdleStep2Duration = 3.5f;

    public static bool PatientStatLossOverTime = true;
    public static float HappinessLossBaseInterval = 40;
    public static float HappinessLossAmount = 1;

    public static float MinCureChanceBonus = 0.15f;
    public static float MaxCureChanceBonus = 0.4f;
    public static float CureChanceBonussLossPerLevel = 0.05f;
    public static int MaxPlayerLevelForCertainCure = 2;

    public static bool PatientDeath = true;
    public static int PatientDeathRepLoss = -1;
    public static int PatientDeathFilthyCells = 3;
    public static bool AllNeedsStartSated = false;
    public static bool AllClassesShareNeeds = true;

    public static float FailedNeedHappinessPenalty = 0f;
    public static float MetNeedHappinessBonus = 7.5f;
    public static int MaxNeedPropSeekDistance = 7;
    public static int MaxNeedRoomSeekDistance = -1;
    /// <summary>
    /// Signs carry the direction: penalties are negative and bonuses such as MetNeedHappinessBonus
    /// and HappinessBonusBench are positive.
    /// </summary>
    public static float HappinessPenaltyThirst = -10.0f;
    public static float HappinessPenaltyNoToilet = -10.0f;
    public static float HappinessPenaltyLongQueue = -7.5f;
    public static float HappinessPenaltyStandingWait = -10.0f;
    public static float HappinessPenaltyFilthyFloor = -10.0f;
    public static float HappinessBonusBench = 1.5f;

    /// <summary>
    /// Twenty entries that never decrease, reaching 21; MaxNumberOfDialogsPerLevel below has twelve
    /// entries.
    /// </summary>
    public static int[] MaxNumberOfPatientsPerLevel = { 1, 3, 5, 7, 9, 10, 11, 12, 14, 16, 16, 17, 17, 18, 18, 19, 19, 20, 20, 21 };
    public static int InitialNumberOfDialogBlockedPatients = 3;
    public static int MaxNumberOfBlockedPatients = 3;
    public static int[] MaxNumberOfDialogsPerLevel = { 0, 1, 1, 1, 1, 1, 1, 1, 2, 2, 2, 2 };
    public static int RequiredLevelForFirstDialogPatient = 1;
    /// <summary>
    /// Both values scale GameTimeConstants units, so their size follows whatever those constants
    /// hold.
    /// </summary>
    public static float TimeToCureSpecialPatients = GameTimeConstants.Day;
    public static float TimeBetweenDialogPatients = 2.5f * GameTimeConstants.Minute;
    public static bool BlockedPatientsCountTowardsMax = false;
    public const int MaxBlockedIllnessLevelDifference = 0;

    public static int AdmissionBufferLimit = 4;
    public static int PatientGenerationSpeed = 3;

    public static int HospitalAdmissionSpeed = 8;
    public static float TimePerNewPatientInBuffer = 100f;

    public static int MaxSpecialPatientsInHospital = 4;
    public static int MaxVipPatientsInHospital = 3;
    public static float TimeSimulationGenerationSpeedMod = 5f;
    /// <summary>
    /// The request values are written as products of 60: 1 × 60 × 60 = 3600 and 6 × 60 × 60 = 21600
    /// for the two intervals, and 60 and 300 for the two request times.
    /// </summary>
    public static int SpecialPatientRequestInterval = 1 * 60 * 60;
    public static int VipPatientRequestInterval = 6 * 60 * 60;
    public static int SpecialPatientRequestTime = 1 * 60;
    public static int VipPatientRequestTime = 5 * 60;
    public static int AmbulanceUnlockLevel = 7;
    public const int AmbulanceSlotBasePrice = 75;
    public const int MaxAmbulanceSlots = 3;
    public const int MaxSpecialPatientsOffered = 4;

    public static int HelicopterUnlockLevel = 18;
    public static int VipFacilityUnlockCost = 8000;

    public static float InstantSpecialFacilityCostPerSecondShort = 0.0105f;
    public static float InstantSpecialFacilityCostPerSecondMid = 0.0044f;
    public static float InstantSpecialFacilityCostPerSecondLong = 0.0023f;

    public const int MinPatienGroupCount = 3;
    public const int MaxPatientGroupCount = 6;
    public const float TimeBetweenPatientsInGroup = 2f;

    //Reward after first day/session
    public static int NewHospitalInitialPatients = 1;


    public static int MinStaffAttribute = 5;
    public static int MaxStaffAttribute = 50;

    /// <summary>
    /// The distribution-point bounds follow the attribute limits: 3 × 5 = 15 for the minimum and
    /// (int)(2.5 × 50) = 125 for the maximum, with the cast dropping any fraction.
    /// </summary>
    public static int MinStaffDistributionPoints = 3 * MinStaffAttribute;
    public static int MaxStaffDistributionPoints = (int)(2.5f * MaxStaffAttribute);

    public static float StaffCostPerAttributePoint = 0.82f;
    public static int MinStaffMemberCost = 200;

    public static int HiringListHandymen = 5;
    public static int HiringListDoctors = 5;
    public static int HiringListStaffLevelVariation = 2;

    public static int StaffHappinessBonusCost = 125;
    /// <summary>
    /// (int)(100 / 3) truncates 33.33 to 33.
    /// </summary>
    public static int StaffHappinessBonusGain = (int)(MaxStaffHappiness / 3f);
    public static int MaxNumberOfInactiveStaff = 5;
    public static bool StaffHappinessInfluencesAttributes = true;
    /// <summary>
    /// Works out to 2 × 100 / 5 = 40.
    /// </summary>
    public static float UnhappyStaffThreshold = (2f * MaxStaffHappiness) / 5f;
    public static float MaxUnhappyStaffAttributeLoss = 0.5f;

    public static int ForceWorkHappinessLossPerEnergy = 1;

    public static int StaffEquipmentSlots = 2;

    public static int DoctorEnergyLossPerTreatment = -1;
    public static int DoctorHappinessLossPerTreatment = -1;

    public static float DoctorHappinessLossChance = 0.05f;
    public static float TiredDoctorMaxHappinessLossChanceMod = 0.15f;

    public static float MinStaffWanderingRestTime = 30;
    public static float MaxStaffWanderingRestTime = 180;
    public static float StaffMemberWanderingInterval = 5;

    public static int StaffRoomRestTime = 30;
    public static int BaseStaminaBonus = 15;
    public const float StaffRoomHappinessGained = 0.07f;

    /// <summary>
    /// Charisma happiness gain and doctor health gain reuse the staff attribute range of 5 to 50,
    /// converted to float at initialization.
    /// </summary>
    public static float MinDoctorCharismaHappinessGain = GalvoviaSettings.MinStaffAttribute;
    public static float MaxDoctorCharismaHappinessGain = GalvoviaSettings.MaxStaffAttribute;

    public static float MinDoctorHealthGain = GalvoviaSettings.MinStaffAttribute;
    public static float MaxDoctorHealthGain = GalvoviaSettings.MaxStaffAttribute;

    public const int ManualCurePremiumAdvisorCost = 10;

    public static int InstantStaffListRefreshCost = 10;
    public static float StaffListRefreshTime = 2 * GameTimeConstants.Hour;

    public static int BaseHandymanSupplies = 5;
    public static int CellFilthProtectionTime = 30;
    public static int BaseHandymanRange = 10;
    public static bool HandymanRangeIsBlock = true;

    public static float MinHandymanFixingTime = 15;
    public static float MaxHandymanFixingTime = 25;
    public static float HandymanResupplyTime = 15;
    public static float MaxHandymanCellCleanTime = 15;

    public static float HandymanTimeSimulationWanderingMod = 3.5f;
    public static int HandymanWanderingRange = 5;

    public static bool HandymenGetTired = false;
    /// <summary>
    /// Because this is a const, GameTimeConstants.Minute must itself be a compile-time constant;
    /// the same holds for Day and Hour in the const store refresh times further down.
    /// </summary>
    public const float DefaultEnergyTimer = GameTimeConstants.Minute * 8.0f; // default 8min
    public const float InstantRechargeCostPerSecond = 0.05f;

    public static int HandymanClosetStaffSlots = 2;
    public static float HandymanHappinessLossAmount = 0.1f;

    public static float ThoughtBubbleGroupsDistance = 4;
    public static float HappinessBonusNiceDoctor = 7.5f;
    public static float HappinessPenaltyUnkindDoctor = -12.5f;
    public static float HappinessPenaltyBadDoctor = -25.0f;
    public static bool MultipleSameThoughtsAllowed = false;

    public const int PaintShopUnlockLevel = 4;

    public static float RandomCommentInterval = 35.0f;
    public static float IllnessCommentInterval = 45.0f;
    public static float ThoughtCommentInterval = 40.0f;

    public static float SittingDownIdleAnimationsSpacing = 5;
    public static float RoomInteractionAnimationsSpacing = 5;

    public static int RoomQueueLimit = 1000;
    public static int RoomMoneyDisplayTreatmentsNum = 3;
    public static bool AreRoomPropsClickable = false;

    public static float ConstructionTimerFactor = 2;
    public static int MaxRoomCondition = 50;
    public static int ConditionCostPerPatient = 0;

    public static int RoomSublevelsPerLevel = 5;

    public static float RoomUpgradeTime = 120;
    public static bool RoomsCanBeDeleted = true;

    public static int MinPlayerLevelForDoctorThoughts = 0;
    public static bool SingleConstructionSiteAllowed = true;

    public static float InstantConstructionCostPerSecond = 0.0122f;
    public static float InstantConstructionCostMul = 2.6f;
    public static float InstantConstructionCostExp = 0.6f;
    public static float InstantConstructionCostAdd = -2;

    public static int MaxPropMoney = 100;
    /// <summary>
    /// Takes MaxPropMoney (100) as a float, once at initialization.
    /// </summary>
    public static float PropMoneyDisplayThreshold = MaxPropMoney;
    public static float PropRefundFactor = 0.5f;

    public static float RoomExpReward = 0.2f;
    public static float RegularPropExpReward = 0.05f;
    public static float PremiumPropExpReward = 12;
    public static float RoomUpgradeExpReward = 0.25f;
    public static int RoomRankUpExpReward = 250;
    public static float BlockPurchaseExpReward = 0.25f;

    public static int BaseRegularPatientExpReward = 10;
    public static float RegularPatientExpRewardPlayerLevelMod = 0.8f;

    public static int BaseSpecialPatientExpReward = 100;
    public static float SpecialPatientExpRewardPlayerLevelMod = 2.5f;

    public static int BaseSpecialPatientMoneyReward = 50;
    public static float SpecialPatientMoneyRewardPlayerLevelMod = 2.5f;

    public static int BaseVipPatientExpReward = 250;
    public static float VipPatientExpRewardPlayerLevelMod = 3f;

    public static int BaseVipPatientMoneyReward = 150;
    public static float VipPatientMoneyRewardPlayerLevelMod = 3f;

    public static float SpecialPatientReputationRewardMultiplier = 2;
    public static float VipPatientReputationRewardMultiplier = 4;

    public static int MaxStoredGifts = 5;
    /// <summary>
    /// Equals HappyPatientThreshold (about 65) as it stood at initialization, so
    /// HappyPatientThreshold must be declared earlier in the class.
    /// </summary>
    public static float RequiredPatientHappinessForGift = HappyPatientThreshold;
    public static int HappilyCuredPatientsForGift = 30;
    public static int HappilyCuredPatientsForGiftByLevelIncrease = 3;

    public const int BasicPackageSize = 3;
    public const int SuperPackageSize = 4;
    public const int EpicPackageSize = 3;

    public const float DailyStoreRefreshTime = GameTimeConstants.Day;
    public const int DailyStoreInstantRefreshCost = 20;
    public const int DailyStoreItems = 6;

    public const float DailyStoreBlueprintChance = 1.00f;
    public const int DailyStoreBlueprintSize = 4;
    public const int BlueprintStoreUnlockLevel = 5;
    public const float BlueprintStoreRefreshTime = 12 * GameTimeConstants.Hour;
    public const int BlueprintStoreMaxItemTypes = 3;
    public const int BlueprintStoreMaxSingleItemCount = 5;
    public const int BlueprintStoreMaxTotalItemCount = 10;

    public static int StartingWarehouseItemCount = 0;
    public static int CityWarehousePackageSize = 15;
    public static int PlayerWarehousePackageSize = 5;
    public static double WarehouseRestockInterval = 2 * GameTimeConstants.Minute;

    public static int InitialWarehouseStorageSlots = 10;
    public static int MaxWarehouseStorageSlots = 30;
    public static int BaseStorageSlotPrice = 2;
    public static float StorageSlotPriceMod = 1.5f;
    public static bool UnlimitedStorageSlotCapacity = true;

    public static int MaxEquipmentDurability = 100;
    public static int EquipmentUseDurabilityLoss = 0;

    public static int InitialWarehouseProductionSlots = 3;
    public static int MaxWarehouseProductionSlots = 6;

    /// <summary>
    /// The three entries match the gap between the initial 3 and the maximum 6 warehouse production
    /// slots.
    /// </summary>
    public static int[] WarehouseProductionSlotUnlockCosts = { 20, 80, 180 };
    public static float WarehouseProductionCostPerSecond = 0.0045f;

    public static bool BlueprintRVEnabled = true;
    public const float BaseCheaterRvInterval = 120f;

    public const int ResearchCraftingUnlockLevel = 12;
    public const int InstantBoosterUnlockLevel = 12;
    public const int TimedBoosterUnlockLevel = 15;
    public const int CraftingRecipeIngredients = 4;
    public const int InitialCraftingProductionSlots = 1;
    public static int MaxCraftingProductionSlots = 3;
    /// <summary>
    /// Each array has two entries, matching the gap between InitialCraftingProductionSlots (1) and
    /// MaxCraftingProductionSlots (3).
    /// </summary>
    public static int[] PharmaFactorySlotUnlockCosts = { 15, 40 };
    public static int[] BoosterLabSlotUnlockCosts = { 20, 50 };
    public static int Jokers_max_available = 2;

    public const int MaxPreviousGuesses = 15;
    public const int MaxResearchEnergy = 5;

    public const int DailyQuestHourOfDay = 8;

    public const bool ServerAnalyticsEnabled = false;
    public const float LocalAutoSaveInterval = 30f;
    public const float MaxServerAutoSaveInterval = 300f;
    public const float EventAutoSaveInterval = 30f;
    public const float PingInterval = 12f;
    public const float ConnectionLossTime = 72f;
    public const float ReconnectionAttemptTime = 24f;

    public const int RateGameDiamondsReward = 2;
    public const int RateGameInitialLevelShown = 8;
    public const float RateGameTimeBetweenDialogs = 172800f;

    public const float RefreshCurrentEventInterval = 30f;
    public const int MinPlayerLevelForEvents = 9;

    public static float TimeBetweenMusicTracks = 10f;

    public static long StartingMoney = 555555555;

    /// <summary>
    /// Forty-three ascending values in four commented rows; from 10000000 onward, each step adds
    /// 1500000.
    /// </summary>
    public static long[] PlayerLevels = { 700, 1300, 2000, 4000, 6000, 9000, 13500, 20000, 30000, 45000, 70000, // 1 - 11
        100000, 150000, 230000, 350000, 500000, 750000, 1050000, 1400000, 1800000, 2250000, 2750000, 3300000, // 12 - 23
        3900000, 4550000, 5400000, 6400000, 7500000, 8700000, 10000000, 11500000, 13000000, 14500000, // 24 - 33
        16000000, 17500000, 19000000, 20500000, 22000000, 23500000, 25000000, 26500000, 28000000, 29500000, // 34 - 43
        };

    public static int StartingExp = 0;

    public static int StartingReputation = 0;

    public static long StartingPremiumMoney = 888888888;

    // LOBBY 
    public static bool ShouldLowerCells = true;
    /// <summary>
    /// The vertical offsets differ in size: walls move down 0.001, cells move down 0.0025, cell
    /// filth moves up 0.0025 and grid item meshes move up 0.02.
    /// </summary>
    public static Vector3 CellLowerOffset = new Vector3(0, -0.0025f, 0);
    public static bool ShouldLowerWalls = true;
    public static Vector3 WallLowerOffset = new Vector3(0, -0.001f, 0);
    public static Vector3 GridItemMeshOffset = new Vector3(0, 0.02f, 0);

    public static bool ShouldRaiseCellFilth = true;
    public static Vector3 CellFilthRaiseOffset = new Vector3(0, 0.0025f, 0);
    public static bool CenterCameraOverRooms = true;

    public static bool OnlyShowNegativeThoughtBubbles = true;
    public static int PlayerActionsStored = 50;

    public static int FeedbackDialogLevelShown = 5;

    // Testing Properties
    public static bool IsTesting = false;
    public static bool ShouldRunSlowTests = false;

}
