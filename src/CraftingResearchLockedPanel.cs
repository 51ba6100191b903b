/*
 * Shows or hides a level lock overlay for the research screen or a warehouse production building.
 * It also fills the overlay's labels and picks which of three sub panels is visible. Both public
 * refresh methods go through one shared level check that toggles the lock panel and mask. They
 * then set the headline, info text and unlock sentence, and return whether the player is still
 * below the required level.
 */
using UnityEngine;

using TMPro;

using DoozyUI;

public class CraftingResearchLockedPanel : MonoBehaviour
{
    private enum LockPanelMode
    {
        Research,
        InstantBoosterCraft,
        TimedBoosterCraft,
    }

    public UIElement CraftingLockedPanel;
    public UIElement BlackMask;

    public TextMeshProUGUI Headline;
    public TextMeshProUGUI InfoText;
    public TextMeshProUGUI UnlockText;
    public GameObject TimedBoostersLockedPanel;
    public GameObject InstantBoostersLockedPanel;
    public GameObject ResearchLockedPanel;


    //Refresh the research panel
    private bool Refresh(int unlockLevel)
    {
        // The comparison is strict, so a player at exactly the unlock level counts as unlocked:
        // level 12 against 12 gives false, level 11 against 12 gives true.
        bool playerIsTooLowLevel = (PlayerProfile.CurrentPlayer.Level < unlockLevel);
        if(playerIsTooLowLevel)
        {
            UIUtil.ShowHideUiElement(CraftingLockedPanel, true);
            UIUtil.ShowHideUiElement(BlackMask, true);
            // Only the locked branch touches the main left/right buttons; the unlocked branch
            // leaves them as they are.
            UIController.Instance.ToggleMainLeftRightButtons(false);
        }
        else
        {
            UIUtil.ShowHideUiElement(CraftingLockedPanel, false);
            UIUtil.ShowHideUiElement(BlackMask, false);
        }

        return playerIsTooLowLevel;
    }

    //Refresh the research panel
    public bool RefreshResearchLockedPanel()
    {
        // Research uses a fixed unlock level here rather than a value read from a definition.
        int unlockLevel = 12;

        bool result = Refresh(unlockLevel);
        string headline    = LocalizationManager.GetText("UI_RESEARCH_TITLE_TEXT"); //"Research";
        string infoText    = LocalizationManager.GetText("UI_RESEARCH_INFO_TEXT");
        RefreshLockedPanelLabels(headline, infoText, unlockLevel);
        ToggleSubPanels(true, false, false);//Toggle only switch to research panel
       
        return result;
    }

    //Refresh the crafting panel
    public bool RefreshCraftingLockedPanel(WarehouseProductionComponent production)
    {
        int unlockLevel = production.GetUnlockLevel();

        bool result =  Refresh(unlockLevel);
        string headline = production.GetName();
        string infoText = production.GetDescription();
        RefreshLockedPanelLabels(headline, infoText, unlockLevel);
        // At most one sub panel ends up active; a production type that is neither instant nor
        // timed boosters hides all three.
        ToggleSubPanels(false, production.ProductionType == WarehouseProductionType.InstantBoosters, production.ProductionType == WarehouseProductionType.TimedBoosters);
        return result;
    }

    private void RefreshLockedPanelLabels(string headline, string infoText, int requiredLvl)
    {
        //Refresh labels 
        Headline.text = headline;
        InfoText.text = infoText;

        // The required level goes through GetUserDisplayLevel before it is formatted into the
        // first placeholder of the localized template.
        string lockedUntilSentence = string.Format(LocalizationManager.GetText("GENERIC_ALERT_LOCKED_REACHLEVEL"), PlayerProfile.GetUserDisplayLevel(requiredLvl));
        UnlockText.text = lockedUntilSentence;
    }

    private void ToggleSubPanels(bool research, bool instantBoost, bool timedBoost)
    {
        if (ResearchLockedPanel != null)
            ResearchLockedPanel.SetActive(research);
        if (InstantBoostersLockedPanel!= null)
            InstantBoostersLockedPanel.SetActive(instantBoost);
        if (TimedBoostersLockedPanel != null)
            TimedBoostersLockedPanel.SetActive(timedBoost);
    }
}
