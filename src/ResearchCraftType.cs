/// <summary>
/// Recipes in the order CraftingDefinition registers them; the crafting list uses this value as its
/// tie-break. None is 0, the value a missing saved research loads as; NONE is its other spelling.
/// </summary>
public enum ResearchCraftType
{
    None = 0,
    NONE = None,
    Research_BoosterTea,
    Research_VitaminComplex,
    Research_Corticosteroids,
    Research_RehydrationElixir,
    Research_ReinvigoratingElixir,
    Research_REMBoost,
    Research_Aminoacids,
    Research_Omega3,
    Research_Anaesthetic,
    Research_Immunobooster,
    Research_Neurostimulant,
    Research_AdvancedAntibiotics,
    Research_BetaBlocker,
    Research_Diazepam,
    Research_SuperAntibiotics,
    Research_CalciumBlockers,
    Research_CaffeineExtract
}
