/*
 * Holds the fixed catalogue of buildable room types: price, construction time, treatment cost and
 * duration, stored-money cap, props, staffing flags, footprint size, how many of each the player
 * may own by player level, and a list of upgrade levels. The static constructor builds the
 * category sets, the upgrade tables and every definition once. The type-to-definition dictionary
 * is left null and filled lazily by InitRoomInventory on the first lookup. Every per-type accessor
 * goes through GetRoomDefinition and returns a neutral value (0, false, null, empty string or size
 * 5) for types with no definition. Unlock and upgrade gating is derived from the per-level count
 * tables: GetRoomUnlockLevel finds the first level with a positive count, and
 * RoomLevelDefinition.GetRequiredLevel adds its own offset to that level.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoomDefinition
{
    /// <summary>
    /// One upgrade step of a room. Instances are built only in the static constructor, and one list
    /// can be shared by several room types, so a single object and its Id can describe a level of
    /// more than one room. The player level it needs is not stored; it is computed from the owning
    /// room's unlock level.
    /// </summary>
    public class RoomLevelDefinition
    {
        /// <summary>
        /// Counter shared by every RoomLevelDefinition. All instances are created once, in table
        /// order, in the static constructor, so Ids run 1, 2, 3 and so on: the four GpPharmaLevels
        /// entries get 1 to 4, the LabLevels entries 5 to 8, and so on.
        /// </summary>
        private static int IdGen = 1;

        public int Id;
        public int UpgradeCost;
        public int BlueprintCost;
        /// <summary>
        /// Every shown table passes 1 here.
        /// </summary>
        public int AllowedPatients;

        /// <summary>
        /// Number of player levels beyond the room type's unlock level at which this upgrade
        /// becomes available. It is read only through GetRequiredLevel. The default of 0 means the
        /// upgrade is available as soon as the room type unlocks.
        /// </summary>
        private int levelAfterConstruction;

        // % percentage reduction in treatment time
        public int TimeReduction;
        // % percentage increase in money
        public int IncomeBonus;
        // flat increase in max storage funds
        public int StorageIncrease;
        // % increase in radius
        public int RangeIncrease;

        /// <summary>
        /// The tables below pass arguments by position in this order: upgradeCost, blueprintCost,
        /// levelAfterConstruction, allowedPatients, incomeBonus, storageIncrease, rangeIncrease,
        /// timeReduction. That order differs from the field order above. For example, (700, 1, 4,
        /// 1, 0, 50, 0, -2) gives UpgradeCost 700, BlueprintCost 1, a 4-level offset, 1 patient, no
        /// income bonus, StorageIncrease 50, no range increase and TimeReduction -2.
        /// </summary>
        public RoomLevelDefinition(int upgradeCost, int blueprintCost,
        int levelAfterConstruction = 0,
        int allowedPatients = 1, int incomeBonus = 0,
        int storageIncrease = 0, int rangeIncrease = 0, int timeReduction = 0)
        {
            // Post-increment: the first instance receives 1 and leaves the counter at 2.
            Id = IdGen++;

            UpgradeCost = upgradeCost;
            BlueprintCost = blueprintCost;
            this.levelAfterConstruction = levelAfterConstruction;
            AllowedPatients = allowedPatients;
            IncomeBonus = incomeBonus;
            StorageIncrease = storageIncrease;
            TimeReduction = timeReduction;
            RangeIncrease = rangeIncrease;
        }

        /// <summary>
        /// The caller must pass the room type that owns this level, because the same instance is
        /// shared across types with different unlock levels. Example: the first GpPharmaLevels
        /// entry has offset 4. For GP, whose unlock level is 0, it needs player level 4. For
        /// Toilet, whose table first allows a room at level 3, the same object needs level 7,
        /// provided the scan in GetRoomUnlockLevel reaches 3.
        /// </summary>
        public int GetRequiredLevel(RoomType roomType)
        {
            // This returns 0 for types with no definition or no positive count in range, so the
            // offset then counts from level 0.
            int roomRequiredLevel = RoomDefinition.GetRoomUnlockLevel(roomType);
            return roomRequiredLevel + levelAfterConstruction;
        }
    }

    /// <summary>
    /// Category sets built by the static constructor, with RoomTypeComparer as the equality
    /// comparer. Among the registered types, every type except Reception belongs to exactly one of
    /// DiagnosisRooms, UtilityRooms and TreatmentRooms. PatientNeedsRooms is a subset of
    /// UtilityRooms.
    /// </summary>
    public static HashSet<RoomType> DiagnosisRooms;
    public static HashSet<RoomType> UtilityRooms;
    public static HashSet<RoomType> TreatmentRooms;
    public static HashSet<RoomType> PatientNeedsRooms;
    /// <summary>
    /// Membership here is independent of RoomLevels. Toilet, StaffRoom and Cafe are listed while
    /// their definitions still point at GpPharmaLevels, so GetRoomMaxLevel reports 4 for them.
    /// </summary>
    public static HashSet<RoomType> UnupgradeableRooms;

    /// <summary>
    /// These hold localization keys, not display text. GetRoomName, GetRoomShortName and
    /// GetRoomDescription pass them to LocalizationManager.GetText.
    /// </summary>
    public string Name;
    public string ShortName;
    public string Description;

    public int Price;
    /// <summary>
    /// Reception passes 0 here. Definitions that omit this value get the constructor default of 1.
    /// </summary>
    public int InitialConstructionTime;

    public int TreatmentCost;
    /// <summary>
    /// StaffRoom takes this from GalvoviaSettings.StaffRoomRestTime, read once when the static
    /// constructor runs.
    /// </summary>
    public int TreatmentTimeInSeconds;
    /// <summary>
    /// Definitions that omit maxStoredMoney get the constructor default of 100. These are GP,
    /// Pharmacy, Lab, Toilet, HandymanCloset, StaffRoom, Cafe and Reception.
    /// </summary>
    public int MaxStoredMoney;

    /// <summary>
    /// Each shown definition lists exactly one prop. GetRoomProps hands out this same list object.
    /// </summary>
    public List<PropType> Props;

    // how many rooms of the type are allowed per player level.
    // key = player level from which the count applies, value = allowed room count
    // 0, 1 means from {PlayerLevel=0} you can have 1 room of the type.
    public Dictionary<int, int> AllowedRoomsPerLevel;

    /// <summary>
    /// RequiresDoctor is true for every medical room and for Reception, and false for Toilet,
    /// HandymanCloset, StaffRoom and Cafe.
    /// </summary>
    public bool RequiresDoctor;
    /// <summary>
    /// True only for Pharmacy, TreatmentRoom, Ward, Ultrasound, CT and Reception.
    /// </summary>
    public bool DoctorIsNurse;

    // upgrade levels
    public List<RoomLevelDefinition> RoomLevels;

    /// <summary>
    /// HandymanCloset uses 0, StaffRoom and Cafe use 2, and every other definition uses 1.
    /// </summary>
    public int AllowedPeople;

    /// <summary>
    /// The shown values are 3, 5 or 7. GetRoomSize returns 5 for unknown types, the same as the
    /// constructor default.
    /// </summary>
    public int Size;

    /// <summary>
    /// Upgrade tables, each reused by the room types in its name. A definition stores the list
    /// reference, so editing one of these lists or its entries changes every room type that points
    /// at it.
    /// </summary>
    private static List<RoomLevelDefinition> GpPharmaLevels;
    private static List<RoomLevelDefinition> LabLevels;
    private static List<RoomLevelDefinition> TreatmentEntLevels;
    private static List<RoomLevelDefinition> XrayPulmoLevels;
    private static List<RoomLevelDefinition> WardCardioLevels;
    private static List<RoomLevelDefinition> GastroORPsyLevels;
    private static List<RoomLevelDefinition> UltraMriOphtaLevels;
    private static List<RoomLevelDefinition> DermaCTLevels;
    private static List<RoomLevelDefinition> LaserLevels;

    // holds values for all types of HandyCloset rooms, the core definitions get built and set
    // into the room
    private static List<RoomLevelDefinition> HandymanClosetLevelHolders;

    /// <summary>
    /// One instance per room type, created by the static constructor and indexed by
    /// InitRoomInventory. Outside code reaches them only through the static accessors.
    /// </summary>
    private static RoomDefinition GPDefinition;
    private static RoomDefinition PharmacyDefinition;
    private static RoomDefinition LabDefinition;
    private static RoomDefinition TreatmentRoomDefinition;
    private static RoomDefinition ORLDefinition;
    private static RoomDefinition XRayDefinition;
    private static RoomDefinition PulmoDefinition;
    private static RoomDefinition WardDefinition;
    private static RoomDefinition CardiologistDefinition;
    private static RoomDefinition PsychiatristDefinition;
    private static RoomDefinition OperatingRoomDefinition;
    private static RoomDefinition GastroDefinition;
    private static RoomDefinition MRIDefinition;
    private static RoomDefinition UltrasoundDefinition;
    private static RoomDefinition OphtamologyDefinition;
    private static RoomDefinition DermatologyDefinition;
    private static RoomDefinition CTDefinition;
    private static RoomDefinition LaserDefinition;
    private static RoomDefinition ToiletDefinition;
    private static RoomDefinition HandymanClosetDefinition;
    private static RoomDefinition StaffRoomDefinition;
    private static RoomDefinition CafeDefinition;
    private static RoomDefinition ReceptionDefinition;

    /// <summary>
    /// This stays null until the first call that needs it. A RoomType that InitRoomInventory does
    /// not add gets null from GetRoomDefinition and the fallback value from every accessor.
    /// </summary>
    private static Dictionary<RoomType, RoomDefinition> RoomDefinitions;

    /// <summary>
    /// Runs once, before any static member is used, so the sets, tables and definitions are in
    /// place when a public method runs. Each upgrade table is built before the definitions that
    /// reference it; a definition created earlier would capture a null list.
    /// </summary>
    static RoomDefinition()
    {
        DiagnosisRooms = new HashSet<RoomType>(
            new List<RoomType>()
            {
                RoomType.GP,
                RoomType.MRI,
                RoomType.Pulmo,
                RoomType.XRay,
                RoomType.Cardiologist,
                RoomType.Psychologist,
                RoomType.ORL,
                RoomType.Gastro,
                RoomType.Lab,
                RoomType.Ophtamology,
                RoomType.CT
            }, new RoomTypeComparer());
        UtilityRooms = new HashSet<RoomType>(
            new List<RoomType>()
            {
                RoomType.Cafe,
                RoomType.Toilet,
                RoomType.HandymanCloset,
                RoomType.StaffRoom,
            }, new RoomTypeComparer());
        TreatmentRooms = new HashSet<RoomType>(
            new List<RoomType>()
            {
                RoomType.Pharmacy,
                RoomType.Ward,
                RoomType.TreatmentRoom,
                RoomType.OperatingRoom,
                RoomType.Ultrasound,
                RoomType.Laser,
                RoomType.Dermatology

            }, new RoomTypeComparer());
        // patient needs required rooms
        PatientNeedsRooms = new HashSet<RoomType>(
            new List<RoomType>()
            {
                RoomType.Cafe,
                RoomType.Toilet,
            }, new RoomTypeComparer());

        // Which rooms cannot be upgraded
        UnupgradeableRooms = new HashSet<RoomType>(
            new List<RoomType>()
            {
                RoomType.Cafe,
                RoomType.Toilet,
                RoomType.StaffRoom,
                RoomType.Reception,
                RoomType.HandymanCloset
            }, new RoomTypeComparer());

        // Columns follow the RoomLevelDefinition constructor order. This table is used by GP,
        // Pharmacy, Toilet, StaffRoom and Cafe, so all five share the same four entry objects and
        // Ids.
        GpPharmaLevels = new List<RoomLevelDefinition>()
                {
                    new RoomLevelDefinition(700, 1,  4,   1,  0,  50,  0,   -2),
                    new RoomLevelDefinition(3000,  2,  8,   1,  5,   0,   0,  -2),
                    new RoomLevelDefinition(9000,  4, 12,   1,  5,  50,   0,   0),
                    new RoomLevelDefinition(27000, 8, 17,   1,  6,  60,   0,  -2)
                };

        // Used only by Lab. Lab's unlock level is 2, so its offsets 4, 8, 12 and 17 become
        // required levels 6, 10, 14 and 19.
        LabLevels = new List<RoomLevelDefinition>()
                {
                    new RoomLevelDefinition(900, 1,   4,  1,  0,  60,  0,   -3),
                    new RoomLevelDefinition(3500,  2,  8,   1,  6,   0,   0,   -3),
                    new RoomLevelDefinition(10000,  4, 12,   1,  6,  60,   0,   0),
                    new RoomLevelDefinition(30000, 8, 17,   1,  7,  70,   0,   -4)
                };

        // Shared by TreatmentRoom and ORL. With TreatmentRoom unlocking at 6, the offsets 2, 5, 8
        // and 12 become required levels 8, 11, 14 and 18.
        TreatmentEntLevels = new List<RoomLevelDefinition>()
                {
                    new RoomLevelDefinition(1500,  1,  2,   1,  0,  90,  0,   -5),
                    new RoomLevelDefinition(6000,  2,  5,   1, 10,   0,   0,   -5),
                    new RoomLevelDefinition(18000,  4,  8,  1, 10,  90,   0,   0),
                    new RoomLevelDefinition(45000,  8, 12,  1, 12, 120,   0,   -5)
                };

        // Shared by XRay and Pulmo. Each type adds the offsets to its own unlock level: 9 for XRay
        // and 11 for Pulmo.
        XrayPulmoLevels = new List<RoomLevelDefinition>()
                {
                    new RoomLevelDefinition(3000,  1,  2,   1,  0,  120,  0,   -4),
                    new RoomLevelDefinition(11000,  2,  5,   1, 12,    0,   0,   -4),
                    new RoomLevelDefinition(35000,  4,  8,   1, 12,  120,   0,   0),
                    new RoomLevelDefinition(90000,  8, 12,   1, 15,  150,   0,   -5)
                };

        // Shared by Ward and Cardiologist.
        WardCardioLevels = new List<RoomLevelDefinition>()
                {
                    new RoomLevelDefinition(6000,  1,  2,   1,  0,  150,  0,   -5),
                    new RoomLevelDefinition(23000,  2,  5,   1, 15,    0,   0,   -5),
                    new RoomLevelDefinition(70000,  4,  8,   1, 15,  150,   0,   0),
                    new RoomLevelDefinition(180000, 8, 12,   1, 18,  180,   0,   -5)
                };

        // Shared by Psychologist, OperatingRoom and Gastro.
        GastroORPsyLevels = new List<RoomLevelDefinition>()
                {
                    new RoomLevelDefinition(18000,  1,  2,   1,  0,  280,  0,   -6),
                    new RoomLevelDefinition(60000,  2,  5,   1, 30,    0,   0,   -6),
                    new RoomLevelDefinition(150000,  4,  8,   1, 30,  280,   0,   0),
                    new RoomLevelDefinition(350000, 8, 12,   1, 40,  400,   0,   -6)
                };

        // Shared by Ultrasound, MRI and Ophtamology.
        UltraMriOphtaLevels = new List<RoomLevelDefinition>()
                {
                    new RoomLevelDefinition(60000,  1,  3,   1,   0,  400,  0,  -8),
                    new RoomLevelDefinition(120000,  2,  5,   1,  50,    0,   0,  -8),
                    new RoomLevelDefinition(250000,  4,  7,   1,  50,  400,   0,  0),
                    new RoomLevelDefinition(600000,  8,  9,   1,  65,  500,   0,  -8)
                };

        // Shared by Dermatology and CT.
        DermaCTLevels = new List<RoomLevelDefinition>()
                {
                    new RoomLevelDefinition(100000,  1,  2,   1,  0,  600,  0,   -8),
                    new RoomLevelDefinition(200000,  2,  4,   1, 70,    0,   0,   -8),
                    new RoomLevelDefinition(400000,  4,  6,  1,  70,  600,   0,   0),
                    new RoomLevelDefinition(1000000,  8,  8,  1, 90,  800,   0,   -8)
                };


        // Used only by Laser. Every entry has offset 2, so all four upgrades share the same
        // required level. The order of upgrades then depends only on the caller stepping through
        // the list with GetNextRoomLevel.
        LaserLevels = new List<RoomLevelDefinition>()
                {
                    new RoomLevelDefinition(150000,  1,  2,  1,  0,  700,  0, -9),
                    new RoomLevelDefinition(300000,  2,  2,  1, 90,    0,  0, -9),
                    new RoomLevelDefinition(600000,  4,  2,  1, 90,  800,  0,  0),
                    new RoomLevelDefinition(1500000,  8, 2,  1, 120,  900, 0, -9)
                };


        // An empty table, so GetRoomMaxLevel returns 0 and GetNextRoomLevel returns null for
        // HandymanCloset.
        HandymanClosetLevelHolders = new List<RoomLevelDefinition>() { };
        // The AllowedRoomsPerLevel keys are the player levels where the allowed count changes. GP
        // allows 1 room from level 0, 2 from level 3 and 3 from level 9, as GetAllowedRoomsForType
        // resolves.
        GPDefinition = new RoomDefinition(Name: "ROOM_DEF_GP_NAME",
            ShortName: "ROOM_DEF_GP_SHORTNAME",
            Description: "ROOM_DEF_GP_DESCRIPTION",
            Price: 1500, InitialConstructionTime: 300,
            TreatmentCost: 15, TreatmentTimeInSeconds: 25,
            Props: new List<PropType>(){
                        PropType.GPCenterProp
            },
            AllowedRoomsPerLevel: new Dictionary<int, int>
            {
                {0, 1},
                {3, 2},
                {9, 3}
            },
            RequiresDoctor: true, DoctorIsNurse: false,
            RoomLevels: GpPharmaLevels,
            AllowedPeople: 1,
            Size: 5
        );

        // Shares GpPharmaLevels with GP, so its upgrade entries are the same objects. Its counts
        // step up at levels 4 and 8.
        PharmacyDefinition = new RoomDefinition(Name: "ROOM_DEF_PHARMACY_NAME",
            ShortName: "ROOM_DEF_PHARMACY_SHORTNAME",
            Description: "ROOM_DEF_PHARMACY_DESCRIPTION",
            Price: 2000,
            InitialConstructionTime: 420,
            TreatmentCost: 20,
            TreatmentTimeInSeconds: 30,
            Props: new List<PropType>(){
                        PropType.PharmacyCenterProp
            },
            AllowedRoomsPerLevel: new Dictionary<int, int>
            {
                {0, 1},
                {4, 2},
                {8, 3}
            },
            RequiresDoctor: true, DoctorIsNurse: true,
            RoomLevels: GpPharmaLevels,
            AllowedPeople: 1,
            Size: 5
        );
        // The first key is 2, so Lab unlocks at level 2, and GetAllowedRoomsForType returns 0
        // below that.
        LabDefinition = new RoomDefinition(Name: "ROOM_DEF_LAB_NAME",
        ShortName: "ROOM_DEF_LAB_SHORTNAME",
        Description: "ROOM_DEF_LAB_DESCRIPTION",
        Price: 1800, InitialConstructionTime: 300,
        TreatmentCost: 30, TreatmentTimeInSeconds: 40,
        Props: new List<PropType>(){
                        PropType.LabCenterProp
        },
        AllowedRoomsPerLevel: new Dictionary<int, int>
        {
            {2, 1},
            {7, 2},
            {14, 3}
        },
        RequiresDoctor: true, DoctorIsNurse: false,
        RoomLevels: LabLevels,
        AllowedPeople: 1,
        Size: 5
        );
        // This is the first definition here to pass maxStoredMoney; the ones above use the default
        // of 100.
        TreatmentRoomDefinition = new RoomDefinition(Name: "ROOM_DEF_TREATMENT_NAME",
            ShortName: "ROOM_DEF_TREATMENT_SHORTNAME",
            Description: "ROOM_DEF_TREATMENT_DESCRIPTION",
            Price: 3500,
            InitialConstructionTime: 900,
            TreatmentCost: 35,
            TreatmentTimeInSeconds: 50,
            maxStoredMoney: 200,
            Props: new List<PropType>(){
                        PropType.InfirmaryCenterProp
            },
            AllowedRoomsPerLevel: new Dictionary<int, int>
            {
                {6, 1},
                {11, 2},
            },
            RequiresDoctor: true, DoctorIsNurse: true,
            RoomLevels: TreatmentEntLevels,
            AllowedPeople: 1,
            Size: 5
        );

        // A single key, so the allowed count stays at 1 from level 7 onward.
        ORLDefinition = new RoomDefinition(Name: "ROOM_DEF_ENT_NAME",
            ShortName: "ROOM_DEF_ENT_SHORTNAME",
            Description: "ROOM_DEF_ENT_DESCRIPTION",
            Price: 5000, InitialConstructionTime: 1500,
            TreatmentCost: 40, TreatmentTimeInSeconds: 50,
            maxStoredMoney: 200,
            Props: new List<PropType>(){
                        PropType.ORLCenterProp
            },
            AllowedRoomsPerLevel: new Dictionary<int, int>
            {
                {7, 1},
            },
            RequiresDoctor: true, DoctorIsNurse: false,
            RoomLevels: TreatmentEntLevels,
            AllowedPeople: 1,
            Size: 5
        );

        // Size 7, larger than the default 5. The allowed count rises to 2 at level 15.
        XRayDefinition = new RoomDefinition(Name: "ROOM_DEF_XRAY_NAME",
            ShortName: "ROOM_DEF_XRAY_SHORTNAME",
            Description: "ROOM_DEF_XRAY_DESCRIPTION",
            Price: 15000, InitialConstructionTime: 2700,
            TreatmentCost: 45, TreatmentTimeInSeconds: 45,
            maxStoredMoney: 400,
            Props: new List<PropType>(){
                        PropType.XRayCenterProp
            },
            AllowedRoomsPerLevel: new Dictionary<int, int>
            {
                {9, 1},
                {15, 2},
            },
            RequiresDoctor: true, DoctorIsNurse: false,
            RoomLevels: XrayPulmoLevels,
            AllowedPeople: 1,
            Size: 7
        );

        PulmoDefinition = new RoomDefinition(Name: "ROOM_DEF_PULMO_NAME",
            ShortName: "ROOM_DEF_PULMO_SHORTNAME",
            Description: "ROOM_DEF_PULMO_DESCRIPTION",
            Price: 22000, InitialConstructionTime: 3600,
            TreatmentCost: 50, TreatmentTimeInSeconds: 45,
            maxStoredMoney: 350,
            Props: new List<PropType>(){
                        PropType.PulmoCenterProp
            },
            AllowedRoomsPerLevel: new Dictionary<int, int>
            {
                {11, 1},
            },
            RequiresDoctor: true, DoctorIsNurse: false,
            RoomLevels: XrayPulmoLevels,
            AllowedPeople: 1,
            Size: 5
        );

        // Counts step from 1 at level 13 to 2 at level 20.
        WardDefinition = new RoomDefinition(Name: "ROOM_DEF_WARD_NAME",
            ShortName: "ROOM_DEF_WARD_SHORTNAME",
            Description: "ROOM_DEF_WARD_DESCRIPTION",
            Price: 30000, InitialConstructionTime: 7200,
            TreatmentCost: 50, TreatmentTimeInSeconds: 45,
            maxStoredMoney: 600,
            Props: new List<PropType>(){
                        PropType.WardCenterProp
            },
            AllowedRoomsPerLevel: new Dictionary<int, int>
            {
                {13, 1},
                {20, 2},
            },
            RequiresDoctor: true, DoctorIsNurse: true,
            RoomLevels: WardCardioLevels,
            AllowedPeople: 1,
            Size: 5
        );

        CardiologistDefinition = new RoomDefinition(Name: "ROOM_DEF_CARDIO_NAME",
            ShortName: "ROOM_DEF_CARDIO_SHORTNAME",
            Description: "ROOM_DEF_CARDIO_DESCRIPTION",
            Price: 55000, InitialConstructionTime: 10800,
            TreatmentCost: 60, TreatmentTimeInSeconds: 55,
            maxStoredMoney: 600,
            Props: new List<PropType>(){
                        PropType.CardioCenterProp
            },
            AllowedRoomsPerLevel: new Dictionary<int, int>
            {
                {14, 1},
            },
            RequiresDoctor: true, DoctorIsNurse: false,
            RoomLevels: WardCardioLevels,
            AllowedPeople: 1,
            Size: 5
        );


        PsychiatristDefinition = new RoomDefinition(Name: "ROOM_DEF_PSY_NAME",
            ShortName: "ROOM_DEF_PSY_SHORTNAME",
            Description: "ROOM_DEF_PSY_DESCRIPTION",
            Price: 90000, InitialConstructionTime: 14400,
            TreatmentCost: 90, TreatmentTimeInSeconds: 55,
            maxStoredMoney: 900,
            Props: new List<PropType>(){
                        PropType.PsychiatristCenterProp
            },
            AllowedRoomsPerLevel: new Dictionary<int, int>
            {
                {16, 1},
            },
            RequiresDoctor: true, DoctorIsNurse: false,
            RoomLevels: GastroORPsyLevels,
            AllowedPeople: 1,
            Size: 5
        );

        // RoomType.OperatingRoom is registered with this definition.
        OperatingRoomDefinition = new RoomDefinition(Name: "ROOM_DEF_OPERATING_NAME",
            ShortName: "ROOM_DEF_OPERATING_SHORTNAME",
            Description: "ROOM_DEF_OPERATING_DESCRIPTION",
            Price: 200000, InitialConstructionTime: 21600,
            TreatmentCost: 75, TreatmentTimeInSeconds: 55,
            maxStoredMoney: 1000,
            Props: new List<PropType>(){
                        PropType.ORCenterProp
            },
            AllowedRoomsPerLevel: new Dictionary<int, int>
            {
                {18, 1},
            },
            RequiresDoctor: true, DoctorIsNurse: false,
            RoomLevels: GastroORPsyLevels,
            AllowedPeople: 1,
            Size: 7
        );

        GastroDefinition = new RoomDefinition(Name: "ROOM_DEF_GASTRO_NAME",
            ShortName: "ROOM_DEF_GASTRO_SHORTNAME",
            Description: "ROOM_DEF_GASTRO_DESCRIPTION",
            Price: 270000, InitialConstructionTime: 28800,
            TreatmentCost: 120, TreatmentTimeInSeconds: 55,
            maxStoredMoney: 1200,
            Props: new List<PropType>(){
                        PropType.GastrologistCenterProp
            },
            AllowedRoomsPerLevel: new Dictionary<int, int>
            {
                {19, 1},
            },
            RequiresDoctor: true, DoctorIsNurse: false,
            RoomLevels: GastroORPsyLevels,
            AllowedPeople: 1,
            Size: 5
        );

        // The unlock key of 23 must fall within the scan range of GetRoomUnlockLevel for its
        // upgrade offsets to count from 23 rather than from 0.
        MRIDefinition = new RoomDefinition(Name: "ROOM_DEF_MRI_NAME",
            ShortName: "ROOM_DEF_MRI_SHORTNAME",
            Description: "ROOM_DEF_MRI_DESCRIPTION",
            Price: 450000, InitialConstructionTime: 57600,
            TreatmentCost: 300, TreatmentTimeInSeconds: 80,
            maxStoredMoney: 1800,
            Props: new List<PropType>(){
                        PropType.MRICenterProp
            },
            AllowedRoomsPerLevel: new Dictionary<int, int>
            {
                {23, 1},
            },
            RequiresDoctor: true, DoctorIsNurse: false,
            RoomLevels: UltraMriOphtaLevels,
            AllowedPeople: 1,
            Size: 7
        );


        UltrasoundDefinition = new RoomDefinition(Name: "ROOM_DEF_ULTRASOUND_NAME",
            ShortName: "ROOM_DEF_ULTRASOUND_SHORTNAME",
            Description: "ROOM_DEF_ULTRASOUND_DESCRIPTION",
            Price: 350000, InitialConstructionTime: 50400,
            TreatmentCost: 150, TreatmentTimeInSeconds: 80,
            maxStoredMoney: 1500,
            Props: new List<PropType>(){
                        PropType.UltrasoundCenterProp
            },
            AllowedRoomsPerLevel: new Dictionary<int, int>
            {
                {21, 1},
            },
            RequiresDoctor: true, DoctorIsNurse: true,
            RoomLevels: UltraMriOphtaLevels,
            AllowedPeople: 1,
            Size: 5
        );

        OphtamologyDefinition = new RoomDefinition(Name: "ROOM_DEF_OPHTAMOLOGY_NAME",
            ShortName: "ROOM_DEF_OPHTAMOLOGY_SHORTNAME",
            Description: "ROOM_DEF_OPHTAMOLOGY_DESCRIPTION",
            Price: 600000, InitialConstructionTime: 86400,
            TreatmentCost: 300, TreatmentTimeInSeconds: 80,
            maxStoredMoney: 2500,
            Props: new List<PropType>(){
                        PropType.OphtamologyCenterProp
            },
            AllowedRoomsPerLevel: new Dictionary<int, int>
            {
                {26, 1},
            },
            RequiresDoctor: true, DoctorIsNurse: false,
            RoomLevels: UltraMriOphtaLevels,
            AllowedPeople: 1,
            Size: 5
        );

        DermatologyDefinition = new RoomDefinition(Name: "ROOM_DEF_DERMATOLOGY_NAME",
            ShortName: "ROOM_DEF_DERMATOLOGY_SHORTNAME",
            Description: "ROOM_DEF_DERMATOLOGY_DESCRIPTION",
            Price: 780000, InitialConstructionTime: 129600,
            TreatmentCost: 350, TreatmentTimeInSeconds: 80,
            maxStoredMoney: 2000,
            Props: new List<PropType>(){
                        PropType.DermatologyCenterProp
            },
            AllowedRoomsPerLevel: new Dictionary<int, int>
            {
                {29, 1},
            },
            RequiresDoctor: true, DoctorIsNurse: false,
            RoomLevels: DermaCTLevels,
            AllowedPeople: 1,
            Size: 5
        );

        // DoctorIsNurse is true here, unlike Dermatology, which shares DermaCTLevels with CT.
        CTDefinition = new RoomDefinition(Name: "ROOM_DEF_CTSCAN_NAME",
            ShortName: "ROOM_DEF_CTSCAN_SHORTNAME",
            Description: "ROOM_DEF_CTSCAN_DESCRIPTION",
            Price: 1000000, InitialConstructionTime: 172800,
            TreatmentCost: 350, TreatmentTimeInSeconds: 80,
            maxStoredMoney: 3000,
            Props: new List<PropType>(){
                        PropType.CTCenterProp
            },
            AllowedRoomsPerLevel: new Dictionary<int, int>
            {
                {32, 1},
            },
            RequiresDoctor: true, DoctorIsNurse: true,
            RoomLevels: DermaCTLevels,
            AllowedPeople: 1,
            Size: 7
        );

        // Has the highest price and construction time in the table and uses its own LaserLevels.
        LaserDefinition = new RoomDefinition(Name: "ROOM_DEF_LASER_NAME",
            ShortName: "ROOM_DEF_LASER_SHORTNAME",
            Description: "ROOM_DEF_LASER_DESCRIPTION",
            Price: 2000000, InitialConstructionTime: 259200,
            TreatmentCost: 500, TreatmentTimeInSeconds: 90,
            maxStoredMoney: 5000,
            Props: new List<PropType>(){
                        PropType.LaserCenterProp
            },
            AllowedRoomsPerLevel: new Dictionary<int, int>
            {
                {35, 1},
            },
            RequiresDoctor: true, DoctorIsNurse: false,
            RoomLevels: LaserLevels,
            AllowedPeople: 1,
            Size: 7
        );

        // The allowed count grows in seven steps, from 1 toilet at level 3 to 7 at level 36. No
        // toilet is allowed below level 3.
        ToiletDefinition = new RoomDefinition(Name: "ROOM_DEF_TOILET_NAME",
            ShortName: "ROOM_DEF_TOILET_SHORTNAME",
            Description: "ROOM_DEF_TOILET_DESCRIPTION",
            Price: 1500, InitialConstructionTime: 180,
            TreatmentCost: 0, TreatmentTimeInSeconds: 15,
            Props: new List<PropType>(){
                        PropType.ToiletCenterProp
            },
            AllowedRoomsPerLevel: new Dictionary<int, int>
            {
                { 3,  1},
                { 8,  2},
                { 12, 3},
                { 17, 4},
                { 21, 5},
                { 31, 6},
                { 36, 7},
            },
            RequiresDoctor: false, DoctorIsNurse: false,
            RoomLevels: GpPharmaLevels,
            AllowedPeople: 1,
            Size: 3
        );

        // Two closets are allowed from level 0, rising to 11 at level 38. AllowedPeople is 0, and
        // RoomLevels is the empty HandymanClosetLevelHolders list.
        HandymanClosetDefinition = new RoomDefinition(Name: "ROOM_DEF_HANDYCLOSET_NAME",
            ShortName: "ROOM_DEF_HANDYCLOSET_SHORTNAME",
            Description: "ROOM_DEF_HANDYCLOSET_DESCRIPTION",
            Price: 800, InitialConstructionTime: 120,
            TreatmentCost: 0, TreatmentTimeInSeconds: 0,
            Props: new List<PropType>(){
                        PropType.HandyCenterProp
            },
            AllowedRoomsPerLevel: new Dictionary<int, int>
            {
                {0, 2},
                {5, 3},
                {9, 4},
                {11,5},
                {14,6},
                {16,7},
                {20,8},
                {22,9},
                {34,10},
                {38,11}
            },
            RequiresDoctor: false, DoctorIsNurse: false,
            RoomLevels: HandymanClosetLevelHolders,
            AllowedPeople: 0,
            Size: 3
        );

        // Uses GalvoviaSettings.StaffRoomRestTime as its duration, so a change to that setting
        // takes effect only if it is set before this static constructor runs.
        StaffRoomDefinition = new RoomDefinition(Name: "ROOM_DEF_STAFFROOM_NAME",
            ShortName: "ROOM_DEF_STAFFROOM_SHORTNAME",
            Description: "ROOM_DEF_STAFFROOM_DESCRIPTION",
            Price: 3000, InitialConstructionTime: 450,
            TreatmentCost: 0, TreatmentTimeInSeconds: GalvoviaSettings.StaffRoomRestTime,
            Props: new List<PropType>(){
                        PropType.StaffRoomCenterProp
            },
            AllowedRoomsPerLevel: new Dictionary<int, int>
            {
                {3,  1},
                {10, 2}
            },
            RequiresDoctor: false, DoctorIsNurse: false,
            RoomLevels: GpPharmaLevels,
            AllowedPeople: 2,
            Size: 5
        );

        // One cafe is allowed from level 10 and two from level 17.
        CafeDefinition = new RoomDefinition(Name: "ROOM_DEF_CAFE_NAME",
            ShortName: "ROOM_DEF_CAFE_SHORTNAME",
            Description: "ROOM_DEF_CAFE_DESCRIPTION",
            Price: 10000, InitialConstructionTime: 5400,
            TreatmentCost: 10, TreatmentTimeInSeconds: 20,
            Props: new List<PropType>(){
                        PropType.CafeCenterProp
            },
            AllowedRoomsPerLevel: new Dictionary<int, int>
            {
                {10, 1},
                {17, 2}
            },
            RequiresDoctor: false, DoctorIsNurse: false,
            RoomLevels: GpPharmaLevels,
            AllowedPeople: 2,
            Size: 7
        );


        // Construction time is 0, and RoomLevels is a fresh empty list, so Reception has no
        // upgrades. Two receptions are allowed from level 0, 3 from level 4 and 4 from level 8.
        ReceptionDefinition = new RoomDefinition(Name: "ROOM_DEF_RECEPTION_NAME",
            ShortName: "ROOM_DEF_RECEPTION_SHORTNAME",
            Description: "ROOM_DEF_RECEPTION_DESCRIPTION",
            Price: 500, InitialConstructionTime: 0,
            TreatmentCost: 0, TreatmentTimeInSeconds: 10,
            Props: new List<PropType>(){
                        PropType.LobbyDesk
            },
            AllowedRoomsPerLevel: new Dictionary<int, int>
            {
                { 0, 2},
                { 4, 3},
                { 8, 4}
            },
            RequiresDoctor: true, DoctorIsNurse: true,
            RoomLevels: new List<RoomDefinition.RoomLevelDefinition>() { },
            AllowedPeople: 1,
            Size: 3
        );


        // The explicit null makes the first accessor call run InitRoomInventory. Its dictionary is
        // filled from the definition fields assigned above.
        RoomDefinitions = null;
    }

    /// <summary>
    /// Stores each argument as given; the Props, AllowedRoomsPerLevel and RoomLevels references are
    /// kept, not copied. The defaults are empty strings, InitialConstructionTime 1, maxStoredMoney
    /// 100, null collections, one person and size 5. Callers using named arguments must spell the
    /// lower-case maxStoredMoney name.
    /// </summary>
    public RoomDefinition(string Name = "",
        string ShortName = "",
        string Description = "",
        int Price = 0,
        int InitialConstructionTime = 1,
        int TreatmentCost = 0,
        int TreatmentTimeInSeconds = 0,
        int maxStoredMoney = 100,
        List<PropType> Props = null,
        Dictionary<int, int> AllowedRoomsPerLevel = null,
        bool RequiresDoctor = false,
        bool DoctorIsNurse = false,
        List<RoomLevelDefinition> RoomLevels = null,
        int AllowedPeople = 1,
        int Size = 5
        )
    {

        this.Name = Name;
        this.ShortName = ShortName;
        this.Description = Description;
        this.Price = Price;
        this.MaxStoredMoney = maxStoredMoney;
        this.InitialConstructionTime = InitialConstructionTime;
        this.TreatmentCost = TreatmentCost;
        this.TreatmentTimeInSeconds = TreatmentTimeInSeconds;
        this.Props = Props;
        this.AllowedRoomsPerLevel = AllowedRoomsPerLevel;
        this.RequiresDoctor = RequiresDoctor;
        this.DoctorIsNurse = DoctorIsNurse;
        this.RoomLevels = RoomLevels;
        this.AllowedPeople = AllowedPeople;
        this.Size = Size;
    }

    /// <summary>
    /// Builds the lookup from RoomType to the definitions created by the static constructor, keyed
    /// with RoomTypeComparer. Dictionary.Add throws on a repeated key, so each type may appear
    /// once. RoomType.Psychologist maps to PsychiatristDefinition. Every caller first checks that
    /// RoomDefinitions is null.
    /// </summary>
    private static void InitRoomInventory()
    {
        RoomDefinitions = new Dictionary<RoomType, RoomDefinition>(new RoomTypeComparer());
        RoomDefinitions.Add(RoomType.GP, GPDefinition);
        RoomDefinitions.Add(RoomType.ORL, ORLDefinition);
        RoomDefinitions.Add(RoomType.MRI, MRIDefinition);
        RoomDefinitions.Add(RoomType.Pharmacy, PharmacyDefinition);
        RoomDefinitions.Add(RoomType.Lab, LabDefinition);
        RoomDefinitions.Add(RoomType.Pulmo, PulmoDefinition);
        RoomDefinitions.Add(RoomType.XRay, XRayDefinition);
        RoomDefinitions.Add(RoomType.Toilet, ToiletDefinition);
        RoomDefinitions.Add(RoomType.HandymanCloset, HandymanClosetDefinition);
        RoomDefinitions.Add(RoomType.Cafe, CafeDefinition);
        RoomDefinitions.Add(RoomType.StaffRoom, StaffRoomDefinition);
        RoomDefinitions.Add(RoomType.OperatingRoom, OperatingRoomDefinition);
        RoomDefinitions.Add(RoomType.TreatmentRoom, TreatmentRoomDefinition);
        RoomDefinitions.Add(RoomType.Cardiologist, CardiologistDefinition);
        RoomDefinitions.Add(RoomType.Ward, WardDefinition);
        RoomDefinitions.Add(RoomType.Psychologist, PsychiatristDefinition);
        RoomDefinitions.Add(RoomType.Gastro, GastroDefinition);
        RoomDefinitions.Add(RoomType.Reception, ReceptionDefinition);
        RoomDefinitions.Add(RoomType.Laser, LaserDefinition);
        RoomDefinitions.Add(RoomType.CT, CTDefinition);
        RoomDefinitions.Add(RoomType.Ophtamology, OphtamologyDefinition);
        RoomDefinitions.Add(RoomType.Dermatology, DermatologyDefinition);
        RoomDefinitions.Add(RoomType.Ultrasound, UltrasoundDefinition);
    }

    /// <summary>
    /// get allowed count for a roomtype and a player level
    /// </summary>
    /// <param name="roomType"> RoomType</param>
    /// <param name="playerLevel">int</param>
    /// <returns> int</returns>
    public static int GetAllowedRoomsForType(RoomType roomType, int playerLevel)
    {
        // Lazy setup on first use; the later GetRoomDefinition call would also perform it.
        if (RoomDefinitions == null)
            InitRoomInventory();

        int levelCheck = playerLevel;

        Dictionary<int, int> playerIndexedDict = GetRoomAllowedCountsPerLevel(roomType);
        // Unregistered types have no table and are allowed 0 rooms.
        if (playerIndexedDict == null)
        {
            return 0;
        }
        // Walks down from playerLevel to 0 and returns the count at the nearest key at or below
        // it, which turns the sparse table into a step function. GP at level 5: 5 and 4 miss, 3
        // hits, so the result is 2. At level 10 the walk stops at 9, giving 3. A negative level
        // skips the loop entirely.
        for (; levelCheck >= 0; levelCheck--)
        {
            if (playerIndexedDict.ContainsKey(levelCheck))
            {
                return playerIndexedDict[levelCheck];
            }
        }

        // Reached when no key is at or below playerLevel. Lab at level 1 checks 1 and 0, finds
        // neither, and returns 0.
        return 0;
    }

    public static List<RoomType> GetRoomsWhichUnlockAtLevel(int playerLevel)
    {
        if (RoomDefinitions == null)
            InitRoomInventory();

        // Level 0 and below return null rather than an empty list, so rooms available from the
        // start are never reported as newly unlocked. Callers must handle the null.
        if (playerLevel <= 0)
        {
            return null;
        }

        List<RoomType> unlockedRooms = new List<RoomType>();
        // Checks each value from EnumUtil.GetValues, so the result follows the enum order.
        RoomType[] allRoomTypes = EnumUtil.GetValues<RoomType>();
        foreach (RoomType roomType in allRoomTypes)
        {
            Dictionary<int, int> editedRooomTypes = GetRoomAllowedCountsPerLevel(roomType);

            // Skips types that InitRoomInventory does not register, and types whose table is
            // empty.
            if (editedRooomTypes == null || editedRooomTypes.Count == 0)
                continue;

            // A type qualifies when its table has a key at exactly this level and either has no
            // key at the level before or has a larger count than at that key. The tables are
            // sparse, so the previous key is usually absent and any step-up key counts. At level
            // 3, GP (key 3, no key 2), Toilet and StaffRoom all qualify.
            bool shouldUnlock = editedRooomTypes.ContainsKey(playerLevel) && (!editedRooomTypes.ContainsKey(playerLevel - 1) || editedRooomTypes[playerLevel] > editedRooomTypes[playerLevel - 1]);

            if (shouldUnlock)
            {
                unlockedRooms.Add(roomType);
            }

        }
        return unlockedRooms;
    }

    public static int GetRoomUnlockLevel(RoomType roomType)
    {
        if (RoomDefinitions == null)
            InitRoomInventory();

        Dictionary<int, int> editedRooomTypes = GetRoomAllowedCountsPerLevel(roomType);
        // A missing definition gives 0, the same result as a room available from level 0.
        if (editedRooomTypes == null)
            return 0;
        // start with the most basic we want to find the best we can get
        for (int playerLevel = GalvoviaSettings.PlayerLevels.Length, levelCheck = 0; levelCheck <= playerLevel; levelCheck++)
        {
            // Scans upward from 0 to GalvoviaSettings.PlayerLevels.Length inclusive and returns
            // the first level with a positive count: GP gives 0, Lab gives 2 and XRay gives 9. A
            // first key beyond that bound, or a table with only zero counts, falls through to 0.
            if (editedRooomTypes.ContainsKey(levelCheck) && editedRooomTypes[levelCheck] > 0)
            {
                return levelCheck;
            }
        }

        return 0;
    }

    // Returns the props defined for the provided room type.
    // Returns null if not found
    public static List<PropType> GetRoomProps(RoomType roomType)
    {
        // Returns the definition's own list object, or null for an unregistered type.
        RoomDefinition def = GetRoomDefinition(roomType);
        if (def == null)
        {
            return null;
        }

        return def.Props;

    }

    // Returns the name defined for the provided room type.
    // Returns empty if not found
    public static string GetRoomName(RoomType roomType)
    {
        RoomDefinition def = GetRoomDefinition(roomType);
        if (def == null)
        {
            return string.Empty;
        }

        // The stored value is a key; the shown text comes from LocalizationManager.GetText.
        return LocalizationManager.GetText(def.Name);
    }

    public static string GetRoomShortName(RoomType roomType)
    {
        RoomDefinition def = GetRoomDefinition(roomType);
        if (def == null)
        {
            return string.Empty;
        }

        // Uses the same pattern as GetRoomName, but with the short-name key.
        return LocalizationManager.GetText(def.ShortName);
    }

    // Returns the description defined for the provided room type.
    // Returns empty if not found
    public static string GetRoomDescription(RoomType roomType)
    {
        RoomDefinition def = GetRoomDefinition(roomType);
        if (def == null)
        {
            return string.Empty;
        }

        return LocalizationManager.GetText(def.Description);
    }

    // Returns icon sprite used to represent this room
    public static Sprite GetRoomIcon(RoomType roomType)
    {
        // Checks only for None and does not consult the definitions. Any other value, registered
        // or not, is passed on to ResourcesManager.Instance.
        if (roomType == RoomType.None)
            return null;

        return ResourcesManager.Instance.GetRoomIcon(roomType);
    }

    // Returns the price defined for the provided room type.
    // Returns 0 if not found
    public static int GetRoomPrice(RoomType roomType)
    {
        RoomDefinition def = GetRoomDefinition(roomType);
        if (def == null)
        {
            return 0;
        }

        return def.Price;
    }

    public static int GetRoomSize(RoomType roomType)
    {
        RoomDefinition def = GetRoomDefinition(roomType);
        if (def == null)
        {
            // The fallback of 5 matches the constructor default, so callers get a plausible
            // footprint for an unknown type rather than 0.
            return 5;
        }

        return def.Size;
    }

    // Returns the time in seconds it takes to construct the room
    // Returns 0 if not found
    public static int GetRoomInitialConstructionTime(RoomType roomType)
    {
        RoomDefinition def = GetRoomDefinition(roomType);
        if (def == null)
        {
            return 0;
        }

        return def.InitialConstructionTime;
    }

    public static int GetRoomTreatmentCost(RoomType roomType)
    {
        RoomDefinition def = GetRoomDefinition(roomType);
        if (def == null)
        {
            return 0;
        }

        return def.TreatmentCost;
    }

    public static int GetRoomMaxStoredMoney(RoomType roomType)
    {
        RoomDefinition def = GetRoomDefinition(roomType);
        // Definitions that omit maxStoredMoney report 100 here, and unknown types report 0.
        if (def == null)
        {
            return 0;
        }

        return def.MaxStoredMoney;
    }

    public static int GetRoomTreatmentSpeed(RoomType roomType)
    {
        RoomDefinition def = GetRoomDefinition(roomType);
        if (def == null)
        {
            return 0;
        }

        // Returns the duration in seconds, not a rate. Unknown types give 0.
        return def.TreatmentTimeInSeconds;
    }

    public static int GetRoomAllowedPeople(RoomType roomType)
    {
        RoomDefinition def = GetRoomDefinition(roomType);
        if (def == null)
        {
            // Returns 0 for unknown types, the same value HandymanCloset has by definition.
            return 0;
        }

        return def.AllowedPeople;
    }


    public static bool GetDoesRoomRequireDoctor(RoomType roomType)
    {
        RoomDefinition def = GetRoomDefinition(roomType);
        if (def == null)
        {
            // Unknown types never require a doctor.
            return false;
        }

        return def.RequiresDoctor;
    }

    public static bool GetIsRoomDoctorNurse(RoomType roomType)
    {
        RoomDefinition def = GetRoomDefinition(roomType);
        if (def == null)
        {
            return false;
        }

        return def.DoctorIsNurse;
    }

    public static List<RoomLevelDefinition> GetRoomLevels(RoomType roomType)
    {
        RoomDefinition def = GetRoomDefinition(roomType);
        if (def == null)
        {
            return null;
        }
        // Returns the shared table. For GP, Pharmacy, Toilet, StaffRoom and Cafe this is the same
        // list object.
        return def.RoomLevels;
    }

    /// <summary>
    /// The level argument is the room's current upgrade count, used as a zero-based index. A
    /// freshly built room at 0 gets entry 0. A room at 4 in a four-entry table gets null, meaning
    /// it is fully upgraded. Empty tables (HandymanCloset, Reception) and unknown types also give
    /// null.
    /// </summary>
    public static RoomLevelDefinition GetNextRoomLevel(RoomType roomType, int level)
    {
        List<RoomLevelDefinition> roomLevelHolders = GetRoomLevels(roomType);
        if (roomLevelHolders == null || roomLevelHolders.Count == 0 || level >= roomLevelHolders.Count)
        {
            return null;
        }

        return roomLevelHolders[level];
    }

    public static int GetRoomMaxLevel(RoomType roomType)
    {
        List<RoomLevelDefinition> roomLevelHolders = GetRoomLevels(roomType);
        if (roomLevelHolders == null)
        {
            return 0;
        }

        // Returns 4 for every definition with a filled table, and 0 for HandymanCloset, Reception
        // and unknown types.
        return roomLevelHolders.Count;
    }

    // provides a dictionary per level of allowed roomtypes for a specificacion
    public static Dictionary<int, int> GetRoomAllowedCountsPerLevel(RoomType roomType)
    {
        RoomDefinition def = GetRoomDefinition(roomType);
        if (def == null)
        {
            return null;
        }


        // Returns the live dictionary that the level queries above read. Changes made through it
        // alter the catalogue for every caller.
        return def.AllowedRoomsPerLevel;
    }

    // gets the allowed count for a player level
    public static int AllowedRoomsForLevel(RoomType roomType, int playerLevel)
    {
        // Exact-key lookup, unlike the downward search in GetAllowedRoomsForType. GP at level 5
        // gives 0 here but 2 there; only levels that are keys in the table produce a count.
        RoomDefinition def = GetRoomDefinition(roomType);
        if (def == null)
        {
            return 0;
        }

        int allowedCount;
        // Every registered definition passes a table, so this lookup always has one to read.
        if (def.AllowedRoomsPerLevel.TryGetValue(playerLevel, out allowedCount))
        {
            return allowedCount;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// The single entry point for every per-type accessor. It triggers InitRoomInventory on first
    /// use and returns null for unregistered types, which each caller maps to its own fallback
    /// value.
    /// </summary>
    public static RoomDefinition GetRoomDefinition(RoomType roomType)
    {
        if (RoomDefinitions == null)
            InitRoomInventory();

        if (RoomDefinitions.ContainsKey(roomType))
        {
            return RoomDefinitions[roomType];
        }
        return null;
    }

    public static bool IsRoomTreatmentRoom(RoomType roomType)
    {
        // Reads the set built by the static constructor directly, so no lazy setup is needed.
        return TreatmentRooms.Contains(roomType);
    }

    public static bool IsRoomDiagnosisRoom(RoomType roomType)
    {
        // True for the eleven types in DiagnosisRooms, including GP and Lab.
        return DiagnosisRooms.Contains(roomType);
    }

    public static bool IsRoomUtilityRoom(RoomType roomType)
    {
        // Reception is in none of the treatment, diagnosis or utility sets, so all three checks
        // return false for it.
        return UtilityRooms.Contains(roomType);
    }


    public static bool IsRoomPatientNeedsRelated(RoomType roomType)
    {
        // Only Cafe and Toilet are members.
        return PatientNeedsRooms.Contains(roomType);
    }

    public static bool IsRoomUnupgradeable(RoomType roomType)
    {
        // True for Cafe, Toilet, StaffRoom, Reception and HandymanCloset, whatever their
        // RoomLevels lists hold.
        return UnupgradeableRooms.Contains(roomType);
    }


}
