/*
 * Runs the player's crafting and recipe research through a lazily created singleton. A static
 * constructor caches one recipe per ResearchCraftType. Init must run before anything else because
 * it allocates the production components, the research slot and the four guess slots. Research
 * goes in order: TryToBeginResearch picks and pays for a recipe, SetItemGuess fills the slots,
 * BeginGuessCycle spends one energy point and starts the ResearchSlot timer, and FinishGuessCycle
 * scores the guess and completes the research once every ingredient is matched. Energy, capped at
 * 5, regains one point whenever NextEnergyTimer finishes, which UpdateStep checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using AlleTro.Analytics;

public class ResearchCraftManager
{
    private static ResearchCraftManager instance;
    public static ResearchCraftManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ResearchCraftManager();
            }
            return instance;
        }
    }

    private static Dictionary<ResearchCraftType, CraftingRecipe> definedRecipes;
    /// <summary>
    /// Fills the recipe table for every enum value except None, so GetCraftingRecipe returns null
    /// for None.
    /// </summary>
    static ResearchCraftManager()
    {
        definedRecipes = new Dictionary<ResearchCraftType, CraftingRecipe>(new ResearchCraftComparer());
        IEnumerable<ResearchCraftType> types = EnumUtil.GetValues<ResearchCraftType>();

        foreach (ResearchCraftType type in types)
        {
            if(type == ResearchCraftType.None)
            {
                continue;
            }
            CraftingRecipe recipe = CraftingDefinition.GetCraftRecipeDefinition(type);
            definedRecipes[type] = recipe;
        }
    }

    /// <summary>
    /// Separate production components for timed and instant boosters, each with its own slot unlock
    /// costs.
    /// </summary>
    public WarehouseProductionComponent TimedProduction;
    public WarehouseProductionComponent InstantProduction;

    public HashSet<ResearchCraftType> DiscoveredRecipes;

    public ResearchCraftType ItemBeingResearched;
    /// <summary>
    /// The current guess, one ingredient per slot; WarehouseItemType.NONE marks an empty slot.
    /// </summary>
    private WarehouseItemType[] researchGuessItems;

    /// <summary>
    /// Past guesses for the current research, oldest first, capped at 15 by AddPreviousGuess.
    /// </summary>
    public List<List<WarehouseItemType>> PreviousGuesses;

    public int                          Energy;
    public TimeObject                   NextEnergyTimer;

    public ResearchSlot                 ResearchSlot;


    public void Init()
    {
        DiscoveredRecipes = new HashSet<ResearchCraftType>();


        TimedProduction = new WarehouseProductionComponent(WarehouseProductionType.TimedBoosters, 1, GalvoviaSettings.MaxCraftingProductionSlots, GalvoviaSettings.BoosterLabSlotUnlockCosts);
        InstantProduction = new WarehouseProductionComponent(WarehouseProductionType.InstantBoosters, 1, GalvoviaSettings.MaxCraftingProductionSlots, GalvoviaSettings.PharmaFactorySlotUnlockCosts);
        ResearchSlot = new ResearchSlot();

        int maxGuesses = 4;
        researchGuessItems = new WarehouseItemType[maxGuesses];

        PreviousGuesses = new List<List<WarehouseItemType>>();

        // Energy starts full at 5, and the timer starts with its start and end both set to now.
        Energy = 5;
        NextEnergyTimer = new TimeObject(TimeManager.Now, TimeManager.Now);
    }

    public void UpdateStep()
    {
        UpdateEnergy();
    }

    /// <summary>
    /// Resets research and production state but leaves Energy and its timer as they are.
    /// </summary>
    public void Clear()
    {
        ItemBeingResearched = ResearchCraftType.None;

        DiscoveredRecipes.Clear();

        TimedProduction.Clear();
        InstantProduction.Clear();

        PreviousGuesses.Clear();

        ClearCurrentGuess();
    }

    #region Recipes & Warehouse Items

    public static CraftingRecipe GetCraftingRecipe(ResearchCraftType recipeType)
    {
        if(definedRecipes.ContainsKey(recipeType))
        {
            return definedRecipes[recipeType];
        }
        return null;
    }

    /// <summary>
    /// Ingredients are taken from the warehouse only after the production component accepts the
    /// item, so a refused production costs nothing. The analytics event reports the ingredients
    /// that were consumed.
    /// </summary>
    public bool TryToCraft(WarehouseProductionComponent production, CraftingRecipe recipe)
    {
        if(production == null)
        {
            return false;
        }
        if(recipe == null)
        {
            return false;
        }
        if(!AreIngredientsStocked(recipe))
        {
            return false;
        }

        if(production.TryToProduce(recipe.Result))
        {
            // Consume Ingredients
            Dictionary<WarehouseItemType, int> ingredientDict = recipe.Ingredients.FrequencyDict();
            Warehouse.PlayerWarehouse.RemoveItems(ingredientDict);
            Dictionary<string, Dictionary<string, string>> eventParams = EventDefinitions.CreatePurchaseParams(
                "Crafting",
                "CraftingStarted",
                recipe.RecipeType.ToString(),
                EventDefinitions.GetWarehouseItemParams(ingredientDict));
            AnalyticsManager.SendAlleTroBalanceChangeEvent(eventParams);

            return true;
        }

        return false;
    }

    public bool AreIngredientsStocked(CraftingRecipe recipe)
    {
        if(recipe == null)
        {
            return false;
        }

        Dictionary<WarehouseItemType, int> ingredientDict = recipe.Ingredients.FrequencyDict();

        if (!Warehouse.PlayerWarehouse.ItemStockCheck(ingredientDict))
        {
            return false;
        }

        return true;
    }
    #endregion

    #region Research
    public bool IsRecipeDiscovered(ResearchCraftType recipeType)
    {
        if(DiscoveredRecipes == null)
        {
            return false;
        }
        return DiscoveredRecipes.Contains(recipeType);
    }

    /// <summary>
    /// A recipe is researchable only when it is not yet discovered, has a definition, has all its
    /// required techs discovered, and the current player's level reaches its unlock level.
    /// </summary>
    public bool IsRecipeResearchable(ResearchCraftType recipeType)
    {
        if(DiscoveredRecipes == null)
        {
            return false;
        }
        if(IsRecipeDiscovered(recipeType))
        {
            return false;
        }

        CraftingRecipe recipe = CraftingDefinition.GetCraftRecipeDefinition(recipeType);
        if(recipe == null)
        {
            return false;
        }

        for(int i = 0; i < recipe.ResearchRequiredTechs.Count; i++)
        {
            if(!IsRecipeDiscovered(recipe.ResearchRequiredTechs[i]))
            {
                return false;
            }
        }
        if(!IsRecipeLevelUnlocked(recipeType, PlayerProfile.CurrentPlayer.Level))
        {
            return false;
        }

        return true;
    }

    public bool IsRecipeLevelUnlocked(ResearchCraftType recipeType, int playerLevel)
    {
        if(DiscoveredRecipes == null)
        {
            return false;
        }
        // A negative unlock level means the recipe is never unlocked by level.
        int unlockLevel = CraftingDefinition.GetResearchUnlockLevel(recipeType);
        if(unlockLevel < 0)
        {
            return false;
        }
        if(playerLevel >= unlockLevel)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Both the regular-currency price and the unlock ingredients must be covered; nothing is spent
    /// here.
    /// </summary>
    public bool CanAffordRecipe(ResearchCraftType recipeType)
    {
        if(DiscoveredRecipes == null)
        {
            return false;
        }

        // Check money
        int unlockPrice = CraftingDefinition.GetResearchUnlockPrice(recipeType);
        if(!PlayerProfile.CurrentPlayer.CanPay(unlockPrice, Currency.Regular))
        {
            return false;
        }

        Dictionary<WarehouseItemType, int> ingredients = CraftingDefinition.GetResearchUnlockIngredients(recipeType);
        if(!Warehouse.PlayerWarehouse.ItemStockCheck(ingredients))
        {
            return false;
        }
        
        return true;
    }

    /// <summary>
    /// With priceCheck false the cost is skipped and research starts without payment. Otherwise
    /// affordability is checked first, so nothing is spent unless both the price and the
    /// ingredients are covered.
    /// </summary>
    public bool TryToBeginResearch(ResearchCraftType recipeType, bool priceCheck = true)
    {
        if (!IsRecipeResearchable(recipeType))
        {
            return false;
        }

        if (priceCheck)
        {
            if(!CanAffordRecipe(recipeType))
            {
                return false;
            }
            // Pay
            int unlockPrice = CraftingDefinition.GetResearchUnlockPrice(recipeType);
            PlayerProfile.CurrentPlayer.Pay(unlockPrice, Currency.Regular);
            UIController.Instance.PlayerReceivedMoney(-unlockPrice);
            // Consume Ingredients
            Dictionary<WarehouseItemType, int> ingredients = CraftingDefinition.GetResearchUnlockIngredients(recipeType);
            Warehouse.PlayerWarehouse.RemoveItems(ingredients);
            // Analytics
            string[] eventParams = EventDefinitions.GetMoneyParams(unlockPrice).Concat(EventDefinitions.GetWarehouseItemParams(ingredients)).ToArray();
            Dictionary<string, Dictionary<string, string>> additionalParams = EventDefinitions.CreatePurchaseParams(
                "Research",
                "ResearchStarted",
                recipeType.ToString(),
                eventParams);
            AnalyticsManager.SendAlleTroBalanceChangeEvent(additionalParams);
        }

        ItemBeingResearched = recipeType;

        return true;
    }


    /* Research Guess Pre-Logic */
    public bool IsResearchUnderway()
    {
        return ItemBeingResearched != ResearchCraftType.None;
    }

    /// <summary>
    /// Both conditions must hold, and one energy point is spent only when the cycle actually
    /// starts. The guess slots stay filled until FinishGuessCycle.
    /// </summary>
    public bool BeginGuessCycle()
    {
        if (HasEnergyForResearchGuess() && AllGuessIngredientsFilled())
        {
            Energy--;
            ResearchSlot.BeginResearch(ItemBeingResearched);
            return true;
        }
        return false;
    }

    public void FinishGuessCycle()
    {
        // ResearchCountdown
        if(ResearchSlot != null)
        {
            ResearchSlot.Clear();
        }

        List<WarehouseItemType> recipeIngredients = CraftingDefinition.GetIngredients(ItemBeingResearched);
        // Copies the guess into a new list so the history entry survives the slot reset below.
        List<WarehouseItemType> guessedIngredients = new List<WarehouseItemType>(researchGuessItems);

        List<int> correctGuesses = ResearchCraftManager.GetCorrectGuesses(recipeIngredients, guessedIngredients);

        AddPreviousGuess(guessedIngredients);
        for(int i = 0; i < researchGuessItems.Length; i++)
        {
            researchGuessItems[i] = WarehouseItemType.NONE;
        }

        // GetCorrectGuesses matches each recipe occurrence at most once. The count therefore
        // equals the recipe's ingredient count exactly when every recipe ingredient, duplicates
        // included, was guessed; extra guessed items do not block success.
        if (correctGuesses.Count == recipeIngredients.Count)
        {
            ResearchCompleted();
        }
    }

    /// <summary>
    /// Returns the indices of guesses that count as correct, regardless of position. A guessed item
    /// counts while fewer of its earlier copies have counted than the recipe contains. Recipe [A,
    /// A, B] with guess [A, A, A, C] gives indices 0 and 1: the third A finds both recipe A's
    /// already used, and C is not in the recipe. Null input gives an empty list.
    /// </summary>
    public static List<int> GetCorrectGuesses(List<WarehouseItemType> recipeIngredients, List<WarehouseItemType> guessedIngredients)
    {
        List<int> correctGuesses = new List<int>();
        if (recipeIngredients == null || guessedIngredients == null)
        {
            return correctGuesses;
        }
        for (int i = 0; i < guessedIngredients.Count; i++)
        {
            int recipeMatches = 0;
            for (int j = 0; j < recipeIngredients.Count; j++)
            {
                if (recipeIngredients[j] == guessedIngredients[i])
                {
                    recipeMatches++;
                }
            }
            int guessedAlreadyCompared = 0;
            for (int j = 0; j < i; j++)
            {
                if (guessedIngredients[j] == guessedIngredients[i])
                {
                    guessedAlreadyCompared++;
                }
            }

            if (recipeMatches > guessedAlreadyCompared)
            {
                correctGuesses.Add(i);
            }
        }

        return correctGuesses;
    }

    /// <summary>
    /// Grants one of the result item and reports how many guesses are in the history (at most 15).
    /// It then resets the research and clears the history; the UI call is skipped in test runs.
    /// </summary>
    private void ResearchCompleted()
    {
        // Discover Item
        DiscoveredRecipes.Add(ItemBeingResearched);
        // Add To Inventory
        CraftingRecipe recipe = CraftingDefinition.GetCraftRecipeDefinition(ItemBeingResearched);
        WarehouseItemType type = recipe.Result;
        Warehouse.PlayerWarehouse.AddItem(type, 1);

        // Guess UI
        if(!GalvoviaSettings.IsTesting)
        {
            UIController.Instance.CraftingGuessUIController.FinishResearch();
        }
        // UnityAnalytics
        AnalyticsManager.SendOnlineAnalytics("RecipeResearchFinished", AnalyticsManager.CreateRecipeResearchDictionary(PreviousGuesses.Count));
        // Post-Finish Reset
        ItemBeingResearched = ResearchCraftType.None;
        ClearPreviousGuesses();
    }

    public WarehouseItemType GetItemGuess(int index)
    {
        if (index < 0 || index >= researchGuessItems.Length)
        {
            return WarehouseItemType.NONE;
        }
        return researchGuessItems[index];
    }

    public void SetItemGuess(int index, WarehouseItemType itemType)
    {
        if(index < 0 || index >= researchGuessItems.Length)
        {
            return;
        }

        researchGuessItems[index] = itemType;
    }

    public void ClearCurrentGuess()
    {
        for (int i = 0; i < researchGuessItems.Length; i++)
        {
            researchGuessItems[i] = WarehouseItemType.NONE;
        }
    }

    /// <summary>
    /// Returns the number of guess slots, four after Init, whether or not they are filled.
    /// </summary>
    public int GetCurrentGuessCount()
    {
        return researchGuessItems.Length;
    }

    /// <summary>
    /// Keeps at most 15 entries by dropping the oldest after each add.
    /// </summary>
    public void AddPreviousGuess(List<WarehouseItemType> previousGuess)
    {
        if(PreviousGuesses != null)
        {
            PreviousGuesses.Add(previousGuess);

            if (PreviousGuesses.Count > 15)
            {
                PreviousGuesses.RemoveAt(0);
            }
        }

    }

    private void ClearPreviousGuesses()
    {
        if(PreviousGuesses != null)
        {
            PreviousGuesses.Clear();
        }
    }

    public bool AllGuessIngredientsFilled()
    {
        for (int i = 0; i < researchGuessItems.Length; i++)
        {
            if(researchGuessItems[i] == WarehouseItemType.NONE)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Adds one point per finished timer, clamped to 5, and restarts the timer even when energy is
    /// already full.
    /// </summary>
    private void UpdateEnergy()
    {
        if(NextEnergyTimer.HasFinished)
        {
            Energy++;
            Energy = Mathf.Clamp(Energy, 0, 5);
            InitEnergyTimer();
        }
    }

    public bool HasEnergyForResearchGuess()
    {
        return Energy > 0;
    }

    private void InitEnergyTimer()
    {
        float timeToNextEnergyFull = GetEnergyRechargeTime();

        NextEnergyTimer.InitTimer(TimeManager.Now, TimeManager.GetFutureDateTime(timeToNextEnergyFull));
    }

    /// <summary>
    /// Returns 480 while no research is underway. Otherwise it returns one fifth of the researched
    /// item's production time, so a production time of 600 gives 120 per point. Both values go to
    /// TimeManager.GetFutureDateTime in the same unit.
    /// </summary>
    private float GetEnergyRechargeTime()
    {
        float rechargeTime = 0f;
        if(!IsResearchUnderway())
        {
            rechargeTime = 480f;
        }
        else
        {
            CraftingRecipe craftRecipe = CraftingDefinition.GetCraftRecipeDefinition(ItemBeingResearched);
            WarehouseItemType itemToDiscover = craftRecipe.Result;
            float researchTime = WarehouseItemDefinition.GetItemProductionTime(itemToDiscover);
            rechargeTime = researchTime / 5f;
        }
        return rechargeTime;
    }


    /// <summary>
    /// Pay decides success. On success, energy is refilled to 5 however many points were missing,
    /// and the UI and both analytics calls receive the diamond cost.
    /// </summary>
    public bool InstantEnergyRecharge()
    {
        int cost = GetInstantEnergyRechargeCost();
        if (PlayerProfile.CurrentPlayer.Pay(cost, Currency.Premium))
        {
            Energy = 5;
            UIController.Instance.PlayerReceivedPremiumMoney(-cost);
            AnalyticsManager.SendOnlineAnalytics("D_InstantResearchBarRefill", AnalyticsManager.DiamondCostDictionary(cost));
            Dictionary<string, Dictionary<string, string>> eventParams = EventDefinitions.CreatePurchaseParams(
                "Research",
                "ResearchEnergy",
                string.Empty,
                EventDefinitions.GetDiamondParams(cost));
            AnalyticsManager.SendAlleTroBalanceChangeEvent(eventParams);

            return true;
        }
        return false;
    }

    /// <summary>
    /// The cost covers the time to recharge all empty points and is free within the settings'
    /// free-time threshold. With Energy 2 and no research, 3 x 480 = 1440 gives (int)(1 + 72) = 73,
    /// provided 1440 exceeds the threshold.
    /// </summary>
    public int GetInstantEnergyRechargeCost()
    {
        int emptyBars = 5 - Energy;
        if(emptyBars == 0)
        {
            return 0;
        }

        float RechargeTime = (emptyBars * GetEnergyRechargeTime());
        if(RechargeTime <= GalvoviaSettings.InstantTimerCostFreeTime)
        {
            return 0;
        }

        int cost = (int)(1f + RechargeTime * 0.05f);
        return cost;
    }
    #endregion


    /// <summary>
    /// Compares enum values directly and hashes by their underlying int; the recipe table is built
    /// with it.
    /// </summary>
    public class ResearchCraftComparer : IEqualityComparer<ResearchCraftType>
    {
        public bool Equals(ResearchCraftType x, ResearchCraftType y)
        {
            return x == y;
        }

        public int GetHashCode(ResearchCraftType obj)
        {
            return (int)(obj);
        }
    }
}
