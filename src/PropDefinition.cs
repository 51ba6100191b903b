/*
 * Holds a static catalogue of placeable props keyed by PropType. Each PropDefinition carries
 * placement data shared by the whole type: shape, walkability, interaction, rotation and collider
 * size. It also holds an ordered list of variations, each with name keys, a model path, price,
 * currency, unlock level and gameplay modifiers. The lookup dictionary stays null until a getter
 * runs InitPropInventory, either directly or through GetPropVariation, so callers need no setup
 * call. Variation lookups go through GetPropVariation, which clamps the index into range, and the
 * per-field getters each return one value from that result. The unlock helpers scan variations by
 * LevelUnlocked to work out which props a player level opens in the shop.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class is used to store the static definitions of all props that the player can purchase.
/// </summary>
public class PropDefinition
{
    /// <summary>
    /// One version of a prop. Its position in the owning Variations list is the variation index
    /// that the static getters take, so reordering a list changes what a given index returns.
    /// </summary>
    public class PropVariationDefinition 
    {
        /// <summary>
        /// Name, PluralName and Description hold keys that the name and description getters pass to
        /// LocalizationManager.GetText. The shop props use PROP_DEF_* keys, while the lobby desk
        /// and room props store plain text.
        /// </summary>
        public string Name;
        public string PluralName;
        public string Description;
        /// <summary>
        /// Resource path with the "Props/" prefix already applied by the constructor.
        /// GetPropModelName returns it unchanged.
        /// </summary>
        public string ModelName;
        /// <summary>
        /// Passed to ResourcesManager.GetPropIcon by the Icon property the first time the sprite is
        /// read.
        /// </summary>
        public string IconName;
        /// <summary>
        /// Counted in the unit named by Currency. For example, BenchDefinition3 costs 2 in
        /// Currency.Premium, while BenchDefinition1 costs 200 in Currency.Regular. The construction
        /// sites use -1.
        /// </summary>
        public int Price;
        public Currency Currency;
        /// <summary>
        /// Backing cache for Icon; it stays null until Icon is first read.
        /// </summary>
        private Sprite icon;
        /// <summary>
        /// The integer modifiers default to 0 in the constructor, so a variation affects a stat
        /// only when its definition names that argument. For example, bins set filthWalkModifier
        /// and filthCapacity, while plants leave both at 0.
        /// </summary>
        public int HappinessOnUse;
        public int HappinessWalkModifier;
        public int HealthLossWalkModifier;
        public int GlobalBeauty;
        public int FilthWalkModifier;
        public int FilthCapacity;
        public int BeautyRange;
        /// <summary>
        /// GetPropVariationWhichUnlocksAtLevel matches this value exactly, while
        /// GetUnlockedPropVariations treats it as an upper bound. The lobby desk, room props and
        /// construction sites use 0.
        /// </summary>
        public int LevelUnlocked;
        /// <summary>
        /// Read by GetPropUseCost. Among the definitions here, only the vending machines set it, to
        /// 10, 20 and 35.
        /// </summary>
        public int UseCost;
        /// <summary>
        /// GetPropsWhichUnlockAtLevel drops a type whose matched variation has this flag set,
        /// unless includeExtraContent is true. It is set on the pumpkin plant and on the cauldron,
        /// Dracula and pumpkin-head statues.
        /// </summary>
        public bool IsExtraContent;

        /// <summary>
        /// The identity, price and unlock arguments are required. Every stat argument is optional,
        /// defaulting to 0 with Currency.Regular, so each definition names only the stats it uses.
        /// </summary>
        public PropVariationDefinition(string name, string pluralName, string modelName, string iconName, string description, int price,
            int levelUnlocked,
            Currency currency = Currency.Regular, int happinessOnUse = 0, int happinessWalkModifier = 0,
            int healthLossWalkModifier = 0, int globalBeauty = 0, int filthWalkModifier = 0, int filthCapacity = 0, int beautyRange = 0, int useCost = 0, bool isExtraContent = false)
        {
            Name = name;
            PluralName = pluralName;
            Description = description;
            // The containing class's const PropDirectory is prepended, so "Plants/Plant_1" becomes
            // "Props/Plants/Plant_1". Callers therefore pass paths relative to that folder.
            ModelName = PropDirectory + modelName;
            IconName = iconName;
            Price = price;
            Currency = currency;
            HappinessOnUse = happinessOnUse;
            HappinessWalkModifier = happinessWalkModifier;
            HealthLossWalkModifier = healthLossWalkModifier;
            GlobalBeauty = globalBeauty;
            FilthWalkModifier = filthWalkModifier;
            FilthCapacity = filthCapacity;
            BeautyRange = beautyRange;
            LevelUnlocked = levelUnlocked;
            UseCost = useCost;
            IsExtraContent = isExtraContent;
        }

        /// <summary>
        /// Loads the sprite lazily through ResourcesManager.Instance and caches it on the instance,
        /// so the lookup normally runs once per variation.
        /// </summary>
        public Sprite Icon
        {
            get
            {
                // This null test also covers a load that returned null, so a missing sprite is
                // requested again on every read.
                if (icon == null)
                {
                    icon = ResourcesManager.Instance.GetPropIcon(IconName);
                }

                return icon;
            }
        }
    }

    /// <summary>
    /// Type-wide keys returned by GetPropName and GetPropPluralName when the variation index is
    /// negative.
    /// </summary>
    public string GenericName;
    public string GenericPluralName;
    /// <summary>
    /// Index i in this list is variation i everywhere else. GetPropVariation's clamp needs at least
    /// one entry: with none it clamps to -1 and the indexer throws. Every definition in this class
    /// supplies at least one entry.
    /// </summary>
    public List<PropVariationDefinition> Variations;
    /// <summary>
    /// Returned by GetIsPropWalkable. The room center props set it to true, and every other
    /// definition here leaves it false.
    /// </summary>
    public bool IsWalkable;
    /// <summary>
    /// Bins, vending machines and benches set IsInteractable. InteractionTime is 20 for bins, 2 for
    /// vending machines and 0 for everything else.
    /// </summary>
    public bool IsInteractable;
    public float InteractionTime;

    /// <summary>
    /// Defaults to true. Plants, bins and statues pass false.
    /// </summary>
    public bool IsRotatable;
    /// <summary>
    /// Cell offsets the prop occupies relative to its own cell. No definition here passes a shape,
    /// so each one gets the single cell (0, 0).
    /// </summary>
    public List<Vector2> Shape;
    /// <summary>
    /// A single list instance is handed by reference to every definition created without a shape.
    /// Changing the list through one definition's Shape therefore changes it for all of them.
    /// </summary>
    public readonly static List<Vector2> DefaultPropShape = new List<Vector2>()
    {
        new Vector2(0, 0),
    };

    /// <summary>
    /// Both InteractionOffset and ColliderSize fall back to (1, 1) in the constructor when they are
    /// left at the zero vector.
    /// </summary>
    public Vector2 InteractionOffset;
    public Vector2 ColliderSize;

    /// <summary>
    /// C# only allows new Vector2() (the zero vector) as a struct parameter default, so the zero
    /// vector serves as the "not given" marker and is replaced below.
    /// </summary>
    public PropDefinition(List<PropVariationDefinition> variations, 
        string genericName = "", string pluralName = "",
        List<Vector2> shape = null,
        bool isWalkable = false,
        bool isInteractable = false,
        float interactionTime = 0f,
        bool isRotatable = true,
        Vector2 interactionOffset = new Vector2(),
        Vector2 colliderSize = new Vector2())
    {
        // The list is assigned as passed, so the definition and the static initializer that built
        // it refer to the same list object.
        Variations = variations;

        GenericName = genericName;
        GenericPluralName = pluralName;
        IsWalkable = isWalkable;
        IsInteractable = isInteractable;
        InteractionTime = interactionTime;
        IsRotatable = isRotatable;
        // A null shape falls back to the shared single-cell default.
        if (shape == null)
        {
            shape = DefaultPropShape;
        }
        Shape = shape;
        // The comparison is against the zero vector, so an explicit (0, 0) cannot be told apart
        // from an omitted argument and also becomes (1, 1).
        if (interactionOffset == new Vector2())
        {
            interactionOffset = new Vector2(1, 1);
        }
        InteractionOffset = interactionOffset;
        // The same zero-vector fallback applies to the collider. No definition here passes
        // colliderSize, so every type ends up with (1, 1).
        if (colliderSize == new Vector2())
        {
            colliderSize = new Vector2(1, 1);
        }
        ColliderSize = colliderSize;
    }

    #region Plants
    /// <summary>
    /// Folder prefix for every ModelName. Because it is a const, it already has its value while the
    /// static variation fields below are being initialized.
    /// </summary>
    const string PropDirectory = "Props/";

    /// <summary>
    /// Static field initializers run in textual order, so each variation must be declared above the
    /// PropDefinition whose list names it, or that list would hold null. Plants use
    /// healthLossWalkModifier, globalBeauty and beautyRange. For example, this basic plant costs
    /// 200 regular, unlocks at level 1 and has beauty 4 over range 4.
    /// </summary>
    static PropVariationDefinition PlantVariation_Basic = new PropVariationDefinition("PROP_DEF_PLANT_POTTED_NAME", "PROP_DEF_PLANT_POTTED_PLURAL", "Plants/Plant_1", "plant_00_ui", "PROP_DEF_PLANT_POTTED_DESC", 200, 1,
        healthLossWalkModifier: 3, globalBeauty: 4, beautyRange: 4);

    static PropVariationDefinition PlantVariation_Large = new PropVariationDefinition("PROP_DEF_PLANT_LARGE_POTTED_NAME", "PROP_DEF_PLANT_LARGE_POTTED_PLURAL", "Plants/Plant_Large_1", "plant_01_ui", "PROP_DEF_PLANT_LARGE_POTTED_DESC", 500, 2,
        healthLossWalkModifier: 6, globalBeauty: 8, beautyRange: 5);

    static PropVariationDefinition PlantVariation_WhiteBush = new PropVariationDefinition("PROP_DEF_PLANT_WHITE_BUSH_NAME", "PROP_DEF_PLANT_WHITE_BUSH_PLURAL", "Plants/Plant_Bush_White_1", "plant_06_ui", "PROP_DEF_PLANT_WHITE_BUSH_DESC", 1400, 3,
        healthLossWalkModifier: 12, globalBeauty: 18, beautyRange: 5);

    static PropVariationDefinition PlantVariation_Bamboo = new PropVariationDefinition("PROP_DEF_PLANT_BAMBOO_NAME", "PROP_DEF_PLANT_BAMBOO_PLURAL", "Plants/Plant_Bamboo_1", "plant_04_ui", "PROP_DEF_PLANT_BAMBOO_DESC", 800, 6,
        healthLossWalkModifier: 5, globalBeauty: 12, beautyRange: 8);

    static PropVariationDefinition PlantVariation_SmallCactus = new PropVariationDefinition("PROP_DEF_PLANT_CACTUS_SMALL_NAME", "PROP_DEF_PLANT_CACTUS_SMALL_PLURAL", "Plants/Plant_Cactus_2", "plant_03_ui", "PROP_DEF_PLANT_CACTUS_SMALL_DESC", 1200, 5,
        healthLossWalkModifier: 9, globalBeauty: 16, beautyRange: 6);

    static PropVariationDefinition PlantVariation_Cactus = new PropVariationDefinition("PROP_DEF_PLANT_CACTUS_NAME", "PROP_DEF_PLANT_CACTUS_PLURAL", "Plants/Plant_Cactus_1", "plant_02_ui", "PROP_DEF_PLANT_CACTUS_DESC", 1800, 6,
        healthLossWalkModifier: 10, globalBeauty: 22, beautyRange: 7);

    static PropVariationDefinition PlantVariation_RedBush = new PropVariationDefinition("PROP_DEF_PLANT_RED_BUSH_NAME", "PROP_DEF_PLANT_RED_BUSH_PLURAL", "Plants/Plant_Bush_Red_1", "plant_05_ui", "PROP_DEF_PLANT_RED_BUSH_DESC", 2500, 7,
        healthLossWalkModifier: 18, globalBeauty: 30, beautyRange: 5);

    /// <summary>
    /// The pottery plants unlock between levels 22 and 30. Pot6 unlocks at 22 but still sits last
    /// among them in the list, so list order does not follow unlock order.
    /// </summary>
    static PropVariationDefinition PlantVariation_Pot1 = new PropVariationDefinition("PROP_DEF_PLANT_RED_BUSH_NAME", "PROP_DEF_PLANT_RED_BUSH_PLURAL", "Plants/Plant_Pottery_1", "pottery_003_ui", "PROP_DEF_PLANT_RED_BUSH_DESC", 2850, 25, healthLossWalkModifier: 20, globalBeauty: 22, beautyRange: 5);
    /// <summary>
    /// Priced 12 in Currency.Premium. Pot5 is also premium, while the other pottery plants are
    /// bought with the regular currency.
    /// </summary>
    static PropVariationDefinition PlantVariation_Pot2 = new PropVariationDefinition("PROP_DEF_PLANT_WHITE_BUSH_NAME", "PROP_DEF_PLANT_WHITE_BUSH_PLURAL", "Plants/Plant_Pottery_2", "pottery_006_ui", "PROP_DEF_PLANT_WHITE_BUSH_DESC", 12, 28, currency: Currency.Premium, healthLossWalkModifier: 23, globalBeauty: 40, beautyRange: 6);
    static PropVariationDefinition PlantVariation_Pot3 = new PropVariationDefinition("PROP_DEF_PLANT_YELLOW_LILY_NAME", "PROP_DEF_PLANT_YELLOW_LILY_PLURAL", "Plants/Plant_Pottery_3", "pottery_002_ui", "PROP_DEF_PLANT_YELLOW_LILY_DESC", 3500, 30, healthLossWalkModifier: 20, globalBeauty: 40, beautyRange: 6);
    static PropVariationDefinition PlantVariation_Pot4 = new PropVariationDefinition("PROP_DEF_PLANT_POTTED_DAISIES_NAME", "PROP_DEF_PLANT_POTTED_DAISIES_PLURAL", "Plants/Plant_Pottery_4", "pottery_005_ui", "PROP_DEF_PLANT_POTTED_DAISIES_DESC", 2250, 27, healthLossWalkModifier: 18, globalBeauty: 30, beautyRange: 7);
    static PropVariationDefinition PlantVariation_Pot5 = new PropVariationDefinition("PROP_DEF_PLANT_YELLOW_BAMBOO_NAME", "PROP_DEF_PLANT_YELLOW_BAMBOO_PLURAL", "Plants/Plant_Pottery_5", "pottery_007_ui", "PROP_DEF_PLANT_YELLOW_BAMBOO_DESC", 12, 29, currency: Currency.Premium, healthLossWalkModifier: 23, globalBeauty: 45, beautyRange: 6);
    static PropVariationDefinition PlantVariation_Pot6 = new PropVariationDefinition("PROP_DEF_PLANT_SMALL_POTTED_DAISIES_NAME", "PROP_DEF_PLANT_SMALL_POTTED_DAISIES_PLURAL", "Plants/Plant_Pottery_6", "pottery_004_ui", "PROP_DEF_PLANT_SMALL_POTTED_DAISIES_DESC", 1900, 22, healthLossWalkModifier: 11, globalBeauty: 32, beautyRange: 5);

    /// <summary>
    /// Flagged as extra content, but it unlocks at level 7 just like RedBush, which sits earlier in
    /// the list. The level-7 scan therefore matches RedBush first and lists Plant whether or not
    /// includeExtraContent is set.
    /// </summary>
    static PropVariationDefinition PlantVariation_Pumpkin = new PropVariationDefinition("PROP_DEF_PLANT_PUMPKIN_NAME", "PROP_DEF_PLANT_PUMPKIN_PLURAL", "Plants/Plant_Pumpkin", "pumpkin_inside_ui", "PROP_DEF_PLANT_PUMPKIN_DESC", 3500, 7, healthLossWalkModifier: 20, globalBeauty: 40, beautyRange: 4, isExtraContent: true);

    /// <summary>
    /// The order here fixes the plant variation numbers: 0 is the basic plant, 6 the red bush and
    /// 13 the pumpkin. Plants are neither walkable nor rotatable.
    /// </summary>
    static PropDefinition PlantDefinition = new PropDefinition(new List<PropVariationDefinition>()
    {
        PlantVariation_Basic,
        PlantVariation_Large,
        PlantVariation_WhiteBush,
        PlantVariation_Bamboo,
        PlantVariation_SmallCactus,
        PlantVariation_Cactus,
        PlantVariation_RedBush,

        PlantVariation_Pot1,
        PlantVariation_Pot2,
        PlantVariation_Pot3,
        PlantVariation_Pot4,
        PlantVariation_Pot5,
        PlantVariation_Pot6,

        PlantVariation_Pumpkin,
    },
    "PROP_DEF_GENERIC_PLANT_NAME", "PROP_DEF_GENERIC_PLANT_PLURAL_NAME",
    isWalkable: false,
    isRotatable: false);
    #endregion

    #region Bins
    /// <summary>
    /// Both bin sizes set a filthWalkModifier of 20 and differ in filth capacity: 75 for the small
    /// bin and 95 for the medium one.
    /// </summary>
    static PropVariationDefinition BinVariation_Small = new PropVariationDefinition("PROP_DEF_BIN_SMALL_NAME", "PROP_DEF_BIN_SMALL_PLURAL", "Bins/small_bin", "small_trash_can_ui", "PROP_DEF_BIN_SMALL_DESC", 800, 5,
        globalBeauty: 4, filthWalkModifier: 20, filthCapacity: 75, beautyRange: 5);

    static PropVariationDefinition BinVariation_Medium = new PropVariationDefinition("PROP_DEF_BIN_MEDIUM_NAME", "PROP_DEF_BIN_MEDIUM_PLURAL", "Bins/medium_bin", "medium_trash_can_ui", "PROP_DEF_BIN_MEDIUM_DESC", 1750, 10,
    globalBeauty: 4, filthWalkModifier: 20, filthCapacity: 95, beautyRange: 6);

    /// <summary>
    /// Two bin sizes, interactable with an InteractionTime of 20 and a fixed orientation. Because
    /// the constructor treats the zero vector as omitted, the (0, 0) offset passed here is stored
    /// as (1, 1).
    /// </summary>
    static PropDefinition BinDefinition = new PropDefinition(new List<PropVariationDefinition>()
    {
        BinVariation_Small,
        BinVariation_Medium,
    }, "PROP_DEF_GENERIC_BIN_NAME", "PROP_DEF_GENERIC_BIN_PLURAL_NAME", 
        isWalkable: false,
        isInteractable: true,
        interactionTime: 20f,
        isRotatable: false,
        interactionOffset: new Vector2(0, 0));
    #endregion

    #region VendingMachines
    /// <summary>
    /// The three machines rise together in purchase price, happiness per use and use cost. For
    /// example, the drinks machine costs 800 to buy and 10 per use, and gives +3 happiness.
    /// </summary>
    static readonly PropVariationDefinition VendingMachine_Drinks = new PropVariationDefinition("PROP_DEF_DRINKS_MACHINE_NAME", "PROP_DEF_DRINKS_MACHINE_PLURAL", "DrinkMachine_1", "drinks_machine_front_00_ui", "PROP_DEF_DRINKS_MACHINE_DESC", 800, 4,
        happinessOnUse: 3, globalBeauty: 8, useCost: 10);

    static readonly PropVariationDefinition VendingMachine_Coffee = new PropVariationDefinition("PROP_DEF_COFFEE_MACHINE_NAME", "PROP_DEF_COFFEE_MACHINE_PLURAL", "CoffeeMachine_1", "coffe_machine_front_00_ui", "PROP_DEF_COFFEE_MACHINE_DESC", 2000, 6,
        happinessOnUse: 6, globalBeauty: 17, useCost: 20);

    static readonly PropVariationDefinition VendingMachine_Snacks = new PropVariationDefinition("PROP_DEF_SNACKS_MACHINE_NAME", "PROP_DEF_SNACKS_MACHINE_PLURAL", "SnacksMachine_1", "snacks_machine_front_00_ui", "PROP_DEF_SNACKS_MACHINE_DESC", 3500, 12,
        happinessOnUse: 9, globalBeauty: 28, useCost: 35);

    /// <summary>
    /// The list order must stay aligned with the VendingMachineDrinks, VendingMachineCoffee and
    /// VendingMachineSnacks constants below. The machines are interactable for 2 with an offset of
    /// (-1, 0) and can be rotated.
    /// </summary>
    static readonly PropDefinition VendingMachineDefinition = new PropDefinition(new List<PropVariationDefinition>()
    {
        VendingMachine_Drinks,
        VendingMachine_Coffee,
        VendingMachine_Snacks,
    }, "PROP_DEF_GENERIC_VENDING_NAME", "PROP_DEF_GENERIC_VENDING_PLURAL_NAME",
    isWalkable: false,
    isInteractable: true,
    isRotatable: true,
    interactionOffset: new Vector2(-1, 0),
    interactionTime: 2f);

    /// <summary>
    /// Variation indices into VendingMachineDefinition.Variations that match its list order: 0 is
    /// drinks, 1 coffee and 2 snacks.
    /// </summary>
    public const int VendingMachineDrinks = 0;
    public const int VendingMachineCoffee = 1;
    public const int VendingMachineSnacks = 2;
    #endregion

    #region Benches
    /// <summary>
    /// The bench variations are public, so other classes can refer to individual benches.
    /// Currencies are mixed: list positions 0, 1, 5 and 6 are regular, and 2, 3, 4 and 7 are
    /// premium.
    /// </summary>
    public static readonly PropVariationDefinition BenchDefinition1 = new PropVariationDefinition("PROP_DEF_BASIC_BENCH_NAME", "PROP_DEF_BASIC_BENCH_PLURAL", "Benches/WaitingBench_1", "stool_02_blue_ui", "PROP_DEF_BASIC_BENCH_DESC", 200, 1,
        happinessOnUse: 1, globalBeauty: 2);
    public static readonly PropVariationDefinition BenchDefinition2 = new PropVariationDefinition("PROP_DEF_GREEN_BENCH_NAME", "PROP_DEF_GREEN_BENCH_PLURAL", "Benches/WaitingBench_2", "stool_02_green_ui", "PROP_DEF_GREEN_BENCH_DESC", 450, 2,
        happinessOnUse: 2, globalBeauty: 4);
    public static readonly PropVariationDefinition BenchDefinition3 = new PropVariationDefinition("PROP_DEF_BASIC_YELLOW_NAME", "PROP_DEF_BASIC_YELLOW_PLURAL", "Benches/WaitingBench_3", "stool_01_ui", "PROP_DEF_BASIC_YELLOW_DESC", 2, 4, currency: Currency.Premium,
        happinessOnUse: 3, globalBeauty: 7);
    public static readonly PropVariationDefinition BenchDefinition4 = new PropVariationDefinition("PROP_DEF_RED_BENCH_NAME", "PROP_DEF_RED_BENCH_PLURAL", "Benches/WaitingBench_4", "stool_03_ui", "PROP_DEF_RED_BENCH_DESC", 3, 5, currency: Currency.Premium,
        happinessOnUse: 3, globalBeauty: 10);
    public static readonly PropVariationDefinition FancyBenchDefinition1 = new PropVariationDefinition("PROP_DEF_RECLINER_BENCH_NAME", "PROP_DEF_RECLINER_BENCH_PLURAL", "Benches/FancyWaitingBench_1", "chair_fancy_00_front_ui", "PROP_DEF_RECLINER_BENCH_DESC", 4, 7, currency: Currency.Premium,
        happinessOnUse: 4, globalBeauty: 12);
    public static readonly PropVariationDefinition FancyBenchDefinition2 = new PropVariationDefinition("PROP_DEF_FOLDING_BENCH_NAME", "PROP_DEF_FOLDING_BENCH_PLURAL", "Benches/FancyWaitingBench_2", "chair_00_front_ui", "PROP_DEF_FOLDING_BENCH_DESC", 1200, 9,
        happinessOnUse: 5, globalBeauty: 9);
    public static readonly PropVariationDefinition FancyBenchDefinition3 = new PropVariationDefinition("PROP_DEF_WOODEN_BENCH_NAME", "PROP_DEF_WOODEN_BENCH_PLURAL", "Benches/FancyWaitingBench_3", "chair_fancy_01_front_ui", "PROP_DEF_WOODEN_BENCH_DESC", 1800, 13,
        happinessOnUse: 5, globalBeauty: 12);
    public static readonly PropVariationDefinition FancyBenchDefinition4 = new PropVariationDefinition("PROP_DEF_SOFA_BENCH_NAME", "PROP_DEF_SOFA_BENCH_PLURAL", "Benches/FancyWaitingBench_4", "chair_fancy_02_front_ui", "PROP_DEF_SOFA_BENCH_DESC", 5, 19, currency: Currency.Premium,
        happinessOnUse: 8, globalBeauty: 15);

    /// <summary>
    /// Eight variations, indexed 0 to 7 in the order listed. Each has its own unlock level from 1
    /// to 19, so the exact-level scan finds at most one bench per level. Benches are interactable
    /// with an offset of (-1, 0) and an InteractionTime of 0, and can be rotated.
    /// </summary>
    static PropDefinition WaitingBenchDefinition = new PropDefinition(new List<PropVariationDefinition>()
    {
        BenchDefinition1,
        BenchDefinition2,
        BenchDefinition3,
        BenchDefinition4,
        FancyBenchDefinition1,
        FancyBenchDefinition2,
        FancyBenchDefinition3,
        FancyBenchDefinition4,
    }, "PROP_DEF_GENERIC_BENCH_NAME", "PROP_DEF_GENERIC_BENCH_PLURAL_NAME",
    interactionOffset: new Vector2(-1, 0),
    isWalkable: false,
    isInteractable: true,
    isRotatable: true);
    #endregion

    #region Statues
    /// <summary>
    /// Statues set happinessWalkModifier, globalBeauty and beautyRange. Among the statues, exactly
    /// the premium ones also set healthLossWalkModifier.
    /// </summary>
    static PropVariationDefinition BasicStatueVariation = new PropVariationDefinition("PROP_DEF_STATUE_NAME", "PROP_DEF_STATUE_PLURAL", "Statues/Statue_Basic", "statue_00_ui", "PROP_DEF_STATUE_DESC", 2500, 13,
        happinessWalkModifier: 14, globalBeauty: 30, beautyRange: 6);

    static PropVariationDefinition StatueVariationGreenCurve = new PropVariationDefinition("PROP_DEF_STATUE_GREEN_CURVE_NAME", "PROP_DEF_STATUE_GREEN_CURVE_PLURAL", "Statues/Statue_Green_Curve", "statue_004_ui",
        "PROP_DEF_STATUE_GREEN_CURVE_DESC", 2150, 10,
        happinessWalkModifier: 17, globalBeauty: 25, beautyRange: 4);

    static PropVariationDefinition StatueVariationFractal = new PropVariationDefinition("PROP_DEF_STATUE_FRACTAL_NAME", "PROP_DEF_STATUE_FRACTAL_PLURAL", "Statues/Statue_Modern_Fractal", "statue_007_ui",
        "PROP_DEF_STATUE_FRACTAL_DESC", 10, 15, currency: Currency.Premium,
        happinessWalkModifier: 14, healthLossWalkModifier: 10, globalBeauty: 40, beautyRange: 7);

    static PropVariationDefinition StatueVariationGrayMetal = new PropVariationDefinition("PROP_DEF_STATUE_GRAY_METAL_NAME", "PROP_DEF_STATUE_GRAY_METAL_PLURAL", "Statues/Statue_Modern_Gray_Metal", "statue_modern_007_ui",
        "PROP_DEF_STATUE_GRAY_METAL_DESC", 6000, 17,
        happinessWalkModifier: 17, globalBeauty: 45, beautyRange: 8);

    static PropVariationDefinition StatueVariationRings = new PropVariationDefinition("PROP_DEF_STATUE_RINGS_NAME", "PROP_DEF_STATUE_RINGS_PLURAL", "Statues/Statue_Rings", "statue_005_ui",
        "PROP_DEF_STATUE_RINGS_DESC", 14, 19, currency: Currency.Premium,
        happinessWalkModifier: 20, healthLossWalkModifier: 14, globalBeauty: 50, beautyRange: 6);

    static PropVariationDefinition StatueVariationCoral = new PropVariationDefinition("PROP_DEF_STATUE_CORAL_NAME", "PROP_DEF_STATUE_CORAL_PLURAL", "Statues/Statue_Coral", "modern_statue_004",
        "PROP_DEF_STATUE_CORAL_DESC", 7000, 27,
        happinessWalkModifier: 19, globalBeauty: 50, beautyRange: 7);

    /// <summary>
    /// Premium price 50 with globalBeauty 120, the highest beauty in the statue list, shared only
    /// with StatueVariationDracula.
    /// </summary>
    static PropVariationDefinition StatueVariationDoctor = new PropVariationDefinition("PROP_DEF_STATUE_DOCTOR_NAME", "PROP_DEF_STATUE_DOCTOR_PLURAL", "Statues/Statue_Doctor", "dr_sculpture_ui", "PROP_DEF_STATUE_DOCTOR_DESC", 50, 26, currency: Currency.Premium,
        happinessWalkModifier: 30, healthLossWalkModifier: 29, globalBeauty: 120, beautyRange: 9);

    static PropVariationDefinition StatueVariationModernCircles = new PropVariationDefinition("PROP_DEF_STATUE_MODERN_CIRCLES_NAME", "PROP_DEF_STATUE_MODERN_CIRCLES_PLURAL", "Statues/Statue_modern_circles", "modern_sculpture_006_ui",
        "PROP_DEF_STATUE_MODERN_CIRCLES_DESC", 6500, 21,
        happinessWalkModifier: 22, globalBeauty: 48, beautyRange: 6);

    static PropVariationDefinition StatueVariationPearl = new PropVariationDefinition("PROP_DEF_STATUE_PEARL_NAME", "PROP_DEF_STATUE_PEARL_PLURAL", "Statues/Statue_Pearl", "modern_sculpture_007_ui",
    "PROP_DEF_STATUE_PEARL_DESC", 10, 24, currency: Currency.Premium,
    happinessWalkModifier: 25, healthLossWalkModifier: 9, globalBeauty: 40, beautyRange: 7);

    /// <summary>
    /// One of three extra-content statues that unlock at level 9.
    /// </summary>
    static PropVariationDefinition StatueVariationPumpkinhead = new PropVariationDefinition("PROP_DEF_STATUE_PUMPKINHEAD_NAME", "PROP_DEF_STATUE_PUMPKINHEAD_PLURAL", "Statues/Statue_Doctor_halloween_pumpkin", "dr_pumpkin_ui", "PROP_DEF_STATUE_PUMPKINHEAD_DESC", 25, 9, currency: Currency.Premium,
        happinessWalkModifier: 20, healthLossWalkModifier: 14, globalBeauty: 60, beautyRange: 7, isExtraContent: true);

    /// <summary>
    /// Unlocks at level 9 like the cauldron, but comes after it in the list. The exact-level scan
    /// stops at the cauldron, so it never returns this variation's index or the pumpkin-head's.
    /// </summary>
    static PropVariationDefinition StatueVariationDracula = new PropVariationDefinition("PROP_DEF_STATUE_DRACULA_NAME", "PROP_DEF_STATUE_DRACULA_PLURAL", "Statues/Statue_Doctor_halloween", "dr_acula_ui", "PROP_DEF_STATUE_DRACULA_DESC", 50, 9, currency: Currency.Premium,
    happinessWalkModifier: 30, healthLossWalkModifier: 28, globalBeauty: 120, beautyRange: 9, isExtraContent: true);

    static PropVariationDefinition StatueVariationCauldron = new PropVariationDefinition("PROP_DEF_STATUE_CAULDRON_NAME", "PROP_DEF_STATUE_CAULDRON_PLURAL", "Statues/Statue_Cauldron", "cauldron_ui", "PROP_DEF_STATUE_CAULDRON_DESC", 25, 9, currency: Currency.Premium,
        happinessWalkModifier: 24, healthLossWalkModifier: 18, globalBeauty: 80, beautyRange: 7, isExtraContent: true);

    /// <summary>
    /// The list order differs from the declaration order: GreenCurve is variation 0 and
    /// BasicStatueVariation is 1. At level 9 the first match is the cauldron at index 9, which is
    /// extra content. GetPropsWhichUnlockAtLevel(9) therefore includes Statue only when
    /// includeExtraContent is true.
    /// </summary>
    static PropDefinition StatueDefinition = new PropDefinition(new List<PropVariationDefinition>()
    {
        StatueVariationGreenCurve,
        BasicStatueVariation,
        StatueVariationFractal,
        StatueVariationGrayMetal,
        StatueVariationRings,
        StatueVariationCoral,
        StatueVariationDoctor,
        StatueVariationModernCircles,
        StatueVariationPearl,
        StatueVariationCauldron,
        StatueVariationDracula,
        StatueVariationPumpkinhead,
    }, "PROP_DEF_GENERIC_STATUE_NAME", "PROP_DEF_GENERIC_STATUE_PLURAL_NAME",
    isRotatable: false);
    #endregion

    #region LobbyDesk
    /// <summary>
    /// A single free variation unlocking at level 0, with plain-text strings and an empty icon
    /// name. LobbyDesk is not in PurchasableProps, so the unlock scan never lists it.
    /// </summary>
    static PropDefinition LobbyDeskDefinition = new PropDefinition(new List<PropVariationDefinition>()
    {
        new PropVariationDefinition("Lobby desk", "Lobby desks", "LobbyDesk_1", string.Empty, "Used to admit patients to the hospital.", 0, 0),
    }, string.Empty, string.Empty,
    isWalkable: false);
    #endregion

    #region Centers
    /// <summary>
    /// Nine offsets forming a 3x3 block centred on (0, 0).
    /// </summary>
    static readonly List<Vector2> CenterPropShape = new List<Vector2>()
    {
        new Vector2(-1, 1), new Vector2(0, 1), new Vector2(1, 1),
        new Vector2(-1, 0), new Vector2(0, 0), new Vector2(1, 0),
        new Vector2(-1, -1), new Vector2(0, -1), new Vector2(1, -1),
    };

    /// <summary>
    /// Each room type gets its own definition with one variation pointing at that room's model
    /// under "Props/Rooms/". These definitions are marked walkable, cost 0 and unlock at level 0,
    /// and they differ from one another only in the model path and the Name text.
    /// </summary>
    static PropDefinition GPCenterPropDefinition = new PropDefinition(new List<PropVariationDefinition>()
    {
        new PropVariationDefinition("Gp prop", string.Empty, "Rooms/GP/GPCenterProp_1", string.Empty, string.Empty, 0, 0),
    }, string.Empty, string.Empty,
    isWalkable: true);

    static PropDefinition ORLCenterPropDefinition = new PropDefinition(new List<PropVariationDefinition>()
    {
        new PropVariationDefinition("ENT prop", string.Empty, "Rooms/ORL/004 ORL L1", string.Empty, string.Empty, 0, 0),
    }, string.Empty, string.Empty,
    isWalkable: true);

    static PropDefinition PharmacyCenterPropDefinition = new PropDefinition(new List<PropVariationDefinition>()
    {
        new PropVariationDefinition("ENT prop", string.Empty, "Rooms/Pharma/PHARMA L1", string.Empty, string.Empty, 0, 0),
    }, string.Empty, string.Empty,
    isWalkable: true);

    static PropDefinition MRICenterPropDefinition = new PropDefinition(new List<PropVariationDefinition>()
    {
        new PropVariationDefinition("ENT prop", string.Empty, "Rooms/MRI/012 MRI L1", string.Empty, string.Empty, 0, 0),
    }, string.Empty, string.Empty,
    isWalkable: true);

    static PropDefinition ORCenterPropDefinition = new PropDefinition(new List<PropVariationDefinition>()
    {
        new PropVariationDefinition("ENT prop", string.Empty, "Rooms/OR/011 OPERATION L1", string.Empty, string.Empty, 0, 0),
    }, string.Empty, string.Empty,
    isWalkable: true);

    static PropDefinition PulmoCenterPropDefinition = new PropDefinition(new List<PropVariationDefinition>()
    {
        new PropVariationDefinition("ENT prop", string.Empty, "Rooms/PLM/005 PLM L1", string.Empty, string.Empty, 0, 0),
    }, string.Empty, string.Empty,
    isWalkable: true);

    static PropDefinition LabCenterPropDefinition = new PropDefinition(new List<PropVariationDefinition>()
    {
        new PropVariationDefinition("ENT prop", string.Empty, "Rooms/Lab/003 LAB L1", string.Empty, string.Empty, 0, 0),
    }, string.Empty, string.Empty,
    isWalkable: true);

    static PropDefinition XRayCenterPropDefinition = new PropDefinition(new List<PropVariationDefinition>()
    {
        new PropVariationDefinition("ENT prop", string.Empty, "Rooms/XRay/006 XRAY L1", string.Empty, string.Empty, 0, 0),
    }, string.Empty, string.Empty,
    isWalkable: true);

    static PropDefinition InfirmaryCenterPropDefinition = new PropDefinition(new List<PropVariationDefinition>()
    {
        new PropVariationDefinition("ENT prop", string.Empty, "Rooms/Infirmary/INF L1", string.Empty, string.Empty, 0, 0),
    }, string.Empty, string.Empty,
    isWalkable: true);

    static PropDefinition CardioCenterPropDefinition = new PropDefinition(new List<PropVariationDefinition>()
    {
        new PropVariationDefinition("ENT prop", string.Empty, "Rooms/Cardio/008 CARDIO L1", string.Empty, string.Empty, 0, 0),
    }, string.Empty, string.Empty,
    isWalkable: true);

    static PropDefinition HandyCenterPropDefinition = new PropDefinition(new List<PropVariationDefinition>()
    {
        new PropVariationDefinition("ENT prop", string.Empty, "Rooms/Handyman/017 HANDY L1", string.Empty, string.Empty, 0, 0),
    }, string.Empty, string.Empty,
    isWalkable: true);

    static PropDefinition StaffRoomCenterPropDefinition = new PropDefinition(new List<PropVariationDefinition>()
    {
        new PropVariationDefinition("ENT prop", string.Empty, "Rooms/Staff/015 STAFF L1", string.Empty, string.Empty, 0, 0),
    }, string.Empty, string.Empty,
    isWalkable: true);

    static PropDefinition PsychologistCenterPropDefinition = new PropDefinition(new List<PropVariationDefinition>()
    {
        new PropVariationDefinition("ENT prop", string.Empty, "Rooms/Psy/009 PSY L1", string.Empty, string.Empty, 0, 0),
    }, string.Empty, string.Empty,
    isWalkable: true);

    static PropDefinition WardCenterPropDefinition = new PropDefinition(new List<PropVariationDefinition>()
    {
        new PropVariationDefinition("ENT prop", string.Empty, "Rooms/Ward/010 WARD L1", string.Empty, string.Empty, 0, 0),
    }, string.Empty, string.Empty,
    isWalkable: true);

    static PropDefinition GastrologistCenterPropDefinition = new PropDefinition(new List<PropVariationDefinition>()
    {
        new PropVariationDefinition("ENT prop", string.Empty, "Rooms/Gastro/016 GASTRO L1", string.Empty, string.Empty, 0, 0),
    }, string.Empty, string.Empty,
    isWalkable: true);

    static PropDefinition UltrasoundCenterPropDefinition = new PropDefinition(new List<PropVariationDefinition>()
    {
        new PropVariationDefinition("Ultrasound prop", string.Empty, "Rooms/Ultrasound/ULTRA L1", string.Empty, string.Empty, 0, 0),
    }, string.Empty, string.Empty,
    isWalkable: true);

    static PropDefinition DermatologyCenterPropDefinition = new PropDefinition(new List<PropVariationDefinition>()
    {
        new PropVariationDefinition("Dermatology prop", string.Empty, "Rooms/Dermatology/DERMA L1", string.Empty, string.Empty, 0, 0),
    }, string.Empty, string.Empty,
    isWalkable: true);

    static PropDefinition OphtamologyCenterPropDefinition = new PropDefinition(new List<PropVariationDefinition>()
    {
        new PropVariationDefinition("Ophtamology prop", string.Empty, "Rooms/Ophtamology/OPHTA L1", string.Empty, string.Empty, 0, 0),
    }, string.Empty, string.Empty,
    isWalkable: true);

    static PropDefinition LaserCenterPropDefinition = new PropDefinition(new List<PropVariationDefinition>()
    {
        new PropVariationDefinition("Laser prop", string.Empty, "Rooms/Laser/LASER L1", string.Empty, string.Empty, 0, 0),
    }, string.Empty, string.Empty,
    isWalkable: true);

    static PropDefinition CTCenterPropDefinition = new PropDefinition(new List<PropVariationDefinition>()
    {
        new PropVariationDefinition("CT prop", string.Empty, "Rooms/CT/CT L1", string.Empty, string.Empty, 0, 0),
    }, string.Empty, string.Empty,
    isWalkable: true);


    static PropDefinition CafePropDefinition = new PropDefinition(new List<PropVariationDefinition>()
    {
        new PropVariationDefinition("ENT prop", string.Empty, "Rooms/Cafe/013 CAFFE L1", string.Empty, string.Empty, 0, 0),
    }, string.Empty, string.Empty,
    isWalkable: true);

    static PropDefinition ToiletCenterPropDefinition = new PropDefinition(new List<PropVariationDefinition>()
    {
        new PropVariationDefinition("ENT prop", string.Empty, "Rooms/Toilet/014 TOILET L1", string.Empty, string.Empty, 0, 0),
    }, string.Empty, string.Empty,
    isWalkable: true);
    #endregion

    #region ConstructionSite
    /// <summary>
    /// The three construction-site sizes share one definition and are selected by variation 0, 1 or
    /// 2. Each has a null IconName and price -1.
    /// </summary>
    static readonly PropVariationDefinition ConstructionSite_3 = new PropVariationDefinition("Small construction site", string.Empty, "ConstructionSite_3", null, string.Empty, -1, 0);
    static readonly PropVariationDefinition ConstructionSite_5 = new PropVariationDefinition("Medium construction site", string.Empty, "ConstructionSite_5", null, string.Empty, -1, 0);
    static readonly PropVariationDefinition ConstructionSite_7 = new PropVariationDefinition("Large construction site", string.Empty, "ConstructionSite_7", null, string.Empty, -1, 0);
    /// <summary>
    /// Every placement option keeps its default: not walkable, not interactable, rotatable, and a
    /// (1, 1) offset and collider.
    /// </summary>
    static PropDefinition ConstructionSiteDefinition = new PropDefinition(new List<PropVariationDefinition>()
    {
        ConstructionSite_3,
        ConstructionSite_5,
        ConstructionSite_7,
    }, string.Empty, string.Empty);
    #endregion

    /// <summary>
    /// Null until InitPropInventory runs from the first getter that checks it. A type that is not
    /// added there makes the getters that index this dictionary throw KeyNotFoundException.
    /// </summary>
    public static Dictionary<PropType, PropDefinition> PropDefinitions = null;

    /// <summary>
    /// A set of every single prop which can be bought at all levels by the player.
    /// </summary>
    public static HashSet<PropType> PurchasableProps = new HashSet<PropType>(new List<PropType>()
    {
        PropType.WaitingBench, PropType.Bin, PropType.Plant, PropType.VendingMachine, PropType.Statue,
    }, new PropTypeComparer());

    /// <summary>
    /// A set containing the set of all Benches
    /// </summary>
    public static HashSet<PropType> BenchTypes = new HashSet<PropType>(new List<PropType>()
    {
        PropType.WaitingBench
    }, new PropTypeComparer());


    /// <summary>
    /// A set containing the set of all Vending Machines
    /// </summary>
    public static HashSet<PropType> VendingMachineTypes = new HashSet<PropType>(new List<PropType>()
    {
        PropType.VendingMachine,
    }, new PropTypeComparer());

    #region Get Info

    /// <summary>
    /// Fills the lookup from the static definitions. The static initializers have already built
    /// those definitions before any static method of the class runs, so none of the values added
    /// here is null. Dictionary.Add throws on a repeated key, so each PropType can be registered
    /// only once.
    /// </summary>
    static void InitPropInventory()
    {
        // Uses PropTypeComparer for key comparison, the same comparer the PurchasableProps,
        // BenchTypes and VendingMachineTypes sets use.
        PropDefinitions = new Dictionary<PropType, PropDefinition>(new PropTypeComparer());

        PropDefinitions.Add(PropType.VendingMachine, VendingMachineDefinition);
        PropDefinitions.Add(PropType.WaitingBench, WaitingBenchDefinition);
        PropDefinitions.Add(PropType.Statue, StatueDefinition);
        PropDefinitions.Add(PropType.LobbyDesk, LobbyDeskDefinition);
        PropDefinitions.Add(PropType.Plant, PlantDefinition);
        PropDefinitions.Add(PropType.Bin, BinDefinition);
        PropDefinitions.Add(PropType.ConstructionSite, ConstructionSiteDefinition);
        PropDefinitions.Add(PropType.GPCenterProp, GPCenterPropDefinition);
        PropDefinitions.Add(PropType.ORLCenterProp, ORLCenterPropDefinition);
        PropDefinitions.Add(PropType.MRICenterProp, MRICenterPropDefinition);
        PropDefinitions.Add(PropType.ORCenterProp, ORCenterPropDefinition);
        PropDefinitions.Add(PropType.PharmacyCenterProp, PharmacyCenterPropDefinition);
        PropDefinitions.Add(PropType.PulmoCenterProp, PulmoCenterPropDefinition);
        PropDefinitions.Add(PropType.LabCenterProp, LabCenterPropDefinition);
        PropDefinitions.Add(PropType.XRayCenterProp, XRayCenterPropDefinition);
        PropDefinitions.Add(PropType.InfirmaryCenterProp, InfirmaryCenterPropDefinition);
        PropDefinitions.Add(PropType.CardioCenterProp, CardioCenterPropDefinition);
        PropDefinitions.Add(PropType.HandyCenterProp, HandyCenterPropDefinition);
        PropDefinitions.Add(PropType.StaffRoomCenterProp, StaffRoomCenterPropDefinition);
        PropDefinitions.Add(PropType.ToiletCenterProp, ToiletCenterPropDefinition);
        PropDefinitions.Add(PropType.CafeCenterProp, CafePropDefinition);
        PropDefinitions.Add(PropType.PsychiatristCenterProp, PsychologistCenterPropDefinition);
        PropDefinitions.Add(PropType.WardCenterProp, WardCenterPropDefinition);
        PropDefinitions.Add(PropType.GastrologistCenterProp, GastrologistCenterPropDefinition);
        PropDefinitions.Add(PropType.UltrasoundCenterProp, UltrasoundCenterPropDefinition);
        PropDefinitions.Add(PropType.OphtamologyCenterProp, OphtamologyCenterPropDefinition);
        PropDefinitions.Add(PropType.DermatologyCenterProp, DermatologyCenterPropDefinition);
        PropDefinitions.Add(PropType.CTCenterProp, CTCenterPropDefinition);
        PropDefinitions.Add(PropType.LaserCenterProp, LaserCenterPropDefinition);
    }

    /// <summary>
    /// Asks PooledResourceManager for the model at the higher of level and modelVariation, so level
    /// 2 with modelVariation 0 requests 2. The catalogue is initialized first, even though nothing
    /// in this method reads from it.
    /// </summary>
    public static GameObject GetPropModel(PropType propType, int level = 0, int modelVariation = 0)
    {
        if (PropDefinitions == null)
        {
            InitPropInventory();
        }

        int lev = Mathf.Max(level, modelVariation);
        return PooledResourceManager.Instance.GetPropModel(propType, lev);
    }

    /// <summary>
    /// Goes through GetPropVariation's clamp, so an index past the end returns the last variation's
    /// model path instead of throwing.
    /// </summary>
    public static string GetPropModelName(PropType propType, int modelVariation)
    {
        if (PropDefinitions == null)
        {
            InitPropInventory();
        }

        PropVariationDefinition variation = GetPropVariation(propType, modelVariation);
        return variation.ModelName;
    }


    /// <summary>
    /// Returns how many models/variations a certain prop has
    /// </summary>
    public static int GetPropVariationsCount(PropType propType)
    {
        if (PropDefinitions == null)
        {
            InitPropInventory();
        }

        // The dictionary indexer throws KeyNotFoundException for a type with no definition.
        return PropDefinitions[propType].Variations.Count;
    }

    /// <summary>
    /// Gets the definition of a given prop for a given variation
    /// </summary>
    public static PropVariationDefinition GetPropVariation(PropType propType, int variation)
    {
        if (PropDefinitions == null)
        {
            InitPropInventory();
        }
        // Out-of-range indices are clamped rather than rejected. For example, -3 becomes 0, and
        // for the two bins, 5 becomes 1. Because of this, the field getters below return a value
        // for any index.
        if (variation < 0)
        {
            variation = 0;
        }

        // The count is read twice, and each read repeats the catalogue check. With an empty list
        // this would clamp to -1, and the indexer below would throw.
        if (variation >= GetPropVariationsCount(propType))
        {
            variation = GetPropVariationsCount(propType) - 1;
        }
        return PropDefinitions[propType].Variations[variation];
    }

    /// <summary>
    /// Gets the generic shape of a prop (doesn't include variations)
    /// </summary>
    public static List<Vector2> GetPropShape(PropType propType)
    {
        if (PropDefinitions == null)
        {
            InitPropInventory();
        }

        // Returns the stored list itself, which for every type here is the shared
        // DefaultPropShape, so a caller that edits it changes every type's shape.
        return PropDefinitions[propType].Shape;
    }

    public static Vector2 GetPropColliderSize(PropType propType)
    {
        if (PropDefinitions == null)
        {
            InitPropInventory();
        }

        // Every type currently reports (1, 1), because no definition passes colliderSize.
        return PropDefinitions[propType].ColliderSize;
    }


    public static Vector2 GetPropInteractionPosition(PropType propType)
    {
        if (PropDefinitions == null)
        {
            InitPropInventory();
        }

        // Returns the InteractionOffset field unchanged; no world position is computed here.
        return PropDefinitions[propType].InteractionOffset;
    }

    public static bool GetIsPropWalkable(PropType propType)
    {
        if (PropDefinitions == null)
        {
            InitPropInventory();
        }

        // True only for the room center props.
        return PropDefinitions[propType].IsWalkable;
    }

    /// <summary>
    /// A negative variation selects the type-wide generic name instead of being clamped to 0. Any
    /// other index goes through the clamp, so an index past the end yields the last variation's
    /// localized name.
    /// </summary>
    public static string GetPropName(PropType propType, int variation = 0)
    {
        if (variation < 0)
        {
            return GetPropGenericName(propType);
        }
        PropVariationDefinition propVariation = GetPropVariation(propType, variation);
        if (propVariation == null)
            return string.Empty;
        return LocalizationManager.GetText(GetPropVariation(propType, variation).Name);
    }

    /// <summary>
    /// Plural counterpart of GetPropName, with the same negative-index rule selecting the generic
    /// plural key.
    /// </summary>
    public static string GetPropPluralName(PropType propType, int variation = 0)
    {
        if (variation < 0)
        {
            return GetPropGenericPluralName(propType);
        }

        PropVariationDefinition propVariation = GetPropVariation(propType, variation);
        if (propVariation == null)
            return string.Empty;
        return LocalizationManager.GetText(GetPropVariation(propType, variation).PluralName);
    }

    public static string GetPropGenericName(PropType propType)
    {
        if (PropDefinitions == null)
        {
            InitPropInventory();
        }
        // The catalogue is checked here because this path does not go through GetPropVariation.
        return LocalizationManager.GetText(PropDefinitions[propType].GenericName);
    }

    public static string GetPropGenericPluralName(PropType propType)
    {
        if (PropDefinitions == null)
        {
            InitPropInventory();
        }
        return LocalizationManager.GetText(PropDefinitions[propType].GenericPluralName);
    }

    /// <summary>
    /// Unlike the name getters, this method clamps a negative variation to 0, so -1 returns the
    /// first variation's description.
    /// </summary>
    public static string GetPropDescription(PropType propType, int variation = 0)
    {
        PropVariationDefinition propVariation = GetPropVariation(propType, variation);
        if (propVariation == null)
            return string.Empty;
        return LocalizationManager.GetText(GetPropVariation(propType, variation).Description);
    }

    public static bool GetIsPropInteractable(PropType propType)
    {
        if (PropDefinitions == null)
        {
            InitPropInventory();
        }

        return PropDefinitions[propType].IsInteractable;
    }

    public static float GetPropInteractionTime(PropType propType)
    {
        if (PropDefinitions == null)
        {
            InitPropInventory();
        }

        return PropDefinitions[propType].InteractionTime;
    }

    public static bool GetIsPropRotatable(PropType propType)
    {
        if (PropDefinitions == null)
        {
            InitPropInventory();
        }

        return PropDefinitions[propType].IsRotatable;
    }

    /// <summary>
    /// From here on, each per-variation getter looks up the clamped variation and returns one
    /// field. Its null branch returns a neutral value: 0, Currency.Regular, null or false. For the
    /// construction sites the price returned is -1.
    /// </summary>
    public static int GetPropPrice(PropType propType, int variation = 0)
    {
        PropVariationDefinition propVariation = GetPropVariation(propType, variation);
        if (propVariation == null)
            return 0;
        return GetPropVariation(propType, variation).Price;
    }

    /// <summary>
    /// Tells which currency the value from GetPropPrice is counted in.
    /// </summary>
    public static Currency GetPropCurrency(PropType propType, int variation = 0)
    {
        PropVariationDefinition propVariation = GetPropVariation(propType, variation);
        if (propVariation == null)
            return Currency.Regular;
        return GetPropVariation(propType, variation).Currency;
    }

    /// <summary>
    /// Non-zero only for the vending machines: 10, 20 or 35.
    /// </summary>
    public static int GetPropUseCost(PropType propType, int variation = 0)
    {
        PropVariationDefinition propVariation = GetPropVariation(propType, variation);
        if (propVariation == null)
            return 0;
        return GetPropVariation(propType, variation).UseCost;
    }

    /// <summary>
    /// Reads GlobalBeauty; the range that goes with it comes from GetPropBeautyRange.
    /// </summary>
    public static int GetPropGlobalBeautyValue(PropType propType, int variation = 0)
    {
        PropVariationDefinition propVariation = GetPropVariation(propType, variation);
        if (propVariation == null)
            return 0;
        return GetPropVariation(propType, variation).GlobalBeauty;
    }

    public static int GetPropHappinessWalkModifier(PropType propType, int variation = 0)
    {
        PropVariationDefinition propVariation = GetPropVariation(propType, variation);
        if (propVariation == null)
            return 0;
        return GetPropVariation(propType, variation).HappinessWalkModifier;
    }

    public static int GetPropHealthLossWalkModifier(PropType propType, int variation = 0)
    {
        PropVariationDefinition propVariation = GetPropVariation(propType, variation);
        if (propVariation == null)
            return 0;
        return GetPropVariation(propType, variation).HealthLossWalkModifier;
    }

    /// <summary>
    /// Zero for the vending machines, benches and room props, which never set beautyRange.
    /// </summary>
    public static int GetPropBeautyRange(PropType propType, int variation = 0)
    {
        PropVariationDefinition propVariation = GetPropVariation(propType, variation);
        if (propVariation == null)
            return 0;
        return GetPropVariation(propType, variation).BeautyRange;
    }

    public static int GetPropFilthWalkModifier(PropType propType, int variation = 0)
    {
        PropVariationDefinition propVariation = GetPropVariation(propType, variation);
        if (propVariation == null)
            return 0;
        return GetPropVariation(propType, variation).FilthWalkModifier;
    }

    /// <summary>
    /// Non-zero only for the bins: 75 for the small bin and 95 for the medium one.
    /// </summary>
    public static int GetPropFilthCapacity(PropType propType, int variation = 0)
    {
        PropVariationDefinition propVariation = GetPropVariation(propType, variation);
        if (propVariation == null)
            return 0;
        return GetPropVariation(propType, variation).FilthCapacity;
    }

    /// <summary>
    /// Non-zero for the benches and vending machines, from 1 for the basic bench up to 9 for the
    /// snacks machine.
    /// </summary>
    public static int GetPropHappinessOnUseValue(PropType propType, int variation = 0)
    {
        PropVariationDefinition propVariation = GetPropVariation(propType, variation);
        if (propVariation == null)
            return 0;
        return GetPropVariation(propType, variation).HappinessOnUse;
    }

    /// <summary>
    /// Reports the level stored on the clamped variation, which may differ from the index asked for
    /// when that index is out of range.
    /// </summary>
    public static int GetPropUnlockLevel(PropType propType, int variation = 0)
    {
        PropVariationDefinition propVariation = GetPropVariation(propType, variation);
        if (propVariation == null)
            return 0;
        return GetPropVariation(propType, variation).LevelUnlocked;
    }

    /// <summary>
    /// Reading Icon triggers the lazy sprite load on the first call for this variation.
    /// </summary>
    public static Sprite GetPropIcon(PropType propType, int variation)
    {
        PropVariationDefinition propVariation = GetPropVariation(propType, variation);
        if (propVariation == null)
            return null;
        return GetPropVariation(propType, variation).Icon;
    }

    /// <summary>
    /// Reads the clamped variation's IsExtraContent flag.
    /// </summary>
    public static bool GetIsPropExtraContent(PropType propType, int variation)
    {
        PropVariationDefinition propVariation = GetPropVariation(propType, variation);
        if (propVariation == null)
            return false;
        return GetPropVariation(propType, variation).IsExtraContent;
    }

    /// <summary>
    /// Gets the props which unlock at a given level.
    /// If the playerlevel is 0 or negatove, it returns null, since no prop unlocks at 0.
    /// This prevents wrongfully adding objects to the shop due to uninitialized values.
    /// </summary>
    public static List<PropType> GetPropsWhichUnlockAtLevel(int playerLevel, bool includeExtraContent = false)
    {
        // Level 0 or below returns null rather than an empty list, so callers must test for null
        // before iterating.
        if (playerLevel <= 0)
        {
            return null;
        }

        List<PropType> unlockedProps = new List<PropType>();
        // EnumUtil.GetValues supplies every PropType, and the non-purchasable ones are skipped
        // immediately.
        foreach (PropType propType in EnumUtil.GetValues<PropType>())
        {
            // Only the five types in PurchasableProps get past this point. All five are registered
            // in InitPropInventory, so the missing-definition branch of the helper is never
            // reached from here.
            if (!PurchasableProps.Contains(propType))
            {
                continue;
            }

            // Only the first variation whose LevelUnlocked equals playerLevel is considered. For
            // example, Plant at level 6 matches Bamboo at index 3, not Cactus at index 5.
            int unlockedPropVariation = GetPropVariationWhichUnlocksAtLevel(propType, playerLevel);
            if (unlockedPropVariation >= 0)
            {
                // The extra-content test looks only at that first match. The list receives the
                // type and not the variation index, so callers must look the variation up again.
                if (includeExtraContent || !GetIsPropExtraContent(propType, unlockedPropVariation))
                {
                    unlockedProps.Add(propType);
                }
            }
        }

        return unlockedProps;
    }

    /// <summary>
    /// This method gets the Itemvariation which unlocks at a given level.
    /// </summary>
    public static int GetPropVariationWhichUnlocksAtLevel(PropType propType, int playerLevel)
    {
        // Scans the list in order and returns the first exact match, or -1 when there is none. For
        // example, Bin at level 10 returns 1, and Bin at level 7 returns -1.
        if (PropDefinitions == null)
        {
            InitPropInventory();
        }

        // Unlike the direct getters, a missing type is logged and reported as -1 instead of
        // throwing.
        if (!PropDefinitions.ContainsKey(propType))
        {
            Debug.LogError("No definition for " + propType);
            return -1;
        }

        PropDefinition propDef = PropDefinitions[propType];
        for (int i = 0; i < propDef.Variations.Count; i++)
        {
            if (propDef.Variations[i].LevelUnlocked == playerLevel)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// This method returns all the variations of a given propType which are unlocked up to a certain playerLevel
    /// </summary>
    public static List<int> GetUnlockedPropVariations(PropType propType, int playerLevel)
    {
        // Collects every index at or below playerLevel in list order. For example, Bin at level 7
        // gives [0], and Bin at level 10 gives [0, 1]. Extra content is not filtered here.
        List<int> result = new List<int>();

        if (PropDefinitions == null)
        {
            InitPropInventory();
        }

        // A missing type is logged, and the still-empty result list is returned.
        if (!PropDefinitions.ContainsKey(propType))
        {
            Debug.LogError("No definition for " + propType);
            return result;
        }

        PropDefinition propDef = PropDefinitions[propType];
        for (int i = 0; i < propDef.Variations.Count; i++)
        {
            if (propDef.Variations[i].LevelUnlocked <= playerLevel)
            {
                result.Add(i);
            }
        }

        return result;
    }

    #endregion

    #region IsPropType

    public static bool IsPropTypeBench(PropType propType)
    {
        // BenchTypes holds only WaitingBench and is compared with PropTypeComparer.
        return BenchTypes.Contains(propType);
    }

    public static bool IsPropTypeVendingMachine(PropType propType)
    {
        // VendingMachineTypes holds only VendingMachine and is compared with PropTypeComparer.
        return VendingMachineTypes.Contains(propType);
    }

    #endregion
}
