/*
 * Shows a once-a-day trade offer: one blueprint in exchange for the items and amounts listed in
 * BlueprintStore.ItemPrice. Start fills the fixed localized labels once. Refresh is called from
 * outside and after a successful purchase. It shows or hides the offer panel depending on
 * HasPurchasedToday and updates the advisor line and the timer. Only while the offer is open does
 * it fill the required and offered item slots. FixedUpdate keeps the countdown text current. A
 * purchase click asks the store to buy, and on failure it shows a message chosen by which store
 * check failed.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DoozyUI;

using System.Collections.Generic;

public class BlueprintStoreUIPanel : UISingleton<BlueprintStoreUIPanel>
{
    #region Serialized Fields Labels

    public TextMeshProUGUI TitleText;
    public TextMeshProUGUI StoreInfoText;
    public TextMeshProUGUI YouReceiveText;
    public TextMeshProUGUI YouGiveText;
    public TextMeshProUGUI GiveItemsButtonText;
    public TextMeshProUGUI TimerTitleText;

    #endregion

    public UIElement MainOfferPanel;

    #region Offers

    public WarehouseUIItemWithCount OfferedItem;

    /// <summary>
    /// A fixed pool of slots set up in the editor. Price entries beyond its size are never shown,
    /// and slots beyond the number of entries are hidden.
    /// </summary>
    public List<WarehouseUIItemWithCount> RequiredItems;

    #endregion

    public TextMeshProUGUI RefreshTimerText;

    public TextMeshProUGUI AdvisorText;

	// appearance animations
	public UIElement BlackMask;
	public UIElement ContentWindow;

    #region Init
    
    /// <summary>
    /// Sets the labels that don't depend on store state, once. Each one is skipped when its field
    /// is unassigned.
    /// </summary>
    void Start()
    {
        RefreshBasicLabels();
    }

    public void Refresh()
    {
		bool hasPurchased = BlueprintStore.Instance.HasPurchasedToday;
        // The offer counts as open exactly when today's purchase has not happened. The same flag
        // drives the panel, the advisor text and the slot refresh below.
        bool hasRemainingOffer = !hasPurchased;

		UIUtil.ShowHideUiElement(MainOfferPanel, hasRemainingOffer, false);

        RefreshAdvisorText();
        RefreshTimer();

        // The slots are only rewritten while the offer is shown. When the panel is hidden, they
        // keep whatever they last displayed.
        if (hasRemainingOffer)
        {
            RefreshRequiredItems();
            RefreshOfferedItem();
        }
    }

    private void RefreshBasicLabels()
    {
        if(TitleText != null)
        {
            string title = LocalizationManager.GetText("TRADE_OFFER_UI_TITLE");
            TitleText.text = title;
        }

        if (TimerTitleText != null)
        {
            string timerTitle = LocalizationManager.GetText("TRADE_OFFER_UI_TIMER_TEXT");
            TimerTitleText.text = timerTitle;
        }

        if(YouReceiveText != null)
        {
            string youReceive = LocalizationManager.GetText("TRADE_OFFER_UI_YOU_RECEIVE_TEXT");
            YouReceiveText.text = youReceive;
        }

        if(YouGiveText != null)
        {
            string youGive = LocalizationManager.GetText("TRADE_OFFER_UI_YOU_GIVE_TEXT");
            YouGiveText.text = youGive;
        }

        if(GiveItemsButtonText != null)
        {
            string giveItems = LocalizationManager.GetText("TRADE_OFFER_UI_GIVE_ITEMS_BUTTON_TEXT");
            GiveItemsButtonText.text = giveItems;
        }
    }

    #endregion

    #region Refresh

    /// <summary>
    /// Runs every fixed-timestep tick while the component is enabled, so the countdown keeps moving
    /// without any outside call. RefreshTimer returns early when the store has no timer.
    /// </summary>
    void FixedUpdate()
    {
        RefreshTimer();
    }

    private void RefreshOfferedItem()
    {
        if (OfferedItem != null)
        {
            // The reward is always a single blueprint, so the count is fixed at 1.
            OfferedItem.Init(WarehouseItemType.Misc_Blueprint);
            OfferedItem.RefreshItemCount(1);
        }
    }

    private void RefreshRequiredItems()
    {
        int counter = 0;

        // Slot i receives the i-th entry in the dictionary's enumeration order. With 3 price
        // entries and 4 slots, slots 0 to 2 are filled and the loop below hides slot 3. With 5
        // entries, the fifth is dropped by the break.
        foreach (var kvPair in BlueprintStore.Instance.ItemPrice)
        {
            if (counter >= RequiredItems.Count)
            {
                break;
            }

            RequiredItems[counter].Init(kvPair.Key);
            int playerAmt = Warehouse.PlayerWarehouse.GetItemStocks(kvPair.Key);
            // Passes both the player's stock and the required amount, so the slot can show, for
            // example, 2 owned against 5 needed.
            RequiredItems[counter].RefreshItemCount(playerAmt, kvPair.Value);
            RequiredItems[counter].gameObject.SetActive(true);
            counter += 1;
        }
        for (; counter < RequiredItems.Count; counter++)
        {
            RequiredItems[counter].gameObject.SetActive(false);
        }
    }

    private void RefreshTimer()
    {
        if (BlueprintStore.Instance.RefreshTimer == null)
        {
            return;
        }
        string timerString = StringUtil.GetTimeString(BlueprintStore.Instance.RefreshTimer.TimeRemaining, true);
        if (RefreshTimerText != null)
        {
            RefreshTimerText.text = timerString;
        }
    }

    private void RefreshAdvisorText()
    {
        // This initial value never survives, because both branches below overwrite it.
        string advisorTextId = string.Empty;

        if (BlueprintStore.Instance.HasPurchasedToday)
        {
            advisorTextId = "TRADE_OFFER_UI_NO_OFFER_TEXT";
        }
        else
        {
            advisorTextId = "TRADE_OFFER_UI_OFFER_TEXT";
        }
        
        if (AdvisorText != null)
        {
            AdvisorText.text = LocalizationManager.GetText(advisorTextId);
        }
    }

    #endregion 

    #region On Click Actions

    public void OnPurchaseButtonClick()
    {
        // TryToPurchase reports whether the trade went through. On success, Refresh redraws
        // everything from the store's new state before the sound plays.
        bool hasPurchased = BlueprintStore.Instance.TryToPurchase();
        if(hasPurchased)
        {
            Refresh();
            AudioManager.Instance.PlaySoundFX(AudioManager.SoundFXType.SimpleBlip);
        }
        else
        {
            // Payment is checked before storage, so lacking items takes precedence. If both CanPay
            // and CanPurchase pass, the message stays empty and is still passed to
            // ShowInfoMessage.
            string message = string.Empty;
            if (!BlueprintStore.Instance.CanPay())
            {
                message = LocalizationManager.GetText("INFOMESSAGES_STORE_NOTENOUGHITEMS_TEXT");
            }
            else if (!BlueprintStore.Instance.CanPurchase())
            {
                message = LocalizationManager.GetText("INFOMESSAGES_CRAFTING_INSUFFICIENT_STORAGE_TEXT");
            }

            UIController.Instance.ShowInfoMessage(message);
        }
    }

    #endregion

    #region On Show Hide

    public void OnShow()
    {
    }

    public void OnHide()
    {
    }

    /// <summary>
    /// Shows or hides the panel's own UIElement, its content window and its black mask together
    /// with the same flag, so the three never disagree.
    /// </summary>
    public void ToggleVisibility(bool flag)
    {
		UIElement element = GetComponent<UIElement>();
		UIUtil.ShowHideUiElement(element, flag, false);
		UIUtil.ShowHideUiElement(ContentWindow, flag, false);
		UIUtil.ShowHideUiElement(BlackMask, flag, false);
	}

    #endregion
}
