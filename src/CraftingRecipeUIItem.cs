/*
 * A detail view for one recipe: name, description, crafting time, result sprite, and up to four
 * ingredient slots. Each slot carries a checkmark showing whether the player's stock covers that
 * ingredient. Awake collects the slot widgets. Init sets the recipe, texts and ingredients and
 * makes the view visible. CurrentCraftingIngredients holds one entry per unit, so a type listed
 * twice counts as two. TryToCraft crafts into CraftingUIController's ActiveProduction; on failure
 * it explains the first failing condition or opens a missing-resources dialog. IsDisplayOnly
 * freezes the ingredient list.
 */
using UnityEngine;
using TMPro;

using System.Collections.Generic;

public class CraftingRecipeUIItem : MonoBehaviour
{
    #region Serialized Fields

    [SerializeField]
    private TextMeshProUGUI requiredItemsText;
    [SerializeField]
    private TextMeshProUGUI buttonText;
    [SerializeField]
    private UnityEngine.UI.Image recipeResultImage;
    [SerializeField]
    private TextMeshProUGUI craftingTime;

    #endregion

    /// <summary>
    /// The cap applied by AddCraftingIngredients. Ingredients past the fourth are dropped, which
    /// matches at most four slots being shown.
    /// </summary>
    private int maxCraftingIngredients = 4;

    #region Recipe Items

    public List<WarehouseItemType> CurrentCraftingIngredients;

    /// <summary>
    /// This is the recipe we will create if we hit the craft UI button, AND we have all the items necessary
    /// </summary>
    public CraftingRecipe CurrentResultingRecipe;

    public GameObject IngredientsListParent;
    private List<WarehouseUIItemWithCheckmark> ingredientsDisplayItems;

    #endregion

    public TextMeshProUGUI RecipeName;
    public TextMeshProUGUI RecipeDesc;

    public bool IsDisplayOnly;

    #region Init

    private void Awake()
    {
        // The capacity only preallocates; it does not limit the list. The cap is enforced in
        // AddCraftingIngredients.
        CurrentCraftingIngredients = new List<WarehouseItemType>(maxCraftingIngredients);
        ingredientsDisplayItems = new List<WarehouseUIItemWithCheckmark>();

        // The slots are gathered once. GetComponentsInChildren skips inactive objects by default,
        // so only slots active at Awake are ever used.
        ingredientsDisplayItems.AddRange(IngredientsListParent.GetComponentsInChildren<WarehouseUIItemWithCheckmark>());
    }

    public void Init(CraftingRecipe recipe)
    {
        CurrentResultingRecipe = recipe;
        // CurrentResultingRecipe is assigned before the null check. Init(null) therefore leaves
        // TryToCraft with nothing to craft.
        if (recipe == null)
        {
            return;
        }
        RefreshRecipeStrings(recipe);
        RefreshRecipeResult(recipe);

        // Appends to the list rather than replacing it. Callers must clear first, as
        // DiscoveredRecipeItemClicked does, or the old ingredients take up the four places.
        AddCraftingIngredients(recipe.Ingredients);

        RefreshCurrentCraftingIngredients();

        // Unlike the other text fields, these two are used without a null check, so they must be
        // assigned.
        requiredItemsText.text = LocalizationManager.GetText("UI_CRAFTING_INFO_REQUIRED_TEXT");
        buttonText.text = LocalizationManager.GetText("UI_CRAFTING_INFO_BUTTON_TEXT");

        ToggleVisibility(true);
    }

    #endregion

    #region Recipe Strings

    private void RefreshRecipeStrings(CraftingRecipe recipe)
    {
        if (RecipeName != null)
        {
            string nameString = WarehouseItemDefinition.GetItemName(recipe.Result);
            RecipeName.text = nameString;
        }

        if (RecipeDesc != null)
        {
            string descString = WarehouseItemDefinition.GetItemDescription(recipe.Result);
            RecipeDesc.text = descString;
        }

        if (craftingTime != null)
        {
            // Production time in seconds for the result item, formatted with the false flag of
            // GetTimeString.
            float timeInSeconds = WarehouseItemDefinition.GetItemProductionTime(recipe.Result);
            string timeString = StringUtil.GetTimeString(timeInSeconds, false);
            craftingTime.text = timeString;
        }
    }

    #endregion

    #region Recipe Result

    private void RefreshRecipeResult(CraftingRecipe recipe)
    {
        if (recipeResultImage != null)
        {
            Sprite resultSprite = WarehouseItemDefinition.GetItemSprite(recipe.Result);
            recipeResultImage.sprite = resultSprite;
        }
    }

    #endregion

    #region Item Count

    public void ClearIngredients()
    {
        // A display-only view keeps its ingredients, and no refresh happens.
        if (IsDisplayOnly)
        {
            return;
        }
        CurrentCraftingIngredients.Clear();
        
        RefreshCurrentCraftingIngredients();
    }

    /// <summary>
    /// Refreshes the crafting ingredients based on the current ingredient list.
    /// </summary>
    public void RefreshCurrentCraftingIngredients()
    {
        int i = 0;

        // Hides every slot first. Only the first ingredientCount slots are switched back on below,
        // so slots without an ingredient stay hidden.
        for (i = 0; i < ingredientsDisplayItems.Count; i++)
        {
            ingredientsDisplayItems[i].gameObject.SetActive(false);
        }

        // The shown count is the smaller of slots and ingredients. For example, 4 slots and 2
        // ingredients shows 2.
        int ingredientCount = ingredientsDisplayItems.Count;
        if (CurrentCraftingIngredients.Count < ingredientCount)
        {
            ingredientCount = CurrentCraftingIngredients.Count;
        }

        // Keeps a running count per type, so each repeat of a type needs one more unit in stock.
        // For example, with [Wood, Wood, Stone] and 1 Wood owned, the first Wood needs 1 and is
        // checked, while the second needs 2 and is not.
        Dictionary<WarehouseItemType, int> totalSpent = new Dictionary<WarehouseItemType, int>();

        for (i = 0; i < ingredientCount; i++)
        {
            WarehouseUIItemWithCheckmark item = ingredientsDisplayItems[i];
            // A null slot skips its ingredient entirely, including from the running count.
            if (item == null)
            {
                continue;
            }

            WarehouseItemType itemType = CurrentCraftingIngredients[i];

            if (totalSpent.ContainsKey(itemType))
            {
                totalSpent[itemType] += 1;
            }
            else
            {
                totalSpent[itemType] = 1;
            }

            int resourceAmount = Warehouse.PlayerWarehouse.GetItemStocks(itemType);
            bool checkmark = resourceAmount >= totalSpent[itemType];

            item.Init(itemType);
            item.RefreshCheckmark(checkmark);
            item.gameObject.SetActive(true);
        }
    }

    #endregion

    #region Ingredient and count

    public void AddCraftingIngredients(List<WarehouseItemType> ingredients)
    {
        if(IsDisplayOnly)
        {
            return;
        }

        // Each ingredient is added only while the list holds fewer than four. Adding six
        // ingredients to an empty list keeps the first four.
        for (int i = 0; i < ingredients.Count; i++)
        {
            if(CurrentCraftingIngredients.Count < maxCraftingIngredients)
            {
                CurrentCraftingIngredients.Add(ingredients[i]);
            }
        }
    }
       

    /// <summary>
    /// Returns how many of each item we have for crafting
    /// </summary>
    /// <returns>The used ingredients.</returns>
    /// <param name="itemType">Item type.</param>
    public int GetUsedIngredients(WarehouseItemType itemType)
    {
        // Counts how many times itemType appears in the current list. With [Wood, Wood, Stone],
        // Wood gives 2 and an absent type gives 0.
        int counter = 0;
        for (int i = 0; i < CurrentCraftingIngredients.Count; i++)
        {
            if (CurrentCraftingIngredients[i] == itemType)
            {
                counter++;
            }
        }
        return counter;
    }

    #endregion

    #region Crafting Operations

    /// <summary>
    /// Used for Craft button in crafting ui
    /// </summary>
    public void TryToCraft()
    {
        var recipe = CurrentResultingRecipe;
        if (recipe == null)
        {
            return;
        }

        // Uses the production cached by the crafting controller when a crafting window was opened.
        // The failure checks below dereference it.
        WarehouseProductionComponent production = UIController.Instance.CraftingUIController.ActiveProduction;

        bool success = ResearchCraftManager.Instance.TryToCraft(production, recipe);
        
        if (success)
        {
            // Stock has changed, so the checkmarks are recomputed.
            RefreshCurrentCraftingIngredients();
            AudioManager.Instance.PlaySoundFX(AudioManager.SoundFXType.SimpleBlip);
        }
        else
        {
            // check the specific reason why we can't craft the item

            if(!production.IsFreeProductionSlotAvailable())
            {
                // The checks run in order: free slot, then storage room, then ingredients. Only
                // the first failing one is reported. If all three pass, nothing is shown.
                string tooManyOrderedMsg = LocalizationManager.GetText("INFOMESSAGES_WAREHOUSE_TOOMANYORDERED_TEXT");
                UIController.Instance.ShowInfoMessage(tooManyOrderedMsg);
            }
            else if (!Warehouse.PlayerWarehouse.CanAddItem(recipe.Result, 1))
            {
                string insufficientStorageMsg = LocalizationManager.GetText("INFOMESSAGES_CRAFTING_INSUFFICIENT_STORAGE_TEXT");
                UIController.Instance.ShowInfoMessage(insufficientStorageMsg);
            }
            else if(!ResearchCraftManager.Instance.AreIngredientsStocked(recipe))
            {
                // The dictionary is built from the definition's full ingredient list using
                // FrequencyDict.
                CraftingRecipe recipeDef = CraftingDefinition.GetCraftRecipeDefinition(recipe.RecipeType);

                Dictionary<WarehouseItemType, int> missing = recipeDef.Ingredients.FrequencyDict();

                // The dialog's follow-up calls production.TryToProduce directly with the
                // production and recipe captured at click time.
                System.Action action = delegate
                {
                    production.TryToProduce(recipe.Result);
                };
                GenericAdvisorDialog.Instance.ShowMissingResourcesDialog(0, missing, action,
                    "Crafting", "CraftingStarted", recipe.RecipeType.ToString());
            }
        }
    }

    #endregion

    #region Visibility

    /// <summary>
    /// Visibility here is just the GameObject's active state.
    /// </summary>
    public void ToggleVisibility(bool flag)
    {
        gameObject.SetActive(flag);
    }

    #endregion
}
