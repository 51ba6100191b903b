/*
 * Holds a fixed table of crafting recipes keyed by research type and derives each crafted item's
 * price from the prices of its ingredients. The static field initializers build every recipe
 * object first. The static constructor then registers them in one dictionary, stamps each recipe
 * with its key, and walks the table pricing each recipe. Whenever an ingredient's price still
 * reads zero, it first prices the recipe that produces that ingredient. Pricing writes the sum
 * both onto the recipe and onto the warehouse item definition of the recipe's result, so later
 * recipes and callers see it. The public getters all go through one lookup that logs and returns
 * null on a miss, and each getter maps that miss to its own fallback value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The class has only static members. All of its data is built once by the static constructor, the
/// first time any member is touched, and is shared by every caller afterwards.
/// </summary>
public class CraftingDefinition
{
    /// <summary>
    /// Equality comparer handed to the recipe dictionary. Two research types match when their enum
    /// values compare equal, and each type hashes to its underlying integer, so keys group exactly
    /// as a direct enum comparison would.
    /// </summary>
    public class ResearchCraftItemComparer : IEqualityComparer<ResearchCraftType>
    {
        public bool Equals(ResearchCraftType x, ResearchCraftType y)
        {
            // Enum equality compares the underlying numbers, so two enum members declared with the
            // same number would count as the same key.
            return x == y;
        }

        public int GetHashCode(ResearchCraftType obj)
        {
            // Casting to int keeps equal keys on equal hashes, as the dictionary requires. For
            // example, a member whose number is 5 hashes to 5.
            return (int)obj;
        }
    }

    // Recipe Definitions

    //Crafts
    static readonly CraftingRecipe boosterTea = new CraftingRecipe(WarehouseItemType.Craft_BoosterTea,
                                                                new List<WarehouseItemType>
                                                                {
                                                                    WarehouseItemType.Booster_HerbalTea,
                                                                    WarehouseItemType.Booster_HerbalTea,
                                                                    WarehouseItemType.Booster_Vitamins,
                                                                    WarehouseItemType.Booster_Vitamins
                                                                },
                                                                new List<ResearchCraftType>(),
                                                                12, 0, // Can't  unlock Booster Tea
                                                                new Dictionary<WarehouseItemType, int>(), // No Unlock Ingredients
                                                                new List<WarehouseItemType>(),  // No ResearchChoiceIngredients
                                                                5f
                                                                );

    /// <summary>
    /// Booster tea, declared just above, is the only recipe in this table with an empty
    /// required-research list; this recipe lists its research. One of the ingredients here is the
    /// crafted booster tea. So if booster tea's price still reads zero when this recipe is priced,
    /// CalculateRecipeValue prices booster tea first. With antibiotics at a, painkillers at p and
    /// booster tea at b, the value comes to 2a + p + b. The item-count dictionary and the choice
    /// list do not enter that sum.
    /// </summary>
    static readonly CraftingRecipe corticosteroids = new CraftingRecipe(WarehouseItemType.Craft_Corticosteroids,
                                                                       new List<WarehouseItemType>
                                                                       {
                                                                            WarehouseItemType.Booster_Antibiotics,
                                                                            WarehouseItemType.Booster_Antibiotics,
                                                                            WarehouseItemType.Booster_Painkillers,
                                                                            WarehouseItemType.Craft_BoosterTea
                                                                       },
                                                                        new List<ResearchCraftType>
                                                                        {
                                                                            ResearchCraftType.Research_BoosterTea
                                                                        },
                                                                        13, 1000,
                                                                       new Dictionary<WarehouseItemType, int> // Unlock Ingredeients
                                                                       {
                                                                           { WarehouseItemType.Booster_HerbalTea, 2 },
                                                                           { WarehouseItemType.Booster_BloodBag, 2 }
                                                                       },
                                                                       new List<WarehouseItemType> { WarehouseItemType.Booster_Antidepressants }, //MissingIngredientChoices
                                                                       10f
                                                                       );

    /// <summary>
    /// Each of the two booster tea entries is summed separately, so the value is twice the booster
    /// tea price plus the infusion and blood bag prices. Both listed research types sit deep in the
    /// chain: Diazepam lists CaffeineExtract and REMBoost, and Neurostimulant lists BetaBlocker and
    /// REMBoost.
    /// </summary>
    static readonly CraftingRecipe rehydrationElixir = new CraftingRecipe(WarehouseItemType.Craft_RehydrationElixir,
                                                                      new List<WarehouseItemType>
                                                                      {
                                                                          WarehouseItemType.Craft_BoosterTea,
                                                                          WarehouseItemType.Craft_BoosterTea,
                                                                          WarehouseItemType.Booster_Infusion,
                                                                          WarehouseItemType.Booster_BloodBag
                                                                      },
                                                                      new List<ResearchCraftType>
                                                                      {
                                                                          ResearchCraftType.Research_Diazepam,
                                                                          ResearchCraftType.Research_Neurostimulant
                                                                      },
                                                                      20, 5000,
                                                                       new Dictionary<WarehouseItemType, int>
                                                                       {
                                                                           { WarehouseItemType.Craft_BoosterTea, 2 },
                                                                           { WarehouseItemType.Booster_BloodBag, 1 }
                                                                       },
                                                                       new List<WarehouseItemType> {
                                                                           WarehouseItemType.Booster_Antidepressants,  // Research Diazepam
                                                                           WarehouseItemType.Booster_Bandages,
                                                                           WarehouseItemType.Craft_Corticosteroids,  // Research Neurostimulant
                                                                           WarehouseItemType.Booster_Syringe
                                                                       }
,
                                                                      10f
                                                                      );

    /// <summary>
    /// None of the four ingredients is the result of any recipe in this table, so pricing this
    /// recipe never recurses. Its product, vitamin complex, is an ingredient of amino acids,
    /// reinvigorating elixir, immunobooster, beta blocker and calcium blockers. Its price therefore
    /// feeds into every one of those values.
    /// </summary>
    static readonly CraftingRecipe vitaminComplex = new CraftingRecipe(WarehouseItemType.Craft_VitaminComplex,
                                                                      new List<WarehouseItemType>
                                                                      {
                                                                          WarehouseItemType.Booster_HerbalTea,
                                                                          WarehouseItemType.Booster_Vitamins,
                                                                          WarehouseItemType.Booster_Vitamins,
                                                                          WarehouseItemType.Booster_Antibiotics
                                                                      },
                                                                      new List<ResearchCraftType>
                                                                      {
                                                                          ResearchCraftType.Research_BoosterTea
                                                                      },
                                                                      12, 500,
                                                                       new Dictionary<WarehouseItemType, int>
                                                                       {
                                                                           { WarehouseItemType.Booster_Vitamins, 3 }
                                                                       },
                                                                       new List<WarehouseItemType> {
                                                                           WarehouseItemType.Booster_Painkillers,
                                                                       }
,
                                                                      10f
                                                                      );

    /// <summary>
    /// Every ingredient is a Booster_ item that no recipe here produces, so pricing this recipe
    /// never recurses. The two antidepressant entries each add their price once. The recipe is
    /// registered under Research_REMBoost, and both neurostimulant and diazepam list that key as
    /// required research.
    /// </summary>
    static readonly CraftingRecipe remBooster = new CraftingRecipe(WarehouseItemType.Craft_REMBooster,
                                                                      new List<WarehouseItemType>
                                                                      {
                                                                          WarehouseItemType.Booster_Antidepressants,
                                                                          WarehouseItemType.Booster_Antidepressants,
                                                                          WarehouseItemType.Booster_Infusion,
                                                                          WarehouseItemType.Booster_Syringe
                                                                      },
                                                                      new List<ResearchCraftType>
                                                                      {
                                                                          ResearchCraftType.Research_Anaesthetic
                                                                      },
                                                                      17, 3000,
                                                                       new Dictionary<WarehouseItemType, int>()
                                                                       {
                                                                           { WarehouseItemType.Booster_Infusion, 2 },
                                                                           { WarehouseItemType.Booster_Antidepressants, 2 }
                                                                       },
                                                                       new List<WarehouseItemType> {
                                                                           WarehouseItemType.Booster_Antibiotics,
                                                                           WarehouseItemType.Booster_Vitamins,
                                                                           WarehouseItemType.Craft_VitaminComplex
                                                                       }
,
                                                                      10f
                                                                      );

    /// <summary>
    /// This recipe is registered under Research_Aminoacids but yields Craft_AminoAcids. Lookups by
    /// item go through that Result, not through the field name. Its value is 2 × vitamin complex +
    /// antibiotics + herbal tea, and vitamin complex is priced first if it still reads zero. Super
    /// antibiotics lists Research_Aminoacids as its required research.
    /// </summary>
    static readonly CraftingRecipe aminoacidBooster = new CraftingRecipe(WarehouseItemType.Craft_AminoAcids,
                                                                      new List<WarehouseItemType>
                                                                      {
                                                                          WarehouseItemType.Craft_VitaminComplex,
                                                                          WarehouseItemType.Craft_VitaminComplex,
                                                                          WarehouseItemType.Booster_Antibiotics,
                                                                          WarehouseItemType.Booster_HerbalTea
                                                                      },
                                                                      new List<ResearchCraftType>
                                                                      {
                                                                          ResearchCraftType.Research_RehydrationElixir
                                                                      },
                                                                      21, 7500,
                                                                       new Dictionary<WarehouseItemType, int>
                                                                       {
                                                                           { WarehouseItemType.Craft_VitaminComplex, 1 },
                                                                           { WarehouseItemType.Booster_BloodBag, 2 }
                                                                       },
                                                                       new List<WarehouseItemType> {
                                                                           WarehouseItemType.Craft_BoosterTea,
                                                                           WarehouseItemType.Craft_Corticosteroids,
                                                                           WarehouseItemType.Booster_BloodBag,
                                                                           WarehouseItemType.Booster_Infusion
                                                                       }
,
                                                                      10f
                                                                      );

    /// <summary>
    /// Two of the ingredients are crafts, vitamin complex and booster tea, so pricing this recipe
    /// from a cold start can recurse twice: once for each of those that still reads zero. Its
    /// choice list names Craft_CaffeineExtract, which shows that choice entries may be crafted
    /// items; they are still left out of the value sum. No recipe in this table lists
    /// Research_ReinvigoratingElixir as required research.
    /// </summary>
    static readonly CraftingRecipe reinvigoratingElixir = new CraftingRecipe(WarehouseItemType.Craft_ReinvigoratingElixir,
                                                                      new List<WarehouseItemType>
                                                                      {
                                                                          WarehouseItemType.Craft_VitaminComplex,
                                                                          WarehouseItemType.Craft_BoosterTea,
                                                                          WarehouseItemType.Booster_Antidepressants,
                                                                          WarehouseItemType.Booster_Infusion
                                                                      },
                                                                      new List<ResearchCraftType>
                                                                      {
                                                                          ResearchCraftType.Research_Diazepam
                                                                      },
                                                                      18, 5000,
                                                                       new Dictionary<WarehouseItemType, int>()
                                                                       {
                                                                           { WarehouseItemType.Craft_VitaminComplex, 2 }
                                                                       },
                                                                       new List<WarehouseItemType> {
                                                                           WarehouseItemType.Craft_Corticosteroids,
                                                                           WarehouseItemType.Booster_Painkillers,
                                                                           WarehouseItemType.Craft_CaffeineExtract
                                                                       }
,
                                                                      10f
                                                                      );


    /// <summary>
    /// The immunobooster ingredient is itself made from booster tea and vitamin complex. Pricing
    /// this recipe from a cold start can therefore run three recipes deep: omega-3, then
    /// immunobooster, then booster tea and vitamin complex. Its item-count dictionary includes
    /// Craft_AdvancedAntibiotics, a crafted item.
    /// </summary>
    static readonly CraftingRecipe omega3 = new CraftingRecipe(WarehouseItemType.Craft_Omega3,
                                                                      new List<WarehouseItemType>
                                                                      {
                                                                          WarehouseItemType.Craft_Immunobooster,
                                                                          WarehouseItemType.Craft_BoosterTea,
                                                                          WarehouseItemType.Booster_BloodBag,
                                                                          WarehouseItemType.Booster_Syringe
                                                                      },
                                                                      new List<ResearchCraftType>
                                                                      {
                                                                          ResearchCraftType.Research_Neurostimulant
                                                                      },
                                                                      20, 7500,
                                                                       new Dictionary<WarehouseItemType, int>()
                                                                       {
                                                                           { WarehouseItemType.Booster_Vitamins, 3 },
                                                                           { WarehouseItemType.Craft_AdvancedAntibiotics, 1 }
                                                                       },
                                                                       new List<WarehouseItemType> {
                                                                           WarehouseItemType.Craft_VitaminComplex,
                                                                           WarehouseItemType.Craft_Neurostimulant,
                                                                           WarehouseItemType.Booster_Infusion
                                                                       }
,
                                                                      12f
                                                                      );



    /// <summary>
    /// Its value is 2 × painkillers + vitamins + booster tea. It is registered under
    /// Research_Anaesthetic, which REM booster, beta blocker and caffeine extract all list as
    /// required research. Its product, Craft_Anaesthetic, is an ingredient of diazepam and a choice
    /// entry of calcium blockers.
    /// </summary>
    static readonly CraftingRecipe anaesthetic = new CraftingRecipe(WarehouseItemType.Craft_Anaesthetic,
                                                                      new List<WarehouseItemType>
                                                                      {
                                                                          WarehouseItemType.Booster_Painkillers,
                                                                          WarehouseItemType.Booster_Painkillers,
                                                                          WarehouseItemType.Booster_Vitamins,
                                                                          WarehouseItemType.Craft_BoosterTea
                                                                      },
                                                                      new List<ResearchCraftType>
                                                                      {
                                                                          ResearchCraftType.Research_VitaminComplex
                                                                      },
                                                                      14, 1500,
                                                                       new Dictionary<WarehouseItemType, int>
                                                                       {
                                                                           { WarehouseItemType.Booster_Painkillers, 1 },
                                                                           { WarehouseItemType.Booster_Antidepressants, 1 }
                                                                       },
                                                                       new List<WarehouseItemType> {
                                                                           WarehouseItemType.Booster_Antidepressants,
                                                                           WarehouseItemType.Booster_HerbalTea
                                                                       },
                                                                      12f
                                                                      );

    /// <summary>
    /// Both craft ingredients are made only from items no recipe produces, so this recursion stops
    /// one level down. Worked example: with herbal tea at 10, vitamins at 15 and antibiotics at 20,
    /// booster tea sums to 10+10+15+15 = 50 and vitamin complex to 10+15+15+20 = 60. This recipe
    /// then comes to 50+10+15+60 = 135.
    /// </summary>
    static readonly CraftingRecipe immunobooster = new CraftingRecipe(WarehouseItemType.Craft_Immunobooster,
                                                                      new List<WarehouseItemType>
                                                                      {
                                                                          WarehouseItemType.Craft_BoosterTea,
                                                                          WarehouseItemType.Booster_HerbalTea,
                                                                          WarehouseItemType.Booster_Vitamins,
                                                                          WarehouseItemType.Craft_VitaminComplex
                                                                      },
                                                                      new List<ResearchCraftType>
                                                                      {
                                                                          ResearchCraftType.Research_VitaminComplex
                                                                      },
                                                                      15, 1500,
                                                                       new Dictionary<WarehouseItemType, int>
                                                                       {
                                                                           { WarehouseItemType.Craft_VitaminComplex, 1 },
                                                                           { WarehouseItemType.Craft_BoosterTea, 1 }
                                                                       },
                                                                       new List<WarehouseItemType> {
                                                                           WarehouseItemType.Booster_Antibiotics,
                                                                       },
                                                                      12f
                                                                      );

    /// <summary>
    /// Caffeine extract is an ingredient here, and it is made with two booster teas. The cold-start
    /// price chain is therefore neurostimulant, then caffeine extract, then booster tea. The
    /// trailing comma after the last vitamins entry is legal in a C# collection initializer and
    /// adds no entry, so the list still holds four items.
    /// </summary>
    static readonly CraftingRecipe neurostimulant = new CraftingRecipe(WarehouseItemType.Craft_Neurostimulant,
                                                                      new List<WarehouseItemType>
                                                                      {
                                                                          WarehouseItemType.Craft_CaffeineExtract,
                                                                          WarehouseItemType.Craft_BoosterTea,
                                                                          WarehouseItemType.Booster_Vitamins,
                                                                          WarehouseItemType.Booster_Vitamins,
                                                                      },
                                                                      new List<ResearchCraftType>
                                                                      {
                                                                          ResearchCraftType.Research_BetaBlocker,
                                                                          ResearchCraftType.Research_REMBoost
                                                                      },
                                                                      17, 3000,
                                                                       new Dictionary<WarehouseItemType, int>
                                                                       {
                                                                           { WarehouseItemType.Booster_Infusion, 2 },
                                                                           { WarehouseItemType.Craft_BoosterTea, 1 }
                                                                       },
                                                                       new List<WarehouseItemType> {
                                                                           WarehouseItemType.Booster_Antidepressants,
                                                                           WarehouseItemType.Booster_BloodBag,
                                                                           WarehouseItemType.Booster_Infusion
                                                                       },
                                                                      12f
                                                                      );

    /// <summary>
    /// It lists two research types, Anaesthetic and AdvancedAntibiotics. Its product,
    /// Craft_BetaBlocker, is the first ingredient of calcium blockers, so this recipe is priced
    /// before calcium blockers whenever its price still reads zero.
    /// </summary>
    static readonly CraftingRecipe betaBlocker = new CraftingRecipe(WarehouseItemType.Craft_BetaBlocker,
                                                                      new List<WarehouseItemType>
                                                                      {
                                                                          WarehouseItemType.Craft_VitaminComplex,
                                                                          WarehouseItemType.Booster_Vitamins,
                                                                          WarehouseItemType.Booster_Infusion,
                                                                          WarehouseItemType.Booster_BloodBag
                                                                      },
                                                                      new List<ResearchCraftType>
                                                                      {
                                                                         ResearchCraftType.Research_Anaesthetic,
                                                                         ResearchCraftType.Research_AdvancedAntibiotics
                                                                      },
                                                                      16, 2000,
                                                                       new Dictionary<WarehouseItemType, int>
                                                                       {
                                                                           { WarehouseItemType.Booster_Infusion, 1 },
                                                                           { WarehouseItemType.Booster_Vitamins, 2 }
                                                                       },
                                                                       new List<WarehouseItemType> {
                                                                           WarehouseItemType.Craft_Corticosteroids
                                                                       },
                                                                      12f
                                                                      );

    /// <summary>
    /// Its value is 2 × antidepressants + anaesthetic + herbal tea. Anaesthetic in turn needs
    /// booster tea, so the cold-start chain is diazepam, then anaesthetic, then booster tea.
    /// Rehydration elixir and reinvigorating elixir both list Research_Diazepam.
    /// </summary>
    static readonly CraftingRecipe diazepam = new CraftingRecipe(WarehouseItemType.Craft_Diazepam,
                                                                      new List<WarehouseItemType>
                                                                      {
                                                                          WarehouseItemType.Booster_Antidepressants,
                                                                          WarehouseItemType.Booster_Antidepressants,
                                                                          WarehouseItemType.Craft_Anaesthetic,
                                                                          WarehouseItemType.Booster_HerbalTea
                                                                      },
                                                                      new List<ResearchCraftType>
                                                                      {
                                                                         ResearchCraftType.Research_CaffeineExtract,
                                                                         ResearchCraftType.Research_REMBoost
                                                                      },
                                                                      18, 3000,
                                                                       new Dictionary<WarehouseItemType, int>
                                                                       {
                                                                           { WarehouseItemType.Craft_Anaesthetic, 1 },
                                                                           { WarehouseItemType.Booster_Vitamins, 3 }
                                                                       },
                                                                       new List<WarehouseItemType> {
                                                                           WarehouseItemType.Booster_Infusion,
                                                                           WarehouseItemType.Craft_REMBooster,
                                                                           WarehouseItemType.Craft_BoosterTea
                                                                       },
                                                                      12f
                                                                      );

    /// <summary>
    /// The corticosteroids ingredient itself needs booster tea, so pricing from a cold start runs
    /// three recipes deep. The two herbal tea entries each add their price once.
    /// </summary>
    static readonly CraftingRecipe advancedAntibiotics = new CraftingRecipe(WarehouseItemType.Craft_AdvancedAntibiotics,
                                                                      new List<WarehouseItemType>
                                                                      {
                                                                          WarehouseItemType.Craft_Corticosteroids,
                                                                          WarehouseItemType.Booster_Antibiotics,
                                                                          WarehouseItemType.Booster_HerbalTea,
                                                                          WarehouseItemType.Booster_HerbalTea
                                                                      },
                                                                      new List<ResearchCraftType>
                                                                      {
                                                                         ResearchCraftType.Research_Corticosteroids
                                                                      },
                                                                      15, 1000,
                                                                       new Dictionary<WarehouseItemType, int>
                                                                       {
                                                                           { WarehouseItemType.Booster_Painkillers, 3 }
                                                                       },
                                                                       new List<WarehouseItemType> {
                                                                           WarehouseItemType.Craft_VitaminComplex,
                                                                           WarehouseItemType.Booster_Infusion,
                                                                       },
                                                                      12f
                                                                      );

    /// <summary>
    /// The advanced antibiotics ingredient gives the longest price chain in the table: super
    /// antibiotics, advanced antibiotics, corticosteroids, booster tea, four recipes deep.
    /// Craft_Immunobooster appears in both the item-count dictionary and the choice list.
    /// </summary>
    static readonly CraftingRecipe superAntibiotics = new CraftingRecipe(WarehouseItemType.Craft_SuperAntiboitics,
                                                                      new List<WarehouseItemType>
                                                                      {
                                                                          WarehouseItemType.Craft_AdvancedAntibiotics,
                                                                          WarehouseItemType.Booster_Antibiotics,
                                                                          WarehouseItemType.Booster_BloodBag,
                                                                          WarehouseItemType.Booster_Syringe
                                                                      },
                                                                      new List<ResearchCraftType>
                                                                      {
                                                                         ResearchCraftType.Research_Aminoacids
                                                                      },
                                                                      22, 7500,
                                                                       new Dictionary<WarehouseItemType, int>
                                                                       {
                                                                           { WarehouseItemType.Booster_Antibiotics, 3 },
                                                                           { WarehouseItemType.Craft_Immunobooster, 1 }
                                                                       },
                                                                       new List<WarehouseItemType> {
                                                                           WarehouseItemType.Booster_Infusion,
                                                                           WarehouseItemType.Booster_Painkillers,
                                                                           WarehouseItemType.Craft_Neurostimulant,
                                                                           WarehouseItemType.Craft_Immunobooster
                                                                       },
                                                                       20f
                                                                      );

    /// <summary>
    /// It lists Neurostimulant and RehydrationElixir as research; the trailing comma after the
    /// second adds nothing. Its choice list has five entries, the longest of any recipe here. The
    /// beta blocker ingredient pulls vitamin complex pricing in underneath it.
    /// </summary>
    static readonly CraftingRecipe calciumBlockers = new CraftingRecipe(WarehouseItemType.Craft_CalciumBlockers,
                                                                      new List<WarehouseItemType>
                                                                      {
                                                                          WarehouseItemType.Craft_BetaBlocker,
                                                                          WarehouseItemType.Craft_VitaminComplex,
                                                                          WarehouseItemType.Booster_Painkillers,
                                                                          WarehouseItemType.Booster_Painkillers
                                                                      },
                                                                      new List<ResearchCraftType>
                                                                      {
                                                                         ResearchCraftType.Research_Neurostimulant,
                                                                         ResearchCraftType.Research_RehydrationElixir,
                                                                      },
                                                                      25, 10000,
                                                                       new Dictionary<WarehouseItemType, int>
                                                                       {
                                                                           { WarehouseItemType.Booster_BloodBag, 2 },
                                                                           { WarehouseItemType.Craft_Corticosteroids, 1 }
                                                                       },
                                                                       new List<WarehouseItemType> {
                                                                           WarehouseItemType.Booster_Infusion,
                                                                           WarehouseItemType.Craft_AminoAcids,
                                                                           WarehouseItemType.Booster_Painkillers,
                                                                           WarehouseItemType.Craft_Anaesthetic,
                                                                           WarehouseItemType.Craft_CaffeineExtract
                                                                       },
                                                                       20f
                                                                      );

    /// <summary>
    /// This is declared last, yet neurostimulant uses its product as an ingredient, and
    /// reinvigorating elixir and calcium blockers name it as a choice entry. Declaration order does
    /// not matter for pricing. All recipe fields exist before the static constructor body runs, and
    /// the recursion in CalculateRecipeValue prices dependencies on demand.
    /// </summary>
    static readonly CraftingRecipe caffeineExtract = new CraftingRecipe(WarehouseItemType.Craft_CaffeineExtract,
                                                                      new List<WarehouseItemType>
                                                                      {
                                                                          WarehouseItemType.Booster_Syringe,
                                                                          WarehouseItemType.Booster_Antidepressants,
                                                                          WarehouseItemType.Craft_BoosterTea,
                                                                          WarehouseItemType.Craft_BoosterTea
                                                                      },
                                                                      new List<ResearchCraftType>
                                                                      {
                                                                           ResearchCraftType.Research_Immunobooster,
                                                                           ResearchCraftType.Research_Anaesthetic
                                                                      },
                                                                      16, 2000,
                                                                       new Dictionary<WarehouseItemType, int>
                                                                       {
                                                                           { WarehouseItemType.Booster_Antidepressants, 2 },
                                                                           { WarehouseItemType.Craft_BoosterTea, 1 }
                                                                       },
                                                                       new List<WarehouseItemType> {
                                                                           WarehouseItemType.Craft_AdvancedAntibiotics,
                                                                           WarehouseItemType.Craft_Corticosteroids,
                                                                           WarehouseItemType.Booster_Infusion,
                                                                       },
                                                                      20f
                                                                      );

    /// <summary>
    /// Every getter and both setup passes read this map. C# runs the static constructor before any
    /// static member is first used, so callers outside the class never see it unfilled.
    /// </summary>
    public static Dictionary<ResearchCraftType, CraftingRecipe> ResearchCraftDefinitions;

    /// <summary>
    /// Static field initializers run before this body, so every recipe object exists when
    /// registration starts. The two calls must stay in this order, because pricing walks the
    /// dictionary and looks recipes up by key. If either step throws, for instance on a duplicate
    /// Add, the runtime wraps the error in a TypeInitializationException and the class stays
    /// unusable for the rest of the run.
    /// </summary>
    static CraftingDefinition()
    {
        CreateItemDefinitions();
        CalculateRecipeFields();
    }

    /// <summary>
    /// Builds the research-type-to-recipe map, then tells each recipe which key it was stored
    /// under.
    /// </summary>
    static void CreateItemDefinitions()
    {
        // Passing the custom comparer makes key matching and hashing go through
        // ResearchCraftItemComparer. Assigning a new dictionary drops any earlier contents.
        ResearchCraftDefinitions = new Dictionary<ResearchCraftType, CraftingRecipe>(new ResearchCraftItemComparer());

        // Dictionary.Add throws ArgumentException on a repeated key, so each research type may be
        // registered only once. Here each of the seventeen recipe fields is registered exactly
        // once, and their results are all distinct, which keeps the reverse lookup in
        // GetItemCraftingRecipe unambiguous.
        ResearchCraftDefinitions.Add(ResearchCraftType.Research_BoosterTea, boosterTea);
        ResearchCraftDefinitions.Add(ResearchCraftType.Research_VitaminComplex, vitaminComplex);
        ResearchCraftDefinitions.Add(ResearchCraftType.Research_Corticosteroids, corticosteroids);
        ResearchCraftDefinitions.Add(ResearchCraftType.Research_RehydrationElixir, rehydrationElixir);
        ResearchCraftDefinitions.Add(ResearchCraftType.Research_ReinvigoratingElixir, reinvigoratingElixir);

        ResearchCraftDefinitions.Add(ResearchCraftType.Research_REMBoost, remBooster);
        ResearchCraftDefinitions.Add(ResearchCraftType.Research_Aminoacids, aminoacidBooster);
        ResearchCraftDefinitions.Add(ResearchCraftType.Research_Omega3, omega3);

        ResearchCraftDefinitions.Add(ResearchCraftType.Research_Anaesthetic, anaesthetic);
        ResearchCraftDefinitions.Add(ResearchCraftType.Research_Immunobooster, immunobooster);
        ResearchCraftDefinitions.Add(ResearchCraftType.Research_Neurostimulant, neurostimulant);
        ResearchCraftDefinitions.Add(ResearchCraftType.Research_AdvancedAntibiotics, advancedAntibiotics);
        ResearchCraftDefinitions.Add(ResearchCraftType.Research_BetaBlocker, betaBlocker);
        ResearchCraftDefinitions.Add(ResearchCraftType.Research_Diazepam, diazepam);

        ResearchCraftDefinitions.Add(ResearchCraftType.Research_SuperAntibiotics, superAntibiotics);
        ResearchCraftDefinitions.Add(ResearchCraftType.Research_CalciumBlockers, calciumBlockers);
        ResearchCraftDefinitions.Add(ResearchCraftType.Research_CaffeineExtract, caffeineExtract);

        // CraftingRecipe is a reference type: it is compared to null and has a property set
        // through pair.Value. So this write lands on the same instance the static field holds.
        // Changing a recipe's property leaves the dictionary itself untouched, so the enumeration
        // stays valid.
        foreach (KeyValuePair<ResearchCraftType, CraftingRecipe> pair in ResearchCraftDefinitions)
        {
            pair.Value.RecipeType = pair.Key;
        }
    }

    /// <summary>
    /// This is public, so the pricing pass can be run again after startup. On a later call, no
    /// ingredient that already has a non-zero price is recomputed first. Each recipe then sums
    /// whatever its craft ingredients hold at that moment, which makes the outcome follow the
    /// dictionary's enumeration order.
    /// </summary>
    public static void CalculateRecipeFields()
    {
        // Writing recipe values and item prices inside this loop does not modify the dictionary,
        // so enumeration is not invalidated.
        foreach (KeyValuePair<ResearchCraftType, CraftingRecipe> pair in ResearchCraftDefinitions)
        {
            ResearchCraftType recipeType = pair.Key;
            // A recipe already priced during an earlier recursive call is summed again here. With
            // unchanged ingredient prices, the second sum equals the first.
            CalculateRecipeValue(recipeType);
        }
    }

    /// <summary>
    /// Sums the current price of each entry in the recipe's Ingredients list, so a duplicated entry
    /// adds its price once per occurrence. The item-count dictionary and the choice list play no
    /// part. UpdateRecipe stores the total on the recipe and on the result item's definition. The
    /// method returns nothing; its effect is those two writes.
    /// </summary>
    static void CalculateRecipeValue(ResearchCraftType recipeType)
    {
        // An empty ingredient list would leave this at 0. No recipe in this table has one.
        float sum = 0;
        // A type with no registered recipe yields null here after an error is logged, while the
        // loop below reads from the recipe. Callers, including the recursive call, must therefore
        // pass a registered type.
        CraftingRecipe recipe = GetCraftRecipeDefinition(recipeType);

        for (int i = 0; i < recipe.Ingredients.Count; i++)
        {
            WarehouseItemType item = recipe.Ingredients[i];
            // The price is read fresh for every entry. An ingredient already priced by recursion
            // earlier in this same loop, such as the second booster tea in rehydration elixir, is
            // therefore read directly without recursing again.
            float itemValue = WarehouseItemDefinition.GetItemPrice(item);

            // A zero price is taken to mean the item has not been priced yet, so the recipe that
            // makes it is priced first. Precondition: every ingredient whose price reads zero must
            // be the Result of a registered recipe; otherwise GetItemCraftingRecipe gives None,
            // which has no entry in the map. Example: pricing corticosteroids while booster tea
            // still reads 0 looks up Research_BoosterTea, prices it from its four base items, then
            // re-reads that price.
            if (itemValue == 0)
            {
                //Recurse
                ResearchCraftType newRecipeType = GetItemCraftingRecipe(item);
                // Recursion depth follows the craft-inside-craft chains. The longest here spans
                // four recipes: super antibiotics, advanced antibiotics, corticosteroids, booster
                // tea.
                CalculateRecipeValue(newRecipeType);
                // The price is re-read here because CalculateRecipeValue returns nothing and
                // publishes its result only through UpdateRecipe's write to the item definition.
                itemValue = WarehouseItemDefinition.GetItemPrice(item);
            }
            sum += itemValue;
        }

        // The value is written only after every ingredient has been summed, so the result item's
        // price goes straight from its prior value to the full total with no partial sum stored in
        // between.
        UpdateRecipe(recipe, sum);
    }

    /// <summary>
    /// Stores the value in two places: on the recipe, where GetRecipeValue reads it, and on the
    /// warehouse definition of the item the recipe yields. The recursive step in
    /// CalculateRecipeValue re-reads the price through GetItemPrice right after this runs.
    /// </summary>
    static void UpdateRecipe(CraftingRecipe recipe, float value)
    {
        recipe.Value = value;
        // Each recipe's Result needs a warehouse item definition for this write to have a target.
        WarehouseItemDefinition def = WarehouseItemDefinition.GetItemDefinition(recipe.Result);
        def.Price = value;
    }

    /// <summary>
    /// This is the central lookup behind every getter. ContainsKey followed by the indexer hashes
    /// the key twice through ResearchCraftItemComparer. A miss logs an error through Unity's
    /// Debug.LogError and returns null, and each caller picks its own fallback.
    /// </summary>
    public static CraftingRecipe GetCraftRecipeDefinition(ResearchCraftType researchType)
    {
        if (ResearchCraftDefinitions.ContainsKey(researchType))
            return ResearchCraftDefinitions[researchType];

        Debug.LogError("No crafting (research) item definition for " + researchType);
        return null;
    }

    /// <summary>
    /// Returns -1 for an unregistered type, so callers can tell a miss apart from any stored guess
    /// time.
    /// </summary>
    public static float GetRecipeGuessTime(ResearchCraftType itemType)
    {
        CraftingRecipe def = GetCraftRecipeDefinition(itemType);
        if (def == null)
            return -1;

        return def.ResearchGuessTime;
    }

    /// <summary>
    /// Returns null on a miss. Otherwise it returns the recipe's Ingredients member, the same one
    /// CalculateRecipeValue sums over, with duplicates kept as separate entries.
    /// </summary>
    public static List<WarehouseItemType> GetIngredients(ResearchCraftType craftType)
    {
        CraftingRecipe recipe = GetCraftRecipeDefinition(craftType);
        if (recipe == null)
            return null;

        return recipe.Ingredients;
    }

    /// <summary>
    /// Returns null on a miss, matching GetIngredients. A registered recipe returns its choice
    /// list, which may mix Booster_ items with crafted items.
    /// </summary>
    public static List<WarehouseItemType> GetResearchChoiceIngredients(ResearchCraftType craftType)
    {
        CraftingRecipe recipe = GetCraftRecipeDefinition(craftType);
        if (recipe == null)
            return null;

        return recipe.ResearchChoiceIngredients;
    }

    /// <summary>
    /// Keys are items and values are counts, so a caller reads how many of each item is needed
    /// rather than a flat list. Returns null on a miss.
    /// </summary>
    public static Dictionary<WarehouseItemType, int> GetResearchUnlockIngredients(ResearchCraftType craftType)
    {
        CraftingRecipe recipe = GetCraftRecipeDefinition(craftType);
        if (recipe == null)
            return null;

        return recipe.UnlockIngredients;
    }

    /// <summary>
    /// Returns -1 on a miss, the same sentinel GetRecipeGuessTime uses.
    /// </summary>
    public static int GetResearchUnlockLevel(ResearchCraftType craftType)
    {
        CraftingRecipe recipe = GetCraftRecipeDefinition(craftType);
        if (recipe == null)
            return -1;

        return recipe.UnlockLevel;
    }

    /// <summary>
    /// Returns 0 on a miss, so a zero result alone does not show whether the type was registered;
    /// only the logged error does.
    /// </summary>
    public static int GetResearchUnlockPrice(ResearchCraftType craftType)
    {
        CraftingRecipe recipe = GetCraftRecipeDefinition(craftType);
        if (recipe == null)
            return 0;
        return recipe.UnlockPrice;
    }

    /// <summary>
    /// Returns the sum last stored by CalculateRecipeValue. A miss also returns 0, the same number
    /// an empty ingredient list would produce.
    /// </summary>
    public static float GetRecipeValue(ResearchCraftType craftType)
    {
        CraftingRecipe recipe = GetCraftRecipeDefinition(craftType);
        if (recipe == null)
            return 0;
        return recipe.Value;
    }

    /// <summary>
    /// Returns null on a miss. Otherwise it returns the research types this recipe lists, each of
    /// which is a key that can be passed back into these getters.
    /// </summary>
    public static List<ResearchCraftType> GetRecipeRequiredTechs(ResearchCraftType craftType)
    {
        CraftingRecipe recipe = GetCraftRecipeDefinition(craftType);
        if (recipe == null)
            return null;
        return recipe.ResearchRequiredTechs;
    }

    /// <summary>
    /// Reverse lookup from a product item to the research type that makes it. It scans every
    /// recipe, so the cost grows with the number of recipes. Results are distinct in this table, so
    /// at most one key can match.
    /// </summary>
    public static ResearchCraftType GetItemCraftingRecipe(WarehouseItemType whItem)
    {
        foreach (KeyValuePair<ResearchCraftType, CraftingRecipe> pair in ResearchCraftDefinitions)
        {
            CraftingRecipe recipe = pair.Value;
            if (recipe.Result == whItem)
                return pair.Key;
        }
        // Reached for any item no recipe yields, including every Booster_ item used as an
        // ingredient here.
        return ResearchCraftType.None;
    }

    /// <summary>
    /// True exactly when a registered recipe has this item as its Result. Each call costs a full
    /// scan through GetItemCraftingRecipe.
    /// </summary>
    public static bool IsItemCraftable(WarehouseItemType whItem)
    {
        if (GetItemCraftingRecipe(whItem) == ResearchCraftType.None)
            return false;
        else
            return true;
    }
}
