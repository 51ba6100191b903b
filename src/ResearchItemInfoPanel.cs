/*
 * Shows a recipe's research offer and starts its research. Refresh looks up the recipe definition
 * and stores it as the current recipe. It fills the name, description, result sprite, button
 * visibility, regular currency price, unlock ingredient rows and locked message, then shows the
 * panel. BeginResearchClicked asks the manager to begin research for that stored recipe, so
 * Refresh must have run with a valid recipe first. It refreshes the research UI controller on
 * success or after the OK action of the missing resources dialog.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

using TMPro;

using DoozyUI;

public class ResearchItemInfoPanel : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI ResearchNameText;
    [SerializeField] private TextMeshProUGUI ResearchDescText;
    [SerializeField] private TextMeshProUGUI ResearchPrice;

    [SerializeField] private GameObject researchIngredientsList;
    /// <summary>
    /// Filled in Start from the child items. It stays null if the parent object is unassigned or
    /// Refresh runs before Start, and then the ingredient rows are left untouched.
    /// </summary>
    private List<WarehouseUIItemWithCount> ResearchIngredients;

    [SerializeField] private TextMeshProUGUI ResearchButtonText;
    [SerializeField] private TextMeshProUGUI ResearchLockedMessage;
    [SerializeField] private GameObject ResearchButton;

    [SerializeField] private Image ResearchResultImage;

    /// <summary>
    /// Set by Refresh and read by BeginResearchClicked and its dialog callback, so a click acts on
    /// the recipe last shown.
    /// </summary>
    private ResearchCraftType currentRecipe;

	// Use this for initialization
	void Start ()
    {
        if (researchIngredientsList != null)
        {
            ResearchIngredients = new List<WarehouseUIItemWithCount>(researchIngredientsList.GetComponentsInChildren<WarehouseUIItemWithCount>());
        }
	}

    public void Refresh(ResearchCraftType recipeType)
    {
        CraftingRecipe craftRecipe = CraftingDefinition.GetCraftRecipeDefinition(recipeType);
        // An unknown recipe leaves the panel and currentRecipe unchanged and does not show the
        // panel.
        if (craftRecipe == null)
            return;

        currentRecipe = recipeType;

        RefreshResearchName(craftRecipe.Result);
        RefreshResearchDesc(craftRecipe.Result);
        RefreshResearchResultImage(craftRecipe.Result);
        RefreshResearchButton(recipeType);
        RefreshResearchPrice(craftRecipe.UnlockPrice);
        RefreshResearchIngredients(craftRecipe.UnlockIngredients);
        RefreshResearchLockedMessage(recipeType);
         


        ResearchButtonText.text = LocalizationManager.GetText("UI_RESEARCH_TITLE_TEXT"); //"Research";
        ToggleVisibility(true);
    }

    private void RefreshResearchName(WarehouseItemType result)
    {
        //Get the name of the researched (result) item
        string resultName = WarehouseItemDefinition.GetItemName(result);
        // Unlike the success panel, the name here is wrapped in the yellow color markup.
        resultName = UIUtil.GetColoredText(Constants.HexColorYellow, resultName);
        if (ResearchNameText != null)
        {
            ResearchNameText.text = resultName;
        }
    }

    private void RefreshResearchDesc(WarehouseItemType result)
    {
        //Get the description of the researched (result) item
        string resultDesc = WarehouseItemDefinition.GetItemDescription(result);
        if (ResearchDescText != null)
        {
            ResearchDescText.text = resultDesc;
        }
    }

    private void RefreshResearchResultImage(WarehouseItemType result)
    {
        Sprite sprite = WarehouseItemDefinition.GetItemSprite(result);
        if(ResearchResultImage!=null)
        {
            ResearchResultImage.sprite = sprite;
        }
    }

    private void RefreshResearchButton(ResearchCraftType recipeType)
    {
        // The button shows only when the manager reports the recipe as researchable; the locked
        // message uses the same check the other way round.
        bool visible = ResearchCraftManager.Instance.IsRecipeResearchable(recipeType);
        if(ResearchButton!=null)
        {
            ResearchButton.gameObject.SetActive(visible);
        }
    }

    private void RefreshResearchPrice(int unlockPrice)
    {
        if(ResearchPrice!=null)
        {
            string unlockPriceStr = UIUtil.GetMoneyBasedColoredText(unlockPrice, Currency.Regular);
            ResearchPrice.text = unlockPriceStr;
            // A price of zero or less hides the price label, though its text is still written.
            ResearchPrice.gameObject.SetActive(unlockPrice > 0);
        }
    }

    private void RefreshResearchIngredients(Dictionary<WarehouseItemType, int> unlockIngredients)
    {
        if (unlockIngredients == null)
            return;

        if (ResearchIngredients != null)
        {
            int index = 0;
            foreach (var pair in unlockIngredients)
            {
                //If the research panel isn't initialized to show all the ingredients required, don't update it
                if (index >= ResearchIngredients.Count)
                    return;

                WarehouseItemType type = pair.Key;
                int stackCount = pair.Value;
                int stocks = Warehouse.PlayerWarehouse.GetItemStocks(type);
                ResearchIngredients[index].Init(type);
                // Passes owned stock and the required stack count together, for example 3 and 5
                // when the player holds 3 of the 5 needed.
                ResearchIngredients[index].RefreshItemCount(stocks, stackCount);
                ResearchIngredients[index].gameObject.SetActive(true);

                index++;
            }

            //if for some reason there are more list items than ingredients, set the surplus ones as inactive.
            for (; index < ResearchIngredients.Count; ++index)
            {
                ResearchIngredients[index].gameObject.SetActive(false);
            }
        }
    }

    private void RefreshResearchLockedMessage(ResearchCraftType recipeType)
    {
        //Hide lock messages if the recipe can be researched
        bool isResearchable = ResearchCraftManager.Instance.IsRecipeResearchable(recipeType);
        if(isResearchable)
        {
            ResearchLockedMessage.gameObject.SetActive(false);
        }
        else
        {
            //Otherwise, show the lock message
            bool isRecipeLocked = ResearchCraftManager.Instance.IsRecipeLevelUnlocked(recipeType, PlayerProfile.CurrentPlayer.Level);
            // The recipe is not researchable here. If its level check passes at the player's
            // current level, it is held back for another reason and the prerequisite text is
            // shown; otherwise the required level is formatted in.
            if (isRecipeLocked)
            {
                ResearchLockedMessage.text = LocalizationManager.GetText("UI_RESEARCH_LOCKED_PREREQUISITE_TEXT");
                ResearchLockedMessage.gameObject.SetActive(true);
            }
            else
            {
                int unlockLevel = CraftingDefinition.GetResearchUnlockLevel(recipeType);
                // A negative unlock level returns early, leaving the message text and visibility
                // as an earlier Refresh set them.
                if (unlockLevel < 0)
                {
                    return;
                }
                ResearchLockedMessage.text = string.Format(LocalizationManager.GetText("GENERIC_ALERT_LOCKED_REACHLEVEL"), PlayerProfile.GetUserDisplayLevel(unlockLevel));
                ResearchLockedMessage.gameObject.SetActive(true);
            }
        }
    }

    public void BeginResearchClicked()
    {
        // On success the research UI controller is refreshed before the sound plays.
        bool researchBegun = ResearchCraftManager.Instance.TryToBeginResearch(currentRecipe);
        if (researchBegun)
        {
            ResearchBegun();
            AudioManager.Instance.PlaySoundFX(AudioManager.SoundFXType.SimpleBlip);
        }
        else
        {
            //If you tried the research, but failed because you lacked the required ingredients OR because you don't have enough gold,
            //and therefore dind't show up a message advising you purchase it, let's display one now!
            bool canResearch = ResearchCraftManager.Instance.IsRecipeResearchable(currentRecipe);
            // Only a researchable recipe gets the missing resources dialog; otherwise a failed
            // click shows nothing more from here.
            if(canResearch)
            {
                int price = CraftingDefinition.GetResearchUnlockPrice(currentRecipe);
                Dictionary<WarehouseItemType, int> researchIngredients = CraftingDefinition.GetResearchUnlockIngredients(currentRecipe);
                // The dialog gets the price and ingredients from the definition. Its OK action
                // retries with a second argument of false and then refreshes the research UI.
                System.Action OKButton_Action = () => {
                    ResearchCraftManager.Instance.TryToBeginResearch(currentRecipe, false);
                    ResearchBegun();
                };
                GenericAdvisorDialog.Instance.ShowMissingResourcesDialog(price, researchIngredients, OKButton_Action, "Research", "ResearchStarted",currentRecipe.ToString());
            }
        }
    }

    private void ResearchBegun()
    {
        // Routes the refresh to the research controller held by UIController.
        UIController.Instance.ResearchUIController.Refresh();
    }

    //Toggle the UI so it's shown or hidden, and can be clickable/interactable
    public void ToggleVisibility(bool flag)
    {
        UIUtil.ShowHideUiElement(this.GetComponent<UIElement>(), flag);
    }

    /*
    * Listener callbacks
    */
    public void OnShow()
    {

    }

    public void OnHide()
    {
    }
}
