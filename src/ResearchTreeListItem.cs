/*
 * Shows one node of the research tree. Its background sprite and result icon reflect whether the
 * recipe is discovered, researchable or neither, and the connection lines below it are recoloured
 * along with it. Start hooks up the child button and collects the connections, so the lines update
 * on Refresh only after Start has run. A click forwards the node's recipe type to the callback the
 * panel registered.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ResearchTreeListItem : MonoBehaviour
{
    [SerializeField]
    private ResearchCraftType ResearchType;

    [SerializeField]
    private Image BgImage;

    [SerializeField]
    private Image ResultImage;

    [SerializeField]
    private Sprite ResearchedSprite;

    [SerializeField]
    private Sprite ResearchableSprite;

    #region Private members

    /// <summary>
    /// Child connection
    /// </summary>
    private ResearchTreeConnection[] researchConnection;

    /// <summary>
    /// Triggers when player clicks on it
    /// </summary>
    private Action<ResearchCraftType> onClickAction;

    #endregion Private members

    #region MonoBehaviour methods

    /// <summary>
    /// On Start
    /// </summary>
    private void Start()
    {
        // Only the first Button found among the children is wired to OnClick.
        Button btn = GetComponentInChildren<Button>();
        if (btn != null)
        {
            btn.onClick.AddListener(OnClick);
        }

        if (researchConnection == null)
        {
            // Collects every ResearchTreeConnection on this object and its descendants once;
            // before Start the array is null and RefreshConnection skips it.
            researchConnection = GetComponentsInChildren<ResearchTreeConnection>();
        }
    }

    #endregion MonoBehaviour methods

    #region Public methods

    /// <summary>
    /// Refresh UI element
    /// </summary>
    public void Refresh()
    {
        RefreshBgImage();
        RefreshImage();
        RefreshConnection();
    }

    /// <summary>
    /// Refresh the background image
    /// </summary>
    private void RefreshBgImage()
    {
        bool isDiscovered = ResearchCraftManager.Instance.IsRecipeDiscovered(ResearchType);
        bool isResearchable = ResearchCraftManager.Instance.IsRecipeResearchable(ResearchType);

        Sprite spr = null;
        // Discovered and locked recipes both use ResearchedSprite; they are told apart by the
        // grayscale material from GetImageMat.
        if (isDiscovered)
        {
            spr = ResearchedSprite;
        }
        else if (isResearchable)
        {
            spr = ResearchableSprite;
        }
        else
        {
            spr = ResearchedSprite;
        }

        if (BgImage != null)
        {
            BgImage.sprite = spr;
            BgImage.material = GetImageMat();
        }
    }

    /// <summary>
    /// Gets the right image material
    /// </summary>
    /// <returns></returns>
    private Material GetImageMat()
    {
        // Null restores the default UI material; only recipes that are neither discovered nor
        // researchable get the grayscale one.
        bool isAlreadyDiscoveredOrIsResearchable = ResearchCraftManager.Instance.IsRecipeResearchable(ResearchType) || ResearchCraftManager.Instance.IsRecipeDiscovered(ResearchType);
        if (isAlreadyDiscoveredOrIsResearchable)
        {
            return null;
        }

        return ResourcesManager.Instance.GrayscaleMat;
    }

    /// <summary>
    /// Refresh result image
    /// </summary>
    private void RefreshImage()
    {
        if (ResultImage != null)
        {
            CraftingRecipe craftRecipe = CraftingDefinition.GetCraftRecipeDefinition(ResearchType);
            // Recipes without a craft definition leave the previous icon and material untouched.
            if (craftRecipe != null)
            {
                Sprite spr = WarehouseItemDefinition.GetItemSprite(craftRecipe.Result);
                ResultImage.sprite = spr;
                ResultImage.material = GetImageMat();
            }
        }
    }

    /// <summary>
    /// Refresh the independant connection UI element.
    /// </summary>
    private void RefreshConnection()
    {
        if (researchConnection != null)
        {
            for (int i = 0; i < researchConnection.Length; i++)
            {
                researchConnection[i].Refresh(ResearchType);
            }
        }
    }

    /// <summary>
    /// Add additional action
    /// </summary>
    /// <param name="action"></param>
    public void AddOnClickAction(Action<ResearchCraftType> action)
    {
        // Replaces any earlier callback rather than adding to it, so only the last registered one
        // runs.
        onClickAction = action;
    }

    /// <summary>
    /// triggers when player click
    /// </summary>
    public void OnClick()
    {
        // Clicks before a callback is set are ignored.
        if (onClickAction != null)
        {
            onClickAction(ResearchType);
        }
    }

    #endregion Public methods
}
