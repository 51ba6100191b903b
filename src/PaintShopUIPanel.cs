/*
 * Drives the paint shop screen: it shows either the shop or a locked panel, depending on
 * PaintShop's unlock state, switches between floor and wall tabs, and fills its labels from
 * localized strings. OpenPaintShop shows the panel first, then, only when unlocked, selects a tab,
 * which reloads the list and subtitle, and moves the camera into preview. Hiding an unlocked shop
 * calls PaintShop.SetCurrentPaints, and every show or hide also sets the main left and right
 * buttons to the opposite state.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;

public class PaintShopUIPanel : MonoBehaviour
{
    /// <summary>
    /// Element names passed to UIUtil.ShowHideUiElement: this set is used when the shop is
    /// unlocked, and paintShopLockedDoozyElements when it is locked.
    /// </summary>
    private static string[] paintShopDoozyElements = new string[]
    {
        "paint_shop_bg",
        "paint_shop_cards",
        "paint_shop_title"
    };

    private static string[] paintShopLockedDoozyElements = new string[]
    {
        "paint_shop_locked_panel"
    };

    [SerializeField]
    private TextMeshProUGUI paintShopTitle;

    [SerializeField]
    private TextMeshProUGUI paintShopLockedTitle;

    [SerializeField]
    private TextMeshProUGUI subtitleText;

    [SerializeField]
    private TextMeshProUGUI lockedLevelText;

    [SerializeField]
    private TextMeshProUGUI lockedDescriptionText;

    [SerializeField]
    private PaintShopListController paintShopListController;

    private PaintShopMode currentPaintShopMode = PaintShopMode.Floors;

    private void Start()
    {
        this.RefreshLocalizedLabels();
    }

    private void RefreshLocalizedLabels()
    {
        if(lockedLevelText != null)
        {
            string text = LocalizationManager.GetText("GENERIC_ALERT_LOCKED_REACHLEVEL");
            // Fills the placeholder in the localized string with the display level for
            // PaintShopUnlockLevel (4).
            string lockedLevelText = string.Format(text, PlayerProfile.GetUserDisplayLevel(GalvoviaSettings.PaintShopUnlockLevel));
            this.lockedLevelText.text = lockedLevelText;
        }
        if (lockedDescriptionText != null)
        {
            string lockedDescriptionText = LocalizationManager.GetText("PAINT_SHOP_DESCRIPTION");
            this.lockedDescriptionText.text = lockedDescriptionText;
        }

        string paintShopTitle = LocalizationManager.GetText("PAINT_SHOP_TITLE");
        if (this.paintShopTitle != null)
        {
            this.paintShopTitle.text = paintShopTitle;
        }
        if (this.paintShopLockedTitle != null)
        {
            this.paintShopLockedTitle.text = paintShopTitle;
        }
    }

    /// <summary>
    /// Any int is accepted and cast to PaintShopMode. A value with no matching case still reloads
    /// the list but leaves the subtitle unchanged.
    /// </summary>
    public void ChangePaintShopMode(int tab)
    {
        PaintShopMode newMode = (PaintShopMode)tab;
        this.currentPaintShopMode = newMode;
        Refresh();
    }

    public void OpenPaintShop()
	{
        ToggleVisibility(true);
        if (!PaintShop.Instance.IsPaintShopUnlocked())
        {
            return;
        }

        // Opens on whichever PaintShopMode has the value 2, reloading the list and subtitle
        // through Refresh before the camera preview starts.
        this.ChangePaintShopMode(2);

        CameraManager.Instance.SetPreviewPaintShop();
    }

    public void Refresh()
    {
        RefreshData();
        RefreshSubtitle();
    }

    private void RefreshData()
    {
        paintShopListController.ReloadData(this.currentPaintShopMode);
    }


    private void RefreshSubtitle()
    {
        switch (this.currentPaintShopMode)
        {
            case PaintShopMode.Floors: { this.subtitleText.text = LocalizationManager.GetText("PAINT_SHOP_INSIDE_FLOORS_TAB"); break; }
            case PaintShopMode.OuterWalls: { this.subtitleText.text = LocalizationManager.GetText("PAINT_SHOP_OUTSIDE_WALLS_TAB"); break; }
            case PaintShopMode.InnerWalls: { this.subtitleText.text = LocalizationManager.GetText("PAINT_SHOP_INSIDE_WALLS_TAB"); break; }
        }
    }

	public void ToggleVisibility(bool visible)
	{
        if (PaintShop.Instance.IsPaintShopUnlocked())
        {
            for (int i = 0; i < paintShopDoozyElements.Length; i++)
            {
                UIUtil.ShowHideUiElement(PaintShopUIPanel.paintShopDoozyElements[i], visible, false);
            }

            // SetCurrentPaints is called only on the unlocked path, and only when hiding.
            if(!visible)
            {
                PaintShop.Instance.SetCurrentPaints();
            }
        }
        else
        {
            for (int i = 0; i < paintShopLockedDoozyElements.Length; i++)
            {
                UIUtil.ShowHideUiElement(PaintShopUIPanel.paintShopLockedDoozyElements[i], visible, false);
            }
        }
        // The main buttons are hidden while the panel shows and return when it hides, in both the
        // locked and unlocked cases.
        UIController.Instance.ToggleMainLeftRightButtons(!visible);
	}
}
