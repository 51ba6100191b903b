/*
 * Shows a short popup for the current premium sale's bonus paints. When the show animation calls
 * OnShow, it reads the sale from the sale manager and writes the bonus value text and the first
 * floor, inner wall and outer wall sprites. It then starts a five second timer that hides the
 * popup again. A new show stops any pending timer, so only one hide is ever queued.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PremiumSalePaintPackPopup : MonoBehaviour {
    [SerializeField]
    private TextMeshProUGUI TotalValueLabel;
    [SerializeField]
    private Image FloorImage;
    [SerializeField]
    private Image InnerWallImage;
    [SerializeField]
    private Image OuterWallImage;

    /// <summary>
    /// Handle of the pending auto-hide coroutine, kept so a repeated show can cancel it; null when
    /// no hide is waiting.
    /// </summary>
    private Coroutine hidePopupCoroutine;
    
    private void Refresh(){
        PremiumSale currentSale = PremiumSaleManager.Instance.CurrentSale;
        RefreshLabels(currentSale);
        RefreshPackImages(currentSale);
    }

    private void RefreshLabels(PremiumSale sale){
        if (TotalValueLabel != null){
            int value = sale.GetBonusPaintsValue();
            string valueString = LocalizationManager.GetText("DOUBLE_VALUE_TEXT");
            TotalValueLabel.text = value + " " + valueString;
        }
    }

    private void RefreshPackImages(PremiumSale sale){
        // Each image is filled only from the first entry of its bonus list; an empty list leaves
        // that image's previous sprite unchanged.
        if (FloorImage != null && sale.BonusFloors.Length > 0){
            Sprite floorSprite = PaintDefinition.GetFloorDefinition(sale.BonusFloors[0]).GetSprite();
            FloorImage.sprite = floorSprite;
        }
        if (InnerWallImage != null && sale.BonusInnerWalls.Length > 0){
            Sprite innerWallSprite = PaintDefinition.GetInnerWallDefinition(sale.BonusInnerWalls[0]).GetSprite();
            InnerWallImage.sprite = innerWallSprite;
        }
        if (OuterWallImage != null && sale.BonusOuterWalls.Length > 0) {
            Sprite outerWallSprite = PaintDefinition.GetOuterWallDefinition(sale.BonusOuterWalls[0]).GetSprite();
            OuterWallImage.sprite = outerWallSprite;
        }
    }

    public void ToggleVisibility(bool flag) {
        var element = GetComponent<DoozyUI.UIElement>();
        UIUtil.ShowHideUiElement(element, flag);
    }

    // DoozyUI Animation callback
    public void OnShow() {
        Refresh();
        // Stopping the old timer first means showing the popup twice within five seconds restarts
        // the countdown, instead of letting the first show hide it early.
        if (hidePopupCoroutine != null) {
            StopCoroutine(hidePopupCoroutine);
            hidePopupCoroutine = null;
        }
        hidePopupCoroutine = StartCoroutine(HideDialogDelay(5f));
    }

    private IEnumerator HideDialogDelay(float delay) {
        yield return new WaitForSeconds(delay);
        ToggleVisibility(false);
    }

    // DoozyUI Animation callback
    public void OnHide() {

    }
}
