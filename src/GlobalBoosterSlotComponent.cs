/*
 * Owns the list of timed booster slots, passes clear and per-step updates to each one, and sells
 * extra slots for premium currency. A purchase checks the cap, prices the next slot from the
 * current count, pays, appends a slot and then reports analytics.
 */
using System;
using System.Collections.Generic;
using AlleTro.Analytics;
using UnityEngine;

public class GlobalBoosterSlotComponent
{
    public List<GlobalTimedBoosterSlot> BoosterSlots;

    public const int MaxBoosterSlots = 3;
    public const int StartingBoosterSlots = 1;

    /// <summary>
    /// Indexed by the current slot count minus one: 30 buys the second slot and 60 buys the third.
    /// </summary>
    public static readonly int[] NewSlotPrices = new int[]
    {
        30, 
        60
    };
        
    /// <summary>
    /// The list starts with exactly the given number of empty slots; the global effects manager
    /// creates it with 1.
    /// </summary>
    public GlobalBoosterSlotComponent(int slots) {
        BoosterSlots = new List<GlobalTimedBoosterSlot>(slots);
        for (int i = 0; i < slots; i++)
        {
            BoosterSlots.Add(new GlobalTimedBoosterSlot());
        }
    }

    public void Clear()
    {
        for(int i = 0; i < BoosterSlots.Count; i++)
        {
            var boosterSlot = BoosterSlots[i];
            if (boosterSlot != null)
            {
                boosterSlot.Clear();
            }
        }
    }

    public void UpdateStep()
    {
        for (int i = 0; i < BoosterSlots.Count; i++)
        {
            BoosterSlots[i].UpdateStep();
        }
    }
    
    /// <summary>
    /// Try to buy a new item slot
    /// </summary>
    /// <returns></returns>
    public bool TryUnlockNewBoosterSlot()
    {
        if (!CanUnlockNewSlot())
            return false;

        int price = GetBoosterSlotUnlockPrice();

        // The slot is added only when Pay succeeds; a failed payment returns false and changes
        // nothing.
        if (PlayerProfile.CurrentPlayer.Pay(price, Currency.Premium))
        {
            AddNewSlot();

            // To display buying animation...
            UIController.Instance.PlayerReceivedPremiumMoney(-(price));

            // This is sent after AddNewSlot, so the reported index is the new count, for example 2
            // after buying the second slot.
            AnalyticsManager.SendOnlineAnalytics("D_BoosterGlobalUseSlotUnlocked", AnalyticsManager.DiamondCostAndSlotIndexDictionary(price, BoosterSlots.Count));
            var analyticsParams = EventDefinitions.CreatePurchaseParams("Boosters", "GlobalBoosterSlotPurchase", "SlotPurchase", EventDefinitions.GetDiamondParams(price));
            AnalyticsManager.SendAlleTroBalanceChangeEvent(analyticsParams);
            
            return true;
        }

        return false;
    }

    /// <summary>
    /// Add a slot to the machine 
    /// </summary>
    public GlobalTimedBoosterSlot AddNewSlot()
    {
        GlobalTimedBoosterSlot booster = new GlobalTimedBoosterSlot();
        BoosterSlots.Add(booster);
        return booster;
    }
    
    /// <summary>
    /// Can we unlock a new slot?
    /// </summary>
    /// <returns></returns>
    public bool CanUnlockNewSlot()
    {
        int currentCount = BoosterSlots.Count;
        int maxCount = MaxBoosterSlots;
        return currentCount < maxCount;
    }

    /// <summary>
    /// Get the booster slot unlock price...
    /// </summary>
    /// <returns></returns>
    public int GetBoosterSlotUnlockPrice()
    {
        if (BoosterSlots == null)
            return 0;

        // Calculate index for prices from current count
        int currentCount = BoosterSlots.Count;
        // Clamping keeps the index in range. One slot gives index 0 and price 30, two slots give
        // 60, 0 slots still price at 30, and 3 or more price at 60.
        int slotIndex = currentCount - 1;
        slotIndex = Mathf.Clamp(slotIndex, 0, NewSlotPrices.Length - 1);

        return NewSlotPrices[slotIndex];
    }

}
