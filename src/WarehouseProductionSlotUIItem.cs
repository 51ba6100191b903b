/*
 * Drives the UI for one warehouse production slot. After Init links a WarehouseProductionSlot,
 * each FixedUpdate (when the game loop allows it) or RefreshSlotUI call redraws the item image,
 * the progress fill, the remaining-time text, the instant-finish cost and the claim animation from
 * the slot's current state. Buying an instant finish pays premium currency, re-initialises the
 * slot timer with the current time and then attempts a claim, which refreshes the shop through
 * RefreshUIOnClaim. Subclasses can override UpdateStep, RefreshUIOnClaim and
 * RefreshLocalizedLabels to change how the slot is drawn or refreshed.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;
using UnityEngine.UI;

public class WarehouseProductionSlotUIItem : MonoBehaviour
{
    /// <summary>
    /// Stays null until Init is called; the three properties and UpdateStep treat null as no linked
    /// slot.
    /// </summary>
    protected WarehouseProductionSlot productionSlot;

    public Image CurrentItemImage;

    public TextMeshProUGUI EmptySlotText;

    // To show item is finished and ready to claim
    public GameObject ClaimTextPanel;
    public DOTweenAnimation ClaimItemAnim;
    // claim CTA. 
    public TextMeshProUGUI ClaimItemText;

    public Image TimerFillImage;
    public TextMeshProUGUI TimerText;

    // for speeding up the prod on this slot.
    public GameObject InstantButtonPanel;
    public TextMeshProUGUI InstantCostText;

    #region production slot access 

    /// <summary>
    /// Returns NONE when no slot is linked, rather than reading from a null slot.
    /// </summary>
    public WarehouseItemType ItemInProduction
    {
        get { return productionSlot == null ? WarehouseItemType.NONE : productionSlot.ItemType; }
    }

    public bool IsAvailable
    {
        get { return productionSlot != null && productionSlot.IsAvailable; }
    }

    public bool CanClaim
    {
        get { return productionSlot != null && productionSlot.CanClaimItem(); } 
    }

    #endregion production slot access 

    private void Start()
    {
        RefreshLocalizedLabels();
    }

    public virtual void RefreshLocalizedLabels()
    {
        if ( EmptySlotText != null )
        {
            EmptySlotText.text = LocalizationManager.GetText("GENERIC_EMPTY_TEXT");
        }
        if ( ClaimItemText != null )
        {
            ClaimItemText.text = LocalizationManager.GetText("UI_CRAFTING_SLOT_COLLECT_TEXT");
        }
    }

    public void Init( WarehouseProductionSlot slot )
    {
        productionSlot = slot;
    }

    public void FixedUpdate()
    {
        if (!GameLoopController.ShouldRunUpdate())
            return;
            
        UpdateStep();
    }

    public void RefreshSlotUI()
    {
        UpdateStep();
    }

    /// <summary>
    /// Returns early when no slot is linked, so an unlinked item keeps whatever it last displayed;
    /// otherwise every part of the slot UI is redrawn, and the claim animation is updated last.
    /// </summary>
    protected virtual void UpdateStep()
    {
        if ( productionSlot == null )
        {
            return;
        }

        UpdateSlotDisplay();
        UpdateFillImage();
        UpdateTimerText();
        UpdateInstantCostText();

        UpdateClaimAnim();
    }

    private void UpdateSlotDisplay()
    {
        if ( CurrentItemImage == null )
        {
            return;
        }

        // A free slot shows the empty-slot text in place of the item image.
        if (productionSlot.IsAvailable)
        {
            CurrentItemImage.gameObject.SetActive( false );
            EmptySlotText.gameObject.SetActive( true );
        }
        else
        {
            Sprite itemSprite = GetItemSprite();
            CurrentItemImage.sprite = itemSprite;
            CurrentItemImage.gameObject.SetActive( true );
            EmptySlotText.gameObject.SetActive( false );
        }
    }

    /// <summary>
    /// Returns null when no slot is linked or its item type is NONE; otherwise it looks up the
    /// sprite from the item definition.
    /// </summary>
    public Sprite GetItemSprite()
    {
        if (productionSlot == null || productionSlot.ItemType == WarehouseItemType.NONE)
        {
            return null;
        }

        Sprite sprite = WarehouseItemDefinition.GetItemSprite(productionSlot.ItemType);
        return sprite;
    }

    private void UpdateClaimAnim()
    {
        // Touches the tween only when its active-and-enabled state differs from CanClaim, so the
        // animation is not restarted on every fixed step.
        if ( ClaimItemAnim.isActiveAndEnabled != CanClaim )
        {
            ClaimItemAnim.isActive = CanClaim;
            ClaimItemAnim.enabled = CanClaim;
            UIUtil.StartStopDoTweenAnim(ClaimItemAnim, CanClaim);
        }

        ClaimTextPanel.gameObject.SetActive( CanClaim );
    }

    private void UpdateFillImage()
    {
        // The fill shows the remaining fraction, so it shrinks as production advances: for
        // example, 30 s left of 120 s gives 0.25. A free slot shows a full bar.
        float fill = 0.0f;

        if (productionSlot.IsAvailable)
        {
            fill = 1.0f;
        }
        else
        {
            // display production progress on the slot
            float slotDuration = productionSlot.GetDuration();
            // Avoids division by zero; with a zero duration the fill equals the remaining time
            // itself.
            if (slotDuration == 0)
            {
                slotDuration = 1f;
            }
            float remainingTime = productionSlot.GetRemainingTime();
            fill = remainingTime / slotDuration;
        }
        if ( TimerFillImage != null )
        {
            TimerFillImage.fillAmount = fill;
        }
    }

    private void UpdateTimerText()
    {
        // The timer is hidden both when the slot is free and when its item is finished and waiting
        // to be claimed.
        if (productionSlot.IsAvailable || productionSlot.CanClaimItem())
        {
            TimerText.gameObject.SetActive( false );
        }
        else
        {
            string timeString = StringUtil.GetTimeString(productionSlot.GetRemainingTime(), true);
            if ( TimerText != null )
            {
                TimerText.text = timeString;
            }
            TimerText.gameObject.SetActive( true );
        }
    }

    private void UpdateInstantCostText()
    {
        // The instant-finish button uses the same rule as the timer: it is shown only while
        // production is running.
        if (productionSlot.IsAvailable || productionSlot.CanClaimItem())
        {
            InstantButtonPanel.gameObject.SetActive( false );
        }
        else
        {
            int cost = productionSlot.GetInstantPrice();
            string costText = StringUtil.GetPremiumCostString(cost, true, true);
            if ( InstantCostText != null )
            {
                InstantCostText.text = costText;
            }
            InstantButtonPanel.gameObject.SetActive( true );
        }
    }

    /// <summary>
    /// Does nothing on a free slot; otherwise it continues only if the player can pay the instant
    /// price in premium currency.
    /// </summary>
    public void OnInstantButtonClick()
    {
        if (productionSlot.IsAvailable)
        {
            return;
        }

        int instantPrice = productionSlot.GetInstantPrice();
        if ( PlayerProfile.CurrentPlayer.Pay(instantPrice, Currency.Premium) )
        {
            productionSlot.InitTimer(TimeManager.Now);
            UIController.Instance.PlayerReceivedPremiumMoney(-instantPrice);
            // The item type is read before TryToClaim, so the analytics event names the item that
            // was paid for.
            WarehouseItemType itemShortened = productionSlot.ItemType;
            if ( TryToClaim() )
            {
                LogAnalytics(instantPrice, itemShortened);
            }
            else
            {
                // play sound on claim anyway
                AudioManager.Instance.PlaySoundFX(AudioManager.SoundFXType.SimpleBlip);
            }
        }
    }

    /// <summary>
    /// Prices of zero or less send nothing. Otherwise the event name depends on the item's booster
    /// category (instant booster, timed booster or plain warehouse item), and both a legacy event
    /// and a balance-change event are sent.
    /// </summary>
    private void LogAnalytics(int price, WarehouseItemType itemType)
    {
        if ( price <= 0 )
        {
            return;
        }

        string analyticsEvent;
        if (GlobalBoosterDefinition.IsItemInstantBooster(itemType))
        {
            analyticsEvent = "D_InstantCraftingInstantItemFinish";
        }
        else if (GlobalBoosterDefinition.IsItemTimedBooster(itemType))
        {
            analyticsEvent = "D_InstantCraftingTimedItemFinish";
        }
        else
        {
            analyticsEvent = "D_InstantWarehouseItemFinish"; 
        }

        AnalyticsManager.SendOnlineAnalytics( analyticsEvent, AnalyticsManager.DiamondCostAndItemNameDictionary( price, itemType.ToString() ) );

        // Analytics 2.0
        var analyticsDef = AlleTro.Analytics.EventDefinitions.CreatePurchaseParams("Crafting", "MedicalSuppliesInstantClaimed", itemType.ToString(), AlleTro.Analytics.EventDefinitions.GetDiamondParams(price));
        AnalyticsManager.SendAlleTroBalanceChangeEvent(analyticsDef);
    }

    protected virtual void RefreshUIOnClaim()
    {
        UIController.Instance.WarehouseShopController.Refresh();
    }

    public void OnClaimButtonClick()
    {
        TryToClaim();
    }
    
    /// <summary>
    /// A successful ClaimItem(false) plays a sound, refreshes the shop and returns true. On
    /// failure, the warehouse-full message appears only when the warehouse cannot take one more
    /// item of this type; any other failure is silent and returns false.
    /// </summary>
    public bool TryToClaim()
    {
        if (productionSlot.ClaimItem(false))
        {
            AudioManager.Instance.PlaySoundFX(AudioManager.SoundFXType.SimpleBlip);
            RefreshUIOnClaim();
            return true;
        }
        else
        {
            if (!Warehouse.PlayerWarehouse.CanAddItem(productionSlot.ItemType, 1))
            {
                UIController.Instance.ShowInfoMessage( LocalizationManager.GetText("ITEMS_PURCHASE_WAREHOUSEFULL_TEXT") );
            }
        }

        return false;
    }

    /// <summary>
    /// Speeds up the production of the linked slot by the given seconds.
    /// </summary>
    public void SpeedUpProduction(int seconds)
    {
        // Does nothing when no slot is linked.
        if (productionSlot == null)
        {
            return;
        }
        productionSlot.SpeedUpProduction(seconds);
    }

}
