/*
 * A card for one slot of the daily store, addressed by an index that is read at the same position
 * from WarehouseDailyStore's ItemsForSale and ItemCounts. Init copies the item type and count for
 * that index. It then redraws the name, description, stock, sprite, price, currency icon and
 * rarity background, and greys the card out with a sold-out panel when unavailable. Clicking
 * purchase asks the store to buy that index. Success passes the index to the registered callback.
 * Failure shows a warehouse-full message or a missing-currency dialog. Init must run before any
 * click.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

using System;
using System.Collections.Generic;

public class DailyStoreItemCard : MonoBehaviour
{
    #region Serialized Vars

    #region Formatting UI

    public Image ItemImage;

    public TextMeshProUGUI NameText;
    public TextMeshProUGUI DescriptionText;
    public TextMeshProUGUI StockedText;

    public TextMeshProUGUI PriceText;
    public Image CurrencyIcon;

    public TextMeshProUGUI ItemTypeText;

    #region Backgrounds

    public Image CommonBg;
    public Image UncommonBg;
    public Image RareBg;

    #endregion

    #endregion

    #endregion

    #region Params

    /// <summary>
    /// The slot index within the daily store. It is used to look up price and purchase, and it is
    /// handed to the purchase callback.
    /// </summary>
    private int storeIndex;

    /// <summary>
    /// itemType and itemCount are snapshots taken at Init. Later changes in the store show up only
    /// after Init runs again.
    /// </summary>
    private WarehouseItemType itemType;
    private int itemCount;

    private Action<int> onPurchaseAction;

    #endregion

    #region SoldOutGfx

    public List<Image> ImagesToGrayout;
    public Material GrayscaleMat;
    public GameObject SoldOutPanel;
    public TextMeshProUGUI SoldOutText;

    #endregion

    #region Init

    public void Init(int index, bool available)
    {
        storeIndex = index;

        itemType = WarehouseDailyStore.Instance.ItemsForSale[index];
        itemCount = WarehouseDailyStore.Instance.ItemCounts[index];

        RefreshDetails();
        RefreshAvailable(available);
    }

    #endregion

    #region Refresh

    void Start()
    {
        // The sold-out caption is localized once here.
        UpdateBasicLabels();
    }
    private void UpdateBasicLabels()
    {
        if(SoldOutText != null)
        {
            string soldOutStr = LocalizationManager.GetText("UI_MEDICAL_STORE_ITEM_SOLD_OUT_TEXT");
            SoldOutText.text = soldOutStr;
        }
    }

    private void RefreshDetails()
    {
        if (NameText != null)
        {
            string nameStr = WarehouseItemDefinition.GetItemName(itemType);

            string multiplierStr = string.Empty;
            // Counts above one append a multiplier, so 3 gives "Name x3". A count of 1 or less
            // shows the bare name.
            if (itemCount > 1)
            {
                multiplierStr = " x" + itemCount;
            }

            nameStr += multiplierStr;

            NameText.text = nameStr;
        }

        if (DescriptionText != null)
        {
            string descStr = WarehouseItemDefinition.GetItemDescription(itemType);
            DescriptionText.text = descStr;
        }

        if(ItemTypeText != null)
        {
            string itemTypeStr = WarehouseItemDefinition.GetItemTypeDesc(itemType);
            ItemTypeText.text = itemTypeStr;
        }

        if (StockedText != null)
        {
            int stocked = Warehouse.PlayerWarehouse.GetItemStocks(itemType);
            // The localized format string receives the owned stock as its first argument.
            string stockedStr = string.Format(LocalizationManager.GetText("ITEMS_YOUOWN_TEXT"), stocked.ToString());
            StockedText.text = stockedStr;
        }

        if (ItemImage != null)
        {
            Sprite itemSprite = WarehouseItemDefinition.GetItemSprite(itemType);
            ItemImage.sprite = itemSprite;
        }

        RefreshPrice();
        RefreshBg();
    }

    private void RefreshPrice()
    {
        Currency itemCurrency = WarehouseItemDefinition.GetItemCurrency(itemType);

        if (PriceText != null)
        {
            // The price comes from the store for this slot. It is coloured white when the player
            // can pay it now and red otherwise, checked against the balance at refresh time.
            int price = WarehouseDailyStore.Instance.GetItemPrice(storeIndex);

            string color = PlayerProfile.CurrentPlayer.CanPay(price, itemCurrency) ? Constants.HexColorWhite : Constants.HexColorRed;
            PriceText.text = UIUtil.GetColoredText(color, price.ToString());
        }

        if (CurrencyIcon != null)
        {
            // Any currency other than Coins shows the diamond sprite.
            if (itemCurrency == Currency.Coins)
            {
                CurrencyIcon.sprite = ResourcesManager.Instance.CoinSprite;
            }
            else
            {
                CurrencyIcon.sprite = ResourcesManager.Instance.DiamondSprite;
            }
        }
    }

    private void RefreshBg()
    {
        int rarity = WarehouseItemDefinition.GetItemRarity(itemType);

        // Rarity 0, 1 and 2 each activate one background. Any other value hides all three. All
        // three background fields must be assigned.
        bool common = (rarity == 0);
        bool uncommon = (rarity == 1);
        bool rare = (rarity == 2);

        CommonBg.gameObject.SetActive(common);
        UncommonBg.gameObject.SetActive(uncommon);
        RareBg.gameObject.SetActive(rare);
    }

    private void RefreshAvailable(bool available)
    {
        // A null material restores the default rendering; the grayscale material is used only when
        // the item is unavailable.
        Material mat = null;
        if (!available)
        {
            mat = GrayscaleMat;
        }

        for (int i = 0; i < ImagesToGrayout.Count; ++i)
        {
            ImagesToGrayout[i].material = mat;
        }

        SoldOutPanel.gameObject.SetActive(!available);
    }
    #endregion

    #region OnClick Actions

    /// <summary>
    /// The purchase button should trigger this method
    /// </summary>
    public void PurchaseButtonClicked()
    {
        // The card is not redrawn here. On success, only the callback learns the index.
        bool success = WarehouseDailyStore.Instance.TryToPurchase(storeIndex);

        if (success)
        {
            if (onPurchaseAction != null)
            {
                onPurchaseAction.Invoke(storeIndex);
            }
            AudioManager.Instance.PlaySoundFX(AudioManager.SoundFXType.SimpleBlip);
        }
        else
        {
            // A full warehouse takes precedence. Any other failure is reported as missing currency
            // for the item's currency.
            WarehouseItemType store = WarehouseDailyStore.Instance.ItemsForSale[storeIndex];
            if (!Warehouse.PlayerWarehouse.CanAddItem(store, 1))
            {
                UIController.Instance.ShowInfoMessage(LocalizationManager.GetText("ITEMS_PURCHASE_WAREHOUSEFULL_TEXT"));
                return;
            }

            Currency itemCurrency = WarehouseItemDefinition.GetItemCurrency(itemType);
            GenericAdvisorDialog.Instance.ShowMissingCurrencyDialog(itemCurrency);
            return;
        }
    }

    #endregion

    #region On Click Action

    /// <summary>
    /// Invoked when the player purchases item.
    /// </summary>
    /// <param name="action">Action.</param>
    public void AddOnPurchaseAction(Action<int> action)
    {
        // A null action is ignored. A new one replaces the previous one, so only one callback is
        // kept.
        if (action != null)
        {
            onPurchaseAction = action;
        }
    }

    #endregion
}
