/*
 * Shows one crafting guess as a row of ingredient items, each marked correct or not, with correct
 * ones moved to the front. Refresh asks ResearchCraftManager which guess positions are correct,
 * fills the child items in list order, then sorts the list by each item's IsCorrect flag and
 * rewrites sibling indices so the layout follows. guessItems is collected in Start, so Refresh has
 * to come after it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CraftingGuessListItem : MonoBehaviour
{
    // Members.
    private List<WarehouseUIItemWithCheckmark> guessItems;

    // Setup.
    private void Start()
    {
        // Child items in hierarchy order; there must be at least as many as there are guessed
        // ingredients.
        guessItems = new List<WarehouseUIItemWithCheckmark>();
        guessItems.AddRange(GetComponentsInChildren<WarehouseUIItemWithCheckmark>());
    }

    // Refresh.
    public void Refresh(ResearchCraftType recipeType, List<WarehouseItemType> guessedIngredients)
    {
        // Get complete list and calculate correct guesses.
        List<WarehouseItemType> recipeIngredients = CraftingDefinition.GetIngredients(recipeType);
        List<int> correctGuesses = ResearchCraftManager.GetCorrectGuesses(recipeIngredients, guessedIngredients);

        // Update propagate info to each item.
        for (int i = 0; i < guessedIngredients.Count; i++)
        {
            // After a sort, this list order is the displayed order, so guess i goes into the item
            // currently shown at position i.
            WarehouseUIItemWithCheckmark item = guessItems[i];
            // correctGuesses holds indices into guessedIngredients; for example, [0, 2] marks the
            // first and third guesses.
            bool isCorrect = correctGuesses.Contains(i);

            item.Init(guessedIngredients[i]);
            item.RefreshCheckmark(isCorrect);
        }

        RefreshListOrder();
    }

    private void RefreshListOrder()
    {
        // Ranks correct items before incorrect ones.
        guessItems.Sort((WarehouseUIItemWithCheckmark s1, WarehouseUIItemWithCheckmark s2) =>
        {
            if (s1.IsCorrect)
            {
                return s2.IsCorrect ? 0 : -1;
            }
            else
            {
                return s2.IsCorrect ? 1 : 0;
            }
        });

        // Assign indexes to order in the panel.
        for(int i = 0; i < guessItems.Count; i++)
        {
            guessItems[i].transform.SetSiblingIndex(i);
        }

    }

}
