/*
 * Runs the crafting window for whichever production was opened, timed or instant. The window holds
 * a row of production slot widgets, a pooled list of recipe tiles and the recipe detail view. An
 * open button stores the production in ActiveProduction, which the other methods and
 * CraftingRecipeUIItem.TryToCraft read. It then shows the window unless the tutorial check or the
 * locked panel stops it. OnShow and each click call Refresh, which binds slot widgets, rebuilds
 * the tiles and sets the title. Clicking a tile clears and reinitializes the detail view.
 */
using UnityEngine;
using UnityEngine.UI;
using DoozyUI;
using TMPro;

using System.Collections.Generic;

using System;

public class CraftingUIController : MonoBehaviour 
{
	#region Serialized Fields

	public UIElement ContentsPanel;

	// Warehouse items
	private List<CraftingProductionSlotUIItem> productionSlots;
	[SerializeField]
	private GameObject productionSlotsList;

	public GameObject WorldCraftingButton;

	#endregion

	#region Recipes

	public CraftingRecipeUIItem RecipeUI;

	public GameObject RecipesListParent;
	/// <summary>
	/// A pool of tiles that grows on demand and is reused on each refresh. Surplus tiles are
	/// hidden, not destroyed.
	/// </summary>
	private List<CraftingRecipeSmallUIItem> discoveredRecipesItems;

	#endregion

	public CraftingResearchLockedPanel LockedPanel;

	/// <summary>
	/// Cached active production so we avoid recalculating it all over again.
	/// </summary>
	public WarehouseProductionComponent ActiveProduction;

	[SerializeField]
	private TextMeshProUGUI titleText;

	#region Init

	void Start()
	{
		// Refresh uses this list and the slot list, so it must not run before Start.
		discoveredRecipesItems = new List<CraftingRecipeSmallUIItem>();

		CreateProductionSlots();
	}

	public void UnlockNewSlotClicked()
	{
		if(ActiveProduction == null)
		{
			return;
		}

		// The widgets are redrawn only when the unlock succeeds.
		bool success = ActiveProduction.TryUnlockNewProductionSlot();
		if (success)
		{
			Refresh();
		}
	}

	private void CreateProductionSlots()
	{
		productionSlots = new List<CraftingProductionSlotUIItem>();
		// Only slot widgets that are active at Start are found, because GetComponentsInChildren
		// skips inactive objects by default.
		productionSlots.AddRange(productionSlotsList.GetComponentsInChildren<CraftingProductionSlotUIItem>());

		for (int i = 0; i < productionSlots.Count; ++i)
		{
			// Every slot click recomputes the detail view's ingredient checkmarks against the
			// current stock.
			Action action = RecipeUI.RefreshCurrentCraftingIngredients; // craft stock. UPDATE
			productionSlots[i].AddOnClickAction(action);
		}
	}

	/// <summary>
	/// Creates the item icons for each recipe the player has discovered.
	/// </summary>
	/// <param name="recipe">Recipe.</param>
	private void CreateDiscoveredRecipeItem(CraftingRecipe recipe)
	{
		if (recipe == null)
		{
			return;
		}

		// individual icons selected
		Action<CraftingRecipe> action = DiscoveredRecipeItemClicked;

		// Parented with worldPositionStays false, so the new tile takes the list's local layout
		// instead of keeping its world position.
		GameObject itemGo = GameObject.Instantiate(ResourcesManager.Instance.DiscoveredRecipeWhItemPrefab);
		itemGo.transform.SetParent(RecipesListParent.transform, false);
		
		CraftingRecipeSmallUIItem itemComp = itemGo.GetComponent<CraftingRecipeSmallUIItem>();
		itemComp.Init(recipe);

		itemComp.AddOnClickAction(action);
		discoveredRecipesItems.Add(itemComp);
	}

	#endregion

	#region Refresh

	public void Refresh()
	{
        LinkProductionSlots();

        RefreshDiscoveredRecipesList();

		// Requires ActiveProduction to be set, since it is dereferenced here without a check.
		titleText.text = ActiveProduction.GetName();
        
    }

    private void RefreshDiscoveredRecipesList()
    {
        // counter always equals i. Existing tiles are reinitialized, and missing ones are created.
        // With a pool of 5: 3 recipes reuse tiles 0 to 2 and hide tiles 3 and 4, while 7 recipes
        // reuse all 5 and create 2.
        int counter = 0;
        var recipes = GetCraftingRecipesList();
        for (int i = 0; i < recipes.Count; i++)
        {
            var recipe = recipes[i];
            if (counter >= discoveredRecipesItems.Count)
            {
                CreateDiscoveredRecipeItem(recipe);
            }
            else
            {
                var item = discoveredRecipesItems[counter];
                item.Init(recipe);
                item.gameObject.SetActive(true);
            }
            counter++;
        }
        for (; counter < discoveredRecipesItems.Count; counter++)
        {
            var item = discoveredRecipesItems[counter];
            item.gameObject.SetActive(false);
        }
    }

    private List<CraftingRecipe> GetCraftingRecipesList()
    {
        List<CraftingRecipe> recipes = new List<CraftingRecipe>();
        // Walks every recipe definition and keeps only those whose result the active production
        // can make.
        foreach(ResearchCraftType type in CraftingDefinition.ResearchCraftDefinitions.Keys)
        {
            CraftingRecipe recipe = ResearchCraftManager.GetCraftingRecipe(type);
            if (ActiveProduction.CanProduceItem(recipe.Result))
            {
                recipes.Add(recipe);
            }
        }
        // Discovered recipes come before undiscovered ones. Within each group, the order is lower
        // UnlockLevel first, then lower RecipeType value. For example, a discovered level-3 recipe
        // precedes an undiscovered level-1 one.
        recipes.Sort((CraftingRecipe r1, CraftingRecipe r2) => {
            bool case1 = ResearchCraftManager.Instance.IsRecipeDiscovered(r1.RecipeType);
            bool case2 = ResearchCraftManager.Instance.IsRecipeDiscovered(r2.RecipeType);
            if (case1 == case2)
            {
                int unlockLevelCompare = r1.UnlockLevel.CompareTo(r2.UnlockLevel);
                if (unlockLevelCompare == 0)
                {
                    return ((int)r1.RecipeType).CompareTo((int)r2.RecipeType);
                }
                return unlockLevelCompare;
            }
            if (case1)
            {
                return -1;
            }
            return 1;
        }
        );
        return recipes;
    }

    private void LinkProductionSlots()
    {
		int i = 0;

		// With no production, the widgets keep their previous bindings.
		if(ActiveProduction == null)
		{
			return;
		}

		List<WarehouseProductionSlot> activeSlots = ActiveProduction.ProductionSlots;

		// Widgets beyond the production's slot count get Init(null). Production slots beyond the
		// widget count are not displayed.
		for (; i < productionSlots.Count; i++)
        {
            if(i < activeSlots.Count)
            {
				productionSlots[i].Init(activeSlots[i]);
            }
            else
            {
				productionSlots[i].Init(null);
            }
        }
    }

	#endregion

	#region On Click Action

	public void CraftButtonClicked()
	{
		RecipeUI.TryToCraft();
		// Refreshes whether or not the craft succeeded.
		Refresh();
	}

	/// <summary>
	/// When we hit one of the Discovered Recipe icons
	/// </summary>
	/// <param name="recipe">Recipe.</param>
	private void DiscoveredRecipeItemClicked(CraftingRecipe recipe)
	{
		// The ingredients are cleared before the null check, so a null recipe still empties the
		// list while the detail view keeps its old recipe.
		RecipeUI.ClearIngredients();

		if (recipe == null)
		{
			return;
		}

		RecipeUI.Init(recipe);
		Refresh();
	}
	#endregion

	#region Toggle Visibility

	public void OpenCraftingTimedBoostersClicked(bool flag)
	{
		// When the tutorial check returns true, opening is aborted before ActiveProduction
		// changes.
		if (TutorialActionManager.CheckResearchTutorialStart())
		{
			return;
		}

		// Assigned before the lock check, so ActiveProduction switches even when the locked panel
		// prevents opening.
		ActiveProduction = ResearchCraftManager.Instance.TimedProduction;

		// Set up locked panel
		bool locked = LockedPanel.RefreshCraftingLockedPanel(ActiveProduction);

		if (locked)
		{
			return;
		}

		ToggleVisibility(flag);
	}

	public void OpenCraftingInstantBoostersClicked(bool flag)
	{
		if (TutorialActionManager.CheckResearchTutorialStart())
		{
			return;
		}

		ActiveProduction = ResearchCraftManager.Instance.InstantProduction;

		// Set up locked panel
		bool locked = LockedPanel.RefreshCraftingLockedPanel(ActiveProduction);

		if (locked)
		{
			return;
		}

		ToggleVisibility(flag);
	}

	/// <summary>
	/// Only ContentsPanel is shown or hidden here; the locked panel is handled by
	/// RefreshCraftingLockedPanel.
	/// </summary>
	public void ToggleVisibility(bool flag)
	{
		UIUtil.ShowHideUiElement(ContentsPanel, flag, false);
	}

	#endregion

	#region On Show Hide

	public void OnShow()
	{
		// Refreshes first, so the tiles exist before the scroll is reset. A vertical normalized
		// position of 1 is the top. The detail view then stays hidden until a tile is clicked.
		Refresh();
		
		if (RecipesListParent != null)
		{
			UnityEngine.UI.ScrollRect scrollRect = RecipesListParent.GetComponentInParent<UnityEngine.UI.ScrollRect>();
			if (scrollRect != null)
			{
				scrollRect.verticalNormalizedPosition = 1;
			}
		}
		RecipeUI.ToggleVisibility(false);
	}

	/// <summary>
	/// Walks the tiles in list order and opens the first discovered recipe. It does nothing if none
	/// is discovered.
	/// </summary>
	private void SelectFirstDiscoveredRecipe()
	{
		for(int i = 0; i < discoveredRecipesItems.Count; ++i)
		{
			CraftingRecipe firstRecipe = discoveredRecipesItems[i].CraftingRecipe;
			if(ResearchCraftManager.Instance.IsRecipeDiscovered(firstRecipe.RecipeType))
			{
				DiscoveredRecipeItemClicked(firstRecipe);
				break;
			}
		}
	}

	public void OnHide()
	{
		// Clears the shared static selection so no highlighted tile carries over to the next
		// opening.
		CraftingRecipeSmallUIItem.SelectedItem = null;
	}

	#endregion
}
