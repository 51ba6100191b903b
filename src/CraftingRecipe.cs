/*
 * Stores one craftable item's recipe: the resulting item, its crafting ingredients, the recipes
 * that must be discovered first, and the level, price and items needed to unlock research. The
 * constructor replaces null collections with empty ones and folds every ingredient into the
 * research choice list. The nested comparer treats two recipes as equal when they produce the same
 * item.
 */
using UnityEngine;
using System.Collections.Generic;

public class CraftingRecipe
{
    public ResearchCraftType        RecipeType;
    public WarehouseItemType        Result;
    public List<WarehouseItemType>  Ingredients;
    public List<ResearchCraftType>  ResearchRequiredTechs;

    public int                      UnlockLevel;
    public int                      UnlockPrice;
    public float                    Value;

    public Dictionary<WarehouseItemType, int> UnlockIngredients;
    public List<WarehouseItemType> ResearchChoiceIngredients;
    public float ResearchGuessTime;


    public CraftingRecipe(WarehouseItemType craftingItemType,
                            List<WarehouseItemType> ingredients,
                            List<ResearchCraftType> researchRequiredTechs,
                            int unlockLevel,
                            int unlockPrice,
                            Dictionary<WarehouseItemType, int> unlockIngredients,
                            List<WarehouseItemType> researchChoiceIngredients,
                            float guessTime)
    {
        Result          = craftingItemType;
        Ingredients     = ingredients;
        if(Ingredients == null)
        {
            Ingredients = new List<WarehouseItemType>();
        }
        ResearchRequiredTechs   = researchRequiredTechs;
        if(ResearchRequiredTechs == null)
        {
            ResearchRequiredTechs = new List<ResearchCraftType>();
        }
        UnlockLevel     = unlockLevel;
        UnlockPrice     = unlockPrice;
        UnlockIngredients = unlockIngredients;
        if(UnlockIngredients == null)
        {
            UnlockIngredients = new Dictionary<WarehouseItemType, int>();
        }
        ResearchChoiceIngredients = researchChoiceIngredients;
        if(ResearchChoiceIngredients == null)
        {
            ResearchChoiceIngredients = new List<WarehouseItemType>();
        }
        // Adds each real ingredient to the research choices once, so every ingredient is always
        // offered as a choice. The field holds the caller's list, so that list gains these entries
        // too.
        for(int i = 0; i < Ingredients.Count; i++)
        {
            if(!ResearchChoiceIngredients.Contains(Ingredients[i]))
            {
                ResearchChoiceIngredients.Add(Ingredients[i]);
            }
        }
        ResearchGuessTime = guessTime;
    }

    public class CraftingRecipeComparer : IEqualityComparer<CraftingRecipe>
    {
        public bool Equals( CraftingRecipe x, CraftingRecipe y )
        {
            return x.Result == y.Result;
        }

        /// <summary>
        /// Hashes by the result's underlying enum value, which matches Equals comparing only
        /// Result.
        /// </summary>
        public int GetHashCode( CraftingRecipe obj )
        {
            return (int)( obj.Result );
        }
    }
}
