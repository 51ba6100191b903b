/*
 * Shows unclaimed support gifts one at a time. Refresh fetches the next unclaimed gift into
 * currentGift and displays it. Confirming claims that gift, then shows the next one or hides the
 * panel once none remain. ShouldShow lets CityEventPanel decide whether to open it.
 */
using UnityEngine;

public class CityEventRewardsOpeningPanel : MonoBehaviour {
    public CityEventRankingRewardListItem RewardsPanel;

    SupportGiftContainer currentGift;

    public void Refresh() {
        currentGift = SupportGiftsManager.GetNextUnclaimedGift();
        // With no gift left, currentGift becomes null and the display keeps its earlier content.
        if(currentGift == null) {
            return;
        }
        if(RewardsPanel != null) {
            RewardsPanel.RefreshRewardsDisplay(currentGift);
        }
    }

    public bool ShouldShow() {
        return SupportGiftsManager.GetNextUnclaimedGift() != null;
    }

    /// <summary>
    /// Claims whatever gift the last Refresh stored, so Refresh must run before this button is
    /// used.
    /// </summary>
    public void OnConfirmButtonClick() {
        SupportGiftsManager.ClaimSupportGift(currentGift);
        if(ShouldShow()) {
            Refresh();
        }
        else {
            ToggleVisibility(false);
        }
    }

    public void ToggleVisibility(bool flag) {
        DoozyUI.UIElement uiElement = this.GetComponent<DoozyUI.UIElement>();
        UIUtil.ShowHideUiElement(uiElement, flag, false);
    }
    public void OnShow() {
        Refresh();
    }

    public void OnHide() { }

}
