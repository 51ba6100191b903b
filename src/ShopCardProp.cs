/*
 * Shop card for one prop model, identified by prop type plus variation; its price, name, icon,
 * lock state and panel values are all looked up from the prop definitions for that pair. Init
 * stores the pair and refreshes. Refresh runs the base card refresh, then fills the beauty,
 * happiness, currency icon, effects and limited-time panels. A purchase goes through the game
 * controller and, on failure, tells the player whether level or currency was lacking. A
 * serializable data class carries the same pair for list entries.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShopCardProp : ShopCard {
    public PropType PropType;
    public int Variation;

    public GameObject HappinessPanel;
    public TextMeshProUGUI PropHappinessText;

    public GameObject BeautyPanel;
    public TextMeshProUGUI PropBeautyText;

    public GameObject ExtraContentPanel;
    public TextMeshProUGUI ExtraContentText;

    public TextMeshProUGUI PropBonusLabel;

    public Image CoinImage;
    public Image DiamondImage;

    public PropEffectsPanel EffectsPanel;

    public void Init(PropType type, int modelVariation) {
        PropType = type;
        Variation = modelVariation;
        Refresh();
    }

    public override void Refresh() {
        base.Refresh();
        RefreshBeautyPanel();
        RefreshHappinessPanel();
        RefreshPrice();
        RefreshEffectsPanel();
        RefreshExtraContentPanel();
    }

    private void RefreshPrice() {
        var propCurrency = GetCurrency();
        // Coins show only for Regular currency; any other currency shows the diamond icon.
        if (propCurrency == Currency.Regular) {
            CoinImage.gameObject.SetActive(true);
            DiamondImage.gameObject.SetActive(false);
        }
        else {
            CoinImage.gameObject.SetActive(false);
            DiamondImage.gameObject.SetActive(true);
        }
    }

    protected override string GetLockedText() {
        if (!IsLocked()) {
            return string.Empty;
        }
        var levelReq = PropDefinition.GetPropUnlockLevel(PropType, Variation);
        // The stored unlock level is converted to the level number players see before it is put
        // into the message.
        levelReq = PlayerProfile.GetUserDisplayLevel(levelReq);
        var message = string.Format(LocalizationManager.GetText("GENERIC_ALERT_LOCKED_REACHLEVEL"), levelReq);
        return message;
    }

    private void RefreshHappinessPanel() {
        if (HappinessPanel == null || PropHappinessText == null) {
            return;
        }

        var happiness = PropDefinition.GetPropHappinessOnUseValue(PropType, Variation);
        // Zero or negative happiness hides the panel and leaves the old text untouched.
        if (happiness > 0)
        {
            PropHappinessText.text = "+" + happiness;
        }
        HappinessPanel.gameObject.SetActive(happiness > 0);
    }

    private void RefreshBeautyPanel() {
        if (BeautyPanel == null || PropBeautyText == null) {
            return;
        }

        int beauty = PropDefinition.GetPropGlobalBeautyValue(PropType, Variation);

        // Beauty stays hidden until the beauty tutorial is completed, even for props with a
        // positive value.
        bool showBeauty = beauty > 0 && TutorialManager.Instance.IsBeautyTutorialCompleted();
        if (showBeauty) {
            BeautyPanel.gameObject.SetActive(true);
            PropBeautyText.text = "+" + beauty;
        }
        else {
            BeautyPanel.gameObject.SetActive(false);
        }
    }

    private void RefreshExtraContentPanel() {
        var isPropExtraContent = PropDefinition.GetIsPropExtraContent(PropType, Variation);
        // Turned on first for extra content, then turned off below when no time remains, so the
        // panel shows only while the offer still has time left.
        ExtraContentPanel.SetActive(isPropExtraContent);
        if (!isPropExtraContent) {
            return;
        }
        var propExtraContentText = LocalizationManager.GetText("UI_SHOP_LIMITED_TIME_OFFER_TEXT");
        var time = TimedContentManager.Instance.GetMaxRemainingPropTime(PropType, Variation);
        if (time == 0) {
            ExtraContentPanel.SetActive(false);
            return;
        }
        string description = string.Format(propExtraContentText, StringUtil.GetTimeString(time, true));
        ExtraContentText.text = description;
    }

    private void RefreshEffectsPanel() {
        if (EffectsPanel != null) {
            EffectsPanel.Refresh(PropType, Variation);
        }

        if (PropBonusLabel != null) {
            string bonusLabelText = LocalizationManager.GetText("GENERIC_INFO_BONUS_TEXT");
            PropBonusLabel.text = bonusLabelText;
        }
    }

    protected override bool TryToPurchase() {
        bool success = GameController.Instance.BuyNewProp(PropType, Variation);
        if (success) {
            UIController.Instance.UpdateUIState();
        }
        else {
            var levelReq = PropDefinition.GetPropUnlockLevel(PropType, Variation);
            // A failed buy is put down to level when the player is below the unlock level; any
            // other failure shows the missing currency dialog for this prop's currency.
            if (PlayerProfile.CurrentPlayer.Level < levelReq) {
                levelReq = PlayerProfile.GetUserDisplayLevel(levelReq);
                var message = string.Format(LocalizationManager.GetText("GENERIC_ALERT_LOCKED_REACHLEVEL"), levelReq);
                UIController.Instance.ShowInfoMessage(message);
            }
            else {
                GenericAdvisorDialog.Instance.ShowMissingCurrencyDialog(GetCurrency());
            }
        }
        return success;
    }

    protected override string GetName() {
        string res = PropDefinition.GetPropName(PropType, Variation);
        return res;
    }

    protected override long GetPrice() {
        var propPrice = PropDefinition.GetPropPrice(PropType, Variation);
        return propPrice;
    }

    protected override Sprite GetSprite() {
        return PropDefinition.GetPropIcon(PropType, Variation);
    }

    protected override Currency GetCurrency() {
        return PropDefinition.GetPropCurrency(PropType, Variation);
    }

    protected override string GetBackText() {
        return PropDefinition.GetPropDescription(PropType, Variation);
    }

    protected override bool IsLocked() {
        // Locked while the player's level is below the unlock level; an equal level counts as
        // unlocked.
        bool isLocked = PlayerProfile.CurrentPlayer.Level < PropDefinition.GetPropUnlockLevel(PropType, Variation);
        return isLocked;
    }
}

/// <summary>
/// Serializable pair naming one prop card; ModelVariation is what the card's Init takes as its
/// variation.
/// </summary>
[Serializable]
public class ShopCardPropData {
    public PropType PropType;
    public int ModelVariation;

    public ShopCardPropData(PropType propType, int modelVariation) {
        PropType = propType;
        ModelVariation = modelVariation;
    }
}
