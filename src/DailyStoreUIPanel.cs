/*
 * Drives the daily store screen by mirroring WarehouseDailyStore.Instance: one DailyStoreItemCard
 * per entry in ItemsForSale, plus a countdown label and fill mask for the store's refresh timer.
 * Each FixedUpdate that GameLoopController allows redraws the timer, and near either end of the
 * timer it also re-inits every card. A purchase on any card calls back into StoreCardPurchased,
 * which re-inits only that card.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System;
using DG.Tweening;

public class DailyStoreUIPanel : MonoBehaviour
{
    public List<DailyStoreItemCard> ItemCards;

    public TextMeshProUGUI StoreRefreshTimer;
    public TextMeshProUGUI RefreshTimerName;

    public Image StoreRefreshTimerMask;

    public BlueprintRewardVideoActionButton BlueprintRVStoreItem;

    void Awake()
    {
        if (ItemCards != null)
        {
            for (int cardIndex = 0; cardIndex < ItemCards.Count; cardIndex++)
            {
                DailyStoreItemCard card = ItemCards[cardIndex];
                // Registered once per card here, so a purchase redraws just the bought card
                // instead of the whole panel.
                card.AddOnPurchaseAction(StoreCardPurchased);
            }
        }
    }

    private void Start()
    {
        UpdateBasicLabels();
    }

    private void UpdateBasicLabels()
    {
        if (RefreshTimerName != null)
        {
            string title = LocalizationManager.GetText("TRADE_OFFER_UI_TIMER_TEXT");
            RefreshTimerName.text = title;
        }
    }

    public void Refresh()
    {
        // Stops at the shorter of the card list and ItemsForSale, so extra cards or extra store
        // entries are left alone.
        for (int cardIndex = 0; cardIndex < ItemCards.Count && cardIndex < WarehouseDailyStore.Instance.ItemsForSale.Length; cardIndex++)
        {
            RefreshCard(cardIndex);
        }

        if (BlueprintRVStoreItem != null)
        {
            BlueprintRVStoreItem.Refresh();
        }
    }

    private void RefreshCard(int index)
    {
        if (WarehouseDailyStore.Instance.ItemsForSale == null)
        {
            return;
        }

        // Card N shows store entry N, and PurchasedItems holds these positions rather than item
        // types, so a bought entry turns its card to not-for-sale.
        if (index >= 0 && index < ItemCards.Count)
        {
            if(WarehouseDailyStore.Instance.ItemsForSale.Length <= index)
            {
                return;
            }
            WarehouseItemType itemType = WarehouseDailyStore.Instance.ItemsForSale[index];
            bool forSale = !WarehouseDailyStore.Instance.PurchasedItems.Contains(index);
            DailyStoreItemCard storeCard = ItemCards[index];
            storeCard.Init(index, forSale);

            // When the blueprint video option is on, the first card is hidden while the others
            // stay shown.
            bool onlyBlueprintRV = index == 0 && GalvoviaSettings.BlueprintRVEnabled;
            if (onlyBlueprintRV)
            {
                storeCard.gameObject.SetActive(false);
            } else {
                storeCard.gameObject.SetActive(true);
            }
        }
    }

    private bool ShouldRefreshStoreCards()
    {
        float timeRemaining = WarehouseDailyStore.Instance.StoreRefreshTimer.TimeRemaining;
        float timeElapsed = WarehouseDailyStore.Instance.StoreRefreshTimer.TimeElapsed;
        // True within 2 of either end of the timer, so cards are rebuilt on every fixed step in
        // those two windows, around the store's turnover, and not in between.
        bool shouldRefresh = timeRemaining <= 2 || timeElapsed <= 2;
        return shouldRefresh;
    }

    void FixedUpdate()
    {
        if (!GameLoopController.ShouldRunUpdate())
        {
            return;
        }

        RefreshStoreTimer();

        if (ShouldRefreshStoreCards())
        {
            Refresh();
        }
    }

    private void RefreshStoreTimer()
    {
        float timeRemaining = WarehouseDailyStore.Instance.StoreRefreshTimer.TimeRemaining;
        
        if (StoreRefreshTimer != null)
        {
            var timeString = StringUtil.GetTimeString(timeRemaining, true);
            StoreRefreshTimer.text = timeString;
        }

        if (StoreRefreshTimerMask != null)
        {
            // The mask fills as time runs down, e.g. 21600 remaining gives 1 - 21600/86400 = 0.75,
            // and 0 remaining gives a full mask.
            float normalizedTimeLeft = 1 - (timeRemaining / 86400f);
            StoreRefreshTimerMask.fillAmount = normalizedTimeLeft;
        }
    }

    private void StoreCardPurchased(int index)
    {
        RefreshCard(index);
    }
}
