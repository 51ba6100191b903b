/*
 * Tracks the single research guess in progress: which recipe it belongs to, and a timer set from
 * that recipe's guess time. The slot is free while ResearchType is None. Clear frees it and resets
 * the timer to zero length, and BeginResearch ignores requests while the slot is busy.
 */
using UnityEngine;
using System;
using AlleTro.Analytics;

public class ResearchSlot
{
    public ResearchCraftType ResearchType;
    private TimeObject timer;

    public ResearchSlot()
    {
        Clear();
    }

    public bool IsAvailable
    {
        get
        {
            return this.ResearchType == ResearchCraftType.None;
        }
    }

    public void Clear()
    {
        ResearchType = ResearchCraftType.None;
        timer = new TimeObject(TimeManager.Now, TimeManager.Now);
    }

    public void BeginResearch(ResearchCraftType itemType)
    {
        if (!IsAvailable)
        {
            return;
        }

        ResearchType = itemType;

        float researchTime = CraftingDefinition.GetRecipeGuessTime(ResearchType);
        InitTimer(TimeManager.GetFutureDateTime(researchTime));
    }

    public float GetRemainingTime()
    {
        return timer.TimeRemaining;
    }

    public float GetDuration()
    {
        return CraftingDefinition.GetRecipeGuessTime(ResearchType);
    }

    public DateTime GetEndTime()
    {
        return timer.EndTime;
    }

    public void InitTimer(DateTime endTime)
    {
        timer.InitTimer(TimeManager.Now, endTime);
    }

    /// <summary>
    /// A free slot never reports finished, even though its cleared timer ends at the moment it was
    /// cleared.
    /// </summary>
    public bool IsResearchFinished()
    {
        if(IsAvailable)
        {
            return false;
        }
        return timer.HasFinished;
    }

    /// <summary>
    /// The price is 0 while idle or when the tutorial makes instant research free. Otherwise it
    /// comes from the remaining time, with a minimum of 1 diamond.
    /// </summary>
    public int GetInstantPrice()
    {
        if (IsAvailable)
        {
            return 0;
        }
        if(TutorialActionManager.ShouldInstantResearchBeFree())
        {
            return 0;
        }

        int price = WarehouseProductionSlot.GetInstantDiamondPrice(GetRemainingTime());
        price = Mathf.Max(price, 1);
        return price;
    }
}
