/*
 * Runs one reusable advisor popup. ShowDialog fills the text, activates one advisor portrait, and
 * stores a confirm action and whether the close button works; the button callbacks later run or
 * fall back on these. Typed helpers build the text and action for specific situations. The
 * missing-resources flow prices absent coins and warehouse items in diamonds; on confirm it
 * charges the diamonds, takes the coins and items, runs the caller's action and reports the change
 * to analytics. The static helpers read the current player and warehouse on each call, so their
 * results reflect the state at that moment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DoozyUI;
using AlleTro.Analytics;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GenericAdvisorDialog : MonoBehaviour
{
    private static GenericAdvisorDialog instance;
    /// <summary>
    /// Falls back to searching the scene when Awake has not yet stored an instance; Awake itself
    /// keeps any instance already set.
    /// </summary>
    public static GenericAdvisorDialog Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<GenericAdvisorDialog>();
            }

            return instance;
        }
    }

    public TextMeshProUGUI InfoText;
    public TextMeshProUGUI ButtonText;

    /// <summary>
    /// Set by each ShowDialog call and replaced by the next one. A null action makes confirm just
    /// hide the dialog.
    /// </summary>
    private Action onClickAction;
    /// <summary>
    /// False makes OnHideClick ignore the close button, so the dialog can then be left only through
    /// confirm.
    /// </summary>
    private bool canHideDialog;

    public GameObject AdvisorImagesParent;
    /// <summary>
    /// Filled once from the children of AdvisorImagesParent. Each slot index is compared with the
    /// advisor type constants below.
    /// </summary>
    private Image[] AdvisorImages;

    /// <summary>
    /// These constants index into AdvisorImages, so each one picks the image in that slot; for
    /// example, NurseNeutral (4) shows the fifth collected image.
    /// </summary>
    public const int DoctorNeutral = 0;
    public const int DoctorHappy   = 1;
    public const int HandyNeutral  = 2;
    public const int HandyHappy    = 3;
    public const int NurseNeutral  = 4;
    public const int NurseHappy    = 5;
    public const int PrNeutral     = 6;
    public const int PrHappy       = 7;

    /// <summary>
    /// Advisor types under the names some callers pass to ShowDialog. ShowDialog takes an int, so
    /// these are int constants rather than enum values.
    /// </summary>
    public static class DialogType
    {
        public const int YellowYes = PrNeutral;
    }

    /// <summary>
    /// Map expression names onto the PrNeutral and PrHappy slots; Serious and Shocked both show the
    /// neutral image.
    /// </summary>
    public static class SmileType
    {
        public const int Serious = PrNeutral;
        public const int Shocked = PrNeutral;
        public const int Smile   = PrHappy;
    }

    private const string NoCoinsString = "NO_MONEY_INFO_TEXT";
    private const string NoDiamondsString = "NO_DIAMONDS_INFO_TEXT";
    private const string AmbulanceUnlockedString = "GENERIC_ALERT_AMBULANCEUNLOCK_TEXT";
    private const string PayerResetInfoString = "GENERIC_ALERT_PLAYERRESET_TEXT";
    private const string SessionLostInfoString = "SYSTEM_LOGGEDOUT_TEXT";

    #region Unity methods

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        LoadAdvisorImages();
        
        // Starts hidden; the dialog appears only through ShowDialog.
        ToggleVisibility(false);
    }

    private void LoadAdvisorImages()
    {
        // Images already loaded are kept, so UpdateAdvisorImage can call this again without
        // rebuilding the array.
        if (this.AdvisorImages != null)
        {
            return;
        }

        if (this.AdvisorImagesParent == null)
        {
            Debug.LogError("Cannot initialize advisor images: no parent object is assigned!");
            return;
        }

        var imageCount = AdvisorImagesParent.transform.childCount;
        AdvisorImages = new Image[imageCount];

        // Images are packed at the front of the array. Children without an Image are skipped and
        // leave null slots at the end, so with a non-image child at position 2, the image of child
        // 3 sits in slot 2.
        var index = 0;

        for (int i = 0; i < imageCount; i++)
        {
            Transform imageRoot = this.AdvisorImagesParent.transform.GetChild(i);
            var image = imageRoot.GetComponent<Image>();

            if (image != null)
            {
                AdvisorImages[index++] = image;
            }
        }
    }

    #endregion Unity methods

    #region Public methods

    public void ShowDialog(string infoText, string buttonText, Action onClick, int advisorType, bool canHide = true)
    {
        if(InfoText != null)
            InfoText.text = infoText;
        if(ButtonText != null)
            ButtonText.text = buttonText;

        UpdateAdvisorImage(advisorType);

        // The flag and the action persist until the next ShowDialog; the button callbacks read
        // them when the player presses a button.
        this.canHideDialog = canHide;
        this.onClickAction = onClick;

        ToggleVisibility(true);
    }

    public void ShowMissingCurrencyDialog(Currency missingCurrency)
    {
        string infoText;

        if (missingCurrency == Currency.Money)
        {
            infoText = LocalizationManager.GetText(NoCoinsString);
        }
        else
        {
            infoText = LocalizationManager.GetText(NoDiamondsString);
        }

        // This action does not hide the dialog directly. It calls HideAllUIElements, then opens
        // the coin or diamond purchase page that matches the captured currency.
        Action onClick = () =>
        {
            UIController.Instance.HideAllUIElements();

            if (missingCurrency == Currency.Money)
            {
                UIController.Instance.ShopUIController.BuyCoinsButtonClicked();
            }
            else
            {
                UIController.Instance.ShopUIController.BuyDiamondsButtonClicked();
            }
        };
        
        ShowDialog(infoText, LocalizationManager.GetText("GENERIC_ALERT_GETMORE_TEXT"), onClick, PrNeutral);
    }

    public void ShowAmbulanceUnlockedDialog()
    {
        // After clearing the other UI and opening the ambulance panel, the camera pans to the
        // first ambulance, but only if the array has one and it is not null.
        Action onClick = () =>
        {
            UIController.Instance.HideAllUIElements();
            UIController.Instance.AmbulanceUIController.ToggleVisibility(true);

            if (UIController.Instance.AmbulanceUIController.Ambulances.Length > 0)
            {
                GameObject ambulance = UIController.Instance.AmbulanceUIController.Ambulances[0];
                if (ambulance != null)
                {
                    CameraManager.Instance.AnimateCameraOverTarget(ambulance.transform.position, false);
                }
            }
        };

        string infoText = LocalizationManager.GetText(AmbulanceUnlockedString);
        ShowDialog(infoText, LocalizationManager.GetText("GENERIC_ALERT_LETSGO_TEXT"), onClick, PrNeutral);
    }

    public void ShowMissingResourcesDialog(long moneyCost, Dictionary<WarehouseItemType, int> requiredItems, Action confirmAction,
                                           string eventCategory, string eventSubCategory, string eventItem)
    {
        // The prices are fixed when the dialog opens. The button shows totalDiamondCost, and that
        // same value is charged on confirm even if money or stock change in between.
        long missingCoins = GetMissingCoins(moneyCost);
        Dictionary<WarehouseItemType, int> missingItems = GetMissingItems(requiredItems);
        int totalDiamondCost = GetResourcesDiamondCost(missingCoins, missingItems);

        Action onClick = () =>
        {
            // Money and spent amounts are read before paying, because the payment below changes
            // both; they feed the analytics parameters.
            long prevCoins = PlayerProfile.CurrentPlayer.Money;
            Dictionary<WarehouseItemType, int> spentItems = GetSpentItems(requiredItems);

            bool isConfirmed = PlayerConfirmedDiamondSpending(totalDiamondCost, moneyCost, missingCoins, requiredItems, missingItems);
            // If the diamond payment fails, nothing is taken, the caller's action does not run and
            // the dialog stays open.
            if (isConfirmed)
            {
                if (confirmAction != null)
                {
                    confirmAction();
                }

                string[] coinParams = null;
                // Coin parameters are added only when the purchase had a coin cost; diamond and
                // item parameters are always sent.
                if (moneyCost > 0)
                {
                    coinParams = EventDefinitions.GetMoneyParams(prevCoins);
                }

                string[] diamondParams = EventDefinitions.GetDiamondParams(totalDiamondCost);
                string[] itemParams = EventDefinitions.GetWarehouseItemParams(spentItems);

                IEnumerable<string> extraParams = diamondParams.Concat(itemParams);

                if (coinParams != null)
                {
                    extraParams = extraParams.Concat(coinParams);
                }

                var payload = EventDefinitions.CreatePurchaseParams(eventCategory, eventSubCategory, eventItem, extraParams.ToArray());
                AnalyticsManager.SendAlleTroBalanceChangeEvent(payload);

                ToggleVisibility(false);
            }
        };

        string bodyText = LocalizationManager.GetText("GENERIC_ALERT_PAYUSINGDIAMONDS_TEXT");
        // The localized button format receives the diamond total as argument 0 and the inline
        // diamond icon as argument 1.
        string buttonText = string.Format(LocalizationManager.GetText("GENERIC_ALERT_PAYUSINGDIAMONDS_BUTTON"), totalDiamondCost, UIUtil.GetInlineIcon(UIUtil.IconType.Diamond));

        ShowDialog(bodyText, buttonText, onClick, PrNeutral);
    }

    public void ShowMaintenanceInfoDialog()
    {
        // The maintenance text is formatted with 180 as its only argument. No action is passed, so
        // confirm just hides the dialog.
        String tmpText = String.Format(LocalizationManager.GetText("GENERIC_ALERT_MAINTENANCE_SERVER_TEXT"), 180f);
        string buttonText = LocalizationManager.GetText("CONFIRMATION_OK");

        const int advisorType = HandyNeutral;
        ShowDialog(tmpText, buttonText, null, advisorType);
    }

    public void ShowSessionLostInfoDialog()
    {
        string infoText = LocalizationManager.GetText(SessionLostInfoString);
        string buttonText = LocalizationManager.GetText("CONFIRMATION_OK");
        const int advisorType = PrNeutral;

        Action onClick = () =>
        {
            GameLoopController.Instance.CloseHospitalSceneAndReload(false);
        };

        // canHide is false, so the close button is ignored, and only confirm, which reloads the
        // scene, leaves this dialog.
        ShowDialog(infoText, buttonText, onClick, advisorType, false);
    }

    public void ShowPayerResetInfoDialog()
    {
        string infoText = LocalizationManager.GetText(PayerResetInfoString);
        string buttonText = LocalizationManager.GetText("CONFIRMATION_OK");
        const int advisorType = PrNeutral;

        Action onClick = null;
        ShowDialog(infoText, buttonText, onClick, advisorType);
    }

    public void ShowFacebookLoginInfoDialog()
    {
        string buttonText = LocalizationManager.GetText("CONFIRMATION_OK");
        string infoText = LocalizationManager.GetText("SYSTEM_LOGTOFACEBOOK_TEXT");
        const int advisorType = PrNeutral;

        Action onClick = () =>
        {
            // The dialog hides itself here because OnConfirmClick does not hide it when an action
            // is set.
            ToggleVisibility(false);
            FacebookManager.LoginToFacebook();
        };

        ShowDialog(infoText, buttonText, onClick, advisorType);
    }

    #endregion Public methods

    #region Private methods

    private void UpdateAdvisorImage(int advisorType)
    {
        if (AdvisorImages == null || AdvisorImages.Length == 0)
        {
            LoadAdvisorImages();
        }

        // Only the slot equal to advisorType is activated; an advisorType outside the array, such
        // as -1, hides every portrait.
        for (int i = 0; i < AdvisorImages.Length; i++)
        {
            if (AdvisorImages[i] != null)
                AdvisorImages[i].gameObject.SetActive(i == advisorType);
        }
    }

    #endregion Private methods

    #region Toggling

    public void ToggleVisibility(bool flag)
    {
		// Under the testing setting, showing and hiding are skipped entirely, so the dialog never
		// changes visibility.
		if(GalvoviaSettings.IsTesting) {
			return;
		}
        UIElement myElement = this.GetComponent<UIElement>();
        UIUtil.ShowHideUiElement(myElement, flag);
    }

    public bool IsVisible()
    {
        var element = this.GetComponent<UIElement>();
        return element.isVisible;
    }

    #endregion Toggling

    #region Button Callbacks

    public void OnConfirmClick()
    {
        // When an action is set, the dialog is not hidden here. Each action must hide it or leave
        // it open, as the missing-resources action does after a failed payment.
        if (this.onClickAction != null)
        {
            this.onClickAction();
        }
        else
        {
            ToggleVisibility(false);
        }
    }

    public void OnHideClick()
    {
        if (!canHideDialog)
        {
            return;
        }

        ToggleVisibility(false);
    }

    #endregion //Button Callbacks

    #region Helpers

    public static bool PlayerConfirmedDiamondSpending(int totalDiamondCost, long moneyCost, long missingCoins, Dictionary<WarehouseItemType, int> requiredItems, Dictionary<WarehouseItemType, int> missingItems)
    {
        // Diamonds are charged first. Coins and items are taken only once Pay succeeds, and the UI
        // counters are updated with matching negative amounts.
        bool hasPaid = PlayerProfile.CurrentPlayer.Pay(totalDiamondCost, Currency.Premium);
        
        if (hasPaid)
        {
            UIController.Instance.PlayerReceivedPremiumMoney(-totalDiamondCost);

            // With too few coins, all remaining coins are taken and the shortfall was already
            // priced into totalDiamondCost; for example, a cost of 500 with 300 owned takes the
            // 300 and leaves 0.
            if (missingCoins > 0)
            {
                // subtract all coins
                UIController.Instance.PlayerReceivedMoney(-PlayerProfile.CurrentPlayer.Money);
                PlayerProfile.CurrentPlayer.Money = 0;
            }
            else
            {
                // subtract the cost
                PlayerProfile.CurrentPlayer.ReceiveMoney(-moneyCost);
                UIController.Instance.PlayerReceivedMoney(-moneyCost);
            }

            // The full required amounts are removed, not just the amounts in stock; the missing
            // part was priced in diamonds.
            if (requiredItems != null)
            {
                foreach (WarehouseItemType itemType in requiredItems.Keys)
                {
                    int amount = requiredItems[itemType];
                    Warehouse.PlayerWarehouse.RemoveItem(itemType, amount);
                }
            }
        }

        return hasPaid;
    }

    public static long GetMissingCoins(long cost)
    {
        // The result is negative when the player has more than enough; for example, a cost of 200
        // with 500 owned gives -300. The callers here treat 0 or less as nothing missing.
        return cost - PlayerProfile.CurrentPlayer.Money;
    }

    public static Dictionary<WarehouseItemType, int> GetMissingItems(Dictionary<WarehouseItemType, int> requiredItems)
    {
        Dictionary<WarehouseItemType, int> missingItems = new Dictionary<WarehouseItemType, int>();
        if (requiredItems == null)
        {
            return missingItems;
        }

        foreach (var requiredItem in requiredItems)
        {
            int amountRequired = requiredItem.Value;
            int amountInStorage = Warehouse.PlayerWarehouse.GetItemStocks(requiredItem.Key);
            // Clamped at zero so that surplus stock adds no cost; for example, 5 required with 2
            // stocked gives 3.
            int amountMissing = Mathf.Max(amountRequired - amountInStorage, 0);
            missingItems[requiredItem.Key] = amountMissing;
        }

        return missingItems;
    }

    public static Dictionary<WarehouseItemType, int> GetSpentItems(Dictionary<WarehouseItemType, int> requiredItems)
    {
        Dictionary<WarehouseItemType, int> spentItems = new Dictionary<WarehouseItemType, int>();

        if (requiredItems == null)
        {
            return spentItems;
        }

        foreach (var requiredItem in requiredItems)
        {
            int amountRequired = requiredItem.Value;
            int amountInStorage = Warehouse.PlayerWarehouse.GetItemStocks(requiredItem.Key);
            // Records the part taken from existing stock, capped by what is stored; for example, 5
            // required with 2 stocked gives 2. This is used only for analytics.
            spentItems[requiredItem.Key] = Mathf.Min(amountRequired, amountInStorage);
        }

        return spentItems;
    }

    public static int GetResourcesDiamondCost(long missingCoins, Dictionary<WarehouseItemType, int> missingItems)
    {
        int coinsDiamondCost = 0;

        if (missingCoins > 0)
        {
            int currentLevel = PlayerProfile.CurrentPlayer.Level;
            // Coins are converted to diamonds, passing the player's level, and only when some are
            // actually missing.
            coinsDiamondCost = PremiumShopManager.GetDiamondValue(currentLevel, missingCoins);
        }

        return coinsDiamondCost + GetMissingItemsDiamondCost(missingItems);
    }

    public static int GetMissingItemsDiamondCost(Dictionary<WarehouseItemType, int> missingItems)
    {
        int total = 0;
        if (missingItems != null)
        {
            foreach (WarehouseItemType itemType in missingItems.Keys)
            {
                int amount = missingItems[itemType];
                // Each missing unit costs the per-item diamond price; for example, 3 missing units
                // at 4 diamonds each add 12.
                total += amount * GetMissingItemDiamondCost(itemType);
            }
        }

        return total;
    }

    public static int GetMissingItemDiamondCost(WarehouseItemType itemType)
    {
        float productionTime = GetMissingItemProductionTime(itemType);

        // Items with no positive production time fall back to a flat 3 diamonds per unit.
        int diamondCost = 3;
        if (productionTime > 0)
        {
            diamondCost = WarehouseProductionSlot.GetInstantDiamondPrice(productionTime);
        }

        return diamondCost;
    }

    public static float GetMissingItemProductionTime(WarehouseItemType itemType)
    {
        // Sums the item's own time and, recursively, the full time of each ingredient when the
        // item is craftable; for example, an item of 10 with ingredients of 5 and 20 totals 35.
        float itemProductionTime = WarehouseItemDefinition.GetItemProductionTime(itemType);

        if (CraftingDefinition.IsItemCraftable(itemType))
        {
            List<WarehouseItemType> ingredients = CraftingDefinition.GetIngredients(CraftingDefinition.GetItemCraftingRecipe(itemType));
            if (ingredients != null)
            {
                for (int i = 0; i < ingredients.Count; i++)
                {
                    itemProductionTime += GetMissingItemProductionTime(ingredients[i]);
                }
            }
        }

        return itemProductionTime;
    }

    #endregion //Helpers

    #region Generic Action

    public void ShowReputationInfoDialog()
    {
        // These info dialogs do nothing while the editor skip setting is enabled; the benches and
        // plants quest dialogs below show regardless.
        if (GalvoviaSettings.EditorSkipEnabled)
        {
            return;
        }

        string buttonText = LocalizationManager.GetText("CONFIRMATION_OK");
        string infoText = LocalizationManager.GetText("GENERIC_ALERT_ADVISOR_REPINCREASE_TEXT");

        const int advisorType = PrNeutral;
        ShowDialog(infoText, buttonText, null, advisorType);
    }

    public void ShowAlertsInfoDialog()
    {
        if (GalvoviaSettings.EditorSkipEnabled)
        {
            return;
        }

        string buttonText = LocalizationManager.GetText("CONFIRMATION_OK");
        string infoText = LocalizationManager.GetText("GENERIC_ALERT_ADVISOR_ALERTSLIST_TEXT");

        const int advisorType = PrNeutral;
        ShowDialog(infoText, buttonText, null, advisorType);
    }

    public void ShowGiftsInfoDialog()
    {
        if (GalvoviaSettings.EditorSkipEnabled)
        {
            return;
        }

        string buttonText = LocalizationManager.GetText("CONFIRMATION_OK");
        string infoText = LocalizationManager.GetText("GENERIC_ALERT_ADVISOR_GIVENGIFT_TEXT");

        const int advisorType = PrNeutral;
        ShowDialog(infoText, buttonText, null, advisorType);
    }

    public void ShowDecorPropsInfoDialog()
    {
        if (GalvoviaSettings.EditorSkipEnabled)
        {
            return;
        }

        string buttonText = LocalizationManager.GetText("CONFIRMATION_OK");
        string infoText = LocalizationManager.GetText("GENERIC_ALERT_ADVISOR_PLANTS_TEXT");

        const int advisorType = PrNeutral;
        ShowDialog(infoText, buttonText, null, advisorType);
    }

    public void ShowBinPropsInfoDialog()
    {
        if (GalvoviaSettings.EditorSkipEnabled)
        {
            return;
        }

        string buttonText = LocalizationManager.GetText("CONFIRMATION_OK");
        string infoText = LocalizationManager.GetText("GENERIC_ALERT_ADVISOR_BINS_TEXT");
        // The bins tip shows the HandyNeutral portrait rather than PrNeutral.
        const int advisorType = HandyNeutral;

        ShowDialog(infoText, buttonText, null, advisorType);
    }

    public void ShowPlaceBenchesInfoDialog()
    {
        string buttonText = LocalizationManager.GetText("CONFIRMATION_OK");
        string infoText = LocalizationManager.GetText("GENERIC_ALERT_ADVISOR_BENCHESQUEST_TEXT");

        const int advisorType = PrNeutral;
        ShowDialog(infoText, buttonText, null, advisorType);
    }

    public void ShowPlacePlantsInfoDialog()
    {
        string buttonText = LocalizationManager.GetText("CONFIRMATION_OK");
        string infoText = LocalizationManager.GetText("GENERIC_ALERT_ADVISOR_POTTEDPLANTSQUEST_TEXT");

        const int advisorType = PrNeutral;
        ShowDialog(infoText, buttonText, null, advisorType);
    }

    public void ShowGlobalBoostersInfoDialog()
    {
        if (GalvoviaSettings.EditorSkipEnabled)
        {
            return;
        }

        string buttonText = LocalizationManager.GetText("CONFIRMATION_OK");
        string infoText = LocalizationManager.GetText("GENERIC_ALERT_ADVISOR_GLOBALBOOSTER_INFO");

        // Shows the NurseNeutral portrait. With no action set, confirm simply hides the dialog.
        const int advisorType = NurseNeutral;
        ShowDialog(infoText, buttonText, null, advisorType);
    }

    #endregion //Generic Action
}
