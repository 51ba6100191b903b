/*
 * Loads the game's shared Unity assets and hands them out through one lazily created instance:
 * prefabs, materials, sprites, atlases, particle prefabs and layout text. The first read of
 * Instance builds the object and runs LoadAssets, which fills most fields and dictionaries in a
 * fixed order and ends by calling PooledResourceManager.Instance.InitResources. Some assets are
 * instead loaded the first time a getter asks for them and then cached: patient materials and
 * portraits, premium package icons, beauty icons, league medals and event splash art. Getters
 * return null for unknown keys, some logging an error, and several wrap or clamp an index into
 * range.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.U2D;
using Facebook.Unity;
using UnityEngine.UI;

public class ResourcesManager
{
    /// <summary>
    /// Holds the single shared instance and stays null until Instance is first read.
    /// </summary>
    private static ResourcesManager instance = null;
    /// <summary>
    /// The first access creates the instance and runs LoadAssets on it, so that caller pays the
    /// full load cost and every later caller gets the same object with its fields already set. In
    /// testing mode LoadAssets returns at once, so the instance exists but most fields stay null.
    /// </summary>
    public static ResourcesManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ResourcesManager();
                instance.LoadAssets();
            }
            return instance;
        }
    }

    // GAME PLAY OBJECTS
    public GameObject BlockObjectPrefab;

    // PATIENTS
    private Dictionary<PatientSubClass, Material> patientMaterials;
    /// <summary>
    /// Patient materials and portraits keyed by subclass start empty. LoadPatientSubclassResources
    /// fills them one subclass at a time when a getter misses. A failed load still stores null
    /// under the key, so later lookups return that null without loading again.
    /// </summary>
    private Dictionary<PatientSubClass, Sprite> patientPortraits;

    /// <summary>
    /// Filled one illness at a time by LoadIllnessMaterial when a getter misses. As in the subclass
    /// cache, a missing material is stored as null.
    /// </summary>
    private Dictionary<IllnessType, Material> patientMaterialsByIllness;
    /// <summary>
    /// LoadPatientPortraits fills this for every non-special illness in one pass. An illness whose
    /// sprite is absent from the atlas gets no entry at all.
    /// </summary>
    private Dictionary<IllnessType, Sprite> patientPortraitsByIllness;

    // STAFF
    private Dictionary<PersonType, Material[]> staffMaterials;
    /// <summary>
    /// LoadPeopleResources fills the staff materials and portraits eagerly, and only for Doctor,
    /// Nurse and Handyman. Each portrait array has one slot per name in that type's name list, and
    /// a slot is null when the atlas lacks that name.
    /// </summary>
    private Dictionary<PersonType, Sprite[]> staffPortraits;

    // ROOMS
    public Dictionary<RoomType, Sprite> RoomIcons;
    /// <summary>
    /// LoadRoomIcons fills both dictionaries together. Sprites whose names match a known room file
    /// name go to RoomIcons, and every other sprite from the same folders goes to PropIcons under
    /// its own name.
    /// </summary>
    public Dictionary<string, Sprite> PropIcons;

    // PACKAGES
    public Dictionary<CoinPackageType, Sprite> coinPackageIcons;
    /// <summary>
    /// Both package icon dictionaries stay null until the first package icon request made outside
    /// hospital loading. While GameStateManager.IsLoadingHospital is true, LoadPremiumPackageIcons
    /// returns before creating them.
    /// </summary>
    public Dictionary<DiamondPackageType, Sprite> diamondPackageIcons;

    // ITEMS
    public Dictionary<WarehouseItemType, Sprite> WarehouseItemIcons;

    // BEAUTY QUALITY
    public Dictionary<string, Sprite> BeautyLevelIcons;

    // PAINT
    public Dictionary<OuterWallPaintType, Material> OuterWallPaintMaterials;

    public Dictionary<InnerWallPaintType, Material> InnerWallPaintMaterials;

    public Dictionary<FloorPaintType, Material> FloorPaintMaterials;

    /// <summary>
    /// LoadPaintResources rebuilds all six paint dictionaries together. Each gets one entry per
    /// enum value other than None, and that entry holds null when its asset could not be loaded.
    /// </summary>
    public Dictionary<OuterWallPaintType, Sprite> OuterWallPaintSprites;
    public Dictionary<InnerWallPaintType, Sprite> InnerWallPaintSprites;
    public Dictionary<FloorPaintType, Sprite> FloorPaintSprites;

    // EVENTS
    public Dictionary<CityEventArtType, List<Sprite>> CityEventSplashImages;

    // LEAGUE
    public List<Sprite> LeagueMedals;

    // DIRT
    public GridCellFilth CellFilthPrefab;
    /// <summary>
    /// Filled from every sprite under the Icons/dirt folder. GetCellFilthSprite wraps its index
    /// over this array.
    /// </summary>
    private Sprite[] cellFilthSprites;

    // PLACEMENT STATES
    public Material ValidPlacementMaterial;
    public Material InvalidPlacementMaterial;
    public Material InfoPlacementMaterial;

    // PATIENT ICONS
    public Sprite CheckmarkSprite;
    public Sprite ExclamationMarkSprite;
    public Sprite RedXMarkSprite;

    // COMMON ICONS
    public Sprite CoinSprite;
    public Sprite DiamondSprite;
    public Sprite TimerSprite;
    public Sprite MagnifyingGlassSprite;
    public Sprite CoffeeCupSprite;
    public Sprite ToolsSprite;
    public Sprite CapsuleSprite;
    public Sprite ReceptionClipboardSprite;

    // HANDYMAN TOOL ICONS
    public Sprite ToiletPaperSprite;
    public Sprite BinEmptyingSprite;

    // BOX ICONS
    public Sprite CommonBoxSprite;
    public Sprite UncommonBoxSprite;
    public Sprite RareBoxSprite;

    // SATISFACTION ICONS
    public Sprite DrinksMachineSprite;
    public Sprite SnacksMachineSprite;
    public Sprite CoffeeMachineSprite;
    public Sprite CafeSprite;
    public Sprite BenchSprite;
    public Sprite ToiletSprite;
    public Sprite PlantSprite;
    public Sprite LongQueueSprite;
    public Sprite DirtSprite;
    public Sprite HappyFaceSprite;
    public Sprite SadFaceSprite;

    // SATISFACTION NEEDS ICONS
    public Sprite CafeNeedSprite;
    public Sprite DrinksNeedSprite;
    public Sprite SeatingNeedSprite;
    public Sprite ToiletNeedSprite;
    public Sprite AestheticsNeedSprite;

    // LEVELING ICONS
    public Sprite ExpStarSprite;
    public Sprite HeartSprite;
    public Sprite RedCrossSprite;

    // THOUGHTS ICONS
    public Sprite ThoughtBlueBgSprite;
    public Sprite ThoughtRedBgSprite;
    public Sprite PatientHappySprite;
    public Sprite PatientAngrySprite;
    public Sprite PatientSadAngrySprite;
    public Sprite PatientDyingSprite;

    // PATIENT PROFILE
    public Sprite StaminaIcon;
    public Sprite CharismaIcon;
    public Sprite SkillIcon;

    // MANUAL CURE
    public GameObject ManualCureDecisionButtonPrefab;

    // SPECIAL SYMPTOMS
    public Dictionary<SpecialSymptomGroup, Sprite[]> SpecialSymptomIcons;
    /// <summary>
    /// Holds one sprite array per symptom group, in the name order given by
    /// LoadSpecialSymptomIcons. A group whose name count disagrees with SpecialSymptomManager has
    /// no entry.
    /// </summary>
    public WorldUI.ThoughtBubble ThoughtBubblePrefab;

    // UI PREFABS
    public GameObject PatientNeedCard;
    public GameObject SimpleDisplayCardPrefab;
    public GameObject StaffSelectionItemPrefab;
    public GameObject SpecialPatientListItemPrefab;
    public GameObject BlockedPatientListItemPrefab;
    public GameObject PatientThoughtListItemPrefab;
    public GameObject HospitalAlertListItemPrefab;
    public GameObject StaffListItemPrefab;
    public GameObject HiringListItemPrefab;
    public GameObject PatientLibraryListItemPrefab;

    public GameObject ProducableWhItemPrefab;
    public GameObject StoredWhItemPrefab;
    public GameObject OverflowWhItemPrefab;
    public GameObject DiscoveredRecipeWhItemPrefab;
    public GameObject WarehouseProductionSlotPrefab;

    public GameObject ResearchChoiceItemPrefab;
    public GameObject StreakRewardCardPrefab;

    // OTHER PREFABS
    public GameObject HorizontalMovementBarPrefab;
    public GameObject FingerHeldBarPrefab;

    // PARTICLES
    public RewardClaimParticle ClaimParticlePrefab;
    public WorldParticleText WorldTextUpParticlePrefab;
    /// <summary>
    /// LoadParticles fills this with world effect prefabs keyed by effect type. An entry holds null
    /// when its prefab could not be loaded.
    /// </summary>
    public Dictionary<WorldVFXType, WorldParticle> WorldVFXPrefabs;

    // MATERIALS
    public Material GrayscaleMat;

    // LAYOUT ASSETS
    public TextAsset StartingLayoutAsset;
    public TextAsset FullLayoutAsset;

    /// <summary>
    /// Clears only the pooled resource manager. Assets and caches held by this class stay as they
    /// are.
    /// </summary>
    public void Clear()
    {
        PooledResourceManager.Instance.Clear();
    }

    // GET PORTRAITS

    public Sprite GetSubclassPortrait(PatientSubClass subclass)
    {
        // A cache hit returns at once, even when the cached value is null from an earlier failed
        // load. On a miss the subclass is loaded and the dictionary is checked again. Subclass
        // None and an empty folder name store nothing, so those requests retry the load on every
        // call and return null.
        if (patientPortraits.ContainsKey(subclass))
        {
            return patientPortraits[subclass];
        }
        LoadPatientSubclassResources(subclass);

        if (patientPortraits.ContainsKey(subclass))
        {
            return patientPortraits[subclass];
        }
        else
        {
            return null;
        }
    }

    public Material GetSubclassMaterial(PatientSubClass subclass)
    {
        // Uses the same cache-then-load pattern as the portrait getter. Both go through
        // LoadPatientSubclassResources, so a miss here also fills the portrait cache for that
        // subclass.
        if (patientMaterials.ContainsKey(subclass))
        {
            return patientMaterials[subclass];
        }
        LoadPatientSubclassResources(subclass);

        if (patientMaterials.ContainsKey(subclass))
        {
            return patientMaterials[subclass];
        }
        else
        {
            return null;
        }
    }

    public Material[] GetStaffMaterials(PersonType personType, PersonGender gender)
    {
        // Female doctors use the Nurse entries, and GetStaffPortrait makes the same substitution
        // so materials and portraits stay in step. Example: Doctor with Female reads
        // staffMaterials[Nurse].
        if (gender == PersonGender.Female && personType == PersonType.Doctor)
        {
            personType = PersonType.Nurse;
        }

        // Only Doctor, Nurse and Handyman are loaded. Any other type, Patient included, logs an
        // error and returns null.
        if (staffMaterials.ContainsKey(personType))
        {
            return staffMaterials[personType];
        }
        else
        {
            Debug.LogError("No materials loaded for person type " + personType);
            return null;
        }
    }

    public Sprite GetStaffPortrait(PersonType personType, PersonGender gender, int portraitIndex)
    {
        if (gender == PersonGender.Female && personType == PersonType.Doctor)
        {
            personType = PersonType.Nurse;
        }

        if (staffPortraits.ContainsKey(personType))
        {
            Sprite[] portraits = staffPortraits[personType];
            // The index is clamped into the array, not wrapped. Example: Doctor has 12 names, so
            // portraitIndex 15 gives 11 and -2 gives 0. A female doctor with index 15 reads the
            // 10-name Nurse array and gets 9.
            portraitIndex = Mathf.Clamp(portraitIndex, 0, portraits.Length - 1);
            return portraits[portraitIndex];
        }
        else
        {
            Debug.LogError("No portrait loaded for person type " + personType);
            return null;
        }
    }

    public Sprite GetCoinPackageIcon(CoinPackageType packageType)
    {
        // The icons load on first use. If loading is skipped during hospital loading, the
        // dictionary stays null, this call returns null, and a later call tries again. Only
        // MoneySmall and MoneyMedium are mapped, so every other coin type returns null.
        if (coinPackageIcons == null) LoadPremiumPackageIcons();

        if (coinPackageIcons != null && coinPackageIcons.ContainsKey(packageType))
        {
            return coinPackageIcons[packageType];
        }

        return null;
    }

    public Sprite GetDiamondPackageIcon(DiamondPackageType packageType)
    {
        // Shares LoadPremiumPackageIcons with the coin getter, so whichever getter runs first
        // fills both dictionaries. Six diamond package types are mapped.
        if (diamondPackageIcons == null) LoadPremiumPackageIcons();
        if (diamondPackageIcons != null && diamondPackageIcons.ContainsKey(packageType))
        {
            return diamondPackageIcons[packageType];
        }
        return null;
    }

    public Sprite GetSpecialSymptomGroupSprite(SpecialSymptomGroup group, int index)
    {
        if (SpecialSymptomIcons.ContainsKey(group))
        {
            // The index wraps modulo the group's sprite count. Example: Head has 5 sprites, so
            // index 7 returns the sprite at position 2. A group that LoadSpecialSymptomFolder
            // skipped has no key, so this returns null.
            int count = SpecialSymptomIcons[group].Length;
            return SpecialSymptomIcons[group][index % count];
        }
        return null;
    }

    public Sprite GetCellFilthSprite(int index)
    {
        // A dirt array that was never loaded, or that is empty, yields null rather than an index
        // error.
        if (cellFilthSprites == null || cellFilthSprites.Length == 0) return null;

        // Negative indices are pinned to the first sprite, while indices past the end wrap.
        // Example: with 4 sprites, index 9 gives 1, index 4 gives 0 and index -5 gives 0.
        if (index < 0) index = 0;
        if (index >= cellFilthSprites.Length) index = index % cellFilthSprites.Length;

        return cellFilthSprites[index];
    }

    public Sprite GetRoomIcon(RoomType roomType)
    {
        // Only room types whose sprite name appears in the LoadRoomIcons map have entries. Any
        // other room type logs an error and returns null.
        if (RoomIcons.ContainsKey(roomType))
        {
            return RoomIcons[roomType];
        }

        Debug.LogError("No icon loaded for room type" + roomType);
        return null;
    }

    public Sprite GetPropIcon(string iconName)
    {
        // A null name would throw inside ContainsKey, so it is rejected first. Unknown names
        // return null without logging.
        if (iconName == null) return null;
        if (PropIcons.ContainsKey(iconName))
        {
            return PropIcons[iconName];
        }
        return null;
    }

    public Sprite GetBeautyLevelIcon(String iconName)
    {
        // Beauty icons load on the first request. Their keys are the icon names from
        // AestheticsDefinition.BeautyQualityLevels, not level numbers.
        if (BeautyLevelIcons == null)
        {
            LoadBeautyIcons();
        }

        if (iconName == null)
        {
            return null;
        }
        if (BeautyLevelIcons.ContainsKey(iconName))
        {
            return BeautyLevelIcons[iconName];
        }
        return null;

    }

    public Sprite GetLeagueMedal(int leagueId)
    {
        // Medals load on the first request. The id is clamped into the list, so every id past the
        // last medal gets the final one. Example: with 5 medals, leagueId 8 gives index 4 and -1
        // gives 0.
        if (LeagueMedals == null)
        {
            LoadLeagueMedals();
        }

        leagueId = Mathf.Clamp(leagueId, 0, LeagueMedals.Count - 1);
        return LeagueMedals[leagueId];
    }

    public Sprite GetIllnessPortrait(IllnessType illness)
    {
        // A miss reloads portraits for every non-special illness, not just this one. An illness
        // missing from the atlas never gains an entry, so each request for it repeats the full
        // pass and returns null.
        if (patientPortraitsByIllness.ContainsKey(illness))
        {
            return patientPortraitsByIllness[illness];
        }

        LoadPatientPortraits();

        if (patientPortraitsByIllness.ContainsKey(illness))
        {
            return patientPortraitsByIllness[illness];
        }
        else
        {
            return null;
        }
    }

    public Material GetIllnessMaterial(IllnessType illness)
    {
        // A miss loads only this illness's material and stores whatever came back. None and
        // special illnesses store nothing, so they return null.
        if (patientMaterialsByIllness.ContainsKey(illness))
        {
            return patientMaterialsByIllness[illness];
        }
        LoadIllnessMaterial(illness);

        if (patientMaterialsByIllness.ContainsKey(illness))
        {
            return patientMaterialsByIllness[illness];
        }
        else
        {
            return null;
        }
    }

    public Material GetPaintMaterial(OuterWallPaintType paintType)
    {
        // If the dictionary does not exist yet, this triggers the full paint load, which also
        // rebuilds the inner wall and floor dictionaries. A paint type whose asset failed to load
        // is stored as null, so it returns null here without reaching the error line, because the
        // load already logged it.
        if (OuterWallPaintMaterials == null) LoadPaintResources();

        if (OuterWallPaintMaterials.ContainsKey(paintType))
        {
            return OuterWallPaintMaterials[paintType];
        }
        Debug.LogError("No material loaded for paint type " + paintType);
        return null;
    }

    public Material GetPaintMaterial(InnerWallPaintType paintType)
    {
        // Uses the same lazy full paint load and the same cached-null behaviour as the outer wall
        // overload.
        if (InnerWallPaintMaterials == null) LoadPaintResources();

        if (InnerWallPaintMaterials.ContainsKey(paintType))
        {
            return InnerWallPaintMaterials[paintType];
        }
        Debug.LogError("No material loaded for paint type " + paintType);
        return null;
    }

    public Material GetPaintMaterial(FloorPaintType paintType)
    {
        // Uses the same lazy full paint load and the same cached-null behaviour as the wall
        // overloads.
        if (FloorPaintMaterials == null) LoadPaintResources();

        if (FloorPaintMaterials.ContainsKey(paintType))
        {
            return FloorPaintMaterials[paintType];
        }
        Debug.LogError("No material loaded for paint type " + paintType);
        return null;
    }

    public Sprite GetPaintSprite(FloorPaintType paintType)
    {
        // The sprite getters do not load on demand, unlike the material getters. They need
        // LoadPaintResources to have run, either through LoadAssets or through a GetPaintMaterial
        // call, because FloorPaintSprites is only created there.
        if (FloorPaintSprites.ContainsKey(paintType))
        {
            return FloorPaintSprites[paintType];
        }
        Debug.LogError("No sprite loaded for paint type " + paintType);
        return null;
    }

    public Sprite GetPaintSprite(InnerWallPaintType paintType)
    {
        // Needs the same earlier paint load as the floor sprite getter.
        if (InnerWallPaintSprites.ContainsKey(paintType))
        {
            return InnerWallPaintSprites[paintType];
        }
        Debug.LogError("No sprite loaded for paint type " + paintType);
        return null;
    }

    public Sprite GetPaintSprite(OuterWallPaintType paintType)
    {
        if (OuterWallPaintSprites.ContainsKey(paintType))
        {
            return OuterWallPaintSprites[paintType];
        }
        Debug.LogError("No sprite loaded for paint type " + paintType);
        return null;
    }

    public Sprite GetCityEventSplashImage(CityEventArtType artType, int index)
    {
        // Splash art loads once, on the first request, and is reused after that.
        if (CityEventSplashImages == null)
        {
            LoadEventSplashImages();
        }

        if (CityEventSplashImages.ContainsKey(artType))
        {
            var list = CityEventSplashImages[artType];
            // An empty list returns null. Otherwise an index at or past the end wraps. Example:
            // Seasonal has 3 images, so index 4 gives position 1.
            if (list.IsEmpty()) return null;
            if (index >= list.Count) index = index % list.Count;
            return list[index];
        }

        return null;
    }

    private void LoadEventSplashImages()
    {
        // Builds the three lists in a fixed order. Callers of GetCityEventSplashImage pass a list
        // position, so inserting a name in the middle changes which image every later index shows.
        CityEventSplashImages = new Dictionary<CityEventArtType, List<Sprite>>();

        var atlas = Resources.Load<SpriteAtlas>("Icons/events_images");

        // ENVIRONMENT

        CityEventSplashImages[CityEventArtType.Environment] = new List<Sprite>
        {
            atlas.GetSprite("soccer_match"),
            atlas.GetSprite("black_friday"),
            atlas.GetSprite("music_festival"),
            atlas.GetSprite("cake_festival"),
        };

        // SEASONAL

        CityEventSplashImages[CityEventArtType.Seasonal] = new List<Sprite>
        {
            atlas.GetSprite("freezing_weather"),
            atlas.GetSprite("seasonal_allergies"),
            atlas.GetSprite("seasonal_epidemic"),
        };

        // DISASTER

        CityEventSplashImages[CityEventArtType.Disaster] = new List<Sprite>
        {
            atlas.GetSprite("earthquake"),
            atlas.GetSprite("floods"),
            atlas.GetSprite("heavy_fog"),
            atlas.GetSprite("plane_crash"),
            atlas.GetSprite("ship_crash"),
            atlas.GetSprite("tornado_and_hail"),
            atlas.GetSprite("highway_accident"),
            atlas.GetSprite("toxic_waste_accident"),
        };

        // Sprites missing from the atlas stay in the lists as null entries. This pass only logs
        // them, and the getter can still return such a null.
        foreach (var artKey in CityEventSplashImages.Keys)
        {
            var list = CityEventSplashImages[artKey];
            foreach (var sprite in CityEventSplashImages[artKey])
            {
                if (sprite == null)
                {
                    Debug.LogError("Found null event art type for key " + artKey);
                }
            }
        }
    }

    public void LoadAssets()
    {
        // In testing mode nothing loads, and every field and dictionary created by the loaders
        // below stays null.
        if (GalvoviaSettings.IsTesting) return;

        // LoadPeopleResources creates the patient and staff dictionaries that the lazy patient
        // getters later read, so those getters depend on this call having run.
        LoadGridPrefabs();
        LoadPeopleResources();
        LoadWorldUIPrefabs();
        LoadScreenUIPrefabs();

        // The shared UI icon atlas is loaded once and passed to the four loaders that read from
        // it.
        var iconsAtlas = Resources.Load<SpriteAtlas>("Icons/icons_ui");

        LoadSatisfactionIcons(iconsAtlas);
        LoadMiscIcons(iconsAtlas);
        LoadItemIcons(iconsAtlas);
        LoadSpecialSymptomIcons(iconsAtlas);

        LoadRoomIcons();
        LoadLayoutAssets();
        LoadParticles();

        LoadMaterials();
        LoadPaintResources();

        // Called last, after every eagerly loaded field above has been set.
        PooledResourceManager.Instance.InitResources();
    }

    private void LoadGridPrefabs()
    {
        // The non-generic Load with an as-cast yields null when the asset is missing or is not a
        // GameObject.
        BlockObjectPrefab = Resources.Load("Prefabs/Grid/Block") as GameObject;

        // DIRT
        CellFilthPrefab = Resources.Load<GridCellFilth>("Prefabs/CellFilth");
        // LoadAll returns every sprite under the folder path, so the number of dirt sprites
        // follows whatever the folder holds.
        cellFilthSprites = Resources.LoadAll<Sprite>("Icons/dirt");
    }

    private void LoadPeopleResources()
    {
        // PATIENTS
        patientMaterials = new Dictionary<PatientSubClass, Material>();
        patientPortraits = new Dictionary<PatientSubClass, Sprite>();

        patientMaterialsByIllness = new Dictionary<IllnessType, Material>();
        patientPortraitsByIllness = new Dictionary<IllnessType, Sprite>();

        // STAFF
        staffMaterials = new Dictionary<PersonType, Material[]>();
        staffPortraits = new Dictionary<PersonType, Sprite[]>();

        // Lists, for each staff type, the ordered atlas sprite names that become its portrait
        // array. A portrait index selects by position in these lists, so reordering them changes
        // which portrait existing staff show.
        Dictionary<PersonType, string[]> spriteNamesDict = new Dictionary<PersonType, string[]>();

        spriteNamesDict[PersonType.Doctor] = new string[]
        {
            "portrait_00",
            "portrait_01",
            "portrait_02",
            "portrait_23",
            "portrait_24",
            "portrait_25",
            "portrait_36",
            "portrait_37",
            "portrait_38",
            "portrait_40",
            "portrait_41",
            "portrait_49",
        };

        spriteNamesDict[PersonType.Nurse] = new string[]
        {
            "0_nurse_00",
            "0_nurse_10",
            "0_nurse_30",
            "0_nurse_40",
            "1_doctor female_02",
            "1_doctor female_03",
            "1_doctor female_10",
            "1_doctor female_11",
            "1_doctor female_20",
            "1_doctor female_21",
        };

        spriteNamesDict[PersonType.Handyman] = new string[]
        {
            "handy brown 0",
            "handy brown 1",
            "handy ginger 0",
            "handy ginger 1",
            "portrait_30",
            "portrait_31",
            "handy portrait_40",
            "handy portrait_41",
        };

        // One staff portrait atlas supplies the portraits for all three staff types.
        var portraitsAtlas = Resources.Load<SpriteAtlas>("sprite_atlases/staff_portraits");

        LoadStaffFolder(PersonType.Doctor, "Prefabs/People/Staff/Doctor", portraitsAtlas, spriteNamesDict[PersonType.Doctor]);
        LoadStaffFolder(PersonType.Nurse, "Prefabs/People/Staff/Nurse", portraitsAtlas, spriteNamesDict[PersonType.Nurse]);
        LoadStaffFolder(PersonType.Handyman, "Prefabs/People/Staff/Handyman", portraitsAtlas, spriteNamesDict[PersonType.Handyman]);
    }

    private void LoadIllnessMaterial(IllnessType illness)
    {
        // None and special illnesses are skipped and get no entry, so the getter returns null for
        // them.
        if (illness == IllnessType.None || IllnessManager.IsIllnessTypeSpecial(illness)) return;

        string baseFolder = "Prefabs/People/Patients/Illnesses/";
        // The material path is the base folder, then the folder name that ResourceOptions gives
        // for the illness, then /Material.
        string illnessFolder = baseFolder + ResourceOptions.GetIllnessResourcesFolderName(illness);

        string matPath = illnessFolder + "/Material";

        var illnessMat = Resources.Load<Material>(matPath);
        // The result is stored before the null check, so a missing material is cached as null and
        // is not loaded again.
        patientMaterialsByIllness[illness] = illnessMat;

        if (illnessMat == null)
        {
            Debug.LogError("Could not find mat " + matPath + " for illness " + illness);
        }
    }

    private void LoadPatientPortraits()
    {
        string portraitsAtlasPath = "sprite_atlases/patient_portraits";

        var portraitsAtlas = Resources.Load<SpriteAtlas>(portraitsAtlasPath);

        // Walks every IllnessType value except None and the special ones. For each, the illness's
        // resource folder name serves as the sprite name in the patient portrait atlas.
        foreach (IllnessType key in EnumUtil.GetValues<IllnessType>())
        {
            if (key == IllnessType.None || IllnessManager.IsIllnessTypeSpecial(key)) continue;

            var spriteName = ResourceOptions.GetIllnessResourcesFolderName(key);

            var spriteResource = portraitsAtlas.GetSprite(spriteName);

            if (spriteResource != null)
            {
                patientPortraitsByIllness[key] = spriteResource;
            }
            else
            {
                Debug.LogError("could not find art with name " + spriteName + " for code " + key);
            }
        }
    }

    private void LoadPatientSubclassResources(PatientSubClass subclass)
    {
        // None stores nothing. An empty folder name also returns before storing. In both cases the
        // getters retry the load on every request.
        if (subclass == PatientSubClass.None) return;

        var folderName = ResourceOptions.GetPatientResourcesFolderName(subclass);
        if (folderName == null || folderName.Length == 0)
        {
            Debug.LogError("Cannot load folder for subclass : " + subclass);
            return;
        }

        // An empty sprite name is only logged. Loading carries on, and the portrait lookup below
        // uses that name as it is.
        var spriteName = ResourceOptions.GetPatientSpriteName(subclass);
        if (spriteName == null || spriteName.Length == 0)
        {
            Debug.LogError("Cannot load portrait for subclass : " + subclass);
        }

        var portraitsAtlas = Resources.Load<SpriteAtlas>("sprite_atlases/patient_portraits");
        if (portraitsAtlas == null)
        {
            Debug.LogError("Cannot load sprite atlas: " + "sprite_atlases/patient_portraits");
        }

        // The material path is Prefabs/People/Patients/, then the subclass folder, then /Material.
        // The portrait comes from the shared patient portrait atlas by sprite name.
        string folderPath = "Prefabs/People/Patients/" + folderName;
        string matPath = folderPath + "/Material";

        var loadedMat = Resources.Load<Material>(matPath);
        // Both results are stored even when null, so a partial failure stays cached and the
        // getters do not retry it.
        patientMaterials[subclass] = loadedMat;

        var loadedPortrait = portraitsAtlas.GetSprite(spriteName);
        patientPortraits[subclass] = loadedPortrait;

        if (loadedMat == null || loadedPortrait == null)
        {
            Debug.LogError("Could not find portrait/mat " + matPath + " / " + spriteName);
        }
    }

    private void LoadStaffFolder(PersonType personType, string folderPath, SpriteAtlas portraitsAtlas, string[] spriteNames)
    {
        if (folderPath == null || folderPath.Length == 0)
        {
            Debug.LogError("Cannot load null staff folder!");
            return;
        }

        // Patients are rejected here because their resources come from the subclass and illness
        // loaders instead.
        if (personType == PersonType.Patient)
        {
            Debug.LogError("Cannot load staff folder for person type patient!");
            return;
        }

        string materialFolder = folderPath + "/Materials";
        string portraitsFolder = folderPath + "/Portraits";
        string roundIconsFolder = folderPath + "/RoundIcon";

        // Every material under the Materials subfolder becomes part of this type's material array,
        // in the order LoadAll returns them.
        var loadedMaterials = Resources.LoadAll<Material>(materialFolder);

        staffMaterials[personType] = loadedMaterials;

        // The portrait array has exactly one slot per requested name. A name missing from the
        // atlas leaves a null slot.
        Sprite[] loadedPortraits = new Sprite[spriteNames.Length];
        for (int i = 0; i < loadedPortraits.Length; i++)
        {
            loadedPortraits[i] = portraitsAtlas.GetSprite(spriteNames[i]);
        }

        staffPortraits[personType] = loadedPortraits;

        // Logs when no materials were found or when the name list was empty.
        if (loadedMaterials.Length == 0 || loadedPortraits.Length == 0)
        {
            Debug.LogError("BAD LOADING FOR " + personType + "!!! materials: " + loadedMaterials.Length + ", portrait count: " + loadedPortraits.Length);
        }
    }

    /// <summary>
    /// Recreates all six paint dictionaries, so the lazy material getters can call it again without
    /// stale entries surviving. For each enum value except None, it reads the paint definition and
    /// loads the material and sprite from the type's folder plus the names in that definition.
    /// Failures are logged and stored as null.
    /// </summary>
    private void LoadPaintResources()
    {
        OuterWallPaintMaterials = new Dictionary<OuterWallPaintType, Material>();
        InnerWallPaintMaterials = new Dictionary<InnerWallPaintType, Material>();
        FloorPaintMaterials = new Dictionary<FloorPaintType, Material>();

        OuterWallPaintSprites = new Dictionary<OuterWallPaintType, Sprite>();
        InnerWallPaintSprites = new Dictionary<InnerWallPaintType, Sprite>();
        FloorPaintSprites = new Dictionary<FloorPaintType, Sprite>();

        string outerWallFolderPath = "Paint/Outer/";
        string innerWallFolderPath = "Paint/Wall/";
        string floorFolderPath = "Paint/Floor/";

        // Example: an outer wall type whose definition names material M and sprite S loads
        // Paint/Outer/M and Paint/Outer/S.
        foreach (OuterWallPaintType wallPaintType in (OuterWallPaintType[])Enum.GetValues(typeof(OuterWallPaintType)))
        {
            if (wallPaintType == OuterWallPaintType.None) continue;

            OuterPaintDefinition wallPaintDefinition = PaintDefinition.GetOuterWallDefinition(wallPaintType);

            Material loadedMaterial = LoadPaintMaterial(outerWallFolderPath + wallPaintDefinition.MaterialName);
            if (loadedMaterial == null)
            {
                Debug.LogError("Could not load material for outer wall " + wallPaintType);
            }
            OuterWallPaintMaterials[wallPaintType] = loadedMaterial;

            Sprite loadedSprite = LoadPaintSprite(outerWallFolderPath + wallPaintDefinition.SpriteName);
            if (loadedSprite == null)
            {
                Debug.LogError("Could not load sprite for outer wall " + wallPaintType);
            }
            OuterWallPaintSprites[wallPaintType] = loadedSprite;
        }

        foreach (InnerWallPaintType wallPaintType in (InnerWallPaintType[])Enum.GetValues(typeof(InnerWallPaintType)))
        {
            if (wallPaintType == InnerWallPaintType.None) continue;

            WallPaintDefinition wallPaintDefinition = PaintDefinition.GetInnerWallDefinition(wallPaintType);

            Material loadedMaterial = LoadPaintMaterial(innerWallFolderPath + wallPaintDefinition.MaterialName);
            if (loadedMaterial == null)
            {
                Debug.LogError("Could not load material for wall " + wallPaintType + ". File " + wallPaintDefinition.MaterialName + " not found.");
            }
            InnerWallPaintMaterials[wallPaintType] = loadedMaterial;

            Sprite loadedSprite = LoadPaintSprite(innerWallFolderPath + wallPaintDefinition.SpriteName);
            if (loadedSprite == null)
            {
                Debug.LogError("Could not load sprite for wall " + wallPaintType + ". File " + wallPaintDefinition.SpriteName + " not found.");
            }
            InnerWallPaintSprites[wallPaintType] = loadedSprite;
        }

        foreach (FloorPaintType floorPaintType in (FloorPaintType[])Enum.GetValues(typeof(FloorPaintType)))
        {
            if (floorPaintType == FloorPaintType.None) continue;

            FloorPaintDefinition floorPaintDefinition = PaintDefinition.GetFloorDefinition(floorPaintType);

            Material loadedMaterial = LoadPaintMaterial(floorFolderPath + floorPaintDefinition.MaterialName);
            if (loadedMaterial == null)
            {
                Debug.LogError("Could not load material for floor " + floorPaintType);
            }
            FloorPaintMaterials[floorPaintType] = loadedMaterial;

            Sprite loadedSprite = LoadPaintSprite(floorFolderPath + floorPaintDefinition.SpriteName);
            if (loadedSprite == null)
            {
                Debug.LogError("Could not load sprite for floor " + floorPaintType);
            }
            FloorPaintSprites[floorPaintType] = loadedSprite;
        }
    }

    private Material LoadPaintMaterial(string folderPath)
    {
        if (folderPath == null || folderPath.Length == 0)
        {
            Debug.LogError("Cannot load null staff folder!");
            return null;
        }

        // The argument is a full asset path, not a folder. The as-cast gives null when the asset
        // is missing or is not a Material.
        return Resources.Load(folderPath) as Material;
    }

    private Sprite LoadPaintSprite(string folderPath)
    {
        if (folderPath == null || folderPath.Length == 0)
        {
            Debug.LogError("Cannot load null staff folder!");
            return null;
        }

        // Returns the Sprite at the given full asset path, or null when none is found there.
        return Resources.Load<Sprite>(folderPath);
    }

    /// <summary>
    /// Every sprite in both room atlas folders is sorted by name. A name listed in fileNameMatches
    /// fills RoomIcons for that room type, and any other name fills PropIcons. Example: a sprite
    /// named gp_ui becomes RoomIcons[GP], while an unlisted sprite becomes a PropIcons key. A name
    /// found in both folders keeps the sprite from the later folder.
    /// </summary>
    private void LoadRoomIcons()
    {
        RoomIcons = new Dictionary<RoomType, Sprite>();
        PropIcons = new Dictionary<string, Sprite>();

        // Maps sprite file names to room types. The loop below routes each loaded sprite through
        // this map by its name.
        Dictionary<string, RoomType> fileNameMatches = new Dictionary<string, RoomType>();

        string[] foldersToLoad = {
            "Icons/UI_Atlas/rooms_ui",
            "Icons/UI_Atlas/rooms_ui_001",
        };

        fileNameMatches["gp_ui"] = RoomType.GP;
        fileNameMatches["pha_ui"] = RoomType.Pharmacy;
        fileNameMatches["orl_ui"] = RoomType.ORL;
        fileNameMatches["lab_ui"] = RoomType.Lab;
        fileNameMatches["reception_ui"] = RoomType.Reception;
        fileNameMatches["wc_ui"] = RoomType.Toilet;
        fileNameMatches["wrd_ui"] = RoomType.Ward;
        fileNameMatches["inf_ui"] = RoomType.TreatmentRoom;
        fileNameMatches["or_ui"] = RoomType.OperatingRoom;
        fileNameMatches["plm_ui"] = RoomType.Pulmo;
        fileNameMatches["gst_ui"] = RoomType.Gastro;
        fileNameMatches["srr_ui"] = RoomType.StaffRoom;
        fileNameMatches["psy_ui"] = RoomType.Psychologist;
        fileNameMatches["wc_ui"] = RoomType.Toilet;
        fileNameMatches["closet"] = RoomType.HandymanCloset;
        fileNameMatches["cfe_ui"] = RoomType.Cafe;
        fileNameMatches["crd_ui"] = RoomType.Cardiologist;
        fileNameMatches["xry_ui"] = RoomType.XRay;
        fileNameMatches["mri_ui"] = RoomType.MRI;
        fileNameMatches["cts_ui"] = RoomType.CT;
        fileNameMatches["dmt_ui"] = RoomType.Dermatology;
        fileNameMatches["oph_ui"] = RoomType.Ophtamology;
        fileNameMatches["uts_ui"] = RoomType.Ultrasound;
        fileNameMatches["lsr_ui"] = RoomType.Laser;

        for (int i = 0; i < foldersToLoad.Length; i++)
        {
            var folderPath = foldersToLoad[i];

            var allSprites = Resources.LoadAll<Sprite>(folderPath);
            foreach (var sprite in allSprites)
            {
                var name = sprite.name;
                if (fileNameMatches.ContainsKey(name))
                {
                    RoomType roomType = fileNameMatches[name];
                    RoomIcons[roomType] = sprite;
                }
                else
                {
                    PropIcons[sprite.name] = sprite;
                }
            }
        }
    }

    private void LoadPremiumPackageIcons()
    {
        // do not load this when the level is loading, it stripes the atlas for the level
        if (GameStateManager.IsLoadingHospital) return;

        // Both package dictionaries are created after the loading check. A skipped call therefore
        // leaves them null, and the getters retry on the next request.
        coinPackageIcons = new Dictionary<CoinPackageType, Sprite>();

        var atlas = Resources.Load<SpriteAtlas>("Icons/icons_ui");

        coinPackageIcons[CoinPackageType.MoneySmall] = atlas.GetSprite("gold_small");
        coinPackageIcons[CoinPackageType.MoneyMedium] = atlas.GetSprite("gold_mid");

        diamondPackageIcons = new Dictionary<DiamondPackageType, Sprite>();
        diamondPackageIcons[DiamondPackageType.DiamondSmall] = atlas.GetSprite("diamond_bag_01");
        diamondPackageIcons[DiamondPackageType.DiamondMedium] = atlas.GetSprite("diamond_bag_02");
        diamondPackageIcons[DiamondPackageType.DiamondLarge] = atlas.GetSprite("diamond_bag_03");
        diamondPackageIcons[DiamondPackageType.DiamondVeryLarge] = atlas.GetSprite("diamond_bag_04");
        diamondPackageIcons[DiamondPackageType.DiamondXL] = atlas.GetSprite("diamond_bag_05");
        diamondPackageIcons[DiamondPackageType.DiamondXXXL] = atlas.GetSprite("diamond_bag_06");
    }

    /// <summary>
    /// Each field is set straight from the shared icon atlas. Nothing here checks the results, so a
    /// name missing from the atlas leaves its field null without any log.
    /// </summary>
    private void LoadSatisfactionIcons(SpriteAtlas iconsAtlas)
    {
        // atlas sprites
        BenchSprite = iconsAtlas.GetSprite("satisfaction_chair_outline");
        DrinksMachineSprite = iconsAtlas.GetSprite("satisfaction_drink_outline");
        SnacksMachineSprite = iconsAtlas.GetSprite("satisfaction_snacks_outline");
        CoffeeMachineSprite = iconsAtlas.GetSprite("satisfaction_coffee_outline");
        CafeSprite = iconsAtlas.GetSprite("satisfaction_cafe_outline");
        ToiletSprite = iconsAtlas.GetSprite("satisfaction_toilet_outline");
        LongQueueSprite = iconsAtlas.GetSprite("satisfaction_long_queue");
        DirtSprite = iconsAtlas.GetSprite("satisfaction_dirt_outline");
        PlantSprite = iconsAtlas.GetSprite("satisfaction_plant_outline");
        SadFaceSprite = iconsAtlas.GetSprite("sad_face");
        HappyFaceSprite = iconsAtlas.GetSprite("happy_face");
        CafeNeedSprite = iconsAtlas.GetSprite("req_cafe");
        ToiletNeedSprite = iconsAtlas.GetSprite("req_toilet");
        DrinksNeedSprite = iconsAtlas.GetSprite("req_vending");
        SeatingNeedSprite = iconsAtlas.GetSprite("req_seating");
        AestheticsNeedSprite = iconsAtlas.GetSprite("req_beauty");

        CheckmarkSprite = iconsAtlas.GetSprite("checkmark");
        ExclamationMarkSprite = iconsAtlas.GetSprite("exclamation");
        RedXMarkSprite = iconsAtlas.GetSprite("xmark");

        PatientHappySprite = iconsAtlas.GetSprite("Cured");
        PatientAngrySprite = iconsAtlas.GetSprite("Angry");
        PatientSadAngrySprite = iconsAtlas.GetSprite("Not-cured");
        PatientDyingSprite = iconsAtlas.GetSprite("Critical-2");

        ThoughtBlueBgSprite = iconsAtlas.GetSprite("thought_bg_blue");
        ThoughtRedBgSprite = iconsAtlas.GetSprite("thought_bg_red");
    }

    /// <summary>
    /// As with the satisfaction icons, each sprite is read from the shared atlas with no null
    /// check.
    /// </summary>
    private void LoadMiscIcons(SpriteAtlas iconsAtlas)
    {
        CoinSprite = iconsAtlas.GetSprite("coin");
        DiamondSprite = iconsAtlas.GetSprite("diamond");
        ExpStarSprite = iconsAtlas.GetSprite("exp_star");
        HeartSprite = iconsAtlas.GetSprite("heart");
        RedCrossSprite = iconsAtlas.GetSprite("red_cross");
        TimerSprite = iconsAtlas.GetSprite("timer");
        ToolsSprite = iconsAtlas.GetSprite("tools");
        MagnifyingGlassSprite = iconsAtlas.GetSprite("mag_glass");
        CoffeeCupSprite = iconsAtlas.GetSprite("coffee_cup");
        CapsuleSprite = iconsAtlas.GetSprite("capsule");
        ReceptionClipboardSprite = iconsAtlas.GetSprite("clipboard_reception");
        ToiletPaperSprite = iconsAtlas.GetSprite("toilet_paper");
        BinEmptyingSprite = iconsAtlas.GetSprite("trash_bag");
        SkillIcon = iconsAtlas.GetSprite("skill_icon");
        StaminaIcon = iconsAtlas.GetSprite("stamina_icon");
        CharismaIcon = iconsAtlas.GetSprite("charisma_icon");
    }

    private void LoadItemIcons(SpriteAtlas iconsAtlas)
    {
        // The dictionary is recreated here, so LoadCraftingItemAtlas must run after this line, as
        // it does at the end of this method. NONE gets the unknown-item sprite.
        WarehouseItemIcons = new Dictionary<WarehouseItemType, Sprite>();
        // PATIENT ITEMS

        WarehouseItemIcons[WarehouseItemType.NONE] = iconsAtlas.GetSprite("items_unknown");

        WarehouseItemIcons[WarehouseItemType.Booster_Antibiotics] = iconsAtlas.GetSprite("antibiotics");
        WarehouseItemIcons[WarehouseItemType.Misc_Blueprint] = iconsAtlas.GetSprite("blueprint");
        WarehouseItemIcons[WarehouseItemType.Booster_Bandages] = iconsAtlas.GetSprite("bandages");
        WarehouseItemIcons[WarehouseItemType.Booster_Vitamins] = iconsAtlas.GetSprite("vitamins");
        WarehouseItemIcons[WarehouseItemType.Booster_Syringe] = iconsAtlas.GetSprite("syringe");
        WarehouseItemIcons[WarehouseItemType.Booster_Painkillers] = iconsAtlas.GetSprite("painkiller");
        WarehouseItemIcons[WarehouseItemType.Booster_BloodBag] = iconsAtlas.GetSprite("bloodbag");
        WarehouseItemIcons[WarehouseItemType.Booster_HerbalTea] = iconsAtlas.GetSprite("herbal_tea");
        WarehouseItemIcons[WarehouseItemType.Booster_Antidepressants] = iconsAtlas.GetSprite("antidepressant");
        WarehouseItemIcons[WarehouseItemType.Booster_Infusion] = iconsAtlas.GetSprite("infusion");

        WarehouseItemIcons[WarehouseItemType.Room_AirFreshener] = iconsAtlas.GetSprite("airpurifier");
        WarehouseItemIcons[WarehouseItemType.Room_AntibacterialSoap] = iconsAtlas.GetSprite("soap");
        WarehouseItemIcons[WarehouseItemType.Room_SteriliserLamp] = iconsAtlas.GetSprite("steriliser");
        WarehouseItemIcons[WarehouseItemType.Room_Aquarium] = iconsAtlas.GetSprite("aquarium");
        WarehouseItemIcons[WarehouseItemType.Room_SoundSystem] = iconsAtlas.GetSprite("sound");
        WarehouseItemIcons[WarehouseItemType.Room_FlowerPot] = iconsAtlas.GetSprite("flower");
        WarehouseItemIcons[WarehouseItemType.Room_Clock] = iconsAtlas.GetSprite("clock");
        WarehouseItemIcons[WarehouseItemType.Room_CuckooClock] = iconsAtlas.GetSprite("cuckoo");
        WarehouseItemIcons[WarehouseItemType.Room_AlarmClock] = iconsAtlas.GetSprite("alarm");
        WarehouseItemIcons[WarehouseItemType.Room_TimeDevice] = iconsAtlas.GetSprite("timemachine");
        WarehouseItemIcons[WarehouseItemType.Room_Bioresonator] = iconsAtlas.GetSprite("bioresonator");
        WarehouseItemIcons[WarehouseItemType.Room_DiplomaDisplay] = iconsAtlas.GetSprite("diploma");

        // STAFF ITEMS

        WarehouseItemIcons[WarehouseItemType.Doctor_Stethoscope] = iconsAtlas.GetSprite("stethoscope");
        WarehouseItemIcons[WarehouseItemType.Doctor_Thermometer] = iconsAtlas.GetSprite("thermometer");
        WarehouseItemIcons[WarehouseItemType.Doctor_Headlamp] = iconsAtlas.GetSprite("headmirror");

        WarehouseItemIcons[WarehouseItemType.Nurse_Needle] = iconsAtlas.GetSprite("needle");
        WarehouseItemIcons[WarehouseItemType.Nurse_Plaster] = iconsAtlas.GetSprite("plaster");
        // Nurse_Syringe and Booster_Syringe both map to the same atlas sprite.
        WarehouseItemIcons[WarehouseItemType.Nurse_Syringe] = iconsAtlas.GetSprite("syringe");

        WarehouseItemIcons[WarehouseItemType.Handy_Broom] = iconsAtlas.GetSprite("broom");
        WarehouseItemIcons[WarehouseItemType.Handy_Flask] = iconsAtlas.GetSprite("flask");
        WarehouseItemIcons[WarehouseItemType.Handy_Screwdriver] = iconsAtlas.GetSprite("screwdriver");
        WarehouseItemIcons[WarehouseItemType.Handy_WD40] = iconsAtlas.GetSprite("wd40");

        WarehouseItemIcons[WarehouseItemType.Staff_Glasses] = iconsAtlas.GetSprite("glasses");
        WarehouseItemIcons[WarehouseItemType.Staff_NameTag] = iconsAtlas.GetSprite("nametag");
        WarehouseItemIcons[WarehouseItemType.Staff_PortalGun] = iconsAtlas.GetSprite("portalgun");
        WarehouseItemIcons[WarehouseItemType.Staff_Shoes] = iconsAtlas.GetSprite("shoes");
        WarehouseItemIcons[WarehouseItemType.Staff_Tablet] = iconsAtlas.GetSprite("tablet");
        WarehouseItemIcons[WarehouseItemType.Staff_Watch] = iconsAtlas.GetSprite("watch");

        // OTHER ITEMS

        CommonBoxSprite = iconsAtlas.GetSprite("00_regular_box");
        UncommonBoxSprite = iconsAtlas.GetSprite("01_super_box");
        RareBoxSprite = iconsAtlas.GetSprite("02_epic_box");

        LoadCraftingItemAtlas(iconsAtlas);
    }

    private void LoadCraftingItemAtlas(SpriteAtlas iconsAtlas)
    {
        // Keys must match the atlas sprite names exactly, and a key with no matching sprite gives
        // its item a null icon. The loop below adds these entries to the items already set,
        // overwriting any type that was set before.
        var atlasMap = new Dictionary<string, WarehouseItemType>();

        atlasMap["Advanced_Antibiotics"] = WarehouseItemType.Craft_AdvancedAntibiotics;
        atlasMap["Anaesthetic"] = WarehouseItemType.Craft_Anaesthetic;
        atlasMap["Aminoacid_Booster"] = WarehouseItemType.Craft_AminoAcids;
        atlasMap["Beta_Blocker"] = WarehouseItemType.Craft_BetaBlocker;
        atlasMap["Boster_Tea"] = WarehouseItemType.Craft_BoosterTea;
        atlasMap["Calcium_Blockers"] = WarehouseItemType.Craft_CalciumBlockers;
        atlasMap["Coffeine_Extract"] = WarehouseItemType.Craft_CaffeineExtract;
        atlasMap["Corticosteroids"] = WarehouseItemType.Craft_Corticosteroids;
        atlasMap["Diazepam"] = WarehouseItemType.Craft_Diazepam;
        atlasMap["Immuno_Booster"] = WarehouseItemType.Craft_Immunobooster;
        atlasMap["Neurostimmulatn"] = WarehouseItemType.Craft_Neurostimulant;
        atlasMap["Omega_3"] = WarehouseItemType.Craft_Omega3;
        atlasMap["Rehydration_Elyxir"] = WarehouseItemType.Craft_RehydrationElixir;
        atlasMap["Reinvigorating_Elixir"] = WarehouseItemType.Craft_ReinvigoratingElixir;
        atlasMap["Rem_Booster"] = WarehouseItemType.Craft_REMBooster;
        atlasMap["Super_Antibiotics"] = WarehouseItemType.Craft_SuperAntibiotics;
        atlasMap["Vitamin_Complex"] = WarehouseItemType.Craft_VitaminComplex;

        foreach (var pair in atlasMap)
        {
            WarehouseItemIcons[pair.Value] = iconsAtlas.GetSprite(pair.Key);
        }
    }

    private void LoadBeautyIcons()
    {
        string folder = "Icons/medals/";

        BeautyLevelIcons = new Dictionary<string, Sprite>();
        // Keys are the levels' icon names, so levels that share an icon name share one entry, and
        // levels with no icon name get none. Each icon loads from Icons/medals/ plus its name.
        for (int i = 0; i < AestheticsDefinition.BeautyQualityLevels.Count; i++)
        {
            BeautyQualityLevel beautyQualLevel = AestheticsDefinition.BeautyQualityLevels[i];
            string iconName = beautyQualLevel.IconName;
            if (iconName != null && iconName.Length > 0)
            {
                string fullPath = folder + iconName;
                BeautyLevelIcons[iconName] = Resources.Load<Sprite>(fullPath);
            }
        }
    }

    private void LoadLeagueMedals()
    {
        string atlasPath = "Icons/leagues/medals_atlas";
        // LoadAll on this single asset path returns all the sprites it contains. The list is then
        // reversed, so league id 0 maps to the last sprite LoadAll returned.
        var sprites = Resources.LoadAll<Sprite>(atlasPath);

        LeagueMedals = new List<Sprite>();
        LeagueMedals.AddRange(sprites);
        LeagueMedals.Reverse();
    }

    private void LoadWorldUIPrefabs()
    {
        // The placement materials, bar prefabs and thought bubble prefab load from fixed paths. A
        // missing asset leaves its field null without logging.
        ValidPlacementMaterial = Resources.Load("Materials/floor/valid_placement") as Material;
        InvalidPlacementMaterial = Resources.Load("Materials/floor/invalid_placement") as Material;
        InfoPlacementMaterial = Resources.Load("Materials/floor/info_placement") as Material;

        HorizontalMovementBarPrefab = Resources.Load("Prefabs/HorizontalMovementBar") as GameObject;
        FingerHeldBarPrefab = Resources.Load("Prefabs/FingerDownBar") as GameObject;
        ThoughtBubblePrefab = Resources.Load<WorldUI.ThoughtBubble>("Prefabs/ThoughtBubble");
    }

    private void LoadScreenUIPrefabs()
    {
        // Staff
        StaffSelectionItemPrefab = Resources.Load("Prefabs/UI/staff_selection_list_item") as GameObject;

        // Simple display card
        SimpleDisplayCardPrefab = Resources.Load("Prefabs/UI/leveup_unlocked_item_card") as GameObject;

        // Need card
        PatientNeedCard = Resources.Load("Prefabs/UI/patient_need_card") as GameObject;

        // Research
        ResearchChoiceItemPrefab = Resources.Load("Prefabs/UI/research_choice_list_item") as GameObject;

        // Manual cure
        ManualCureDecisionButtonPrefab = Resources.Load("Prefabs/UI/Manual cure/manual_cure_decision_card") as GameObject;

        // List element prefabs
        SpecialPatientListItemPrefab = Resources.Load("Prefabs/SpecialPatientListItem") as GameObject;
        BlockedPatientListItemPrefab = Resources.Load("Prefabs/BlockedPatientListItem") as GameObject;
        PatientThoughtListItemPrefab = Resources.Load("Prefabs/ThoughtBubbleListItem") as GameObject;
        HospitalAlertListItemPrefab = Resources.Load("Prefabs/HospitalAlertListItem") as GameObject;

        // Staff info
        StaffListItemPrefab = Resources.Load("Prefabs/UI/staff_info_list_item") as GameObject;

        // Staff hiring
        HiringListItemPrefab = Resources.Load("Prefabs/UI/hiring_list_item") as GameObject;

        // Warehouse patient library
        PatientLibraryListItemPrefab = Resources.Load("Prefabs/UI/patient_card_list_item") as GameObject;

        // Streak rewards
        StreakRewardCardPrefab = Resources.Load("Prefabs/UI/streak_reward_card_item") as GameObject;

        // The warehouse item prefabs are loaded as part of the screen UI set.
        LoadWhItemPrefabs();
    }

    private void LoadWhItemPrefabs()
    {
        string itemPath = "Prefabs/UI/Warehouse/items/";

        ProducableWhItemPrefab = Resources.Load(itemPath + "producable_wh_item") as GameObject;
        StoredWhItemPrefab = Resources.Load(itemPath + "wh_stored_item") as GameObject;
        OverflowWhItemPrefab = Resources.Load(itemPath + "wh_overflow_item") as GameObject;
        DiscoveredRecipeWhItemPrefab = Resources.Load(itemPath + "quick_recipe_wh_item") as GameObject;
        WarehouseProductionSlotPrefab = Resources.Load(itemPath + "warehouse_production_slot") as GameObject;
    }

    // Special Symptoms
    private void LoadSpecialSymptomIcons(SpriteAtlas spriteAtlas)
    {
        // Each group's names are listed in the order the getter indexes them.
        // GetSpecialSymptomGroupSprite picks by position and wraps the index.
        SpecialSymptomIcons = new Dictionary<SpecialSymptomGroup, Sprite[]>();

        LoadSpecialSymptomFolder(spriteAtlas, SpecialSymptomGroup.Head, new string[]
        {
            "001_Runny_Nose",
            "002_Headache",
            "003_Dizziness",
            "004_Panic",
            "005_Confusion",
        });

        LoadSpecialSymptomFolder(spriteAtlas, SpecialSymptomGroup.General, new string[]
        {
            "001_Vomiting",
            "002_Muscle_Pain",
            "003_Skin_Rash",
            "004_Nausea",
            "005_Fatigue",
            "006_Restlessnes",
        });

        LoadSpecialSymptomFolder(spriteAtlas, SpecialSymptomGroup.Chest, new string[]
        {
            "001_Shortness_of_Breath",
            "002_Difficulty_Breathing",
            "003_Wheezing",
            "004_Rapid_Heartbeat",
            "005_Chest_Thightness",
            "006_Irregular_Heartbeat",
            "007_Chest_Cloud",
            "008_Chest_Pain",
        });

        LoadSpecialSymptomFolder(spriteAtlas, SpecialSymptomGroup.Abdomen, new string[]
        {
            "001_Abdomen_Cloud",
            "002_Abdominal_Pain",
            "003_Diahrea",
            "004_Loss_of_Apetite",
        });

        LoadSpecialSymptomFolder(spriteAtlas, SpecialSymptomGroup.Lab, new string[]
        {
            "001_Virus",
            "002_Bacteria",
            "003_Iron_Deficiency",
            "004_Parasite",
            "005_Fungal_Infection",
            "006_High_Blood_Pressure",
        });

        LoadSpecialSymptomFolder(spriteAtlas, SpecialSymptomGroup.Throat, new string[]
        {
            "001_Cough",
            "002_Swollen_Glands",
            "003_Sore_Throat",
            "004_Difficulty_Swallowing",
            "005_Hoaresness",
            "006_Throat_cloud",
        });

        LoadSpecialSymptomFolder(spriteAtlas, SpecialSymptomGroup.Temperature, new string[]
        {
            "001_Fever",
            "002_Chills",
            "003_Sweating",
            "004_Febrile_Seizure",
            "005_Hypothermia",
        });
    }

    private void LoadSpecialSymptomFolder(SpriteAtlas atlas, SpecialSymptomGroup group, string[] names)
    {
        // The name list must match SpecialSymptomManager's count for the group. On a mismatch the
        // whole group is skipped, and lookups for it return null. Example: Head passes 5 names, so
        // it is stored only if the manager reports 5.
        int numberOfItems = SpecialSymptomManager.GetNumberOfSymptomsInGroup(group);
        if (names.Length != numberOfItems)
        {
            Debug.LogError("Error loading special symptom group " + group + ". Expected " + numberOfItems + ", got " + names.Length);
            return;
        }

        if (names == null || names.Length == 0) return;

        var sprites = new Sprite[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            var sprite = atlas.GetSprite(names[i]);
            if (sprite == null)
            {
                Debug.LogError("Could not find sprite " + names[i]);
            }
            // Missing sprites are logged but kept as null entries, so each position still lines up
            // with its symptom index.
            sprites[i] = sprite;
        }

        SpecialSymptomIcons[group] = sprites;
    }

    private void LoadLayoutAssets()
    {
        // The starting layout loads in every mode. The full layout loads only when
        // GalvoviaSettings.IsDebug is true, and FullLayoutAsset stays null otherwise.
        StartingLayoutAsset = Resources.Load("starting_layout") as TextAsset;

        if (GalvoviaSettings.IsDebug)
        {
            FullLayoutAsset = Resources.Load("full_layout") as TextAsset;
        }
    }

    private void LoadParticles()
    {
        // Builds one prefab per effect type from fixed paths, then logs any that failed to load.
        // The text and claim particle prefabs after the loop are kept outside the dictionary, and
        // nothing checks them.
        WorldVFXPrefabs = new Dictionary<WorldVFXType, WorldParticle>();
        WorldVFXPrefabs[WorldVFXType.PatientHeal] = Resources.Load<WorldParticle>("Particles/World/HealMobile");
        WorldVFXPrefabs[WorldVFXType.SmokePoof] = Resources.Load<WorldParticle>("Particles/World/Poof_01");
        WorldVFXPrefabs[WorldVFXType.StarPoof] = Resources.Load<WorldParticle>("Particles/World/StarPoof_01");
        WorldVFXPrefabs[WorldVFXType.StarBurstGreen] = Resources.Load<WorldParticle>("Particles/World/StarBlastGreen_Mobile");
        WorldVFXPrefabs[WorldVFXType.StarBlueBlast] = Resources.Load<WorldParticle>("Particles/World/StarPoof_Blue");
        WorldVFXPrefabs[WorldVFXType.DeathSmokePoof] = Resources.Load<WorldParticle>("Particles/World/Patient_death");
        WorldVFXPrefabs[WorldVFXType.PatientBoosterPositive] = Resources.Load<WorldParticle>("Particles/World/PatientBoosterPositive");
        WorldVFXPrefabs[WorldVFXType.PatientBoosterNegative] = Resources.Load<WorldParticle>("Particles/World/PatientBoosterNegative");
        WorldVFXPrefabs[WorldVFXType.WorldSpriteUp] = Resources.Load<WorldParticle>("Particles/World/SpriteParticlesUp");
        WorldVFXPrefabs[WorldVFXType.FireworksLarge] = Resources.Load<WorldParticle>("Particles/World/FireworksLarge");

        foreach (var vfxKey in WorldVFXPrefabs.Keys)
        {
            if (WorldVFXPrefabs[vfxKey] == null)
            {
                Debug.LogError("Failed to load particle for key " + vfxKey);
            }
        }

        WorldTextUpParticlePrefab = Resources.Load<WorldParticleText>("Particles/World/TextParticlesUp");
        ClaimParticlePrefab = Resources.Load<RewardClaimParticle>("Particles/Claim/ClaimFlyParticle");
    }

    private void LoadMaterials()
    {
        // Loaded once, during LoadAssets. A missing asset leaves GrayscaleMat null.
        GrayscaleMat = Resources.Load<Material>("Materials/Grayscale");
    }
}
