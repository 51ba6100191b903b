/*
 * A clickable tile for one crafting recipe in the recipe list. It shows the result's sprite, name
 * and warehouse count, and is greyed out while the recipe is undiscovered. Init stores the recipe
 * and calls Refresh. Refresh caches the discovered flag that OnClick checks, so clicks on
 * undiscovered tiles do nothing. A static SelectedItem, shared by all tiles, tracks the one
 * highlighted tile. The owner's callback from AddOnClickAction runs before the clicked tile
 * becomes selected.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


using System;

public class CraftingRecipeSmallUIItem : MonoBehaviour
{
    #region Serialized Fields

    [SerializeField] private Image ResultImage;
    [SerializeField] private Image BgImage;
    public Sprite SelectedBg;
    public Sprite UnselectedBg;
    [SerializeField] private TextMeshProUGUI ResultName;
    [SerializeField] private TextMeshProUGUI ResultWhStored;

    #endregion

    private Action<CraftingRecipe> onClickAction;

    public CraftingRecipe CraftingRecipe;
    /// <summary>
    /// Stays false until Refresh runs with a non-null recipe, so a tile that was never initialized
    /// ignores clicks.
    /// </summary>
    bool discovered = false;

    #region Item Select

    /// <summary>
    /// Static, so at most one tile across all instances is highlighted at any time.
    /// </summary>
    private static CraftingRecipeSmallUIItem selectedItem;

    public static CraftingRecipeSmallUIItem SelectedItem
    {
        get
        {
            return selectedItem;
        }
        set
        {
            // The previous tile is switched back to the unselected background before being
            // replaced. Assigning null just clears the highlight, which
            // CraftingUIController.OnHide does.
            if (selectedItem != null)
            {
                selectedItem.RefreshSelected(false);
            }
            selectedItem = value;
            if (selectedItem != null)
            {
                selectedItem.RefreshSelected(true);
            }
        }
    }

    #endregion

    #region Init

    private void Awake()
    {
        // The click is wired here once. A tile without a Button component never reacts to clicks.
        Button button = GetComponent<Button>();
        if (button != null)
        {
            button.onClick.AddListener(OnClick);
        }
    }

    public void Init(CraftingRecipe recipe)
    {
        CraftingRecipe = recipe;
        Refresh();
    }

    #endregion

    #region Refresh

    public void Refresh()
    {
        if (CraftingRecipe == null)
        {
            return;
        }
        RefreshImage();
        RefreshName();
        RefreshWhStored();
        // The discovered state is re-read on every Refresh, so re-initializing a tile after
        // research picks up newly discovered recipes.
        discovered = ResearchCraftManager.Instance.IsRecipeDiscovered(CraftingRecipe.RecipeType);
        RefreshDiscoveredStatus(discovered);
    }

    private void RefreshImage()
    {
        Sprite itemSprite = WarehouseItemDefinition.GetItemSprite(CraftingRecipe.Result);
        if (ResultImage != null)
        {
            ResultImage.sprite = itemSprite;
        }
    }

    private void RefreshName()
    {
        string itemName = WarehouseItemDefinition.GetItemName(CraftingRecipe.Result);
        if (ResultName != null)
        {
            ResultName.text = itemName;
        }
    }

    private void RefreshWhStored()
    {
        if (ResultWhStored != null)
        {
            int itemCount = Warehouse.PlayerWarehouse.GetItemStocks(CraftingRecipe.Result);
            ResultWhStored.text = itemCount.ToString();
        }
    }

    private void RefreshDiscoveredStatus(bool discovered)
    {
        if (ResultImage != null)
        {
            // Undiscovered recipes get a dark grey tint on the result image and the grayscale
            // material on the background. Discovered ones get a white tint and a null material,
            // which restores the image's default rendering.
            Color color = discovered ? Color.white : UIUtil.HexToColor(Constants.HexColorDarkGrey);
            ResultImage.color = color;
        }
        if (BgImage != null)
        {
            Material mat = discovered ? null : ResourcesManager.Instance.GrayscaleMat;
            BgImage.material = mat;
        }
    }

    private void RefreshSelected(bool selected)
    {
        Sprite bgSprite = selected ? SelectedBg : UnselectedBg;
        if (BgImage != null)
        {
            BgImage.sprite = bgSprite;
        }
    }

    #endregion

    #region On Click Action

    /// <summary>
    /// Only one callback is held: a null action is ignored, and a new one replaces the old.
    /// </summary>
    public void AddOnClickAction(Action<CraftingRecipe> action)
    {
        if (action == null)
        {
            return;
        }
        onClickAction = action;
    }

    private void OnClick()
    {
        if (!discovered)
        {
            return;
        }

        if (onClickAction != null)
        {
            onClickAction.Invoke(CraftingRecipe);
        }

        // The selection changes only after the callback has run, and only for discovered recipes.
        SelectedItem = this;
    }

    #endregion
}
