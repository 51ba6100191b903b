/*
 * Static lookup tables map patient subclasses and illnesses to resource folder or sprite names and
 * to a PatientModelType, and map each model type to the folder name of its prefab. The static
 * constructor fills every table once, then builds IllnessResourceNames as the reverse of the
 * illness names. Lookups go through private helpers that return null for unlisted keys, and the
 * public getters turn that into null strings or a RegularMale model type. PooledResourceManager
 * chains them: a subclass or illness yields a model type, whose folder name is then appended to
 * the patient model prefab path.
 */
using System.Collections.Generic;

public class ResourceOptions
{
    /// <summary>
    /// Keyed by subclass and filled only in the static constructor.
    /// </summary>
    private static Dictionary<PatientSubClass, PatientSubclassOptions> patientSubClassOptions;

    /// <summary>
    /// Holds the folder, portrait sprite name and model type for one patient subclass.
    /// </summary>
    private class PatientSubclassOptions
    {
        public string ResourcesFolder;
        public string PortraitSpriteName;
        public PatientModelType ModelType;

        public PatientSubclassOptions(string folderName, string portraitSpriteName,
            PatientModelType modelType)
        {
            ResourcesFolder = folderName;
            PortraitSpriteName = portraitSpriteName;
            ModelType = modelType;
        }
    }

    /// <summary>
    /// Per-illness resource name, plus the model type used to draw a patient with that illness.
    /// </summary>
    private static Dictionary<IllnessType, IllnessOptions> illnessOptions;
    /// <summary>
    /// Reverse of illnessOptions, mapping a resource name to its illness. It is public and
    /// writable, and is built after illnessOptions in the static constructor.
    /// </summary>
    public static Dictionary<string, IllnessType> IllnessResourceNames;

    private class IllnessOptions
    {
        public string ResourcesName;
        public PatientModelType ModelType;

        /// <summary>
        /// The resourcesFolder argument is stored as ResourcesName and holds a bare name such as
        /// "Flu", without the "Illnesses/" prefix that subclass folders carry.
        /// </summary>
        public IllnessOptions(string resourcesFolder, PatientModelType modelType)
        {
            ResourcesName = resourcesFolder;
            ModelType = modelType;
        }
    }

    /// <summary>
    /// Maps a model type to its prefab folder name; PooledResourceManager reads it when a patient
    /// model pool is first needed.
    /// </summary>
    private static Dictionary<PatientModelType, PatientModelOptions> patientModelOptions;

    private class PatientModelOptions
    {
        public string ResourcesFolder;

        public PatientModelOptions(string resourcesFolder)
        {
            ResourcesFolder = resourcesFolder;
        }
    }

    /// <summary>
    /// Runs once, before the first use of any static member. Dictionary.Add throws on a repeated
    /// key, so listing a subclass, illness or model type twice would make the type fail to
    /// initialize.
    /// </summary>
    static ResourceOptions()
    {
        var psCOpts = new Dictionary<PatientSubClass, PatientSubclassOptions>();
        // Subclass folders sit under "Illnesses/" and the portrait sprite name matches the
        // folder's last segment, except for the two VIP entries, which use a bare name for both.
        psCOpts.Add(PatientSubClass.RegularMale, new PatientSubclassOptions("Illnesses/Flu", 
            "Flu", PatientModelType.RegularMale));
        psCOpts.Add(PatientSubClass.RegularFemale, new PatientSubclassOptions("Illnesses/EnlargedHeart", 
            "EnlargedHeart", PatientModelType.BlackFemale));
        psCOpts.Add(PatientSubClass.OldMale, new PatientSubclassOptions("Illnesses/LungDisease", 
            "LungDisease", PatientModelType.WheelchairGrandpa));
        psCOpts.Add(PatientSubClass.OldFemale, new PatientSubclassOptions("Illnesses/SinusDisease",
            "SinusDisease", PatientModelType.WalkerGrandma));
        psCOpts.Add(PatientSubClass.UpperMiddleMale, new PatientSubclassOptions("Illnesses/Allergy", 
            "Allergy", PatientModelType.AsianHipster));
        psCOpts.Add(PatientSubClass.UpperMiddleFemale, new PatientSubclassOptions("Illnesses/HeartValveProblem",
            "HeartValveProblem", PatientModelType.WhiteFemale));
        // The subclass and illness tables are separate: RichFemale's folder names FracturedRib and
        // uses RichAsianFemale, while IllnessType.FracturedRib maps to WhiteFemale, so
        // PooledResourceManager's two patient getters can yield different models.
        psCOpts.Add(PatientSubClass.RichFemale, new PatientSubclassOptions("Illnesses/FracturedRib",
            "FracturedRib", PatientModelType.RichAsianFemale));
        psCOpts.Add(PatientSubClass.RichMale, new PatientSubclassOptions("Illnesses/Pneumonia", 
            "Pneumonia", PatientModelType.Arab));
        psCOpts.Add(PatientSubClass.VipFemale, new PatientSubclassOptions("Madonna", "Madonna", 
            PatientModelType.Madonna));
        psCOpts.Add(PatientSubClass.VipMale, new PatientSubclassOptions("Usain", "Usain", 
            PatientModelType.Usain));
        patientSubClassOptions = psCOpts;

        var illOpts = new Dictionary<IllnessType, IllnessOptions>();
        // Resource names mostly match the enum name, but CommonCold uses "Common Cold" with a
        // space, and that is the key GetIllnessByResourceName expects for it.
        illOpts.Add(IllnessType.CommonCold, new IllnessOptions("Common Cold", 
            PatientModelType.RegularMale));
        illOpts.Add(IllnessType.SkinRash, new IllnessOptions("SkinRash", 
            PatientModelType.BlackFemale));
        illOpts.Add(IllnessType.Flu, new IllnessOptions("Flu", 
            PatientModelType.RegularMale));
        illOpts.Add(IllnessType.Anemia, new IllnessOptions("Anemia", 
            PatientModelType.BlackFemale));
        illOpts.Add(IllnessType.HighBloodSugar, new IllnessOptions("HighBloodSugar", 
            PatientModelType.RegularMale));
        illOpts.Add(IllnessType.Intoxication, new IllnessOptions("Intoxication", 
            PatientModelType.RichAsianFemale));
        illOpts.Add(IllnessType.Laryngitis, new IllnessOptions("Laryngitis", 
            PatientModelType.WhiteFemale));
        illOpts.Add(IllnessType.StrepThroat, new IllnessOptions("StrepThroat", 
            PatientModelType.BlackFemale));
        illOpts.Add(IllnessType.FracturedNose, new IllnessOptions("FracturedNose", 
            PatientModelType.AsianHipster));
        illOpts.Add(IllnessType.SinusDisease, new IllnessOptions("SinusDisease", 
            PatientModelType.WalkerGrandma));
        illOpts.Add(IllnessType.SprainedWrist, new IllnessOptions("SprainedWrist", 
            PatientModelType.WheelchairGrandpa));
        illOpts.Add(IllnessType.SprainedAnkle, new IllnessOptions("SprainedAnkle", 
            PatientModelType.RegularMale));
        illOpts.Add(IllnessType.FracturedRib, new IllnessOptions("FracturedRib", 
            PatientModelType.WhiteFemale));
        illOpts.Add(IllnessType.Allergy, new IllnessOptions("Allergy", 
            PatientModelType.AsianHipster));
        illOpts.Add(IllnessType.Tuberculosis, new IllnessOptions("Tuberculosis", 
            PatientModelType.WalkerGrandma));
        illOpts.Add(IllnessType.Pneumonia, new IllnessOptions("Pneumonia", 
            PatientModelType.Arab));
        illOpts.Add(IllnessType.LungDisease, new IllnessOptions("LungDisease", 
            PatientModelType.WheelchairGrandpa));
        illOpts.Add(IllnessType.Insomnia, new IllnessOptions("Insomnia", 
            PatientModelType.RichAsianFemale));
        illOpts.Add(IllnessType.Anxiety, new IllnessOptions("Anxiety", 
            PatientModelType.AsianHipster));
        illOpts.Add(IllnessType.Paranoia, new IllnessOptions("Paranoia", 
            PatientModelType.WhiteFemale));
        illOpts.Add(IllnessType.Arrhythmia, new IllnessOptions("Arrhythmia", 
            PatientModelType.WheelchairGrandpa));
        illOpts.Add(IllnessType.EnlargedHeart, new IllnessOptions("EnlargedHeart", 
            PatientModelType.BlackFemale));
        illOpts.Add(IllnessType.Atherosclerosis, new IllnessOptions("Atherosclerosis", 
            PatientModelType.Arab));
        illOpts.Add(IllnessType.HeartValveProblem, new IllnessOptions("HeartValveProblem", 
            PatientModelType.WhiteFemale));
        illOpts.Add(IllnessType.Appendicitis, new IllnessOptions("Appendicitis", 
            PatientModelType.Arab));
        illOpts.Add(IllnessType.Diarrhea, new IllnessOptions("Diarrhea", 
            PatientModelType.AsianHipster));
        illOpts.Add(IllnessType.Gallstones, new IllnessOptions("Gallstones", 
            PatientModelType.RichAsianFemale));
        illOpts.Add(IllnessType.Prinzmetal, new IllnessOptions("Prinzmetal", 
            PatientModelType.AsianHipster));
        // The later illnesses use variant model types (glasses, hair, hat and so on), and each of
        // these needs its own entry in the model folder table below.
        illOpts.Add(IllnessType.Glaucoma, new IllnessOptions("Glaucoma", 
            PatientModelType.WheelchairGrandpaGlassesHair));
        illOpts.Add(IllnessType.Astigmatism, new IllnessOptions("Astigmatism", 
            PatientModelType.AsianHipsterSunglasses));
        illOpts.Add(IllnessType.Cataract, new IllnessOptions("Cataract", 
            PatientModelType.WheelchairGrandpaShortHair));
        illOpts.Add(IllnessType.KidneyDisease, new IllnessOptions("KidneyDisease", 
            PatientModelType.WalkerGrandmaBun));
        illOpts.Add(IllnessType.Thyroiditis, new IllnessOptions("Thyroiditis", 
            PatientModelType.AsianSchoolgirl));
        illOpts.Add(IllnessType.PulmonaryFibrosis, new IllnessOptions("PulmonaryFibrosis", 
            PatientModelType.AsianPsy));
        illOpts.Add(IllnessType.CoronaryArtery, new IllnessOptions("CoronaryArtery", 
            PatientModelType.Arab));
        illOpts.Add(IllnessType.Dermatitis, new IllnessOptions("Dermatitis", 
            PatientModelType.BlackFemaleGlasses));
        illOpts.Add(IllnessType.SkinInfection, new IllnessOptions("SkinInfection", 
            PatientModelType.RegularMaleBuff));
        illOpts.Add(IllnessType.KeloidScar, new IllnessOptions("KeloidScar", 
            PatientModelType.RegularMaleHat));
        illOpts.Add(IllnessType.Thrombus, new IllnessOptions("Thrombus", 
            PatientModelType.RichAsianFemaleShortHair));
        illnessOptions = illOpts;

        // Every model type referenced by the two tables above has a folder here; a type without
        // one makes GetPatientModelFolder return null, and PooledResourceManager then logs and
        // returns no model.
        var pmOpts = new Dictionary<PatientModelType, PatientModelOptions>();
        pmOpts.Add(PatientModelType.RegularMale, new PatientModelOptions("Regular male"));
        pmOpts.Add(PatientModelType.BlackFemale, new PatientModelOptions("Black female"));
        pmOpts.Add(PatientModelType.WalkerGrandma, new PatientModelOptions("Walker grandma"));
        pmOpts.Add(PatientModelType.WheelchairGrandpa, new PatientModelOptions("Wheelchair grandpa"));
        pmOpts.Add(PatientModelType.AsianHipster, new PatientModelOptions("Asian hipster"));
        pmOpts.Add(PatientModelType.WhiteFemale, new PatientModelOptions("White female"));
        pmOpts.Add(PatientModelType.RichAsianFemale, new PatientModelOptions("Rich asian female"));
        pmOpts.Add(PatientModelType.Arab, new PatientModelOptions("Arab"));
        pmOpts.Add(PatientModelType.AsianPsy, new PatientModelOptions("Asian psy"));
        pmOpts.Add(PatientModelType.Madonna, new PatientModelOptions("Madonna"));
        pmOpts.Add(PatientModelType.Usain, new PatientModelOptions("Usain"));
        pmOpts.Add(PatientModelType.AsianHipsterSunglasses, new PatientModelOptions("Asian hipster sunglasses"));
        // The folder for AsianSchoolgirl is "Rich asian schoolgirl", so the string, not the enum
        // name, decides the prefab path.
        pmOpts.Add(PatientModelType.AsianSchoolgirl, new PatientModelOptions("Rich asian schoolgirl"));
        pmOpts.Add(PatientModelType.BlackFemaleGlasses, new PatientModelOptions("Black female glasses"));
        pmOpts.Add(PatientModelType.WalkerGrandmaBun, new PatientModelOptions("Walker grandma bun hair"));
        pmOpts.Add(PatientModelType.RegularMaleBuff, new PatientModelOptions("Regular male buff"));
        pmOpts.Add(PatientModelType.RegularMaleHat, new PatientModelOptions("Regular male hat"));
        pmOpts.Add(PatientModelType.WheelchairGrandpaShortHair, new PatientModelOptions("Wheelchair grandpa short hair"));
        pmOpts.Add(PatientModelType.WheelchairGrandpaGlassesHair, new PatientModelOptions("Wheelchair grandpa glasses hair"));
        pmOpts.Add(PatientModelType.RichAsianFemaleShortHair, new PatientModelOptions("Rich asian female shorthair"));
        patientModelOptions = pmOpts;

        // Built last because GetIllnessResourcesFolderName reads illnessOptions, which must
        // already be assigned. Indexer assignment means a repeated resource name would keep the
        // last illness rather than throw.
        IllnessResourceNames = new Dictionary<string, IllnessType>();
        foreach (var illness in illnessOptions.Keys)
        {
            var subFolder = GetIllnessResourcesFolderName(illness);
            IllnessResourceNames[subFolder] = illness;
        }
    }

    #region patients

    /// <summary>
    /// Returns null for a subclass missing from the table.
    /// </summary>
    public static string GetPatientResourcesFolderName(PatientSubClass subclass)
    {
        var subclassOption = GetSubclassOptions(subclass);
        return subclassOption != null ? subclassOption.ResourcesFolder : null;
    }

    public static string GetPatientSpriteName(PatientSubClass subclass)
    {
        var subclassOption = GetSubclassOptions(subclass);
        return subclassOption == null ? null : subclassOption.PortraitSpriteName;
    }

    /// <summary>
    /// Unlisted subclasses fall back to RegularMale instead of failing, so callers always get a
    /// model type.
    /// </summary>
    public static PatientModelType GetSubclassModelType(PatientSubClass subclass)
    {
        var subclassOption = GetSubclassOptions(subclass);
        return subclassOption != null ? subclassOption.ModelType : PatientModelType.RegularMale;
    }

    /// <summary>
    /// Shared ContainsKey-then-index lookup used by the three subclass getters.
    /// </summary>
    private static PatientSubclassOptions GetSubclassOptions(PatientSubClass subclass)
    {
        return patientSubClassOptions.ContainsKey(subclass) ? patientSubClassOptions[subclass] : null;
    }
    #endregion

    #region illnesses

    public static string GetIllnessResourcesFolderName(IllnessType illness)
    {
        var illnessOption = GetIllnessOptions(illness);
        return illnessOption != null ? illnessOption.ResourcesName : null;
    }

    /// <summary>
    /// Unknown names return IllnessType.None; a null name throws, because Dictionary.ContainsKey
    /// rejects null keys.
    /// </summary>
    public static IllnessType GetIllnessByResourceName(string resourceName)
    {
        return IllnessResourceNames.ContainsKey(resourceName) ? 
            IllnessResourceNames[resourceName] : IllnessType.None;
    }

    /// <summary>
    /// Falls back to RegularMale for an illness not in the table, such as IllnessType.None.
    /// </summary>
    public static PatientModelType GetIllnessModelType(IllnessType illnessType)
    {
        var illnessOption = GetIllnessOptions(illnessType);
        return illnessOption != null ? illnessOption.ModelType : PatientModelType.RegularMale;
    }

    private static IllnessOptions GetIllnessOptions(IllnessType illness)
    {
        return illnessOptions.ContainsKey(illness) ? illnessOptions[illness] : null;
    }
    #endregion

    /// <summary>
    /// Returns the bare folder name, to which PooledResourceManager prepends the patient models
    /// prefix; returns null when the type is unlisted.
    /// </summary>
    public static string GetPatientModelFolder(PatientModelType modelType)
    {
        return patientModelOptions.ContainsKey(modelType) ? patientModelOptions[modelType].ResourcesFolder : null;
    }
}
