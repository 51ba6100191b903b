/*
 * Fills and shows a completion panel for a finished research. Refresh looks up the recipe
 * definition and writes the result item's name and sprite plus localized headline and button
 * labels. It then shows the panel's UIElement.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;

using DoozyUI;

public class ResearchSuccessPanel : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI ResearchNameText;
    [SerializeField] private Image ResearchResultImage;
    [SerializeField] private TextMeshProUGUI HeadlineText;
    [SerializeField] private TextMeshProUGUI OkButtonLabel;

    public void Refresh(ResearchCraftType recipeType)
    {
        CraftingRecipe craftRecipe = CraftingDefinition.GetCraftRecipeDefinition(recipeType);
        // An unknown recipe leaves every label as it was, and the panel is not shown.
        if (craftRecipe == null)
            return;

        RefreshResearchName(craftRecipe.Result);
        RefreshResearchResultImage(craftRecipe.Result);
        HeadlineText.text = LocalizationManager.GetText("UI_RESEARCH_COMPLETE_TITLE");
        OkButtonLabel.text = LocalizationManager.GetText("GENERIC_GREAT_TEXT");
        ToggleVisibility(true);
    }

    private void RefreshResearchName(WarehouseItemType result)
    {
        //Get the name of the researched (result) item
        string resultName = WarehouseItemDefinition.GetItemName(result);
        if (ResearchNameText != null)
        {
            // The name is written plain, without the color markup the info panel applies.
            ResearchNameText.text = resultName;
        }
    }

    private void RefreshResearchResultImage(WarehouseItemType result)
    {
        Sprite sprite = WarehouseItemDefinition.GetItemSprite(result);

        // The sprite is looked up even when no image is assigned; only the assignment is skipped.
        if (ResearchResultImage != null)
        {
            ResearchResultImage.sprite = sprite;
        }
    }

    //Toggle the UI so it's shown or hidden, and can be clickable/interactable
    public void ToggleVisibility(bool flag)
    {
        // Looks up the UIElement on this GameObject on each call and passes the flag to the shared
        // show/hide helper.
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
