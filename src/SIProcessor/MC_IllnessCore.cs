/*
 * Declares the illness enum in the SIProcessor namespace; its 38 members take implicit values from
 * 0 in declaration order, so AcidReflux is 0 and YellowFever is 37.
 */
namespace SIProcessor
{
    /// <summary>
    /// Illnesses in MC_IllnessEncyclopedia's order. CSVReader parses these names from CSV rows.
    /// </summary>
    public enum MC_IllnessCore
    {
        /// <summary>
        /// The values are implicit, so inserting or reordering a member changes the number of every
        /// member after it.
        /// </summary>
        AcidReflux,
        Allergy,
        Anemia,
        Angina,
        Anxiety,
        Appendix,
        Arthritis,
        Arythmia,
        Asthma,
        CeliacDisease,
        Cholesterol,
        CommonCold,
        Crone,
        Dengue,
        Depression,
        Dermatitis,
        Diabetes,
        Diarrhea,
        EarInfaction,
        Flu,
        Gout,
        HeartFailure,
        Heartburn,
        HeatStroke,
        Hemorrhage,
        Hepatitis,
        Hyperglycemia,
        Hypertension,
        Malaria,
        Meningitis,
        Myocardialinfraction,
        Pneumonia,
        SkinRash,
        SprainedAnkle,
        StrepThroat,
        Tonsils,
        Tuberculosis,
        YellowFever
    }
}
