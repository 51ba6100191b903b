/*
 * A scroller cell that shows one PaintShopCardData: its name, image, price, blueprint cost,
 * limited-offer state and the Buy, Preview and Apply buttons. Init stores the data and redraws
 * every part. The button handlers call the data object's Purchase, Apply or SetPreview, and
 * Purchase and Apply then redraw the card. Applying or previewing on any card changes shared
 * PaintShop state, so each card polls IsSelected in FixedUpdate and redraws its buttons and
 * background when the value changes. Buying first checks blueprint stock and then tries to pay. If
 * that fails, it opens a dialog that can finish the purchase later.
 */
using EnhancedUI.EnhancedScroller;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PaintShopCard : EnhancedScrollerCellView {

    [SerializeField]
    private TextMeshProUGUI cardNameText;
    [SerializeField]
    private TextMeshProUGUI limitedOfferText;
    [SerializeField]
    private GameObject pricePanel;
    [SerializeField]
    private TextMeshProUGUI cardPriceText;
    [SerializeField]
    private Image cardCurrencyImage;
    [SerializeField]
    private TextMeshProUGUI cardBlueprintsPriceText;
    [SerializeField]
    private GameObject blueprintsPrice;
    [SerializeField]
    private Image cardBackground;
    [SerializeField]
    private GameObject limitedOfferBg;
    [SerializeField]
    private GameObject selectedBg;
    [SerializeField]
    private Image cardImage;
    [SerializeField]
    private Button buyButton;
    [SerializeField]
    private Button applyButton;
    [SerializeField]
    private Button previewButton;
    [SerializeField]
    private TextMeshProUGUI buyButtonText;
    [SerializeField]
    private TextMeshProUGUI applyButtonText;
    [SerializeField]
    private TextMeshProUGUI previewButtonText;

    private PaintShopCardData cardData;
    /// <summary>
    /// The last selection state drawn, compared in FixedUpdate to spot changes made by other cards.
    /// </summary>
    private bool isSelected;

    void Start() {
        if (buyButton != null) {
            buyButton.onClick.AddListener(ClickedBuy);
        }

        if (applyButton != null) {
            applyButton.onClick.AddListener(ClickedApply);
        }

        if (previewButton != null) {
            previewButton.onClick.AddListener(ClickedPreview);
        }
    }

    /// <summary>
    /// Only the buttons and background depend on selection, so only those are redrawn when it
    /// flips.
    /// </summary>
    void FixedUpdate() {
        if (isSelected != cardData.IsSelected()) {
            RefreshButtons();
            RefreshCardBackground();
            isSelected = cardData.IsSelected();
        }
    }

    public void Init(PaintShopCardData cardData) {
        this.cardData = cardData;
        Refresh();
    }

    void ClickedBuy() {
        // The invalid sound also plays when TryToPurchase opens a missing-resources dialog,
        // because that path returns false too.
        if (TryToPurchase())
        {
            AudioManager.Instance.PlaySoundFX(AudioManager.SoundFXType.SimpleBlip);
        }
        else
        {
            AudioManager.Instance.PlaySoundFX(AudioManager.SoundFXType.InvalidPlacement);
        }
    }

    void ClickedApply() {
        Apply();
    }

    void ClickedPreview() {
        cardData.SetPreview();
    }

    public void Refresh() {
        RefreshCardName();
        RefreshCardImage();
        RefreshCardPrice();
        RefreshButtons();
        RefreshCardBackground();
        RefreshLimitedOfferText();

        // Caching the state after a full redraw stops FixedUpdate from redrawing again on the next
        // step.
        isSelected = cardData.IsSelected();
    }

    /// <summary>
    /// Owned cards hide Buy and Preview. Apply shows only when the paint is owned and not selected.
    /// For example, the applied paint shows Apply while another paint in its slot is being
    /// previewed, because IsSelected is false during any preview.
    /// </summary>
    private void RefreshButtons() {
        bool owned = cardData.IsOwned();

        buyButton.gameObject.SetActive(!owned);
        previewButton.gameObject.SetActive(!owned);
        
        bool selected = cardData.IsSelected();

        applyButton.gameObject.SetActive(!selected && owned);

        applyButtonText.text = LocalizationManager.GetText("PAINT_SHOP_APPLY_BUTTON");
        previewButtonText.text = LocalizationManager.GetText("PAINT_SHOP_PREVIEW_BUTTON");
        buyButtonText.text = LocalizationManager.GetText("PAINT_SHOP_BUY_BUTTON");
    }

    private void RefreshCardName() {
        string cardName = GetName();

        if (cardNameText != null) {
            cardNameText.text = cardName;
        }
    }

    private void RefreshCardImage() {
        if (cardImage != null) {
            cardImage.sprite = GetSprite();
        }
    }

    private void RefreshCardBackground()
    {
        // The normal and selected backgrounds switch together, so exactly one of them is shown.
        if (cardBackground != null && selectedBg != null) {
            
            cardBackground.gameObject.SetActive(!cardData.IsSelected());
            selectedBg.gameObject.SetActive(cardData.IsSelected());
        }

        if (limitedOfferBg != null) {
            // The limited-offer background marks timed extra content that has not been bought yet.
            bool selected = !cardData.IsOwned() && cardData.IsExtraContent();
            limitedOfferBg.SetActive(selected);
        }
    }

    private void RefreshLimitedOfferText()
    {
        if (limitedOfferText != null) {
            float remainingTime = cardData.GetRemainingContentTime();
            // The base data returns -1, and owned or regular paints use it, so their timer panel
            // (the text's parent) is hidden.
            bool selected = remainingTime > 0.0f;

            limitedOfferText.transform.parent.gameObject.SetActive(selected);

            if (selected) {
                string remainingTimeStr = StringUtil.GetTimeString(remainingTime, false);
                limitedOfferText.text = remainingTimeStr;
            }
        }
    }

    private void RefreshCardPrice()
    {
        bool owned = cardData.IsOwned();

        // The price panel hides when the paint is owned and also when the price is 0, even if the
        // paint is unowned.
        if (cardPriceText != null && pricePanel != null) {
            pricePanel.gameObject.SetActive(!owned);
            long cardPrice = GetPrice();
            if (cardPrice == 0) {
                pricePanel.gameObject.SetActive(false);
            }
            cardPriceText.text = GetPrice().ToString();

            // Premium prices show the diamond sprite; every other currency shows the coin sprite.
            cardCurrencyImage.sprite = GetCurrency() == Currency.Premium ? ResourcesManager.Instance.DiamondSprite : ResourcesManager.Instance.CoinSprite;
        }

        if (cardBlueprintsPriceText != null && blueprintsPrice != null) {

            blueprintsPrice.gameObject.SetActive(!owned);
            int blueprintsPriceValue = GetBlueprintsPrice();
            if (blueprintsPriceValue == 0) {
                blueprintsPrice.gameObject.SetActive(false);
            }
            cardBlueprintsPriceText.text = GetBlueprintsPrice().ToString();
        }
    }

    private Currency GetCurrency() {
        return cardData.GetCurrency();
    }

    private string GetName() {
        return cardData.GetName();
    }

    private long GetPrice() {
        return cardData.GetPrice();
    }

    private int GetBlueprintsPrice() {
        return cardData.GetBlueprintsPrice();
    }

    private Sprite GetSprite() {
        return cardData.GetSprite();
    }

    private bool TryToPurchase() {
        long cost = GetPrice();
        Currency currency = GetCurrency();
        
        // The blueprint stock check runs first, and because of the short-circuit, Pay is only
        // called when there are enough blueprints.
        if (GetBlueprintsPrice() <= Warehouse.PlayerWarehouse.GetItemStocks(WarehouseItemType.Misc_Blueprint) && PlayerProfile.CurrentPlayer.Pay(cost, currency)) {
            // The cost is passed negated to report the spend to the UI.
            UIController.Instance.PlayerReceivedMoney(-cost, currency);

            Purchase();
            return true;
        }

        // Missing premium currency gets its own dialog. Every other failure, blueprints or another
        // currency, goes to the missing-resources dialog below.
        if (currency == Currency.Premium && !PlayerProfile.CurrentPlayer.CanPay(cost, currency)) {
            GenericAdvisorDialog.Instance.ShowMissingCurrencyDialog(currency);
        } else {

            Dictionary<WarehouseItemType, int> itemsDescription = new Dictionary<WarehouseItemType, int> {
                { WarehouseItemType.Misc_Blueprint, GetBlueprintsPrice() }
            };

            // Runs Purchase if the dialog later gets the resources, so the card redraws from
            // inside the callback.
            System.Action itemsCompletedAction = () => {
                Purchase();
            };

            GenericAdvisorDialog.Instance.ShowMissingResourcesDialog(cost,
                itemsDescription,
                itemsCompletedAction,
                "Paint Shop",
                "PaintShopPurchase",
                string.Empty);
        }

        // Both failure paths return false, even when the dialog may complete the purchase later.
        return false;
    }

    private void Purchase() {
        cardData.Purchase();
        Refresh();
    }

    private void Apply() {
        cardData.Apply();
        Refresh();
    }
}
