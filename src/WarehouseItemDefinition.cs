using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Static catalogue of every warehouse item: its price, production time and level, rarity and the
/// effects it has on rooms, staff and patients. Each entry is built once when the class is first
/// touched.
/// </summary>
public class WarehouseItemDefinition
{
    /// <summary>
    /// Orders producible items by production level, lowest first, then by enum value, so no two
    /// distinct items ever compare equal and a SortedDictionary can key on them.
    /// </summary>
    public class ProducableItemsComparer : IComparer<WarehouseItemType>
    {
        public int Compare(WarehouseItemType x, WarehouseItemType y)
        {
            int levelCompare = GetItemProductionLevel(x).CompareTo(GetItemProductionLevel(y));
            if (levelCompare != 0)
            {
                return levelCompare;
            }
            return ((int)x).CompareTo((int)y);
        }
    }

    /// <summary>
    /// What an item is used for. It follows the prefix of the item's name: Booster_, Craft_,
    /// Room_, Doctor_, Nurse_, Handy_, Staff_ and Misc_.
    /// </summary>
    private enum ItemKind
    {
        PatientBooster,
        Crafted,
        RoomEquipment,
        DoctorEquipment,
        NurseEquipment,
        HandymanEquipment,
        StaffEquipment,
        Misc
    }

    private ItemKind kind;

    /// <summary>
    /// Localization keys, "WAREHOUSE_DEF_" + the item's key + "_NAME" or "_DESC".
    /// </summary>
    public string Name;
    public string Description;

    /// <summary>
    /// Read together with Currency: coins for Regular, diamonds for Premium. Crafted items start at
    /// 0, and CraftingDefinition writes the sum of their ingredient prices here.
    /// </summary>
    public float Price;
    public Currency Currency;
    /// <summary>
    /// Seconds. 0 for items that no slot produces (gear and blueprints).
    /// </summary>
    public float ProductionTime;
    /// <summary>
    /// The player level that unlocks the item.
    /// </summary>
    public int ProductionLevel;
    public WarehouseItemQuality Rarity;

    /// <summary>
    /// Room equipment: seconds taken off each treatment, coins added per treatment, and health and
    /// happiness points given to each treated patient.
    /// </summary>
    public int RoomTimeBonus;
    public int RoomIncomeBonus;
    public int RoomHealthBonus;
    public int RoomHappinessBonus;

    /// <summary>
    /// Staff equipment: points added to the wearer's attributes.
    /// </summary>
    public int SkillBonus;
    public int CharismaBonus;
    public int StaminaBonus;

    /// <summary>
    /// Staff boosts. Energy is a fraction of the staff member's maximum (0.25 gives a quarter of
    /// it back); happiness is a flat amount of points.
    /// </summary>
    public float StaffEnergyBonus;
    public float StaffHappinessBonus;

    /// <summary>
    /// Patient boosts: flat points, added when the booster cures the patient's illness and taken
    /// away when it does not.
    /// </summary>
    public int PatientHealthBonus;
    public int PatientHappinessBonus;

    private static Dictionary<WarehouseItemType, WarehouseItemDefinition> itemDefinitions;

    /// <summary>
    /// The items the medical store's production slots make, lowest production level first.
    /// </summary>
    public static List<WarehouseItemType> ProducableItems;

    /// <summary>
    /// Private so the table in the static constructor is the only source of definitions. Every
    /// effect defaults to zero, so each row sets only what it uses.
    /// </summary>
    private WarehouseItemDefinition(ItemKind kind, string key, WarehouseItemQuality rarity, float price, Currency currency,
        float productionTime, int productionLevel,
        int roomTime = 0, int roomIncome = 0, int roomHealth = 0, int roomHappiness = 0,
        int skill = 0, int charisma = 0, int stamina = 0,
        float staffEnergy = 0, float staffHappiness = 0,
        int patientHealth = 0, int patientHappiness = 0)
    {
        this.kind = kind;
        Name = "WAREHOUSE_DEF_" + key + "_NAME";
        Description = "WAREHOUSE_DEF_" + key + "_DESC";
        Rarity = rarity;
        Price = price;
        Currency = currency;
        ProductionTime = productionTime;
        ProductionLevel = productionLevel;
        RoomTimeBonus = roomTime;
        RoomIncomeBonus = roomIncome;
        RoomHealthBonus = roomHealth;
        RoomHappinessBonus = roomHappiness;
        SkillBonus = skill;
        CharismaBonus = charisma;
        StaminaBonus = stamina;
        StaffEnergyBonus = staffEnergy;
        StaffHappinessBonus = staffHappiness;
        PatientHealthBonus = patientHealth;
        PatientHappinessBonus = patientHappiness;
    }

    /// <summary>
    /// One row per item: kind, localization key, rarity, price, currency, production time in
    /// seconds, production level, then the effects by name. Keys are written out rather than taken
    /// from the enum name, because Craft_SuperAntibiotics shares its value with a misspelt alias.
    /// Crafted products keep a price of 0 until CraftingDefinition values their recipes, and their
    /// levels are their recipes' unlock levels.
    /// </summary>
    static WarehouseItemDefinition()
    {
        const ItemKind BoostKind = ItemKind.PatientBooster;
        const ItemKind CraftKind = ItemKind.Crafted;
        const ItemKind RoomGear = ItemKind.RoomEquipment;
        const ItemKind DoctorGear = ItemKind.DoctorEquipment;
        const ItemKind NurseGear = ItemKind.NurseEquipment;
        const ItemKind HandyGear = ItemKind.HandymanEquipment;
        const ItemKind StaffGear = ItemKind.StaffEquipment;
        const WarehouseItemQuality RARE = WarehouseItemQuality.RARE;
        const WarehouseItemQuality GOLD = WarehouseItemQuality.GOLD;
        const WarehouseItemQuality EPIC = WarehouseItemQuality.EPIC;
        const Currency Coins = Currency.Regular;
        const Currency Diamonds = Currency.Premium;

        itemDefinitions = new Dictionary<WarehouseItemType, WarehouseItemDefinition>
        {
            // Patient boosters
            { WarehouseItemType.Booster_HerbalTea,        new WarehouseItemDefinition(BoostKind, "BOOSTER_HERBALTEA",       RARE, 10, Coins,   60,  0, patientHealth: 5,  patientHappiness: 5, staffHappiness: 10) },
            { WarehouseItemType.Booster_Vitamins,         new WarehouseItemDefinition(BoostKind, "BOOSTER_VITAMINS",        RARE, 12, Coins,   90,  0, patientHealth: 6,  patientHappiness: 4, staffEnergy: 0.25f) },
            { WarehouseItemType.Booster_Bandages,         new WarehouseItemDefinition(BoostKind, "BOOSTER_BANDAGES",        RARE, 15, Coins,  120,  1, patientHealth: 8,  patientHappiness: 4) },
            { WarehouseItemType.Booster_Antibiotics,      new WarehouseItemDefinition(BoostKind, "BOOSTER_ANTIBIOTICS",     RARE, 20, Coins,  180,  2, patientHealth: 10, patientHappiness: 5) },
            { WarehouseItemType.Booster_Painkillers,      new WarehouseItemDefinition(BoostKind, "BOOSTER_PAINKILLERS",     RARE, 25, Coins,  300,  3, patientHealth: 8,  patientHappiness: 10) },
            { WarehouseItemType.Booster_Syringe,          new WarehouseItemDefinition(BoostKind, "BOOSTER_SYRINGE",         RARE, 30, Coins,  420,  4, patientHealth: 12, patientHappiness: 6) },
            { WarehouseItemType.Booster_Antidepressants,  new WarehouseItemDefinition(BoostKind, "BOOSTER_ANTIDEPRESSANTS", RARE, 40, Coins,  600,  6, patientHealth: 5,  patientHappiness: 15, staffHappiness: 20) },
            { WarehouseItemType.Booster_Infusion,         new WarehouseItemDefinition(BoostKind, "BOOSTER_INFUSION",        RARE, 50, Coins,  900,  8, patientHealth: 15, patientHappiness: 8, staffEnergy: 0.5f) },
            { WarehouseItemType.Booster_BloodBag,         new WarehouseItemDefinition(BoostKind, "BOOSTER_BLOODBAG",        RARE, 60, Coins, 1200, 10, patientHealth: 20, patientHappiness: 5) },

            // Crafted global boosters
            { WarehouseItemType.Craft_BoosterTea,          new WarehouseItemDefinition(CraftKind, "CRAFT_BOOSTERTEA",          GOLD, 0, Coins,  600, 12) },
            { WarehouseItemType.Craft_VitaminComplex,      new WarehouseItemDefinition(CraftKind, "CRAFT_VITAMINCOMPLEX",      GOLD, 0, Coins,  600, 12) },
            { WarehouseItemType.Craft_Corticosteroids,     new WarehouseItemDefinition(CraftKind, "CRAFT_CORTICOSTEROIDS",     GOLD, 0, Coins,  900, 13) },
            { WarehouseItemType.Craft_Anaesthetic,         new WarehouseItemDefinition(CraftKind, "CRAFT_ANAESTHETIC",         GOLD, 0, Coins, 1200, 14) },
            { WarehouseItemType.Craft_AdvancedAntibiotics, new WarehouseItemDefinition(CraftKind, "CRAFT_ADVANCEDANTIBIOTICS", GOLD, 0, Coins, 1500, 15) },
            { WarehouseItemType.Craft_Immunobooster,       new WarehouseItemDefinition(CraftKind, "CRAFT_IMMUNOBOOSTER",       GOLD, 0, Coins, 1500, 15) },
            { WarehouseItemType.Craft_BetaBlocker,         new WarehouseItemDefinition(CraftKind, "CRAFT_BETABLOCKER",         GOLD, 0, Coins, 1800, 16) },
            { WarehouseItemType.Craft_CaffeineExtract,     new WarehouseItemDefinition(CraftKind, "CRAFT_CAFFEINEEXTRACT",     GOLD, 0, Coins, 1800, 16) },
            { WarehouseItemType.Craft_REMBooster,          new WarehouseItemDefinition(CraftKind, "CRAFT_REMBOOSTER",          GOLD, 0, Coins, 2100, 17) },
            { WarehouseItemType.Craft_Neurostimulant,      new WarehouseItemDefinition(CraftKind, "CRAFT_NEUROSTIMULANT",      GOLD, 0, Coins, 2100, 17) },
            { WarehouseItemType.Craft_Diazepam,            new WarehouseItemDefinition(CraftKind, "CRAFT_DIAZEPAM",            GOLD, 0, Coins, 2400, 18) },
            { WarehouseItemType.Craft_ReinvigoratingElixir, new WarehouseItemDefinition(CraftKind, "CRAFT_REINVIGORATINGELIXIR", GOLD, 0, Coins, 2400, 18) },
            { WarehouseItemType.Craft_RehydrationElixir,   new WarehouseItemDefinition(CraftKind, "CRAFT_REHYDRATIONELIXIR",   GOLD, 0, Coins, 3000, 20) },
            { WarehouseItemType.Craft_Omega3,              new WarehouseItemDefinition(CraftKind, "CRAFT_OMEGA3",              GOLD, 0, Coins, 3000, 20) },
            { WarehouseItemType.Craft_AminoAcids,          new WarehouseItemDefinition(CraftKind, "CRAFT_AMINOACIDS",          GOLD, 0, Coins, 3300, 21) },
            { WarehouseItemType.Craft_SuperAntibiotics,    new WarehouseItemDefinition(CraftKind, "CRAFT_SUPERANTIBIOTICS",    GOLD, 0, Coins, 3600, 22) },
            { WarehouseItemType.Craft_CalciumBlockers,     new WarehouseItemDefinition(CraftKind, "CRAFT_CALCIUMBLOCKERS",     GOLD, 0, Coins, 4500, 25) },

            // Room equipment
            { WarehouseItemType.Room_FlowerPot,         new WarehouseItemDefinition(RoomGear, "ROOM_FLOWERPOT",         RARE, 10, Diamonds, 0, 0, roomHappiness: 2) },
            { WarehouseItemType.Room_AirFreshener,      new WarehouseItemDefinition(RoomGear, "ROOM_AIRFRESHENER",      RARE, 10, Diamonds, 0, 0, roomHappiness: 3) },
            { WarehouseItemType.Room_AntibacterialSoap, new WarehouseItemDefinition(RoomGear, "ROOM_ANTIBACTERIALSOAP", RARE, 10, Diamonds, 0, 0, roomHealth: 3) },
            { WarehouseItemType.Room_Clock,             new WarehouseItemDefinition(RoomGear, "ROOM_CLOCK",             RARE, 10, Diamonds, 0, 0, roomTime: 2) },
            { WarehouseItemType.Room_Aquarium,          new WarehouseItemDefinition(RoomGear, "ROOM_AQUARIUM",          GOLD, 20, Diamonds, 0, 0, roomHappiness: 5) },
            { WarehouseItemType.Room_SteriliserLamp,    new WarehouseItemDefinition(RoomGear, "ROOM_STERILISERLAMP",    GOLD, 20, Diamonds, 0, 0, roomHealth: 5) },
            { WarehouseItemType.Room_CuckooClock,       new WarehouseItemDefinition(RoomGear, "ROOM_CUCKOOCLOCK",       GOLD, 20, Diamonds, 0, 0, roomTime: 4) },
            { WarehouseItemType.Room_DiplomaDisplay,    new WarehouseItemDefinition(RoomGear, "ROOM_DIPLOMADISPLAY",    GOLD, 20, Diamonds, 0, 0, roomIncome: 3) },
            { WarehouseItemType.Room_SoundSystem,       new WarehouseItemDefinition(RoomGear, "ROOM_SOUNDSYSTEM",       EPIC, 40, Diamonds, 0, 0, roomHappiness: 6, roomIncome: 3) },
            { WarehouseItemType.Room_AlarmClock,        new WarehouseItemDefinition(RoomGear, "ROOM_ALARMCLOCK",        EPIC, 40, Diamonds, 0, 0, roomTime: 6) },
            { WarehouseItemType.Room_Bioresonator,      new WarehouseItemDefinition(RoomGear, "ROOM_BIORESONATOR",      EPIC, 40, Diamonds, 0, 0, roomHealth: 6, roomHappiness: 3) },
            { WarehouseItemType.Room_TimeDevice,        new WarehouseItemDefinition(RoomGear, "ROOM_TIMEDEVICE",        EPIC, 40, Diamonds, 0, 0, roomTime: 8, roomIncome: 2) },

            // Staff equipment
            { WarehouseItemType.Doctor_Stethoscope, new WarehouseItemDefinition(DoctorGear, "DOCTOR_STETHOSCOPE", RARE, 10, Diamonds, 0, 0, skill: 3) },
            { WarehouseItemType.Doctor_Thermometer, new WarehouseItemDefinition(DoctorGear, "DOCTOR_THERMOMETER", GOLD, 20, Diamonds, 0, 0, skill: 5) },
            { WarehouseItemType.Doctor_Headlamp,    new WarehouseItemDefinition(DoctorGear, "DOCTOR_HEADLAMP",    EPIC, 40, Diamonds, 0, 0, skill: 6, charisma: 3) },
            { WarehouseItemType.Nurse_Plaster,      new WarehouseItemDefinition(NurseGear,  "NURSE_PLASTER",      RARE, 10, Diamonds, 0, 0, charisma: 3) },
            { WarehouseItemType.Nurse_Needle,       new WarehouseItemDefinition(NurseGear,  "NURSE_NEEDLE",       GOLD, 20, Diamonds, 0, 0, skill: 5) },
            { WarehouseItemType.Nurse_Syringe,      new WarehouseItemDefinition(NurseGear,  "NURSE_SYRINGE",      EPIC, 40, Diamonds, 0, 0, skill: 6, charisma: 3) },
            { WarehouseItemType.Handy_Broom,        new WarehouseItemDefinition(HandyGear,  "HANDY_BROOM",        RARE, 10, Diamonds, 0, 0, stamina: 3) },
            { WarehouseItemType.Handy_Screwdriver,  new WarehouseItemDefinition(HandyGear,  "HANDY_SCREWDRIVER",  RARE, 10, Diamonds, 0, 0, skill: 3) },
            { WarehouseItemType.Handy_Flask,        new WarehouseItemDefinition(HandyGear,  "HANDY_FLASK",        GOLD, 20, Diamonds, 0, 0, stamina: 5) },
            { WarehouseItemType.Handy_WD40,         new WarehouseItemDefinition(HandyGear,  "HANDY_WD40",         EPIC, 40, Diamonds, 0, 0, skill: 5, stamina: 4) },
            { WarehouseItemType.Staff_NameTag,      new WarehouseItemDefinition(StaffGear,  "STAFF_NAMETAG",      RARE, 10, Diamonds, 0, 0, charisma: 2) },
            { WarehouseItemType.Staff_Glasses,      new WarehouseItemDefinition(StaffGear,  "STAFF_GLASSES",      RARE, 10, Diamonds, 0, 0, skill: 2) },
            { WarehouseItemType.Staff_Shoes,        new WarehouseItemDefinition(StaffGear,  "STAFF_SHOES",        RARE, 10, Diamonds, 0, 0, stamina: 2) },
            { WarehouseItemType.Staff_Watch,        new WarehouseItemDefinition(StaffGear,  "STAFF_WATCH",        GOLD, 20, Diamonds, 0, 0, stamina: 3, charisma: 2) },
            { WarehouseItemType.Staff_Tablet,       new WarehouseItemDefinition(StaffGear,  "STAFF_TABLET",       GOLD, 20, Diamonds, 0, 0, skill: 3, charisma: 2) },
            { WarehouseItemType.Staff_PortalGun,    new WarehouseItemDefinition(StaffGear,  "STAFF_PORTALGUN",    EPIC, 40, Diamonds, 0, 0, skill: 4, stamina: 4) },

            // Misc. A blueprint is worth 3 diamonds, the same as any missing item with no production time.
            { WarehouseItemType.Misc_Blueprint, new WarehouseItemDefinition(ItemKind.Misc, "MISC_BLUEPRINT", GOLD, 3, Diamonds, 0, 0) }
        };

        // The patient boosters are what the medical store produces.
        ProducableItems = new List<WarehouseItemType>();
        foreach (KeyValuePair<WarehouseItemType, WarehouseItemDefinition> pair in itemDefinitions)
        {
            if (pair.Value.kind == ItemKind.PatientBooster)
            {
                ProducableItems.Add(pair.Key);
            }
        }
        ProducableItems.Sort(new ProducableItemsComparer());
    }

    /// <summary>
    /// Returns null for a type with no row, which includes NONE.
    /// </summary>
    public static WarehouseItemDefinition GetItemDefinition(WarehouseItemType itemType)
    {
        WarehouseItemDefinition def;
        if (itemDefinitions.TryGetValue(itemType, out def))
        {
            return def;
        }
        return null;
    }

    #region Description

    public static string GetItemName(WarehouseItemType itemType)
    {
        WarehouseItemDefinition def = GetItemDefinition(itemType);
        if (def == null)
        {
            return string.Empty;
        }
        return LocalizationManager.GetText(def.Name);
    }

    public static string GetItemDescription(WarehouseItemType itemType)
    {
        WarehouseItemDefinition def = GetItemDefinition(itemType);
        if (def == null)
        {
            return string.Empty;
        }
        return LocalizationManager.GetText(def.Description);
    }

    /// <summary>
    /// The localized category of the item, e.g. room or staff equipment. Crafted items are told
    /// apart by GlobalBoosterDefinition into instant and timed boosters.
    /// </summary>
    public static string GetItemTypeDesc(WarehouseItemType itemType)
    {
        WarehouseItemDefinition def = GetItemDefinition(itemType);
        if (def == null)
        {
            return string.Empty;
        }

        string key;
        switch (def.kind)
        {
            case ItemKind.PatientBooster:
                key = "WAREHOUSE_DEF_CATEGORY_BOOSTER";
                break;
            case ItemKind.Crafted:
                key = GlobalBoosterDefinition.IsItemTimedBooster(itemType) ? "WAREHOUSE_DEF_CATEGORY_TIMED_BOOSTER" : "WAREHOUSE_DEF_CATEGORY_INSTANT_BOOSTER";
                break;
            case ItemKind.RoomEquipment:
                key = "WAREHOUSE_DEF_CATEGORY_ROOM";
                break;
            case ItemKind.Misc:
                key = "WAREHOUSE_DEF_CATEGORY_MISC";
                break;
            default:
                key = "WAREHOUSE_DEF_CATEGORY_STAFF";
                break;
        }
        return LocalizationManager.GetText(key);
    }

    /// <summary>
    /// Icons come from the table ResourcesManager loads; a type without an icon gets the unknown
    /// item icon kept under NONE. Null while the icons are not loaded (under testing).
    /// </summary>
    public static Sprite GetItemSprite(WarehouseItemType itemType)
    {
        Dictionary<WarehouseItemType, Sprite> icons = ResourcesManager.Instance.WarehouseItemIcons;
        if (icons == null)
        {
            return null;
        }

        Sprite sprite;
        if (icons.TryGetValue(itemType, out sprite))
        {
            return sprite;
        }

        Debug.LogError("No icon loaded for warehouse item " + itemType);
        icons.TryGetValue(WarehouseItemType.NONE, out sprite);
        return sprite;
    }

    #endregion

    #region Store

    /// <summary>
    /// 0 for an unknown type. CraftingDefinition reads 0 as "crafted and not yet valued".
    /// </summary>
    public static float GetItemPrice(WarehouseItemType itemType)
    {
        WarehouseItemDefinition def = GetItemDefinition(itemType);
        if (def == null)
        {
            return 0;
        }
        return def.Price;
    }

    public static Currency GetItemCurrency(WarehouseItemType itemType)
    {
        WarehouseItemDefinition def = GetItemDefinition(itemType);
        if (def == null)
        {
            return Currency.Regular;
        }
        return def.Currency;
    }

    /// <summary>
    /// Seconds; 0 for an unknown type and for items no slot produces.
    /// </summary>
    public static float GetItemProductionTime(WarehouseItemType itemType)
    {
        WarehouseItemDefinition def = GetItemDefinition(itemType);
        if (def == null)
        {
            return 0;
        }
        return def.ProductionTime;
    }

    /// <summary>
    /// The player level that unlocks the item; 0 for an unknown type.
    /// </summary>
    public static int GetItemProductionLevel(WarehouseItemType itemType)
    {
        WarehouseItemDefinition def = GetItemDefinition(itemType);
        if (def == null)
        {
            return 0;
        }
        return def.ProductionLevel;
    }

    /// <summary>
    /// The rarity as its WarehouseItemQuality value: 0 rare, 1 gold, 2 epic; -1 for an unknown
    /// type.
    /// </summary>
    public static int GetItemRarity(WarehouseItemType itemType)
    {
        WarehouseItemDefinition def = GetItemDefinition(itemType);
        if (def == null)
        {
            return -1;
        }
        return (int)def.Rarity;
    }

    /// <summary>
    /// Keeps in the list only the items the player level has unlocked, then orders them by price,
    /// dearest first, so a caller taking items from the end gets the cheapest first. Equal prices
    /// keep the higher level, then the higher enum value, first, so the order is the same on
    /// every run.
    /// </summary>
    public static void GetLevelUnlockedItems(List<WarehouseItemType> items, int playerLevel)
    {
        if (items == null)
        {
            return;
        }

        items.RemoveAll(itemType => GetItemDefinition(itemType) == null || GetItemProductionLevel(itemType) > playerLevel);
        items.Sort((item1, item2) =>
        {
            int priceCompare = GetItemPrice(item2).CompareTo(GetItemPrice(item1));
            if (priceCompare != 0)
            {
                return priceCompare;
            }
            int levelCompare = GetItemProductionLevel(item2).CompareTo(GetItemProductionLevel(item1));
            if (levelCompare != 0)
            {
                return levelCompare;
            }
            return ((int)item2).CompareTo((int)item1);
        });
    }

    /// <summary>
    /// Picks requiredItemCount different producible items unlocked at playerLevel (all of them if
    /// fewer are unlocked), one of each. Then it takes increaseChanceAmount chances, each a coin
    /// flip, to ask for one more of a randomly picked item. Only rnd is drawn from, so the same
    /// seed gives the same selection.
    /// </summary>
    public static Dictionary<WarehouseItemType, int> GetRandomStoreItemsSelection(int requiredItemCount, int increaseChanceAmount, int playerLevel, System.Random rnd)
    {
        Dictionary<WarehouseItemType, int> selection = new Dictionary<WarehouseItemType, int>();

        List<WarehouseItemType> candidates = new List<WarehouseItemType>(ProducableItems);
        GetLevelUnlockedItems(candidates, playerLevel);

        List<WarehouseItemType> chosen = new List<WarehouseItemType>();
        while (chosen.Count < requiredItemCount && candidates.Count > 0)
        {
            int index = rnd.Next(candidates.Count);
            chosen.Add(candidates[index]);
            selection[candidates[index]] = 1;
            candidates.RemoveAt(index);
        }

        if (chosen.Count == 0)
        {
            return selection;
        }

        for (int i = 0; i < increaseChanceAmount; i++)
        {
            if (rnd.Next(2) == 0)
            {
                WarehouseItemType itemType = chosen[rnd.Next(chosen.Count)];
                selection[itemType]++;
            }
        }

        return selection;
    }

    #endregion

    #region Gear

    /// <summary>
    /// A random piece of room or staff equipment of the given rarity.
    /// </summary>
    public static WarehouseItemType GetRandomGearReward(WarehouseItemQuality quality)
    {
        List<WarehouseItemType> gear = GetGearOfRarity((int)quality);
        if (gear.Count == 0)
        {
            return WarehouseItemType.NONE;
        }
        return gear[Random.Range(0, gear.Count)];
    }

    /// <summary>
    /// Same as the quality overload, with the rarity as its int value (0 rare, 1 gold, 2 epic) and
    /// the draw taken from rnd so seeded callers get the same item every time.
    /// </summary>
    public static WarehouseItemType GetRandomGearReward(int rarity, System.Random rnd)
    {
        List<WarehouseItemType> gear = GetGearOfRarity(rarity);
        if (gear.Count == 0)
        {
            return WarehouseItemType.NONE;
        }
        return gear[rnd.Next(gear.Count)];
    }

    /// <summary>
    /// Equippable items of one rarity, in table order.
    /// </summary>
    private static List<WarehouseItemType> GetGearOfRarity(int rarity)
    {
        List<WarehouseItemType> gear = new List<WarehouseItemType>();
        foreach (KeyValuePair<WarehouseItemType, WarehouseItemDefinition> pair in itemDefinitions)
        {
            if (IsItemEquippable(pair.Key) && (int)pair.Value.Rarity == rarity)
            {
                gear.Add(pair.Key);
            }
        }
        return gear;
    }

    #endregion

    #region Item Kinds

    /// <summary>
    /// Any gear that goes in an equipment slot, room equipment included.
    /// </summary>
    public static bool IsItemEquippable(WarehouseItemType itemType)
    {
        return IsItemRoomEquippable(itemType) || IsItemDoctorEquippable(itemType) || IsItemNurseEquippable(itemType) || IsItemHandymanEquippable(itemType);
    }

    public static bool IsItemRoomEquippable(WarehouseItemType itemType)
    {
        return IsItemOfKind(itemType, ItemKind.RoomEquipment);
    }

    /// <summary>
    /// Doctor equipment and the general staff equipment.
    /// </summary>
    public static bool IsItemDoctorEquippable(WarehouseItemType itemType)
    {
        return IsItemOfKind(itemType, ItemKind.DoctorEquipment) || IsItemOfKind(itemType, ItemKind.StaffEquipment);
    }

    public static bool IsItemNurseEquippable(WarehouseItemType itemType)
    {
        return IsItemOfKind(itemType, ItemKind.NurseEquipment) || IsItemOfKind(itemType, ItemKind.StaffEquipment);
    }

    public static bool IsItemHandymanEquippable(WarehouseItemType itemType)
    {
        return IsItemOfKind(itemType, ItemKind.HandymanEquipment) || IsItemOfKind(itemType, ItemKind.StaffEquipment);
    }

    public static bool IsItemPatientBoost(WarehouseItemType itemType)
    {
        return IsItemOfKind(itemType, ItemKind.PatientBooster);
    }

    /// <summary>
    /// Any item that gives staff energy or happiness; these are patient boosters as well.
    /// </summary>
    public static bool IsItemStaffBoost(WarehouseItemType itemType)
    {
        WarehouseItemDefinition def = GetItemDefinition(itemType);
        if (def == null)
        {
            return false;
        }
        return def.StaffEnergyBonus > 0 || def.StaffHappinessBonus > 0;
    }

    private static bool IsItemOfKind(WarehouseItemType itemType, ItemKind kind)
    {
        WarehouseItemDefinition def = GetItemDefinition(itemType);
        return def != null && def.kind == kind;
    }

    #endregion

    #region Effects

    /// <summary>
    /// Seconds taken off each treatment in the equipped room.
    /// </summary>
    public static int GetItemRoomTimeBonus(WarehouseItemType itemType)
    {
        WarehouseItemDefinition def = GetItemDefinition(itemType);
        return def == null ? 0 : def.RoomTimeBonus;
    }

    public static int GetItemRoomIncomeBonus(WarehouseItemType itemType)
    {
        WarehouseItemDefinition def = GetItemDefinition(itemType);
        return def == null ? 0 : def.RoomIncomeBonus;
    }

    public static int GetItemRoomHealthBonus(WarehouseItemType itemType)
    {
        WarehouseItemDefinition def = GetItemDefinition(itemType);
        return def == null ? 0 : def.RoomHealthBonus;
    }

    public static int GetItemRoomHappinessBonus(WarehouseItemType itemType)
    {
        WarehouseItemDefinition def = GetItemDefinition(itemType);
        return def == null ? 0 : def.RoomHappinessBonus;
    }

    public static int GetItemSkillBonus(WarehouseItemType itemType)
    {
        WarehouseItemDefinition def = GetItemDefinition(itemType);
        return def == null ? 0 : def.SkillBonus;
    }

    public static int GetItemCharismaBonus(WarehouseItemType itemType)
    {
        WarehouseItemDefinition def = GetItemDefinition(itemType);
        return def == null ? 0 : def.CharismaBonus;
    }

    public static int GetItemStaminaBonus(WarehouseItemType itemType)
    {
        WarehouseItemDefinition def = GetItemDefinition(itemType);
        return def == null ? 0 : def.StaminaBonus;
    }

    /// <summary>
    /// The energy one use gives back: the item's fraction of maxEnergy. Handymen pass their
    /// maximum supplies instead of stamina.
    /// </summary>
    public static float GetStaffEnergyBonus(WarehouseItemType itemType, float maxEnergy)
    {
        WarehouseItemDefinition def = GetItemDefinition(itemType);
        if (def == null || maxEnergy <= 0)
        {
            return 0;
        }
        return def.StaffEnergyBonus * maxEnergy;
    }

    /// <summary>
    /// The energy one use gives back as a fraction of staminaLimit, capped at 1 (0.25 shows as
    /// 25%).
    /// </summary>
    public static float GetEffectiveStaffEnergyBonus(WarehouseItemType itemType, float staminaLimit)
    {
        if (staminaLimit <= 0)
        {
            return 0;
        }
        return Mathf.Clamp01(GetStaffEnergyBonus(itemType, staminaLimit) / staminaLimit);
    }

    /// <summary>
    /// Happiness points one use gives a staff member.
    /// </summary>
    public static float GetStaffHappinessBonus(WarehouseItemType itemType)
    {
        WarehouseItemDefinition def = GetItemDefinition(itemType);
        return def == null ? 0 : def.StaffHappinessBonus;
    }

    /// <summary>
    /// The staff happiness bonus as a fraction of GalvoviaSettings.MaxStaffHappiness, capped at 1.
    /// </summary>
    public static float GetStaffEffectiveHappinessBonus(WarehouseItemType itemType)
    {
        return Mathf.Clamp01(GetStaffHappinessBonus(itemType) / GalvoviaSettings.MaxStaffHappiness);
    }

    /// <summary>
    /// Health points one use adds to (or, for the wrong booster, takes from) a patient.
    /// </summary>
    public static int GetPatientHealthBonus(WarehouseItemType itemType)
    {
        WarehouseItemDefinition def = GetItemDefinition(itemType);
        return def == null ? 0 : def.PatientHealthBonus;
    }

    public static int GetPatientHappinessBonus(WarehouseItemType itemType)
    {
        WarehouseItemDefinition def = GetItemDefinition(itemType);
        return def == null ? 0 : def.PatientHappinessBonus;
    }

    /// <summary>
    /// The patient health bonus as a fraction of GalvoviaSettings.MaxPatientHealth, capped at 1
    /// (5 of 100 shows as 5%).
    /// </summary>
    public static float GetPatientEffectiveHealthBonus(WarehouseItemType itemType)
    {
        return Mathf.Clamp01(GetPatientHealthBonus(itemType) / GalvoviaSettings.MaxPatientHealth);
    }

    public static float GetPatientEffectiveHappinessBonus(WarehouseItemType itemType)
    {
        return Mathf.Clamp01(GetPatientHappinessBonus(itemType) / GalvoviaSettings.MaxPatientHappiness);
    }

    #endregion
}
