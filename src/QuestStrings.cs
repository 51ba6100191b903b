/*
 * Maps quest text ids to localization keys and returns the localized text through
 * LocalizationManager. QuestStringId numbers the tutorial texts from 0 upward and places the
 * generic daily-quest texts in blocks starting at 500, 530 and 560; IsDefinedStringVariable relies
 * on this split to tell the two groups apart. The private constants and static fields hold the
 * keys, and definedQuestStrings pairs each id with exactly one of them. GetDefinedString resolves
 * an id to text when called. The three public lists group the alternative description ids for the
 * cure, reputation and send-items generic quests.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuestStrings
{
    /// <summary>
    /// Ids come in name and description pairs, usually name first. The dictionary, not the
    /// declaration order, ties each id to its key.
    /// </summary>
    public enum QuestStringId
    {
        /// <summary>
        /// Members without an explicit value count up from 0, so this one is 0 and
        /// XrayRoomQuestDesc ends the block at 49. Inserting a member anywhere in this block shifts
        /// every later tutorial value by one.
        /// </summary>
        GPTutorialQuestName,
        GPTutorialQuestDesc,
        PharmacyQuestName,
        PharmacyQuestDesc,
        HandymanQuestName,
        HandymanQuestDesc,
        BenchQuestName,
        BenchQuestDesc,
        TutorialCurePatientQuestName,
        TutorialCurePatientQuestDesc,
        TutorialReputationQuestName,
        TutorialReputationQuestDesc,
        ReplaceDoctorQuestName,
        ReplaceDoctorQuestDesc,
        UpgradeRoomQuestName,
        UpgradeRoomQuestDesc,
        PurchaseBlockQuestName,
        PurchaseBlockQuestDesc,
        TutorialToiletQuestName,
        TutorialToiletQuestDesc,
        LabTutorialQuestName,
        LabTutorialQuestDesc,
        ReceptionTutorialQuestName,
        ReceptionTutorialQuestDesc,
        PlantQuestName,
        PlantQuestDesc,
        /// <summary>
        /// Both Repo15 ids map to the reach-15 reputation keys, not to the tutorial reputation pair
        /// above.
        /// </summary>
        Repo15QuestName,
        Repo15QuestDesc,
        StaffRoomQuestName,
        StaffRoomQuestDesc,
        Large2PlantsQuestName,
        Large2PlantsQuestDesc,
        EquipBoosterQuestName,
        EquipBoosterQuestDesc,
        HireNurseTutorialQuestName,
        HireNurseTutorialQuestDesc,

        TreatTutorialQuestName,
        TreatTutorialQuestDesc,

        /// <summary>
        /// DoubleGPDesc lacks the word Quest but is mapped like the others, to the
        /// DoubleGPQuestDesc key.
        /// </summary>
        DoubleGPQuestName,
        DoubleGPDesc,

        DoubleReceptionName,
        DoubleReceptionDesc,

        Cure10FluTutorialQuestName,
        Cure10FluTutorialQuestDesc,

        Cure5SpecialTutorialQuestName,
        Cure5SpecialTutorialQuestDesc,

        SendItemsTutorialQuestName,
        SendItemsTutorialQuestDesc,

        XrayRoomQuestName,
        XrayRoomQuestDesc,
        
        /// <summary>
        /// The explicit 500 starts the generic range, leaving a gap after 49. RandomRoom takes 500
        /// and 501, and the generic prop pair takes 502 and 503.
        /// </summary>
        RandomRoomQuestName = 500,
        RandomRoomQuestDesc,
        GenericPropQuestName,
        GenericPropQuestDesc,
        /// <summary>
        /// The reputation name is 504, followed by four descriptions at 505 to 508;
        /// IncreaseReputationGenericDescs lists those four.
        /// </summary>
        GenericReputationQuestName,
        GenericReputationQuestDesc,
        GenericReputationQuestDesc2,
        GenericReputationQuestDesc3,
        GenericReputationQuestDesc4,

        /// <summary>
        /// Numbering restarts at 530, so the cure patient block, 530 to 534, stays fixed even if
        /// members are added to the block above. That block has room up to 529.
        /// </summary>
        GenericCurePatientQuestName = 530,
        GenericCurePatientQuestDesc,
        GenericCurePatientQuestDesc2,
        GenericCurePatientQuestDesc3,
        GenericCurePatientQuestDesc4,

        /// <summary>
        /// The send items block runs from 560 to 566, and GenericSendItemsQuestDesc6 is the highest
        /// value in the enum.
        /// </summary>
        GenericSendItemsQuestName = 560,
        GenericSendItemsQuestDesc,
        GenericSendItemsQuestDesc2,
        GenericSendItemsQuestDesc3,
        GenericSendItemsQuestDesc4,
        GenericSendItemsQuestDesc5,
        GenericSendItemsQuestDesc6
    }
    
    /// <summary>
    /// These are compile-time constants, so the dictionary can use them wherever they sit in the
    /// class.
    /// </summary>
    private const string GpTutorialQuestName = "QUEST_DEF_TUTORIALQUEST_NAME";
    private const string GpTutorialQuestDesc = "QUEST_DEF_TUTORIALQUEST_DESC";

    private const string HireNurseTutorialQuestName = "QUEST_DEF_HIRENURSE_TUTQUEST_NAME";
    private const string HireNurseTutorialQuestDesc = "QUEST_DEF_HIRENURSE_TUTQUEST_DESC";
    
    private const string CurePatientTutorialQuestName = "QUEST_DEF_CUREPATIENT_TUTQUEST_NAME";
    private const string CurePatientTutorialQuestDesc = "QUEST_DEF_CUREPATIENT_TUTQUEST_DESC";
    
    private const string ReceptionTutorialQuestName = "QUEST_DEF_RECEPTION_TUTQUEST_NAME";
    private const string ReceptionTutorialQuestDesc = "QUEST_DEF_RECEPTION_TUTQUEST_DESC";

    private const string LabTutorialQuestName = "QUEST_DEF_BUILDLAB_TUTQUEST_NAME";
    private const string LabTutorialQuestDesc = "QUEST_DEF_BUILDLAB_TUTQUEST_DESC";
    
    private const string TreatmentTutorialQuestName = "QUEST_DEF_BUILDTREATMENT_TUTQUEST_NAME";
    private const string TreatmentTutorialQuestDesc = "QUEST_DEF_BUILDTREATMENT_TUTQUEST_DESC";

    private const string Cure10FluTutorialQuestName = "QUEST_DEF_CURE10FLU_TUTQUEST_NAME";
    private const string Cure10FluTutorialQuestDesc = "QUEST_DEF_CURE10FLU_TUTQUEST_DESC";

    private const string Cure5SpecialTutorialQuestName = "QUEST_DEF_CURE5SPECIAL_TUTQUEST_NAME";
    private const string Cure5SpecialTutorialQuestDesc = "QUEST_DEF_CURE5SPECIAL_TUTQUEST_DESC";

    private const string SendItemsTutorialQuestName = "QUEST_DEF_SENDITEMS_TUTQUEST_NAME";
    private const string SendItemsTutorialQuestDesc = "QUEST_DEF_SENDITEMS_TUTQUEST_DESC";

    private const string XrayRoomQuestName = "QUEST_DEF_BUILDXRAY_TUTQUEST_NAME";
    private const string XrayRoomQuestDesc = "QUEST_DEF_BUILDXRAY_TUTQUEST_DESC";
    
    private const string StaffRoomQuestName = "QUEST_DEF_BUILDSTAFFROOM_TUTQUEST_NAME";
    private const string StaffRoomQuestDesc = "QUEST_DEF_BUILDSTAFFROOM_TUTQUEST_DESC";

    private const string PharmacyTutorialQuestName = "QUEST_DEF_BUILDPHARMACY_TUTQUEST_NAME";
    private const string PharmacyTutorialQuestDesc = "QUEST_DEF_BUILDPHARMACY_TUTQUEST_DESC";

    private const string DoubleGPQuestName = "QUEST_DEF_BUILDDOUBLEGP_TUTQUEST_NAME";
    private const string DoubleGPQuestDesc = "QUEST_DEF_BUILDDOUBLEGP_TUTQUEST_DESC";

    private const string DoubleReceptionQuestName = "QUEST_DEF_BUILDDOUBLERECEPTION_TUTQUEST_NAME";
    private const string DoubleReceptionQuestDesc = "QUEST_DEF_BUILDDOUBLERECEPTION_TUTQUEST_DESC";

    private const string HandymanTutorialQuestName = "QUEST_DEF_BUILDHANDY_TUTQUEST_NAME";
    private const string HandymanTutorialQuestDesc = "QUEST_DEF_BUILDHANDY_TUTQUEST_DESC";

    private const string BenchTutorialQuestName = "QUEST_DEF_PLACE2BENCHES_TUTQUEST_NAME";
    private const string BenchTutorialQuestDesc = "QUEST_DEF_PLACE2BENCHES_TUTQUEST_DESC";

    private const string PlantTutorialQuestName = "QUEST_DEF_PLACE3POTTEDPLANTS_TUTQUEST_NAME";
    private const string PlantTutorialQuestDesc = "QUEST_DEF_PLACE3POTTEDPLANTS_TUTQUEST_DESC";

    private const string Large2PlantsQuestName = "QUEST_DEF_PLACE2LARGEPLANTS_TUTQUEST_NAME";
    private const string Large2PlantsQuestDesc = "QUEST_DEF_PLACE2LARGEPLANTS_TUTQUEST_DESC";
    
    private const string ReachReputationTutorialQuestName = "QUEST_DEF_REACH10REP_TUTQUEST_NAME";
    private const string ReachReputationTutorialQuestDesc = "QUEST_DEF_REACH10REP_TUTQUEST_DESC";
    
    private const string Reach15ReputationQuestName = "QUEST_DEF_REACH15REP_TUTQUEST_NAME";
    private const string Reach15ReputationQuestDesc = "QUEST_DEF_REACH15REP_TUTQUEST_DESC";

    private const string ReplaceDoctorTutorialName = "QUEST_DEF_REPLACEDOCTOR_TUTQUEST_NAME";
    private const string ReplaceDoctorTutorialDesc = "QUEST_DEF_REPLACEDOCTOR_TUTQUEST_DESC";
    
    private const string UpgradeRoomTutorialQuestName = "QUEST_DEF_UPGRADEROOM_TUTQUEST_NAME";
    private const string UpgradeRoomTutorialQuestDesc = "QUEST_DEF_UPGRADEROOM_TUTQUEST_DESC";

    private const string PurchaseBlockTutorialQuestName = "QUEST_DEF_UNLOCKREGION_TUTQUEST_NAME";
    private const string PurchaseBlockTutorialQuestDesc = "QUEST_DEF_UNLOCKREGION_TUTQUEST_DESC";

    private const string TutorialToiletQuestName = "QUEST_DEF_BUILDTOILET_TUTQUEST_NAME";
    private const string TutorialToiletQuestDesc = "QUEST_DEF_BUILDTOILET_TUTQUEST_DESC";
    
    private const string EquipBoosterQuestName = "QUEST_DEF_APPLYBOOSTER_TUTQUEST_NAME";
    private const string EquipBoosterQuestDesc = "QUEST_DEF_APPLYBOOSTER_TUTQUEST_DESC";

    /// <summary>
    /// Unlike the constants above, these are static fields whose initializers run in textual order,
    /// so they must stay above definedQuestStrings. If moved below it, the dictionary would store
    /// null for their ids. Assigning one of them later does not change the dictionary, which keeps
    /// the string it read at initialization.
    /// </summary>
    private static string GenericPlaceRoomQuestName = "QUEST_DEF_GENERIC_PLACEROOM_QUEST_NAME";
    private static string GenericPlaceRoomQuestDesc = "QUEST_DEF_GENERIC_PLACEROOM_QUEST_DESC";

    private static string GenericPlacePropQuestName = "QUEST_DEF_GENERIC_PLACEPROP_QUEST_NAME";
    private static string GenericPlacePropQuestDesc = "QUEST_DEF_GENERIC_PLACEPROP_QUEST_DESC";

    private static string GenericReputationQuestName = "QUEST_DEF_GENERIC_REACHREP_QUEST_NAME";
    private static string GenericReputationQuestDesc1 = "QUEST_DEF_GENERIC_REACHREP_QUEST_DESC_1";
    private static string GenericReputationQuestDesc2 = "QUEST_DEF_GENERIC_REACHREP_QUEST_DESC_2";
    private static string GenericReputationQuestDesc3 = "QUEST_DEF_GENERIC_REACHREP_QUEST_DESC_3";
    private static string GenericReputationQuestDesc4 = "QUEST_DEF_GENERIC_REACHREP_QUEST_DESC_4";

    private static string CurePatientQuestName = "QUEST_DEF_GENERIC_CUREPATIENTS_QUEST_NAME";
    private static string GenericCurePatientQuestDesc1 = "QUEST_DEF_GENERIC_CUREPATIENTS_QUEST_DESC_1";
    private static string GenericCurePatientQuestDesc2 = "QUEST_DEF_GENERIC_CUREPATIENTS_QUEST_DESC_2";
    private static string GenericCurePatientQuestDesc3 = "QUEST_DEF_GENERIC_CUREPATIENTS_QUEST_DESC_3";
    private static string GenericCurePatientQuestDesc4 = "QUEST_DEF_GENERIC_CUREPATIENTS_QUEST_DESC_4";

    private static string SendItemsQuestName = "QUEST_DEF_GENERIC_SENDITEMS_QUEST_NAME";
    private static string GenericSendItemsQuestDesc1 = "QUEST_DEF_GENERIC_SENDITEMS_QUEST_DESC_1";
    private static string GenericSendItemsQuestDesc2 = "QUEST_DEF_GENERIC_SENDITEMS_QUEST_DESC_2";
    private static string GenericSendItemsQuestDesc3 = "QUEST_DEF_GENERIC_SENDITEMS_QUEST_DESC_3";
    private static string GenericSendItemsQuestDesc4 = "QUEST_DEF_GENERIC_SENDITEMS_QUEST_DESC_4";
    private static string GenericSendItemsQuestDesc5 = "QUEST_DEF_GENERIC_SENDITEMS_QUEST_DESC_5";
    private static string GenericSendItemsQuestDesc6 = "QUEST_DEF_GENERIC_SENDITEMS_QUEST_DESC_6";

    /// <summary>
    /// Four cure patient description ids, 531 to 534. All are in the generic range, so
    /// IsDefinedStringVariable returns true for each.
    /// </summary>
    public static readonly List<QuestStringId> CurePatientGenericDescs = new List<QuestStringId>() { QuestStringId.GenericCurePatientQuestDesc,QuestStringId.GenericCurePatientQuestDesc2,QuestStringId.GenericCurePatientQuestDesc3,QuestStringId.GenericCurePatientQuestDesc4 };
    /// <summary>
    /// Four reputation description ids, 505 to 508, listed in ascending order like the other two
    /// lists.
    /// </summary>
    public static readonly List<QuestStringId> IncreaseReputationGenericDescs = new List<QuestStringId>() { QuestStringId.GenericReputationQuestDesc, QuestStringId.GenericReputationQuestDesc2, QuestStringId.GenericReputationQuestDesc3, QuestStringId.GenericReputationQuestDesc4 };
    /// <summary>
    /// Six send items description ids, 561 to 566. readonly fixes each list reference but not its
    /// contents, so Add or Remove on any of these lists changes it for every reader.
    /// </summary>
    public static readonly List<QuestStringId> SendItemsGenericDescs = new List<QuestStringId>() { QuestStringId.GenericSendItemsQuestDesc, QuestStringId.GenericSendItemsQuestDesc2, QuestStringId.GenericSendItemsQuestDesc3, QuestStringId.GenericSendItemsQuestDesc4, QuestStringId.GenericSendItemsQuestDesc5, QuestStringId.GenericSendItemsQuestDesc6};

    public const int GoalStringPiecesLimit = 3;
    public const int QuestStringPieces = 1;

    /// <summary>
    /// Built with a collection initializer, which calls Add for each pair. A repeated id would
    /// therefore throw during type initialization, and QuestStrings would then fail on every later
    /// use. Every named QuestStringId member has exactly one entry, so only a value cast from an
    /// integer that names no member misses the lookup.
    /// </summary>
    private static Dictionary<QuestStringId, string> definedQuestStrings = new Dictionary<QuestStringId, string>()
    {
        {QuestStringId.GPTutorialQuestName,GpTutorialQuestName },
        {QuestStringId.GPTutorialQuestDesc,GpTutorialQuestDesc },

        {QuestStringId.PharmacyQuestName,PharmacyTutorialQuestName },
        {QuestStringId.PharmacyQuestDesc,PharmacyTutorialQuestDesc },

        {QuestStringId.DoubleGPQuestName,DoubleGPQuestName },
        {QuestStringId.DoubleGPDesc,DoubleGPQuestDesc },

        {QuestStringId.DoubleReceptionName,DoubleReceptionQuestName },
        {QuestStringId.DoubleReceptionDesc,DoubleReceptionQuestDesc },

        {QuestStringId.HandymanQuestName,HandymanTutorialQuestName },
        {QuestStringId.HandymanQuestDesc,HandymanTutorialQuestDesc },

        {QuestStringId.BenchQuestName,BenchTutorialQuestName },
        {QuestStringId.BenchQuestDesc,BenchTutorialQuestDesc },

        {QuestStringId.PlantQuestName,PlantTutorialQuestName },
        {QuestStringId.PlantQuestDesc,PlantTutorialQuestDesc },

        {QuestStringId.Large2PlantsQuestName,Large2PlantsQuestName },
        {QuestStringId.Large2PlantsQuestDesc,Large2PlantsQuestDesc },

        {QuestStringId.TutorialCurePatientQuestName,CurePatientTutorialQuestName },
        {QuestStringId.TutorialCurePatientQuestDesc,CurePatientTutorialQuestDesc },

        {QuestStringId.TutorialReputationQuestName,ReachReputationTutorialQuestName },
        {QuestStringId.TutorialReputationQuestDesc,ReachReputationTutorialQuestDesc },
        
        {QuestStringId.Repo15QuestName,Reach15ReputationQuestName },
        {QuestStringId.Repo15QuestDesc,Reach15ReputationQuestDesc },

        {QuestStringId.ReplaceDoctorQuestName,ReplaceDoctorTutorialName },
        {QuestStringId.ReplaceDoctorQuestDesc,ReplaceDoctorTutorialDesc },

        {QuestStringId.UpgradeRoomQuestName,UpgradeRoomTutorialQuestName },
        {QuestStringId.UpgradeRoomQuestDesc,UpgradeRoomTutorialQuestDesc },

        {QuestStringId.PurchaseBlockQuestName,PurchaseBlockTutorialQuestName },
        {QuestStringId.PurchaseBlockQuestDesc,PurchaseBlockTutorialQuestDesc },

        {QuestStringId.TutorialToiletQuestName,TutorialToiletQuestName },
        {QuestStringId.TutorialToiletQuestDesc,TutorialToiletQuestDesc },

        {QuestStringId.LabTutorialQuestName,LabTutorialQuestName },
        {QuestStringId.LabTutorialQuestDesc,LabTutorialQuestDesc },

        {QuestStringId.TreatTutorialQuestName,TreatmentTutorialQuestName },
        {QuestStringId.TreatTutorialQuestDesc,TreatmentTutorialQuestDesc },

        {QuestStringId.Cure10FluTutorialQuestName,Cure10FluTutorialQuestName },
        {QuestStringId.Cure10FluTutorialQuestDesc,Cure10FluTutorialQuestDesc },

        {QuestStringId.Cure5SpecialTutorialQuestName,Cure5SpecialTutorialQuestName },
        {QuestStringId.Cure5SpecialTutorialQuestDesc,Cure5SpecialTutorialQuestDesc },

        {QuestStringId.SendItemsTutorialQuestName,SendItemsTutorialQuestName },
        {QuestStringId.SendItemsTutorialQuestDesc,SendItemsTutorialQuestDesc },

        {QuestStringId.XrayRoomQuestName,XrayRoomQuestName },
        {QuestStringId.XrayRoomQuestDesc,XrayRoomQuestDesc },
        
        {QuestStringId.StaffRoomQuestName,StaffRoomQuestName },
        {QuestStringId.StaffRoomQuestDesc,StaffRoomQuestDesc },

        {QuestStringId.ReceptionTutorialQuestName,ReceptionTutorialQuestName },
        {QuestStringId.ReceptionTutorialQuestDesc,ReceptionTutorialQuestDesc },

        {QuestStringId.EquipBoosterQuestName,EquipBoosterQuestName },
        {QuestStringId.EquipBoosterQuestDesc,EquipBoosterQuestDesc },

        {QuestStringId.HireNurseTutorialQuestName,HireNurseTutorialQuestName },
        {QuestStringId.HireNurseTutorialQuestDesc,HireNurseTutorialQuestDesc },

        {QuestStringId.RandomRoomQuestName,GenericPlaceRoomQuestName },
        {QuestStringId.RandomRoomQuestDesc,GenericPlaceRoomQuestDesc },

        {QuestStringId.GenericPropQuestName,GenericPlacePropQuestName },
        {QuestStringId.GenericPropQuestDesc,GenericPlacePropQuestDesc },

        {QuestStringId.GenericCurePatientQuestName, CurePatientQuestName },
        {QuestStringId.GenericCurePatientQuestDesc, GenericCurePatientQuestDesc1 },
        {QuestStringId.GenericCurePatientQuestDesc2, GenericCurePatientQuestDesc2 },
        {QuestStringId.GenericCurePatientQuestDesc3, GenericCurePatientQuestDesc3 },
        {QuestStringId.GenericCurePatientQuestDesc4, GenericCurePatientQuestDesc4 },

        {QuestStringId.GenericReputationQuestName, GenericReputationQuestName },
        {QuestStringId.GenericReputationQuestDesc, GenericReputationQuestDesc1},
        {QuestStringId.GenericReputationQuestDesc2, GenericReputationQuestDesc2},
        {QuestStringId.GenericReputationQuestDesc3, GenericReputationQuestDesc3},
        {QuestStringId.GenericReputationQuestDesc4, GenericReputationQuestDesc4},
        
        {QuestStringId.GenericSendItemsQuestName, SendItemsQuestName },
        {QuestStringId.GenericSendItemsQuestDesc, GenericSendItemsQuestDesc1 },
        {QuestStringId.GenericSendItemsQuestDesc2, GenericSendItemsQuestDesc2 },
        {QuestStringId.GenericSendItemsQuestDesc3, GenericSendItemsQuestDesc3 },
        {QuestStringId.GenericSendItemsQuestDesc4, GenericSendItemsQuestDesc4 },
        {QuestStringId.GenericSendItemsQuestDesc5, GenericSendItemsQuestDesc5 },
        {QuestStringId.GenericSendItemsQuestDesc6, GenericSendItemsQuestDesc6 },
    };

    public static string GetDefinedString(QuestStringId id)
    {
        // ContainsKey guards the indexer below, which would throw KeyNotFoundException for an id
        // without an entry. Example: GenericCurePatientQuestDesc3 (533) is found, and its key
        // constant goes to GetText.
        if (definedQuestStrings.ContainsKey(id))
        {
            return LocalizationManager.GetText(definedQuestStrings[id]);
        }

        // A missing id logs a warning that includes the enum value and returns an empty string
        // instead of throwing, so callers get blank text rather than an exception.
        Debug.LogWarning("No quest string defined for id "+id);
        return string.Empty;
    }

    /// <summary>
    /// The method compares numeric values, so a member added after XrayRoomQuestDesc would get 50
    /// and return false, while one added after GenericSendItemsQuestDesc6 would get 567 and return
    /// true.
    /// </summary>
    public static bool IsDefinedStringVariable(QuestStringId id)
    {
        // RandomRoomQuestName (500) itself, its description and every generic id after it
        // return true. All tutorial ids, being below 500, return false.
        return id >= QuestStringId.RandomRoomQuestName;
    }
}
