/*
 * Builds a fixed catalog of illness definitions as static readonly fields, created once when the
 * class is first initialized and then shared by every reader. Each regular entry constructs an
 * Illness from a name key, a description key, an IllnessType, an integer, two floats, one of the
 * _REP constants, a list of room types and a list of cure items. Each special entry constructs a
 * SpecialIllness from a name key, an IllnessType, four symptom types and a single room type. The
 * _REP constants are private, so their values reach the rest of the program only through these
 * constructor arguments. There are no methods: callers read the fields directly, and any behaviour
 * driven by these values lives in Illness and SpecialIllness.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Has no instance fields or methods, only constants and static fields, so it works as a named
/// container and its fields can be read without creating an instance; each static field is assigned
/// once during type initialization and cannot be reassigned afterwards because it is readonly.
/// </summary>
public class IllnessDefinition
{
    
    //REP REWARD - Index of array where the rep reward starts increasing exponentially
    const int Common_Cold_REP = 0;
    /// <summary>
    /// Skin_Rash_REP is 5 and reaches skinRash as its eighth argument; because these are const, the
    /// compiler substitutes the value at each use, so editing one means rebuilding whatever uses
    /// it.
    /// </summary>
    const int Skin_Rash_REP = 5;
    const int Anemia_REP = 10;
    const int HighBloodSugar_REP = 40;
    /// <summary>
    /// Flu_REP (65) does double duty: besides flu's eighth argument, it is the fourth argument of
    /// commonCold, skinRash, flu, anemia, highBloodSugar, allergy, anxiety and arrhythmia, while
    /// every remaining regular illness passes a literal 55, 60 or 70 there. Raising it to, say, 70
    /// would shift the fourth argument of all eight entries at once.
    /// </summary>
    const int Flu_REP = 65;
    const int Laryngitis_REP = 100;
    const int StrepThroat_REP = 180;
    /// <summary>
    /// SprainedWrist_REP (340) is larger than SinusDisease_REP (300), which is declared after it,
    /// so declaration order here is not ascending value order; anything that needs the thresholds
    /// sorted has to sort them by value.
    /// </summary>
    const int SprainedWrist_REP = 340;
    const int SinusDisease_REP = 300;
    const int SprainedAnkle_REP = 450;
    const int Allergy_REP = 600;
    /// <summary>
    /// Tuberculosis_REP (950) is declared before LungDisease_REP (750), Intoxication_REP (850) and
    /// Pneumonia_REP (900), all smaller, another place where declaration order and value order
    /// differ.
    /// </summary>
    const int Tuberculosis_REP = 950;
    const int LungDisease_REP = 750;
    const int Intoxication_REP = 850;
    const int Pneumonia_REP = 900;
    const int FracturedNose_REP = 1000;
    const int FracturedRib_REP = 1100;
    const int Arrhythmia_REP = 1400;
    const int Atherosclerosis_REP = 1550;
    const int Anxiety_REP = 1700;
    const int Insomnia_REP = 1900;
    const int Paranoia_REP = 2100;
    const int EnlargedHeart_REP = 2200;
    const int HeartValveProblem_REP = 2500;
    const int Appendicitis_REP = 2700;
    const int Diarrhea_REP = 2900;
    const int Gallstones_REP = 3500;
    const int Prinzmetal_REP = 4500;
    /// <summary>
    /// The values from here on jump to the thousands: astigmatism_REP is 12000, yet
    /// kidneydisease_REP (5500) and thyroiditis_REP (5750), declared further down, are far lower
    /// and fall between Prinzmetal_REP (4500) and astigmatism_REP.
    /// </summary>
    const int astigmatism_REP = 12000;
    const int glaucoma_REP = 12500;
    const int dermatitis_REP = 15000;
    const int skininfection_REP = 17500;
    const int kidneydisease_REP = 5500;
    const int thyroiditis_REP = 5750;
    /// <summary>
    /// coronaryarterydisease_REP (20000) and pulmonaryfibrosis_REP (20500) are among the largest
    /// values; the largest of all is thrombus_REP at 22500.
    /// </summary>
    const int coronaryarterydisease_REP = 20000;
    const int pulmonaryfibrosis_REP = 20500;
    const int keloidscar_REP =  21500;
    const int thrombus_REP = 22500;
    /// <summary>
    /// cataract_REP is declared last but holds 21000, below keloidscar_REP (21500) and thrombus_REP
    /// (22500) declared before it.
    /// </summary>
    const int cataract_REP = 21000;

    //ILLNESSES
    public static readonly Illness commonCold = new Illness("ILLNESS_DEF_COMMONCOLD_NAME", "ILLNESS_DEF_COMMONCOLD_DESC", IllnessType.CommonCold, Flu_REP, 5f, 1f, 0,
        new List<RoomType>()
        {
            RoomType.GP,
            RoomType.Pharmacy
        },
        //cure items
        new List<WarehouseItemType>()
        {
            WarehouseItemType.Booster_HerbalTea,
            WarehouseItemType.Booster_Vitamins
        });

    /// <summary>
    /// Uses the same two-room list as commonCold (GP then Pharmacy) and the same fourth argument of
    /// 65, but passes 6f where commonCold passes 5f, and Skin_Rash_REP (5) where commonCold passes
    /// a literal 0.
    /// </summary>
    public static readonly Illness skinRash = new Illness("ILLNESS_DEF_SKINRASH_NAME", "ILLNESS_DEF_SKINRASH_DESC", IllnessType.SkinRash, Flu_REP, 6f, 1f, Skin_Rash_REP,
        new List<RoomType>()
        {
            RoomType.GP,
            RoomType.Pharmacy
        },
        //cure items
        new List<WarehouseItemType>()
        {
            WarehouseItemType.Booster_Bandages,
            WarehouseItemType.Booster_Vitamins
        });

    /// <summary>
    /// Passes Flu_REP twice, as both the fourth and the eighth argument, so changing that constant
    /// alters two arguments of this entry plus the fourth argument of seven others. Like every
    /// regular entry, its room list starts with GP.
    /// </summary>
    public static readonly Illness flu = new Illness("ILLNESS_DEF_FLU_NAME", "ILLNESS_DEF_FLU_DESC", IllnessType.Flu, Flu_REP, 5f, 1f, Flu_REP,
        new List<RoomType>()
        {
            RoomType.GP,
            RoomType.Lab,
            RoomType.TreatmentRoom
        },
        //cure items
        new List<WarehouseItemType>()
        {
            WarehouseItemType.Booster_Antibiotics,
            WarehouseItemType.Booster_HerbalTea,
            WarehouseItemType.Booster_Vitamins
        });

    /// <summary>
    /// Passes 4.5f as its fifth argument, between the 5f of flu and the 3.3f of intoxication, and
    /// Anemia_REP (10) as its eighth; its three cure items are Booster_BloodBag, Booster_Infusion
    /// and Booster_Vitamins.
    /// </summary>
    public static readonly Illness anemia = new Illness("ILLNESS_DEF_ANEMIA_NAME", "ILLNESS_DEF_ANEMIA_DESC", IllnessType.Anemia, Flu_REP, 4.5f, 1f, Anemia_REP,
        new List<RoomType>()
        {
            RoomType.GP,
            RoomType.Lab,
            RoomType.Pharmacy
        },
        //cure items
        new List<WarehouseItemType>()
        {
            WarehouseItemType.Booster_BloodBag,
            WarehouseItemType.Booster_Infusion,
            WarehouseItemType.Booster_Vitamins
        });

    /// <summary>
    /// Passes HighBloodSugar_REP (40) and the same 5f fifth argument as commonCold and flu; its
    /// room list is identical to flu's (GP, Lab, TreatmentRoom), but it is built as a separate List
    /// object.
    /// </summary>
    public static readonly Illness highBloodSugar = new Illness("ILLNESS_DEF_HIGHSUGAR_NAME", "ILLNESS_DEF_HIGHSUGAR_DESC", IllnessType.HighBloodSugar, Flu_REP, 5f, 1f, HighBloodSugar_REP,
        new List<RoomType>()
        {
            RoomType.GP,
            RoomType.Lab,
            RoomType.TreatmentRoom
        },
        new List<WarehouseItemType>()
        {
            WarehouseItemType.Booster_Infusion,
            WarehouseItemType.Booster_HerbalTea
        });

    /// <summary>
    /// The first entry, in declaration order, to pass a literal 55 rather than Flu_REP as its
    /// fourth argument; its Intoxication_REP of 850 falls between LungDisease_REP (750) and
    /// Pneumonia_REP (900), even though this field is declared well before both.
    /// </summary>
    public static readonly Illness intoxication = new Illness("ILLNESS_DEF_INTOXICATION_NAME", "ILLNESS_DEF_INTOXICATION_DESC", IllnessType.Intoxication, 55, 3.3f, 1f, Intoxication_REP,
        new List<RoomType>()
        {
            RoomType.GP,
            RoomType.Lab,
            RoomType.Ward
        },
        //cure items
        new List<WarehouseItemType>()
        {
            WarehouseItemType.Booster_Infusion,
            WarehouseItemType.Booster_HerbalTea,
            WarehouseItemType.Booster_BloodBag
        });

    /// <summary>
    /// Passes 60 as its fourth argument and 3.33f as its fifth; its room list includes ORL, which
    /// among the entries declared so far appears only here and in strepThroat.
    /// </summary>
    public static readonly Illness laryngitis = new Illness("ILLNESS_DEF_LARYNGITIS_NAME", "ILLNESS_DEF_LARYNGITIS_DESC", IllnessType.Laryngitis, 60, 3.33f, 1f, Laryngitis_REP,
        new List<RoomType>()
        {
            RoomType.GP,
            RoomType.ORL,
            RoomType.Pharmacy
        },
        //cure items
        new List<WarehouseItemType>()
        {
            WarehouseItemType.Booster_HerbalTea,
            WarehouseItemType.Booster_Vitamins,
            WarehouseItemType.Booster_Painkillers
        });

    /// <summary>
    /// Its room list has four entries (GP, Lab, ORL, Pharmacy), and its fifth argument, 3.4f, is
    /// slightly above laryngitis's 3.33f, even though StrepThroat_REP (180) is higher than
    /// Laryngitis_REP (100).
    /// </summary>
    public static readonly Illness strepThroat = new Illness("ILLNESS_DEF_STREPTHROAT_NAME", "ILLNESS_DEF_STREPTHROAT_DESC", IllnessType.StrepThroat, 60, 3.4f, 1f, StrepThroat_REP,
        new List<RoomType>()
        {
            RoomType.GP,
            RoomType.Lab,
            RoomType.ORL,
            RoomType.Pharmacy
        },
        //cure items
        new List<WarehouseItemType>()
        {
            WarehouseItemType.Booster_Antibiotics,
            WarehouseItemType.Booster_HerbalTea,
            WarehouseItemType.Booster_Painkillers
        });

    /// <summary>
    /// The first entry whose room list includes XRay; it passes 2.75f and FracturedNose_REP (1000)
    /// and lists only two cure items, Booster_Bandages and Booster_Painkillers.
    /// </summary>
    public static readonly Illness fracturedNose = new Illness("ILLNESS_DEF_FRACTUREDNOSE_NAME", "ILLNESS_DEF_FRACTUREDNOSE_DESC", IllnessType.FracturedNose, 55, 2.75f, 1f, FracturedNose_REP,
        new List<RoomType>()
        {
            RoomType.GP,
            RoomType.XRay,
            RoomType.ORL,
            RoomType.Ward
        },
        //cure items
        new List<WarehouseItemType>()
        {
            WarehouseItemType.Booster_Bandages,
            WarehouseItemType.Booster_Painkillers
        });

    /// <summary>
    /// The trailing comma after Booster_Antibiotics is permitted in a C# collection initializer and
    /// adds no element, so this cure list holds exactly three items.
    /// </summary>
    public static readonly Illness sinusDisease = new Illness("ILLNESS_DEF_SINUSDISEASE_NAME", "ILLNESS_DEF_SINUSDISEASE_DESC", IllnessType.SinusDisease, 55, 2.5f, 1f, SinusDisease_REP,
        new List<RoomType>()
        {
            RoomType.GP,
            RoomType.XRay,
            RoomType.ORL,
            RoomType.Pharmacy
        },
        //cure items
        new List<WarehouseItemType>()
        {
            WarehouseItemType.Booster_HerbalTea,
            WarehouseItemType.Booster_Painkillers,
            WarehouseItemType.Booster_Antibiotics,

        });

    /// <summary>
    /// Has the same room list (GP, XRay, TreatmentRoom) and cure list (Bandages, Painkillers) as
    /// sprainedAnkle, but each field builds its own lists with new, so editing the literals in one
    /// entry leaves the other unchanged.
    /// </summary>
    public static readonly Illness sprainedWrist = new Illness("ILLNESS_DEF_SPRAINEDWRIST_NAME", "ILLNESS_DEF_SPRAINEDWRIST_DESC", IllnessType.SprainedWrist, 55, 2.25f, 1f, SprainedWrist_REP,
        new List<RoomType>()
        {
            RoomType.GP,
            RoomType.XRay,
            RoomType.TreatmentRoom
        },
        //cure items
        new List<WarehouseItemType>()
        {
            WarehouseItemType.Booster_Bandages,
            WarehouseItemType.Booster_Painkillers
        });

    /// <summary>
    /// Passes 1.75f as its fifth argument, the same as sprainedAnkle, though FracturedRib_REP
    /// (1100) is far above SprainedAnkle_REP (450); its third room is Ward rather than
    /// TreatmentRoom.
    /// </summary>
    public static readonly Illness fracturedRib = new Illness("ILLNESS_DEF_FRACTUREDRIB_NAME", "ILLNESS_DEF_FRACTUREDRIB_DESC", IllnessType.FracturedRib, 55, 1.75f, 1f, FracturedRib_REP,
        new List<RoomType>()
        {
            RoomType.GP,
            RoomType.XRay,
            RoomType.Ward
        },
        //cure items
        new List<WarehouseItemType>()
        {
            WarehouseItemType.Booster_Bandages,
            WarehouseItemType.Booster_Painkillers
        });

    /// <summary>
    /// Passes SprainedAnkle_REP (450), which is above SprainedWrist_REP (340), and a fifth argument
    /// of 1.75f, below sprainedWrist's 2.25f.
    /// </summary>
    public static readonly Illness sprainedAnkle = new Illness("ILLNESS_DEF_SPRAINEDANKLE_NAME", "ILLNESS_DEF_SPRAINEDANKLE_DESC", IllnessType.SprainedAnkle, 55, 1.75f, 1f, SprainedAnkle_REP,
    new List<RoomType>()
    {
            RoomType.GP,
            RoomType.XRay,
            RoomType.TreatmentRoom
    },
    //cure items
    new List<WarehouseItemType>()
    {
            WarehouseItemType.Booster_Bandages,
            WarehouseItemType.Booster_Painkillers
    });

    /// <summary>
    /// Uses the enum member IllnessType.Allergies and passes Flu_REP as its fourth argument; its
    /// fifth argument, 1.35f, is below tuberculosis's 1.88f even though Allergy_REP (600) is lower
    /// than Tuberculosis_REP (950).
    /// </summary>
    public static readonly Illness allergy = new Illness("ILLNESS_DEF_ALLERGY_NAME", "ILLNESS_DEF_ALLERGY_DESC", IllnessType.Allergies, Flu_REP, 1.35f, 1f, Allergy_REP,
        new List<RoomType>()
        {
            RoomType.GP,
            RoomType.Pulmo,
            RoomType.Pharmacy
        },
        //cure items
        new List<WarehouseItemType>()
        {
            WarehouseItemType.Booster_Vitamins,
            WarehouseItemType.Booster_HerbalTea,
            WarehouseItemType.Booster_Syringe
        });

    /// <summary>
    /// One of the few entries with four rooms, including both Lab and XRay before Pulmo; its cure
    /// list (Antibiotics, Infusion, Syringe) is the same, in the same order, as pneumonia's.
    /// </summary>
    public static readonly Illness tuberculosis = new Illness("ILLNESS_DEF_TUBERCULOSIS_NAME", "ILLNESS_DEF_TUBERCULOSIS_DESC", IllnessType.Tuberculosis, 55, 1.88f, 1f, Tuberculosis_REP,
        new List<RoomType>()
        {
            RoomType.GP,
            RoomType.Lab,
            RoomType.XRay,
            RoomType.Pulmo
        },
        //cure items
        new List<WarehouseItemType>()
        {
            WarehouseItemType.Booster_Antibiotics,
            WarehouseItemType.Booster_Infusion,
            WarehouseItemType.Booster_Syringe
        });

    /// <summary>
    /// Passes 1.2f, the same fifth argument as arrhythmia, and routes through XRay and Pulmo before
    /// Ward; Pneumonia_REP is 900.
    /// </summary>
    public static readonly Illness pneumonia = new Illness("ILLNESS_DEF_PNEUMONIA_NAME", "ILLNESS_DEF_PNEUMONIA_DESC", IllnessType.Pneumonia, 55, 1.2f, 1f, Pneumonia_REP,
        new List<RoomType>()
        {
            RoomType.GP,
            RoomType.XRay,
            RoomType.Pulmo,
            RoomType.Ward
        },
        //cure items
        new List<WarehouseItemType>()
        {
            WarehouseItemType.Booster_Antibiotics,
            WarehouseItemType.Booster_Infusion,
            WarehouseItemType.Booster_Syringe
        });

    /// <summary>
    /// Shares GP, XRay and Pulmo with pneumonia but ends in Pharmacy instead of Ward, and swaps
    /// Antibiotics for Painkillers in its cure list; LungDisease_REP (750) is below Pneumonia_REP
    /// despite being declared after it.
    /// </summary>
    public static readonly Illness lungDisease = new Illness("ILLNESS_DEF_LUNGDISEASE_NAME", "ILLNESS_DEF_LUNGDISEASE_DESC", IllnessType.LungDisease, 55, 1.4f, 1f, LungDisease_REP,
            new List<RoomType>()
        {
            RoomType.GP,
            RoomType.XRay,
            RoomType.Pulmo,
            RoomType.Pharmacy
        },
        //cure items
        new List<WarehouseItemType>()
        {
            WarehouseItemType.Booster_Painkillers,
            WarehouseItemType.Booster_Infusion,
            WarehouseItemType.Booster_Syringe
        });

    /// <summary>
    /// Passes Flu_REP as its fourth argument and 1.05f as its fifth; its cure list has no preceding
    /// marker comment, but it sits in the same last-argument position as in every other regular
    /// entry.
    /// </summary>
    public static readonly Illness anxiety = new Illness("ILLNESS_DEF_ANXIETY_NAME", "ILLNESS_DEF_ANXIETY_DESC", IllnessType.Anxiety, Flu_REP, 1.05f, 1f, Anxiety_REP,
        new List<RoomType>()
        {
            RoomType.GP,
            RoomType.Psychologist,
            RoomType.Pharmacy
        },
        new List<WarehouseItemType>()
        {
            WarehouseItemType.Booster_Antidepressants,
            WarehouseItemType.Booster_HerbalTea
        });

    /// <summary>
    /// Passes the same 1.05f fifth argument and the same two cure items as anxiety, but 55 instead
    /// of 65 as its fourth argument, and Ward instead of Pharmacy as its last room.
    /// </summary>
    public static readonly Illness insomnia = new Illness("ILLNESS_DEF_INSOMNIA_NAME", "ILLNESS_DEF_INSOMNIA_DESC", IllnessType.Insomnia, 55, 1.05f, 1f, Insomnia_REP,
        new List<RoomType>()
        {
            RoomType.GP,
            RoomType.Psychologist,
            RoomType.Ward
        },
        //cure items
        new List<WarehouseItemType>()
        {
            WarehouseItemType.Booster_Antidepressants,
            WarehouseItemType.Booster_HerbalTea
        });

    /// <summary>
    /// Passes 1f as its fifth argument, so both float arguments are 1f here, and 60 as its fourth;
    /// Paranoia_REP is 2100.
    /// </summary>
    public static readonly Illness paranoia = new Illness("ILLNESS_DEF_PARANOIA_NAME", "ILLNESS_DEF_PARANOIA_DESC", IllnessType.Paranoia, 60, 1f, 1f, Paranoia_REP,
        new List<RoomType>()
        {
            RoomType.GP,
            RoomType.Psychologist,
            RoomType.Pharmacy
        },
        //cure items
        new List<WarehouseItemType>()
        {
            WarehouseItemType.Booster_Antidepressants,
            WarehouseItemType.Booster_Painkillers
        });

    /// <summary>
    /// Passes Flu_REP as its fourth argument, the last regular entry to do so, and 1.2f as its
    /// fifth; its room list is the first to include Cardiologist.
    /// </summary>
    public static readonly Illness arrhythmia = new Illness("ILLNESS_DEF_ARRHYTHMIA_NAME", "ILLNESS_DEF_ARRHYTHMIA_DESC", IllnessType.Arrhythmia, Flu_REP, 1.2f, 1f, Arrhythmia_REP,
        new List<RoomType>()
        {
            RoomType.GP,
            RoomType.Cardiologist,
            RoomType.Pharmacy
        },
        new List<WarehouseItemType>()
        {
            WarehouseItemType.Booster_Vitamins,
            WarehouseItemType.Booster_HerbalTea
        });

    /// <summary>
    /// Shares its cure items with arrhythmia (Vitamins, HerbalTea) but adds XRay and OperatingRoom
    /// to its rooms; it passes 1f as its fifth argument and EnlargedHeart_REP (2200).
    /// </summary>
    public static readonly Illness enlargedHeart = new Illness("ILLNESS_DEF_ENLARGEDHEART_NAME", "ILLNESS_DEF_ENLARGEDHEART_DESC", IllnessType.EnlargedHeart, 55, 1f, 1f, EnlargedHeart_REP,
        new List<RoomType>()
        {
            RoomType.GP,
            RoomType.XRay,
            RoomType.Cardiologist,
            RoomType.OperatingRoom
        },
        //cure items
        new List<WarehouseItemType>()
        {
            WarehouseItemType.Booster_Vitamins,
            WarehouseItemType.Booster_HerbalTea
        });

    /// <summary>
    /// Passes 1.05f, slightly above enlargedHeart's 1f, though Atherosclerosis_REP (1550) is lower
    /// than EnlargedHeart_REP (2200); its rooms end at Pharmacy instead of OperatingRoom.
    /// </summary>
    public static readonly Illness atherosclerosis = new Illness("ILLNESS_DEF_ATHEROSCLEROSIS_NAME", "ILLNESS_DEF_ATHEROSCLEROSIS_DESC", IllnessType.Atherosclerosis, 55, 1.05f, 1f, Atherosclerosis_REP,
        new List<RoomType>()
        {
            RoomType.GP,
            RoomType.XRay,
            RoomType.Cardiologist,
            RoomType.Pharmacy
        },
        new List<WarehouseItemType>()
        {
            WarehouseItemType.Booster_Vitamins,
            WarehouseItemType.Booster_HerbalTea
        });

    /// <summary>
    /// Has the same four rooms and two cure items as enlargedHeart, in the same order, but passes
    /// 60 instead of 55, 0.9f instead of 1f, and HeartValveProblem_REP (2500).
    /// </summary>
    public static readonly Illness heartValveProblem = new Illness("ILLNESS_DEF_HEARTVALVE_NAME", "ILLNESS_DEF_HEARTVALVE_DESC", IllnessType.HeartValveProblem, 60, 0.9f, 1f, HeartValveProblem_REP,
        new List<RoomType>()
        {
            RoomType.GP,
            RoomType.XRay,
            RoomType.Cardiologist,
            RoomType.OperatingRoom
        },
        //cure items
        new List<WarehouseItemType>()
        {
            WarehouseItemType.Booster_Vitamins,
            WarehouseItemType.Booster_HerbalTea
        });

    /// <summary>
    /// The marker comment for cure items sits inside the list here rather than above it; as a
    /// comment it does not change the list, which still holds two items. The fourth argument, 70,
    /// is the highest literal used in that slot.
    /// </summary>
    public static readonly Illness diarrhea = new Illness("ILLNESS_DEF_DIARRHEA_NAME", "ILLNESS_DEF_DIARRHEA_DESC", IllnessType.Diarrhea, 70, 0.9f, 1f, Diarrhea_REP,
        new List<RoomType>()
        {
            RoomType.GP,
            RoomType.Gastro,
            RoomType.Pharmacy
        },
        new List<WarehouseItemType>()
        {
            //cure items
            WarehouseItemType.Booster_Infusion,
            WarehouseItemType.Booster_HerbalTea
        });

    /// <summary>
    /// Routes through Gastro, OperatingRoom and Ward after GP; its cure list pairs Booster_Syringe
    /// with Booster_Bandages, and Appendicitis_REP is 2700.
    /// </summary>
    public static readonly Illness appendicitis = new Illness("ILLNESS_DEF_APPENDICITIS_NAME", "ILLNESS_DEF_APPENDICITIS_DESC", IllnessType.Appendicitis, 60, 0.9f, 1f, Appendicitis_REP,
        new List<RoomType>()
        {
            RoomType.GP,
            RoomType.Gastro,
            RoomType.OperatingRoom,
            RoomType.Ward
        },
        //cure items
        new List<WarehouseItemType>()
        {
            WarehouseItemType.Booster_Syringe,
            WarehouseItemType.Booster_Bandages
        });

    /// <summary>
    /// One of three entries with five rooms (GP, Lab, Gastro, MRI, OperatingRoom); Gallstones_REP
    /// (3500) is the highest of the thresholds declared in the first group of constants before
    /// Prinzmetal_REP.
    /// </summary>
    public static readonly Illness gallstones = new Illness("ILLNESS_DEF_GALLSTONES_NAME", "ILLNESS_DEF_GALLSTONES_DESC", IllnessType.Gallstones, 55, 0.95f, 1f, Gallstones_REP,
        new List<RoomType>()
        {
            RoomType.GP,
            RoomType.Lab,
            RoomType.Gastro,
            RoomType.MRI,
            RoomType.OperatingRoom
        },
        //cure items
        new List<WarehouseItemType>()
        {
            WarehouseItemType.Booster_Painkillers,
            WarehouseItemType.Booster_HerbalTea
        });

    /// <summary>
    /// Passes 0.8f as its fifth argument and Prinzmetal_REP (4500); it shares its cure list
    /// (Vitamins, HerbalTea) with several other entries that have Cardiologist rooms.
    /// </summary>
    public static readonly Illness prinzmetal = new Illness("ILLNESS_DEF_PRINZMETAL_NAME", "ILLNESS_DEF_PRINZMETAL_DESC", IllnessType.Prinzmetal, 55, 0.8f, 1f, Prinzmetal_REP,
        new List<RoomType>()
        {
            RoomType.GP,
            RoomType.Cardiologist,
            RoomType.MRI,
            RoomType.Pharmacy
        },
        //cure items
        new List<WarehouseItemType>()
        {
            WarehouseItemType.Booster_Vitamins,
            WarehouseItemType.Booster_HerbalTea
        });

    /// <summary>
    /// Uses IllnessType.KidneyDisease and kidneydisease_REP (5500); its rooms include Ultrasound,
    /// and its cure list pairs Booster_BloodBag with Booster_Infusion.
    /// </summary>
    public static readonly Illness kidneydisease = new Illness("ILLNESS_DEF_KIDNEYDISEASE_NAME", "ILLNESS_DEF_KIDNEYDISEASE_DESC", IllnessType.KidneyDisease, 55, 0.9f, 1f, kidneydisease_REP,
        new List<RoomType>()
        {
            RoomType.GP,
            RoomType.Ultrasound,
            RoomType.Gastro,
            RoomType.TreatmentRoom
        },
        //cure items
        new List<WarehouseItemType>()
        {
            WarehouseItemType.Booster_BloodBag,
            WarehouseItemType.Booster_Infusion
        });

    /// <summary>
    /// Passes 70 as its fourth argument, matching diarrhea, and 0.75f as its fifth, the lowest
    /// value used in that slot; thyroiditis_REP is 5750.
    /// </summary>
    public static readonly Illness thyroiditis = new Illness("ILLNESS_DEF_THYROIDITIS_NAME", "ILLNESS_DEF_THYROIDITIS_DESC", IllnessType.Thyroiditis, 70, 0.75f, 1f, thyroiditis_REP,
        new List<RoomType>()
        {
            RoomType.GP,
            RoomType.ORL,
            RoomType.Ultrasound,
            RoomType.Pharmacy
        },
        //cure items
        new List<WarehouseItemType>()
        {
            WarehouseItemType.Booster_Vitamins,
            WarehouseItemType.Booster_HerbalTea
        });

    /// <summary>
    /// Passes 60 and 0.8f and jumps to dermatitis_REP (15000); its room list introduces
    /// Dermatology.
    /// </summary>
    public static readonly Illness dermatitis = new Illness("ILLNESS_DEF_DERMATITIS_NAME", "ILLNESS_DEF_DERMATITIS_DESC", IllnessType.Dermatitis, 60, 0.8f, 1f, dermatitis_REP,
        new List<RoomType>()
        {
            RoomType.GP,
            RoomType.Dermatology,
            RoomType.TreatmentRoom
        },
        //cure items
        new List<WarehouseItemType>()
        {
            WarehouseItemType.Booster_Bandages,
            WarehouseItemType.Booster_Antidepressants
        });

    /// <summary>
    /// Adds Lab and Ward around Dermatology and passes skininfection_REP (17500), the largest
    /// threshold of the lowercase-named constants declared before coronaryarterydisease_REP.
    /// </summary>
    public static readonly Illness skininfection = new Illness("ILLNESS_DEF_SKININFECTION_NAME", "ILLNESS_DEF_SKININFECTION_DESC", IllnessType.SkinInfection, 55, 0.9f, 1f, skininfection_REP,
        new List<RoomType>()
        {
            RoomType.GP,
            RoomType.Lab,
            RoomType.Dermatology,
            RoomType.Ward
        },
        //cure items
        new List<WarehouseItemType>()
        {
            WarehouseItemType.Booster_Bandages,
            WarehouseItemType.Booster_Painkillers
        });

    /// <summary>
    /// Lists Ophtamology (spelled as in the enum) and ORL between GP and Ward; glaucoma_REP is
    /// 12500.
    /// </summary>
    public static readonly Illness glaucoma = new Illness("ILLNESS_DEF_GLAUCOMA_NAME", "ILLNESS_DEF_GLAUCOMA_DESC", IllnessType.Glaucoma, 55, 0.9f, 1f, glaucoma_REP,
        new List<RoomType>()
        {
            RoomType.GP,
            RoomType.Ophtamology,
            RoomType.ORL,
            RoomType.Ward
        },
        //cure items
        new List<WarehouseItemType>()
        {
            WarehouseItemType.Booster_Painkillers,
            WarehouseItemType.Booster_Syringe
        });

    /// <summary>
    /// Passes 0.85f and astigmatism_REP (12000), which is below glaucoma_REP even though this field
    /// is declared after glaucoma; its cure list pairs Antidepressants with Syringe.
    /// </summary>
    public static readonly Illness astigmatism = new Illness("ILLNESS_DEF_ASTIGMATISM_NAME", "ILLNESS_DEF_ASTIGMATISM_DESC", IllnessType.Astigmatism, 55, 0.85f, 1f, astigmatism_REP,
        new List<RoomType>()
        {
            RoomType.GP,
            RoomType.Ophtamology,
            RoomType.Pharmacy
        },
        //cure items
        new List<WarehouseItemType>()
        {
            WarehouseItemType.Booster_Antidepressants,
            WarehouseItemType.Booster_Syringe
        });

    /// <summary>
    /// The trailing comma after Booster_HerbalTea is legal in a collection initializer and adds no
    /// element, so this cure list holds three items; its rooms include CT.
    /// </summary>
    public static readonly Illness coronaryarterydisease = new Illness("ILLNESS_DEF_COR_ARTERY_DISEASE_NAME", "ILLNESS_DEF_COR_ARTERY_DISEASE_DESC", IllnessType.CoronaryArteryDisease, 55, 0.9f, 1f, coronaryarterydisease_REP,
        new List<RoomType>()
        {
            RoomType.GP,
            RoomType.CT,
            RoomType.Cardiologist,
            RoomType.OperatingRoom
        },
        //cure items
        new List<WarehouseItemType>()
        {
            WarehouseItemType.Booster_BloodBag,
            WarehouseItemType.Booster_Infusion,
            WarehouseItemType.Booster_HerbalTea,
            
        });

    /// <summary>
    /// Shares CT and OperatingRoom with coronaryarterydisease but places Pulmo before CT;
    /// pulmonaryfibrosis_REP is 20500.
    /// </summary>
    public static readonly Illness pulmonaryfibrosis = new Illness("ILLNESS_DEF_PULM_FIBROSIS_NAME", "ILLNESS_DEF_PULM_FIBROSIS_DESC", IllnessType.PulmonaryFibrosis, 55, 0.85f, 1f, pulmonaryfibrosis_REP,
        new List<RoomType>()
        {
            RoomType.GP,
            RoomType.Pulmo,
            RoomType.CT,
            RoomType.OperatingRoom
        },
        //cure items
        new List<WarehouseItemType>()
        {
            WarehouseItemType.Booster_BloodBag,
            WarehouseItemType.Booster_Antibiotics
        });

    /// <summary>
    /// One of three entries with five rooms and the first to include Laser; its fourth through
    /// sixth arguments are 55, 0.8f and 1f.
    /// </summary>
    public static readonly Illness cataract = new Illness("ILLNESS_DEF_CATARACT_NAME", "ILLNESS_DEF_CATARACT_DESC", IllnessType.Cataract, 55, 0.8f, 1f, cataract_REP,
        new List<RoomType>()
        {
            RoomType.GP,
            RoomType.Ophtamology,
            RoomType.Ultrasound,
            RoomType.Laser,
            RoomType.Pharmacy
        },
        new List<WarehouseItemType>()
        {
            WarehouseItemType.Booster_Painkillers,
            WarehouseItemType.Booster_Infusion,
            WarehouseItemType.Booster_Syringe
        });

    /// <summary>
    /// Lists five rooms, with Laser, TreatmentRoom and Ward after Cardiologist; thrombus_REP
    /// (22500) is the largest constant in the class.
    /// </summary>
    public static readonly Illness thrombus = new Illness("ILLNESS_DEF_THROMBUS_NAME", "ILLNESS_DEF_THROMBUS_DESC", IllnessType.Thrombus, 55, 0.8f, 1f, thrombus_REP,
        new List<RoomType>()
        {
            RoomType.GP,
            RoomType.Cardiologist,
            RoomType.Laser,
            RoomType.TreatmentRoom,
            RoomType.Ward
        },
        new List<WarehouseItemType>()
        {
            WarehouseItemType.Booster_Painkillers,
            WarehouseItemType.Booster_BloodBag,
            WarehouseItemType.Booster_Syringe
        });

    /// <summary>
    /// The last regular entry; passes 0.85f and keloidscar_REP (21500), and pairs
    /// Booster_Antidepressants with Booster_BloodBag as its cure items.
    /// </summary>
    public static readonly Illness keloidscar = new Illness("ILLNESS_DEF_KELOID_SCAR_NAME", "ILLNESS_DEF_KELOID_SCAR_DESC", IllnessType.KeloidScar, 55, 0.85f, 1f, keloidscar_REP,
        new List<RoomType>()
        {
            RoomType.GP,
            RoomType.Dermatology,
            RoomType.Laser,
            RoomType.Ward
        },
        new List<WarehouseItemType>()
        {
            WarehouseItemType.Booster_Antidepressants,
            WarehouseItemType.Booster_BloodBag
        });

    /// <summary>
    /// Declared as Illness but constructed as SpecialIllness, which compiles only because
    /// SpecialIllness converts to Illness; code reading this field sees only Illness members unless
    /// it casts. Unlike the regular entries, it passes no description key and no numeric values,
    /// only a name key, a type, four symptoms and one room.
    /// </summary>
    public static readonly Illness Special_Whooping_Cough = new SpecialIllness("ILLNESS_DEF_SPECIAL_WHOOPINGCOUGH_NAME", IllnessType.Special_Cloud_Whooping_Cough,
        new List<SpecialSymptomType>
        {
            SpecialSymptomType.Runny_Nose,
            SpecialSymptomType.Cough,
            SpecialSymptomType.Fatigue,
            SpecialSymptomType.Fever
        }, RoomType.Pharmacy);
    /// <summary>
    /// The only special entry whose room argument is RoomType.None; every other special entry
    /// passes RoomType.Pharmacy.
    /// </summary>
    public static readonly Illness Special_Flu = new SpecialIllness("ILLNESS_DEF_SPECIAL_FLU_NAME", IllnessType.Special_Virus_Flu,
        new List<SpecialSymptomType>
        {
            SpecialSymptomType.Fever,
            SpecialSymptomType.Virus,
            SpecialSymptomType.Cough,
            SpecialSymptomType.Muscle_Pain
        }, RoomType.None);
    /// <summary>
    /// Shares Fever and Cough with Special_Pneumonia and uses Chest_Cloud, which Special_Pneumonia
    /// and Special_Air_embolism also list; Bacteria appears here as a symptom alongside them.
    /// </summary>
    public static readonly Illness Special_Tuberculosis = new SpecialIllness("ILLNESS_DEF_SPECIAL_TUBERCULOSIS_NAME", IllnessType.Special_Bacteria_Tuberculosis,
        new List<SpecialSymptomType>
        {
            SpecialSymptomType.Fever,
            SpecialSymptomType.Bacteria,
            SpecialSymptomType.Cough,
            SpecialSymptomType.Chest_Cloud
        }, RoomType.Pharmacy);
    /// <summary>
    /// Uses the field name Special_Alergy with the enum member Special_Cloud_Allergy; its symptoms
    /// overlap Special_Whooping_Cough's in Runny_Nose and Cough.
    /// </summary>
    public static readonly Illness Special_Alergy = new SpecialIllness("ILLNESS_DEF_SPECIAL_ALERGY_NAME", IllnessType.Special_Cloud_Allergy,
    new List<SpecialSymptomType>
        {
            SpecialSymptomType.Runny_Nose,
            SpecialSymptomType.Cough,
            SpecialSymptomType.Nausea,
            SpecialSymptomType.Shortness_of_Breath
        }, RoomType.Pharmacy);
    /// <summary>
    /// The only special entry that lists Iron_Deficiency; its other three symptoms appear in
    /// several other special entries.
    /// </summary>
    public static readonly Illness Special_Anemia = new SpecialIllness("ILLNESS_DEF_SPECIAL_ANEMIA_NAME", IllnessType.Special_Cloud_Anemia,
        new List<SpecialSymptomType>
        {
            SpecialSymptomType.Fatigue,
            SpecialSymptomType.Shortness_of_Breath,
            SpecialSymptomType.Dizziness,
            SpecialSymptomType.Iron_Deficiency
        }, RoomType.Pharmacy);
    /// <summary>
    /// Shares Vomiting, Headache and Chills with Special_Echovirus, and Fever, Headache and
    /// Vomiting with Special_Yellow_Fever.
    /// </summary>
    public static readonly Illness Special_Malaria = new SpecialIllness("ILLNESS_DEF_SPECIAL_MALARIA_NAME", IllnessType.Special_Bacteria_Malaria,
       new List<SpecialSymptomType>
           {
                SpecialSymptomType.Vomiting,
                SpecialSymptomType.Fever,
                SpecialSymptomType.Headache,
                SpecialSymptomType.Chills
           }, RoomType.Pharmacy);
    /// <summary>
    /// Lists Abdomen_Cloud, which Special_Nephroptosis also uses, alongside Cough, Sore_Throat and
    /// Difficulty_Swallowing.
    /// </summary>
    public static readonly Illness Special_Acid_Reflux = new SpecialIllness("ILLNESS_DEF_SPECIAL_ACIDREFLUX_NAME", IllnessType.Special_Cloud_Acid_Reflux,
        new List<SpecialSymptomType>
            {
                SpecialSymptomType.Cough,
                SpecialSymptomType.Sore_Throat,
                SpecialSymptomType.Difficulty_Swallowing,
                SpecialSymptomType.Abdomen_Cloud
            }, RoomType.Pharmacy);
    /// <summary>
    /// Shares Cough, Fever and Shortness_of_Breath with several entries; its four symptoms overlap
    /// Special_Takayasus_arteritis's in Fever, Fatigue and Shortness_of_Breath.
    /// </summary>
    public static readonly Illness Special_Bronchitis = new SpecialIllness("ILLNESS_DEF_SPECIAL_BRONCHITIS_NAME", IllnessType.Special_Cloud_Bronchitis,
        new List<SpecialSymptomType>
            {
                SpecialSymptomType.Cough,
                SpecialSymptomType.Fever,
                SpecialSymptomType.Shortness_of_Breath,
                SpecialSymptomType.Fatigue
            }, RoomType.Pharmacy);
    /// <summary>
    /// Holds the same four symptoms as Special_Meningitis in a different order, so anything that
    /// compares symptom lists as sets cannot tell these two entries apart.
    /// </summary>
    public static readonly Illness Special_Angina = new SpecialIllness("ILLNESS_DEF_SPECIAL_ANGINA_NAME", IllnessType.Special_Heart_Cloud_Angina,
        new List<SpecialSymptomType>
            {
                SpecialSymptomType.Chest_Pain,
                SpecialSymptomType.Fatigue,
                SpecialSymptomType.Shortness_of_Breath,
                SpecialSymptomType.Sweating
            }, RoomType.Pharmacy);
    /// <summary>
    /// Shares Fatigue, Shortness_of_Breath and Sweating with both Special_Angina and
    /// Special_Meningitis, differing from them only in Vomiting versus Chest_Pain.
    /// </summary>
    public static readonly Illness Special_Hepatitis = new SpecialIllness("ILLNESS_DEF_SPECIAL_HEPATITIS_NAME", IllnessType.Special_Virus_Hepatitis,
        new List<SpecialSymptomType>
            {
                SpecialSymptomType.Fatigue,
                SpecialSymptomType.Vomiting,
                SpecialSymptomType.Shortness_of_Breath,
                SpecialSymptomType.Sweating
            }, RoomType.Pharmacy);
    /// <summary>
    /// Same symptom set as Special_Angina, listed starting from Sweating; only the name key and
    /// IllnessType distinguish the two.
    /// </summary>
    public static readonly Illness Special_Meningitis = new SpecialIllness("ILLNESS_DEF_SPECIAL_MENINGITIS_NAME", IllnessType.Special_Virus_Meningitis,
        new List<SpecialSymptomType>
            {
                SpecialSymptomType.Sweating,
                SpecialSymptomType.Shortness_of_Breath,
                SpecialSymptomType.Fatigue,
                SpecialSymptomType.Chest_Pain
            }, RoomType.Pharmacy);
    public static readonly Illness Special_Yellow_Fever = new SpecialIllness("ILLNESS_DEF_SPECIAL_YELLOWFEVER_NAME", IllnessType.Special_Virus_Yellow_Fever,
        new List<SpecialSymptomType>
            {
                SpecialSymptomType.Fever,
                SpecialSymptomType.Headache,
                SpecialSymptomType.Muscle_Pain,
                SpecialSymptomType.Vomiting
            }, RoomType.Pharmacy);
    /// <summary>
    /// Shares Irregular_Heartbeat and Fatigue with Special_Heart_failure, the only two special
    /// entries that list Irregular_Heartbeat.
    /// </summary>
    public static readonly Illness Special_Hypertension = new SpecialIllness("ILLNESS_DEF_SPECIAL_HYPERTENSION_NAME", IllnessType.Special_Heart_Cloud_Hypertension,
        new List<SpecialSymptomType>
            {
                SpecialSymptomType.Headache,
                SpecialSymptomType.Fatigue,
                SpecialSymptomType.Irregular_Heartbeat,
                SpecialSymptomType.Chest_Pain
            }, RoomType.Pharmacy);
    public static readonly Illness Special_Mononucleosis = new SpecialIllness("ILLNESS_DEF_SPECIAL_MONONUCLEOSIS_NAME", IllnessType.Special_Virus_Mononucleosis,
        new List<SpecialSymptomType>
            {
                SpecialSymptomType.Sore_Throat,
                SpecialSymptomType.Fatigue,
                SpecialSymptomType.Fever,
                SpecialSymptomType.Headache
            }, RoomType.Pharmacy);
    /// <summary>
    /// The only special entry that lists Hoarseness or Throat_Cloud, which makes its symptom list
    /// the most distinct of the group.
    /// </summary>
    public static readonly Illness Special_Laryngitis = new SpecialIllness("ILLNESS_DEF_SPECIAL_LARYNGITIS_NAME", IllnessType.Special_Cloud_Laryngitis,
        new List<SpecialSymptomType>
            {
                SpecialSymptomType.Hoarseness,
                SpecialSymptomType.Sore_Throat,
                SpecialSymptomType.Throat_Cloud,
                SpecialSymptomType.Cough
            }, RoomType.Pharmacy);
    public static readonly Illness Special_Pneumonia = new SpecialIllness("ILLNESS_DEF_SPECIAL_PNEUMONIA_NAME", IllnessType.Special_Bacteria_Pneumonia,
        new List<SpecialSymptomType>
            {
                SpecialSymptomType.Fever,
                SpecialSymptomType.Chest_Cloud,
                SpecialSymptomType.Difficulty_Breathing,
                SpecialSymptomType.Cough
            }, RoomType.Pharmacy);
    /// <summary>
    /// Shares Sweating and Rapid_Heartbeat with Special_Serotonin_syndrome; Panic appears in no
    /// other special entry.
    /// </summary>
    public static readonly Illness Special_Anxiety = new SpecialIllness("ILLNESS_DEF_SPECIAL_ANXIETY_NAME", IllnessType.Special_Heart_Cloud_Anxiety,
        new List<SpecialSymptomType>
            {
                SpecialSymptomType.Panic,
                SpecialSymptomType.Sweating,
                SpecialSymptomType.Shortness_of_Breath,
                SpecialSymptomType.Rapid_Heartbeat
            }, RoomType.Pharmacy);
    /// <summary>
    /// Shares Confusion with Special_Serotonin_syndrome, Special_Takayasus_arteritis and others,
    /// and Abdominal_Pain with the digestive-named special entries.
    /// </summary>
    public static readonly Illness Special_Neurocysticercosis = new SpecialIllness("ILLNESS_DEF_SPECIAL_NEUROCYSTICERCOSIS_NAME", IllnessType.Special_Bacteria_Neurocysticercosis,
        new List<SpecialSymptomType>
            {
                SpecialSymptomType.Headache,
                SpecialSymptomType.Confusion,
                SpecialSymptomType.Abdominal_Pain,
                SpecialSymptomType.Nausea
            }, RoomType.Pharmacy);
    public static readonly Illness Special_Echovirus = new SpecialIllness("ILLNESS_DEF_SPECIAL_ECHOVIRUS_NAME", IllnessType.Special_Virus_Echovirus,
        new List<SpecialSymptomType>
            {
                SpecialSymptomType.Virus,
                SpecialSymptomType.Headache,
                SpecialSymptomType.Vomiting,
                SpecialSymptomType.Chills
            }, RoomType.Pharmacy);
    public static readonly Illness Special_Anthrax = new SpecialIllness("ILLNESS_DEF_SPECIAL_ANTRAX_NAME", IllnessType.Special_Bacteria_Anthrax,
        new List<SpecialSymptomType>
            {
                SpecialSymptomType.Difficulty_Swallowing,
                SpecialSymptomType.Shortness_of_Breath,
                SpecialSymptomType.Fever,
                SpecialSymptomType.Muscle_Pain
            }, RoomType.Pharmacy);
    /// <summary>
    /// Lists Wheezing, which elsewhere appears only in Special_Sarcoidosis.
    /// </summary>
    public static readonly Illness Special_Heart_failure = new SpecialIllness("ILLNESS_DEF_SPECIAL_HEARTFAILURE_NAME", IllnessType.Special_Heart_Cloud_Heart_failure,
        new List<SpecialSymptomType>
            {
                SpecialSymptomType.Shortness_of_Breath,
                SpecialSymptomType.Fatigue,
                SpecialSymptomType.Irregular_Heartbeat,
                SpecialSymptomType.Wheezing
            }, RoomType.Pharmacy);
    public static readonly Illness Special_Toxoplasmosis = new SpecialIllness("ILLNESS_DEF_SPECIAL_TOXOPLASMOSIS_NAME", IllnessType.Special_Bacteria_Toxoplasmosis,
        new List<SpecialSymptomType>
            {
                SpecialSymptomType.Muscle_Pain,
                SpecialSymptomType.Swollen_Glands,
                SpecialSymptomType.Sore_Throat,
                SpecialSymptomType.Fever
            }, RoomType.Pharmacy);
    /// <summary>
    /// Lists Restlessnes, spelled as in the enum, which no other special entry uses.
    /// </summary>
    public static readonly Illness Special_Serotonin_syndrome = new SpecialIllness("ILLNESS_DEF_SPECIAL_SEROTONIN_NAME", IllnessType.Special_Heart_Cloud_Serotonin_syndrome,
        new List<SpecialSymptomType>
            {
                SpecialSymptomType.Restlessnes,
                SpecialSymptomType.Confusion,
                SpecialSymptomType.Sweating,
                SpecialSymptomType.Rapid_Heartbeat
            }, RoomType.Pharmacy);
    public static readonly Illness Special_Brucellosis = new SpecialIllness("ILLNESS_DEF_SPECIAL_BRUCELLOSIS_NAME", IllnessType.Special_Virus_Brucellosis,
        new List<SpecialSymptomType>
            {
                SpecialSymptomType.Muscle_Pain,
                SpecialSymptomType.Loss_of_Appetite,
                SpecialSymptomType.Chills,
                SpecialSymptomType.Sweating
            }, RoomType.Pharmacy);
    /// <summary>
    /// Shares Abdominal_Pain, Vomiting and Diarrhea with Special_Coeliac_disease; the two differ
    /// only in Chills versus Nausea.
    /// </summary>
    public static readonly Illness Special_Bubonic_plague = new SpecialIllness("ILLNESS_DEF_SPECIAL_BUBONICPLAGUE_NAME", IllnessType.Special_Bacteria_Bubonic_plague,
        new List<SpecialSymptomType>
            {
                SpecialSymptomType.Abdominal_Pain,
                SpecialSymptomType.Vomiting,
                SpecialSymptomType.Chills,
                SpecialSymptomType.Diarrhea
            }, RoomType.Pharmacy);
    public static readonly Illness Special_Coeliac_disease = new SpecialIllness("ILLNESS_DEF_SPECIAL_COELIAC_NAME", IllnessType.Special_Bacteria_Coeliac_disease,
       new List<SpecialSymptomType>
           {
                SpecialSymptomType.Diarrhea,
                SpecialSymptomType.Nausea,
                SpecialSymptomType.Vomiting,
                SpecialSymptomType.Abdominal_Pain
           }, RoomType.Pharmacy);
    public static readonly Illness Special_Takayasus_arteritis = new SpecialIllness("ILLNESS_DEF_SPECIAL_TAKAYASUS_NAME", IllnessType.Special_Heart_Cloud_Takayasus_arteritis,
       new List<SpecialSymptomType>
           {
                SpecialSymptomType.Fever,
                SpecialSymptomType.Fatigue,
                SpecialSymptomType.Shortness_of_Breath,
                SpecialSymptomType.Confusion
           }, RoomType.Pharmacy);
    public static readonly Illness Special_Histoplasmosis = new SpecialIllness("ILLNESS_DEF_SPECIAL_HISTOPLASMOSIS_NAME", IllnessType.Special_Fungus_Histoplasmosis,
      new List<SpecialSymptomType>
          {
                SpecialSymptomType.Chest_Pain,
                SpecialSymptomType.Shortness_of_Breath,
                SpecialSymptomType.Cough,
                SpecialSymptomType.Chills
          }, RoomType.Pharmacy);
    public static readonly Illness Special_Ergotism = new SpecialIllness("ILLNESS_DEF_SPECIAL_ERGOTISM_NAME", IllnessType.Special_Fungus_Ergotism,
        new List<SpecialSymptomType>
            {
                SpecialSymptomType.Confusion,
                SpecialSymptomType.Muscle_Pain,
                SpecialSymptomType.Nausea,
                SpecialSymptomType.Fungal_Infection
            }, RoomType.Pharmacy);
    /// <summary>
    /// Shares Bacteria, Headache and Fever with Special_Typhus, differing only in Sore_Throat
    /// versus Abdominal_Pain.
    /// </summary>
    public static readonly Illness Special_Mycoplasma = new SpecialIllness("ILLNESS_DEF_SPECIAL_MYCOPLASMA_NAME", IllnessType.Special_Bacteria_Mycoplasma,
        new List<SpecialSymptomType>
            {
                SpecialSymptomType.Bacteria,
                SpecialSymptomType.Sore_Throat,
                SpecialSymptomType.Headache,
                SpecialSymptomType.Fever
            }, RoomType.Pharmacy);
    public static readonly Illness Special_Heat_stroke = new SpecialIllness("ILLNESS_DEF_SPECIAL_HEATSTROKE_NAME", IllnessType.Special_Heart_Cloud_Heatstroke,
        new List<SpecialSymptomType>
            {
                SpecialSymptomType.Headache,
                SpecialSymptomType.Nausea,
                SpecialSymptomType.Rapid_Heartbeat,
                SpecialSymptomType.Dizziness
            }, RoomType.Pharmacy);
    public static readonly Illness Special_Measles = new SpecialIllness("ILLNESS_DEF_SPECIAL_MEASLES_NAME", IllnessType.Special_Virus_Measles,
        new List<SpecialSymptomType>
            {
                SpecialSymptomType.Fever,
                SpecialSymptomType.Runny_Nose,
                SpecialSymptomType.Sore_Throat,
                SpecialSymptomType.Skin_Rash
            }, RoomType.Pharmacy);
    /// <summary>
    /// Uses an IllnessType in the Special_Heart_Cloud_ group and is the only special entry that
    /// lists High_Blood_Pressure.
    /// </summary>
    public static readonly Illness Special_Nephroptosis = new SpecialIllness("ILLNESS_DEF_SPECIAL_NEPHROPTOSIS_NAME", IllnessType.Special_Heart_Cloud_Nephroptosis,
        new List<SpecialSymptomType>
            {
                SpecialSymptomType.High_Blood_Pressure,
                SpecialSymptomType.Nausea,
                SpecialSymptomType.Chills,
                SpecialSymptomType.Abdomen_Cloud
            }, RoomType.Pharmacy);
    public static readonly Illness Special_Chagas_disease = new SpecialIllness("ILLNESS_DEF_SPECIAL_CHAGAS_NAME", IllnessType.Special_Bacteria_Chagas_disease,
        new List<SpecialSymptomType>
            {
                SpecialSymptomType.Skin_Rash,
                SpecialSymptomType.Swollen_Glands,
                SpecialSymptomType.Vomiting,
                SpecialSymptomType.Parasite
            }, RoomType.Pharmacy);
    public static readonly Illness Special_Air_embolism = new SpecialIllness("ILLNESS_DEF_SPECIAL_AIREMBOLISM_NAME", IllnessType.Special_Heart_Cloud_Air_embolism,
        new List<SpecialSymptomType>
            {
                SpecialSymptomType.Difficulty_Breathing,
                SpecialSymptomType.Chest_Cloud,
                SpecialSymptomType.Muscle_Pain,
                SpecialSymptomType.Confusion
            }, RoomType.Pharmacy);
    /// <summary>
    /// Shares Shortness_of_Breath, Cough and Fever with Special_Sporotrichosis; only Bacteria
    /// versus Fungal_Infection separates the two lists.
    /// </summary>
    public static readonly Illness Special_Melioidosis = new SpecialIllness("ILLNESS_DEF_SPECIAL_MELIOIDOSIS_NAME", IllnessType.Special_Bacteria_Melioidosis,
       new List<SpecialSymptomType>
           {
                SpecialSymptomType.Bacteria,
                SpecialSymptomType.Shortness_of_Breath,
                SpecialSymptomType.Cough,
                SpecialSymptomType.Fever
           }, RoomType.Pharmacy);
    public static readonly Illness Special_Sporotrichosis = new SpecialIllness("ILLNESS_DEF_SPECIAL_SPOROTRICHOSIS_NAME", IllnessType.Special_Fungus_Sporotrichosis,
       new List<SpecialSymptomType>
           {
                SpecialSymptomType.Fungal_Infection,
                SpecialSymptomType.Shortness_of_Breath,
                SpecialSymptomType.Fever,
                SpecialSymptomType.Cough
           }, RoomType.Pharmacy);
    public static readonly Illness Special_Sarcoidosis = new SpecialIllness("ILLNESS_DEF_SPECIAL_SARCOIDOSIS_NAME", IllnessType.Special_Virus_Sarcoidosis,
        new List<SpecialSymptomType>
            {
                SpecialSymptomType.Swollen_Glands,
                SpecialSymptomType.Fatigue,
                SpecialSymptomType.Fever,
                SpecialSymptomType.Wheezing
            }, RoomType.Pharmacy);
    public static readonly Illness Special_Blastomycosis = new SpecialIllness("ILLNESS_DEF_SPECIAL_BLASTOMYCOSIS_NAME", IllnessType.Special_Fungus_Blastomycosis,
        new List<SpecialSymptomType>
            {
                SpecialSymptomType.Fungal_Infection,
                SpecialSymptomType.Fatigue,
                SpecialSymptomType.Fever,
                SpecialSymptomType.Muscle_Pain
            }, RoomType.Pharmacy);
    public static readonly Illness Special_Crohns_disease = new SpecialIllness("ILLNESS_DEF_SPECIAL_CHRONSDISEASE_NAME", IllnessType.Special_Bacteria_Crohns_disease,
        new List<SpecialSymptomType>
            {
                SpecialSymptomType.Fatigue,
                SpecialSymptomType.Diarrhea,
                SpecialSymptomType.Fever,
                SpecialSymptomType.Abdominal_Pain
            }, RoomType.Pharmacy);
    /// <summary>
    /// Shares Diarrhea, Fever and Abdominal_Pain with Special_Crohns_disease and lists Parasite,
    /// which Special_Chagas_disease also uses.
    /// </summary>
    public static readonly Illness Special_Entamoeba = new SpecialIllness("ILLNESS_DEF_SPECIAL_ENTAMOEBA_NAME", IllnessType.Special_Bacteria_Entamoeba,
        new List<SpecialSymptomType>
            {
                SpecialSymptomType.Parasite,
                SpecialSymptomType.Diarrhea,
                SpecialSymptomType.Fever,
                SpecialSymptomType.Abdominal_Pain
            }, RoomType.Pharmacy);
    public static readonly Illness Special_Diphtheria = new SpecialIllness("ILLNESS_DEF_SPECIAL_DIPHTHERIA_NAME", IllnessType.Special_Bacteria_Diphtheria,
        new List<SpecialSymptomType>
            {
                SpecialSymptomType.Bacteria,
                SpecialSymptomType.Sore_Throat,
                SpecialSymptomType.Swollen_Glands,
                SpecialSymptomType.Difficulty_Breathing
            }, RoomType.Pharmacy);
    public static readonly Illness Special_Mucormycosis = new SpecialIllness("ILLNESS_DEF_SPECIAL_MUCORMYCOSIS_NAME", IllnessType.Special_Fungus_Mucormycosis,
        new List<SpecialSymptomType>
            {
                SpecialSymptomType.Fungal_Infection,
                SpecialSymptomType.Fever,
                SpecialSymptomType.Headache,
                SpecialSymptomType.Confusion
            }, RoomType.Pharmacy);
    /// <summary>
    /// The last special entry; like all the others except Special_Flu it passes RoomType.Pharmacy,
    /// and like every special entry it lists exactly four symptoms.
    /// </summary>
    public static readonly Illness Special_Typhus = new SpecialIllness("ILLNESS_DEF_SPECIAL_TYPHUS_NAME", IllnessType.Special_Bacteria_Typhus,
       new List<SpecialSymptomType>
           {
               SpecialSymptomType.Bacteria,
               SpecialSymptomType.Abdominal_Pain,
               SpecialSymptomType.Headache,
               SpecialSymptomType.Fever
           }, RoomType.Pharmacy);
}
