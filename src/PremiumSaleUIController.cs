/*
 * On every physics step, shows the sale button and its countdown only while a current sale exists,
 * reports itself active, and has a timer that has not finished. Otherwise the button is hidden.
 * Clicking the button opens the sale dialog through its UI singleton.
 */
using UnityEngine;
using TMPro;

public class PremiumSaleUIController : MonoBehaviour {

    [SerializeField]
    private GameObject SaleDialogButton;
    [SerializeField]
    private TextMeshProUGUI RemainingTimeLabel;

    private void ToggleSaleButton(bool showButton) {
        if (SaleDialogButton != null) {
            SaleDialogButton.SetActive(showButton);
        }
    }

    private void RefreshRemainingTimeLabels(float remainingTime) {
        string timerString = StringUtil.GetTimeString(remainingTime);
        if (RemainingTimeLabel != null) {
            RemainingTimeLabel.text = timerString;
        }
    }

    public void FixedUpdate() {
        PremiumSale currentSale = PremiumSaleManager.Instance.CurrentSale;
        if (currentSale == null || !currentSale.IsActive()) {
            ToggleSaleButton(false);
        }
        else {
            TimeObject saleTimer = currentSale.SaleTimer;
            // A missing timer counts as not in progress, so an active sale without a timer hides
            // the button.
            bool saleIsInProgress = saleTimer != null && !saleTimer.HasFinished;
            ToggleSaleButton(saleIsInProgress);
            if (saleIsInProgress) {
                RefreshRemainingTimeLabels(saleTimer.TimeRemaining);
            }
        }
    }

    public void PremiumSaleButtonClicked() {
        UISingleton<PremiumSaleUIDialog>.Instance.ToggleVisibility(true);
    }
}
