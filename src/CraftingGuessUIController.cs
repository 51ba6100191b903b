using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using TMPro;

using DoozyUI;

/// <summary>
/// Drives the lab guessing screen: ingredient choices, guess slots, guess history, energy bar and
/// the research timer button. Per-frame state is pulled from ResearchCraftManager in FixedUpdate,
/// while list contents are rebuilt only on show or when a cycle finishes.
/// </summary>
public class CraftingGuessUIController : MonoBehaviour
{
    //The current item being researched
    public Image CurrentItemImage;
    //Filled image for the timer
    public Image TimerFillImage;
    public TextMeshProUGUI CurrentItemNameText;
    public TextMeshProUGUI CurrentItemDescText;
    public TextMeshProUGUI ButtonGoText;
    public TextMeshProUGUI TimerText;
    public TextMeshProUGUI InstantCostText;
    public TextMeshProUGUI InventoryText;
    public TextMeshProUGUI RefillText;
    public TextMeshProUGUI HistoryText;

    [SerializeField] private ResearchSuccessPanel CraftingSuccessPanel;

    //Guessing boxes
    private List<ResearchSlotListItem> guessBoxes;
    [SerializeField] private GameObject guessBoxesParent;

    /// <summary>
    /// Index into guessBoxes that the next chosen ingredient goes into; it must stay below
    /// guessBoxes.Count or ItemChoiceClicked will throw.
    /// </summary>
    private int activeSlot;

    //Holder of all the possible ingredients in the current guessing game
    private List<ResearchChoiceListItem> itemChoicesItems;
    [SerializeField] private GameObject itemChoicesListParent;

    //Holder of the guesses made
    private List<CraftingGuessListItem> previousGuesses;
    [SerializeField] private GameObject previousGuessListParent;

    [SerializeField] private LoaderBarWithIcon guessEnergyBar;
    [SerializeField] private GameObject rechargeEnergyButton;
    [SerializeField] private TextMeshProUGUI rechargeButtonLabel;


    // Use this for initialization
    void Start ()
    {
        // Already initialized if OnShow ran before Start.
        if (itemChoicesItems != null)
            return;

        //Initialize the list of possible ingredients for the current research/crafting item
        itemChoicesItems = new List<ResearchChoiceListItem>();
        // The list items that already exist under the parent are reused; more are instantiated
        // later only when a recipe offers more ingredients than there are items.
        itemChoicesItems.AddRange(itemChoicesListParent.GetComponentsInChildren<ResearchChoiceListItem>());
        for (int i = 0; i < itemChoicesItems.Count; i++)
            itemChoicesItems[i].Init(this);

        //Initialize the list for the previous guesses
        previousGuesses = new List<CraftingGuessListItem>();
        previousGuesses.AddRange(previousGuessListParent.GetComponentsInChildren<CraftingGuessListItem>());
        
        //Initialize the guessing game slots
        guessBoxes = new List<ResearchSlotListItem>();
        // Slot order follows the child order, which matches the sibling index each
        // ResearchSlotListItem uses as its slot number.
        guessBoxes.AddRange(guessBoxesParent.GetComponentsInChildren<ResearchSlotListItem>());
    }

    public void OnShow()
    {
        // OnShow may run before Start if the panel is shown in the same frame it is enabled; the
        // lists are initialized here in that case.
        if (itemChoicesItems == null)
            Start();
        Refresh();
    }

    /// <summary>
    /// MoveActiveSlot must run after RefreshGuessSlots so it sees the current filled state of the
    /// slots.
    /// </summary>
    private void Refresh()
    {
        RefreshCurrentItem();
        RefreshIngredientsList();
        RefreshGuessSlots();
        RefreshPreviousGuesses();
        MoveActiveSlot();
        RefreshLocalizationLabels();
    }

    private void RefreshLocalizationLabels()
    {
        InventoryText.text = UIUtil.GetColoredText(Constants.HexColorYellow, LocalizationManager.GetText("UI_RESEARCH_INVENTORY_TEXT"));
        ButtonGoText.text = LocalizationManager.GetText("UI_RESEARCH_BUTTON_GO_TEXT");
        RefillText.text = LocalizationManager.GetText("UI_RESEARCH_REFILL_TEXT");
        HistoryText.text = LocalizationManager.GetText("UI_RESEARCH_HISTORY_TEXT");
    }

    private void RefreshPreviousGuesses()
    {
        int index = 0;
        List<List<WarehouseItemType>> guesses = ResearchCraftManager.Instance.PreviousGuesses;
        // The loop stops at whichever runs out first. Guesses beyond the number of list items are
        // not shown, because no new history items are created.
        for (int i = 0; i < guesses.Count && index < previousGuesses.Count; ++index, ++i)
        {
            var guess = guesses[i];
            CraftingGuessListItem item = previousGuesses[index];
            if (item != null)
            {
                item.Refresh(ResearchCraftManager.Instance.ItemBeingResearched, guess);
                item.gameObject.SetActive(true);
            }
        }

        //if for some reason there are more list items than guesses, set the surplus ones as inactive.
        for(; index< previousGuesses.Count; ++index)
        {
            CraftingGuessListItem item = previousGuesses[index];
            if (item != null)
            {
                item.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Runs every physics step, so the timer, energy and completion checks follow the fixed
    /// timestep rather than the frame rate.
    /// </summary>
    public void FixedUpdate()
    {
        
        // With no research slot there is nothing to show, and every helper below would dereference
        // it.
        if (ResearchCraftManager.Instance.ResearchSlot == null)
            return;

        UpdateFillImage();
        UpdateTimerText();
        UpdateInstantCostText();
        UpdateGuessEnergyBar();
        UpdateGuessRechargeTimer();
        UpdateInstantRechargeButton();
        // This runs last so the other updates have already drawn the finished state. Once the
        // research is finished, FinishResearchCycle runs on every tick until the manager's
        // FinishGuessCycle makes IsResearchFinished false again.
        CheckCraftingCompleted();

    }


    private void CheckCraftingCompleted()
    {
        if (ResearchCraftManager.Instance.ResearchSlot.IsResearchFinished())
        {
            FinishResearchCycle(false);
        }
    }

    //Displays the currently researched item
    private void RefreshCurrentItem()
    {
        //Don't refresh if there is no item being researched. (this should never happen) 
        if (ResearchCraftManager.Instance.ItemBeingResearched == ResearchCraftType.NONE)
            return;

        // Only the recipe's result item is shown, never the ingredients, since those are what the
        // player has to guess.
        WarehouseItemType item = CraftingDefinition.GetCraftRecipeDefinition(ResearchCraftManager.Instance.ItemBeingResearched).Result;
        CurrentItemNameText.text = WarehouseItemDefinition.GetItemName(item);
        CurrentItemDescText.text = WarehouseItemDefinition.GetItemDescription(item);
        CurrentItemImage.sprite = WarehouseItemDefinition.GetItemSprite(item);
    }

    //Refresh the empty/filled states of the guess slots
    private void RefreshGuessSlots()
    {
        for(int i=0; i<guessBoxes.Count; i++)
        {
            guessBoxes[i].Refresh();
        }
    }



    private void UpdateGuessEnergyBar()
    {
        if (guessEnergyBar == null)
            return;

        // The arguments are passed as (current energy, 5) even though the local names say the
        // opposite. The cap of 5 is hard-coded here and in the two checks below, so all three must
        // change together.
        int maxGuessEnergy = ResearchCraftManager.Instance.Energy;
        int guessEnergy = 5;
        guessEnergyBar.ChangeBarFill(maxGuessEnergy, guessEnergy);
    }

    private void UpdateGuessRechargeTimer()
    {
        if (guessEnergyBar == null)
            return;

        // At full energy no refill is pending, so the countdown text is cleared.
        if (ResearchCraftManager.Instance.Energy == 5)
        {
            guessEnergyBar.ChangeText(string.Empty);
        }
        else
        {
            TimeObject timer = ResearchCraftManager.Instance.NextEnergyTimer;
            string timeStr = StringUtil.GetTimeString(timer.TimeRemaining, true);
            guessEnergyBar.ChangeText(timeStr);
        }
    }

    private void UpdateInstantRechargeButton()
    {
        int instantRechargeCost = ResearchCraftManager.Instance.GetInstantEnergyRechargeCost();

        if (rechargeButtonLabel != null)
        {
            string instantRecharge = string.Empty;
            // A cost of 0 or less is shown as the localized "free" label instead of a diamond
            // amount.
            if (instantRechargeCost > 0)
            {
                instantRecharge = string.Format("{0} {1}", instantRechargeCost, UIUtil.GetInlineIcon(UIUtil.IconType.Diamond));
            }
            else
            {
                instantRecharge = LocalizationManager.GetText("GENERIC_INFO_INSTANT_ACTION_FREE");
            }
            rechargeButtonLabel.text = instantRecharge;
        }

        // The recharge button is hidden at full energy.
        bool toggleVisibility = (ResearchCraftManager.Instance.Energy < 5);
        if (rechargeEnergyButton != null)
            rechargeEnergyButton.gameObject.SetActive(toggleVisibility);
    }

    public void InstantRechargeButtonClicked()
    {
        bool success =ResearchCraftManager.Instance.InstantEnergyRecharge();
        if(success)
            AudioManager.Instance.PlaySoundFX(AudioManager.SoundFXType.CoinJingle);//Fun coin jingle sound
    }



    public void RefreshIngredientsList()
    {
        if (ResearchCraftManager.Instance.ItemBeingResearched == ResearchCraftType.NONE)
            return;

        CraftingRecipe researchRecipe = CraftingDefinition.GetCraftRecipeDefinition(ResearchCraftManager.Instance.ItemBeingResearched);
        if (researchRecipe == null)
        {
            Debug.LogError("Item being researched is missing or definition is broken! Type: " + ResearchCraftManager.Instance.ItemBeingResearched);
            return;
        }

        //First try to get the 'Ingredient choice' definition.
        List<WarehouseItemType> possibleIngredients = researchRecipe.ResearchChoiceIngredients;

        //Second, if the 'ingredient choice' doesn't exist, create one on the fly from all possible ingredients
        if (possibleIngredients.Count > 0)
        {
            //(researchRecipe.ResearchChoiceIngredients only holds a good list of ingredients, not as many as the ones below)
            UpdateIngredientsList(possibleIngredients);
        }
        else
        {
            //Add all the producable items into the ingredient list
            possibleIngredients = new List<WarehouseItemType>();
            // The fallback list can contain duplicates when an ingredient is both producible and
            // craftable, and each duplicate gets its own choice item.
            possibleIngredients.AddRange(WarehouseItemDefinition.ProducableItems);

            //Add in all of the crafting recipe's subingredients into the list
            for (int i = 0; i < researchRecipe.Ingredients.Count; ++i)
            {
                //Only add the ingredients that are craftable themselves
                if (CraftingDefinition.IsItemCraftable(researchRecipe.Ingredients[i]))
                    possibleIngredients.Add(researchRecipe.Ingredients[i]);
            }
         
            UpdateIngredientsList(possibleIngredients);
        }
    }

    //Creates and updates the list of possible ingredients to choose from
    private void UpdateIngredientsList(List<WarehouseItemType> possibleIngredients)
    {
        for (int i = 0; i < possibleIngredients.Count; i++)
        {
            WarehouseItemType ingredient = possibleIngredients[i];
            // At most one item is created per missing index, so itemChoicesItems[i] exists by the
            // time it is used below.
            if (i >= itemChoicesItems.Count)
            {
                //if more items needs to be added, create them
                CreateNewItemChoiceListItem(ingredient);
            }

            //Update the icons and the number of ingredients left
            int itemCount = Warehouse.PlayerWarehouse.GetItemStocks(ingredient);
            itemChoicesItems[i].SetIconAndCount(ingredient, itemCount);
            itemChoicesItems[i].gameObject.SetActive(true);
        }

        //in case there are unused items in the list, set them as disabled
        for (int i = possibleIngredients.Count; i < itemChoicesItems.Count; i++)
        {
            itemChoicesItems[i].gameObject.SetActive(false);
        }
    }

    //Create new 'possible ingredient' item
    private void CreateNewItemChoiceListItem(WarehouseItemType type)
    {
        GameObject go = Instantiate(ResourcesManager.Instance.ResearchChoiceItemPrefab) as GameObject;
        // Passing false keeps the prefab's local layout values instead of preserving its world
        // position under the new parent.
        go.transform.SetParent(itemChoicesListParent.transform, false);

        ResearchChoiceListItem item = go.GetComponent<ResearchChoiceListItem>();
        item.Init(this);
        itemChoicesItems.Add(item);
    }



    //Toggles the active state of the empty item slots
    public void SetActiveSlot(int index)
    {
        // The index is not range-checked; callers pass slot indices or values from the guessBoxes
        // loop.
        activeSlot = index;

        for (int i = 0; i < guessBoxes.Count; i++ )
        {
            guessBoxes[i].SetSelected(i == activeSlot);
        }
    }

    /*
     * User actions
     */
    public void ItemChoiceClicked(WarehouseUIItem itemChoice)
    {
        WarehouseItemType itemType = itemChoice.ItemType;
        if(itemType!=WarehouseItemType.NONE)
        {
            //Updates the item guesssed at the active slot
            guessBoxes[activeSlot].SetItem(itemType);
            AudioManager.Instance.PlayRandomWhItemAddSound();
            
            //Move the active slot to the first empty slot
            MoveActiveSlot();
        }
    }

    public void SlotItemClicked(int slotIndex)
    {
        //Remove the item from the slot
        guessBoxes[slotIndex].ClearSlot();

        //Whenever a user removes an item, they most likely want to ADD something in same slot (in the case of correcting a wrong guess)
        //so jump the active guess box to where the removed item used to be
        SetActiveSlot(slotIndex);
    }

    private void MoveActiveSlot()
    {
        for (int i = 0; i < guessBoxes.Count; i++)
        {
            //Set the first empty item slot as the active slot
            if (!guessBoxes[i].IsSet())
            {
                SetActiveSlot(i);
                break;
            }
        }
    }

    /*
   * RESEARCH METHODS
   */
    //Called whenever you click the 'Research Button'. Depending on the state of the timer, start a new cycle, or display a timer or instant research
    public void ResearchTimerClicked()
    {
        ResearchSlot timer = ResearchCraftManager.Instance.ResearchSlot;

        // A busy slot turns the button into a premium "finish now" purchase; an available slot
        // starts a new guess cycle instead.
        if (!timer.IsAvailable)
        {
            //To speed up an existing research, check if the user has enough resources to instant finish research cycle
            int instantCost = timer.GetInstantPrice();
            if (PlayerProfile.CurrentPlayer.Pay(instantCost, Currency.Premium))
            {
                // The HUD is told about the change as a negative amount after Pay has succeeded.
                UIController.Instance.PlayerReceivedPremiumMoney(-instantCost);
                FinishResearchCycle(true);
                
                AudioManager.Instance.PlaySoundFX(AudioManager.SoundFXType.CoinJingle); //Play a cool jingle sound

                //Analytics
                AnalyticsManager.SendOnlineAnalytics("D_InstantResearchStepFinish", AnalyticsManager.DiamondCostDictionary(instantCost));
                var parameters = AlleTro.Analytics.EventDefinitions.CreatePurchaseParams(
                    "Research", "ResearchInstant", string.Empty,
                    AlleTro.Analytics.EventDefinitions.GetDiamondParams(instantCost));
                AnalyticsManager.SendAlleTroBalanceChangeEvent(parameters);

            }
            else
            {
                GenericAdvisorDialog.Instance.ShowMissingCurrencyDialog(global::Currency.Premium);
            }
        }
        else
        {
            //To start a new research cycle
            BeginResearchCycle();
        }
    }

    //Start a fresh new research/craft cycle
    private void BeginResearchCycle()
    {
        //Start a new research guessing cycle
        if (ResearchCraftManager.Instance.BeginGuessCycle())
        {
            AudioManager.Instance.PlaySoundFX(AudioManager.SoundFXType.SimpleBlip);
        }
        else
        {
            // BeginGuessCycle returning false is put down to missing energy first; any other
            // failure is reported as an incomplete recipe.
            if(!ResearchCraftManager.Instance.HasEnergyForResearchGuess())
            {
                string NoEnergyMessageString = LocalizationManager.GetText("UI_RESEARCH_NO_ENERGY_TEXT");
                UIController.Instance.ShowInfoMessage(NoEnergyMessageString);
            }
            else
            {
                string IncompleteRecipeMessageString = LocalizationManager.GetText("UI_RESEARCH_RECIPE_INCOMPLETE_TEXT");
                UIController.Instance.ShowInfoMessage(IncompleteRecipeMessageString);
            }
            
        }
    }


    //End a guessing/research cycle and refresh all relevant UI elements.
    private void FinishResearchCycle(bool instant)
    {
        //Calculate the results of the guess
        ResearchCraftManager.Instance.FinishGuessCycle();
        
        Refresh();
    }

    //Marks the active research as finished
    public void FinishResearch()
    {
        //Update the success panel
        if (CraftingSuccessPanel != null)
            CraftingSuccessPanel.Refresh(ResearchCraftManager.Instance.ItemBeingResearched);
        AudioManager.Instance.PlaySoundFX(AudioManager.SoundFXType.QuestCompleted);

        //Reset the guess slots
        RefreshGuessSlots();
       
    }



    //Switches between the buttons which either show a timer and an option to instant research, or a button that allows you to create a new research cycle
    public void SetButtonTimers(bool researchInProgress)
    {
        if (researchInProgress)
        {
            ButtonGoText.gameObject.SetActive(false);
            TimerText.gameObject.SetActive(true);
            InstantCostText.gameObject.SetActive(true);
        }
        else
        {
            ButtonGoText.gameObject.SetActive(true);
            TimerText.gameObject.SetActive(false);
            InstantCostText.gameObject.SetActive(false);
        }
    }

    //Toggle the UI so it's shown or hidden, and can be clickable/interactable
    public void ToggleVisibility(bool flag)
    {
        UIUtil.ShowHideUiElement(this.GetComponent<UIElement>(), flag);
    }

    //Updates the filled image that keeps track of progress while displaying a timer
    private void UpdateFillImage()
    {
        ResearchSlot slot = ResearchCraftManager.Instance.ResearchSlot;
        float fillAmount = 0;
        if (slot.IsAvailable)
        {
            fillAmount = 1;
        }
        else
        {
            float duration = slot.GetDuration();
            // Guards against dividing by zero. With a zero duration, the fill becomes the
            // remaining time itself.
            if (duration == 0)
                duration = 1;
            
            float remaining = slot.GetRemainingTime();

            // The fill is the fraction still remaining, so it drains as the timer runs. For
            // example, 30 s left of 120 s gives 0.25; an available slot shows a full 1.
            fillAmount = remaining / duration;
        }

        if (TimerFillImage != null)
        {
            TimerFillImage.fillAmount = fillAmount;
        }
    }

    //Updates the timer text if there is an active timer
    private void UpdateTimerText()
    {
        ResearchSlot slot = ResearchCraftManager.Instance.ResearchSlot;
        // TimerText is used here without the null check done below, so it must be assigned.
        if (slot.IsAvailable || slot.IsResearchFinished())
        {
            TimerText.gameObject.SetActive(false);
        }
        else
        {
            string timerText = StringUtil.GetTimeString(slot.GetRemainingTime(), true);

            if (TimerText != null)
            {
                TimerText.text = timerText;
            }

            TimerText.gameObject.SetActive(true);
        }
    }

    //Updates the instantprice text if there is an active timer
    private void UpdateInstantCostText()
    {
        ResearchSlot slot = ResearchCraftManager.Instance.ResearchSlot;
        if (slot.IsAvailable || slot.IsResearchFinished())
        {
            // This also hides TimerText again, so UpdateTimerText and this method must agree on
            // the same condition.
            SetButtonTimers(false);
        }
        else
        {
            int instantPrice = slot.GetInstantPrice();
            string instantPriceStr = StringUtil.GetPremiumCostString(instantPrice, true, true);

            if (InstantCostText != null)
            {
                InstantCostText.text = instantPriceStr;
            }

            SetButtonTimers(true);
        }
    }
}
