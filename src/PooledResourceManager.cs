/*
 * Hands out pooled Unity GameObjects for rooms, props, people, staff and patient models and
 * treatment time displays, all loaded from Resources prefabs. The lazily created singleton runs
 * InitResources once. That builds the room, prop, time-display, base-person and staff pools up
 * front, and leaves the prop-model and patient-model slots empty. Those slots are filled the first
 * time a Get method asks for them, so loading most model prefabs waits until use. Patient requests
 * become a PatientModelType through ResourceOptions, which also supplies the folder name used to
 * find the prefab. Clear calls ClearPool on every pool that exists but keeps the pools registered.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class PooledResourceManager
{
    #region Singleton
    /// <summary>
    /// Assigned only inside the Instance getter.
    /// </summary>
    private static PooledResourceManager instance;

    public static PooledResourceManager Instance
    {
        get
        {
            // First access constructs the manager and loads resources straight away, so callers of
            // Instance get a manager whose pools have been built.
            if (instance == null)
            {
                instance = new PooledResourceManager();
                instance.InitResources();
            }
            return instance;
        }
    }
    #endregion

    /// <summary>
    /// Base person pools keyed by PersonType; CreateBasePersonObjectPools adds only Patient,
    /// Doctor, Nurse and Handyman, and nothing else writes to it.
    /// </summary>
    private Dictionary<PersonType, MonoPoolWrapper<MonoPoolObject>> basePeopleObjects;
    /// <summary>
    /// Filled lazily by GetPatientModelByType; a key can map to null when its prefab failed to
    /// load, and such an entry is treated as absent and retried on the next request.
    /// </summary>
    private Dictionary<PatientModelType, MonoPoolWrapper<MonoPoolObject>> patientModelsByType;
    /// <summary>
    /// Each person type maps to a list of model variation pools; GetStaffModel picks the list index
    /// from modelVariation using modulo.
    /// </summary>
    private Dictionary<PersonType, List<MonoPoolWrapper<MonoPoolObject>>> staffModels;
    private MonoPoolWrapper<MonoPoolObject> propObjects;
    private MonoPoolWrapper<MonoPoolObject> roomObjects;
    /// <summary>
    /// One array slot per prop variation, sized from PropDefinition at init; a slot stays null
    /// until GetPropModel first requests that variation.
    /// </summary>
    private Dictionary<PropType, MonoPoolWrapper<MonoPoolObject>[]> propModels;
    private MonoPoolWrapper<InstantTimeDisplay> timeDisplayObjects;
    /// <summary>
    /// Guards InitResources so repeated calls do not rebuild and replace the pools.
    /// </summary>
    private bool initialized;

    /// <summary>
    /// Needs InitResources to have run, since otherwise the dictionaries are null. The pools stay
    /// registered and initialized stays true, so later Get calls reuse the same pool objects.
    /// </summary>
    public void Clear()
    {
        roomObjects.ClearPool();
        propObjects.ClearPool();
        foreach (MonoPoolWrapper<MonoPoolObject>[] propVariationPools in this.propModels.Values)
        {
            for (var i = 0; i < propVariationPools.Length; i++)
            {
                // Prop variation pools are created on demand, so slots that were never requested
                // are still null here.
                if (propVariationPools[i] != null)
                    propVariationPools[i].ClearPool();
            }
        }
        foreach (var pool in this.basePeopleObjects.Values)
            pool.ClearPool();
        foreach (var pool in this.patientModelsByType.Values)
        {
            // A patient model whose prefab failed to load is stored as null.
            if (pool != null)
                pool.ClearPool();
        }
        // Staff lists are always built in full with non-null pools at init, so they are cleared
        // without a null check.
        foreach (var staffModelPoolList in this.staffModels.Values)
        {
            for (var i=0; i < staffModelPoolList.Count; i++)
                staffModelPoolList[i].ClearPool();
        }
        timeDisplayObjects.ClearPool();
    }

    #region Init resources

    public void InitResources()
    {
        // Any call after the first, such as an explicit call after Instance has already
        // initialized, does nothing.
        if (initialized)
            return;

        LoadGridItemPrefabs();
        LoadPeoplePrefabs();

        initialized = true;
    }

    #endregion

    #region Get resources

    public GameObject GetPropBaseObject()
    {
        return propObjects.GetObjectFromPool().gameObject;
    }

    public GameObject GetRoomBaseObject()
    {
        return roomObjects.GetObjectFromPool().gameObject;
    }

    /// <summary>
    /// Maps the subclass to a model type through ResourceOptions, which falls back to RegularMale
    /// for an unlisted subclass, then draws from that model's pool.
    /// </summary>
    public GameObject GetPatientModel(PatientSubClass subclass)
    {
        var modelType = ResourceOptions.GetSubclassModelType(subclass);
        return GetPatientModelByType(modelType);
    }

    /// <summary>
    /// Same path as GetPatientModel, but the model type comes from the illness table, which can
    /// differ from the subclass table for related names.
    /// </summary>
    public GameObject GetPatientModelForIllness(IllnessType illness)
    {
        var modelType = ResourceOptions.GetIllnessModelType(illness);
        return GetPatientModelByType(modelType);
    }

    /// <summary>
    /// Returns an instance from the cached pool when one exists; otherwise it tries to create the
    /// pool and checks again. It returns null when the model type has no folder in ResourceOptions
    /// or its prefab has no MonoPoolObject; that failure has already been logged through
    /// CrashManager, and the next request tries loading again.
    /// </summary>
    private GameObject GetPatientModelByType(PatientModelType modelType)
    {
        if (patientModelsByType.ContainsKey(modelType) && patientModelsByType[modelType] != null)
        {
            return patientModelsByType[modelType].GetObjectFromPool().gameObject;
        }
        InitPatientModelPool(modelType);
        if (patientModelsByType.ContainsKey(modelType) && patientModelsByType[modelType] != null)
        {
            return patientModelsByType[modelType].GetObjectFromPool().gameObject;
        }
        return null;
    }

    public GameObject GetPersonBaseObject(PersonType personType, PersonGender gender)
    {
        // A female doctor is served from the Nurse pool; Doctor and Nurse base pools come from the
        // same staff prefab, so only the pool the object is drawn from changes.
        if (personType == PersonType.Doctor && gender == PersonGender.Female)
            personType = PersonType.Nurse;
        if (basePeopleObjects.ContainsKey(personType))
        {
            return basePeopleObjects[personType].GetObjectFromPool().gameObject;
        }
        Debug.LogError("No gameobject loaded for person type " + personType);
        return null;
    }

    public GameObject GetStaffModel(PersonType personType, PersonGender gender, int modelVariation)
    {
        // Female doctors take the Nurse list, whose pool holds the female doctor prefab.
        if (personType == PersonType.Doctor && gender == PersonGender.Female)
            personType = PersonType.Nurse;
        if (staffModels.ContainsKey(personType))
        {
            var count = staffModels[personType].Count;
            // modelVariation wraps around the list length: Handyman has two pools, so variation 5
            // gives 5 % 2 = 1, the glassless model. C# % keeps the sign of the left operand, so
            // the value must be non-negative to give a valid index.
            MonoPoolWrapper<MonoPoolObject> pool = staffModels[personType][modelVariation % count];
            return pool.GetObjectFromPool().gameObject;
        }
        Debug.LogError("No staff model loaded for person type " + personType);
        return null;
    }

    public GameObject GetPropModel(PropType propType, int variation)
    {
        if (propModels.ContainsKey(propType))
        {
            var models = propModels[propType];
            // Out-of-range variations are clamped rather than rejected: with three variations, a
            // request for 7 uses index 2 and -1 uses index 0.
            variation = Mathf.Clamp(variation, 0, models.Length - 1);

            var pool = models[variation];
            if (pool == null)
            {
                CreatePropModelPool(propType, variation);
                pool = models[variation];
            }
            return pool.GetObjectFromPool().gameObject;
        }
        Debug.LogError("No prop model loaded for prop type " + propType);
        return null;
    }

    public InstantTimeDisplay GetTimeDisplayObject()
    {
        return timeDisplayObjects.GetObjectFromPool();
    }
    #endregion

    #region Load resources

    /// <summary>
    /// Builds the room, prop and time-display pools and the empty prop-model table.
    /// </summary>
    private void LoadGridItemPrefabs()
    {
        CreateRoomResourcePool();
        CreatePropResourcePool();
        CreatePropModelResourcePools();
        CreateTimeDisplayPool();
    }

    private void CreateRoomResourcePool()
    {
        // A missing prefab makes the as-cast yield null, and GetComponent then throws a
        // NullReferenceException during initialization; the same holds for the other base prefabs
        // loaded this way.
        var roomBase = (Resources.Load("Prefabs/Room") as GameObject).GetComponent<MonoPoolObject>();
        roomObjects = new MonoPoolWrapper<MonoPoolObject>(roomBase,1,
            MonoPoolObject.DefaultSleepAction, MonoPoolObject.DefaultAwakeAction, null);
    }

    private void CreatePropResourcePool()
    {
        var propBase = (Resources.Load("Prefabs/Prop") as GameObject).GetComponent<MonoPoolObject>();
        propObjects = new MonoPoolWrapper<MonoPoolObject>(propBase, 1,
            MonoPoolObject.DefaultSleepAction, MonoPoolObject.DefaultAwakeAction, null);
    }

    private void CreatePropModelResourcePools()
    {
        // Only the array sizes are fixed here; no prop model prefab is loaded until GetPropModel
        // asks for a variation.
        propModels = new Dictionary<PropType, MonoPoolWrapper<MonoPoolObject>[]>();
        var propTurns = EnumUtil.GetValues<PropType>();
        foreach (var propType in propTurns)
        {
            var variationsCount = PropDefinition.GetPropVariationsCount(propType);
            propModels[propType] = new MonoPoolWrapper<MonoPoolObject>[variationsCount];
            for (var i = 0; i < variationsCount; i++)
                propModels[propType][i] = null;
        }
    }

    /// <summary>
    /// Loads the prefab PropDefinition names for this type and variation, and stores a pool with
    /// zero initial size, named after the model file, in the slot GetPropModel reads. Unlike
    /// patient models, a missing prefab or component throws instead of logging.
    /// </summary>
    private void CreatePropModelPool(PropType propType, int variation)
    {
        var modelFile = PropDefinition.GetPropModelName(propType, variation);
        var prefab = Resources.Load(modelFile) as GameObject;
        if (prefab == null)
            throw new Exception("Could not load " + modelFile);
        var pool = prefab.GetComponent<MonoPoolObject>();
        if (pool == null)
            throw new Exception("Could not find MonoPoolObject component on prefab " + modelFile);
        var intialPoolSize = 0;
        var modelPool = new MonoPoolWrapper<MonoPoolObject>(pool, intialPoolSize,
            MonoPoolObject.DefaultSleepAction, MonoPoolObject.DefaultAwakeAction, modelFile);
        propModels[propType][variation] = modelPool;
    }

    private void LoadPeoplePrefabs()
    {
        CreateBasePersonObjectPools();
        CreateStaffMemberPools();
        CreatePatientModelPools();
    }

    private void CreateBasePersonObjectPools()
    {
        // Doctor, Nurse and Handyman get three separate pools built from the same staff base
        // prefab, so their instances are pooled apart; all four pools share one name.
        basePeopleObjects = new Dictionary<PersonType, MonoPoolWrapper<MonoPoolObject>>();
        var staffBase = (Resources.Load("Prefabs/People/StaffBase") as GameObject).GetComponent<MonoPoolObject>();
        var patientBase = (Resources.Load("Prefabs/People/PatientBase") as GameObject).GetComponent<MonoPoolObject>();
        var poolName = "BasePeopleObjects";
        basePeopleObjects[PersonType.Patient] = new MonoPoolWrapper<MonoPoolObject>(patientBase, 1,
            MonoPoolObject.DefaultSleepAction, MonoPoolObject.DefaultAwakeAction, poolName);
        basePeopleObjects[PersonType.Doctor] = new MonoPoolWrapper<MonoPoolObject>(staffBase, 1,
            MonoPoolObject.DefaultSleepAction, MonoPoolObject.DefaultAwakeAction, poolName);
        basePeopleObjects[PersonType.Nurse] = new MonoPoolWrapper<MonoPoolObject>(staffBase, 1,
            MonoPoolObject.DefaultSleepAction, MonoPoolObject.DefaultAwakeAction, poolName);
        basePeopleObjects[PersonType.Handyman] = new MonoPoolWrapper<MonoPoolObject>(staffBase, 1,
            MonoPoolObject.DefaultSleepAction, MonoPoolObject.DefaultAwakeAction, poolName);

    }

    private void CreateStaffMemberPools()
    {
        staffModels = new Dictionary<PersonType, List<MonoPoolWrapper<MonoPoolObject>>>();
        var doctorModel = (Resources.Load("Prefabs/People/Doctor male") as GameObject).GetComponent<MonoPoolObject>();
        // Doctor and Nurse each have a single variation, so GetStaffModel's modulo always selects
        // index 0 for them.
        staffModels[PersonType.Doctor] = new List<MonoPoolWrapper<MonoPoolObject>> { new MonoPoolWrapper<MonoPoolObject>(doctorModel, 1,
            MonoPoolObject.DefaultSleepAction, MonoPoolObject.DefaultAwakeAction, "Doctors") };
        // The Nurse pool uses the female doctor prefab, which is why female doctors are redirected
        // to PersonType.Nurse.
        var nurseModel = (Resources.Load("Prefabs/People/Doctor female") as GameObject).GetComponent<MonoPoolObject>();        
        staffModels[PersonType.Nurse] = new List<MonoPoolWrapper<MonoPoolObject>> { new MonoPoolWrapper<MonoPoolObject>(nurseModel, 1,
            MonoPoolObject.DefaultSleepAction, MonoPoolObject.DefaultAwakeAction, "Nurses") };
        var handymanGlassesModel = (Resources.Load("Prefabs/People/Handyman") as GameObject).GetComponent<MonoPoolObject>();
        var handymanNoGlassesModel = (Resources.Load("Prefabs/People/Handyman glassless") as GameObject).GetComponent<MonoPoolObject>();
        // List order sets the variation index: 0 is the glasses model and 1 the glassless one.
        staffModels[PersonType.Handyman] = new List<MonoPoolWrapper<MonoPoolObject>> { new MonoPoolWrapper<MonoPoolObject>(handymanGlassesModel, 1,
            MonoPoolObject.DefaultSleepAction, MonoPoolObject.DefaultAwakeAction, "Handymen") , new MonoPoolWrapper<MonoPoolObject>(handymanNoGlassesModel, 1,
            MonoPoolObject.DefaultSleepAction, MonoPoolObject.DefaultAwakeAction, "Handymen") };
    }

    private void CreatePatientModelPools()
    {
        // Starts empty; entries are added only by InitPatientModelPool on first request.
        patientModelsByType = new Dictionary<PatientModelType, MonoPoolWrapper<MonoPoolObject>>();
    }

    private void InitPatientModelPool(PatientModelType modelType)
    {
        string modelFolder = ResourceOptions.GetPatientModelFolder(modelType);
        // A null folder means ResourceOptions lists no folder for this type; the failure is logged
        // and nothing is stored, so the caller returns null.
        if (modelFolder == null)
        {
            CrashManager.LogException("LoadingException", "No patient model folder exists for model " + modelType);
            return;
        }
        var modelPool = CreatePatientModelPool(modelFolder);
        // Stores the result even when it is null; GetPatientModelByType treats such an entry as
        // absent.
        patientModelsByType[modelType] = modelPool;
    }

    private MonoPoolWrapper<MonoPoolObject> CreatePatientModelPool(string modelName)
    {
        var poolFolder = "Prefabs/People/Patients/Models/";
        // For example, the folder name "Regular male" gives the path
        // "Prefabs/People/Patients/Models/Regular male".
        string path = poolFolder + modelName;
        var resource = Resources.Load(path) as GameObject;
        // Covers both a missing prefab and a prefab lacking MonoPoolObject, logging either one as
        // a loading exception and returning null.
        MonoPoolObject base3D = resource != null ? resource.GetComponent<MonoPoolObject>() : null;
        if (base3D == null)
        {
            CrashManager.LogException("LoadingException", "No patient model could be found at " + modelName);
            return null;
        }
        var computerName = modelName;
        // Patient model pools start with a size argument of 0 and are named after the model
        // folder.
        var initialPoolSize = 0;
        var pool = new MonoPoolWrapper<MonoPoolObject>(base3D, initialPoolSize, 
            MonoPoolObject.DefaultSleepAction, MonoPoolObject.DefaultAwakeAction, computerName);
        return pool;
    }

    private void CreateTimeDisplayPool()
    {
        var timeDisplayBase = (Resources.Load("Prefabs/TreatmentSlotDisplay") as GameObject).GetComponent<InstantTimeDisplay>();
        // The default sleep and awake actions are wrapped in lambdas so they fit the delegate type
        // of a pool whose element type is InstantTimeDisplay.
        timeDisplayObjects = new MonoPoolWrapper<InstantTimeDisplay>(timeDisplayBase,1, 
            target => MonoPoolObject.DefaultSleepAction(target), target => MonoPoolObject.DefaultAwakeAction(target), null);
    }

    #endregion
}
