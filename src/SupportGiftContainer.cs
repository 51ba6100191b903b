/*
 * Describes a support gift of coins, premium money, reputation, experience, warehouse items and
 * gift boxes. It builds parallel lists of sprites and amount strings to display the gift.
 * GetDisplaySprites and GetDisplayAmounts walk the rewards with the same checks in the same order,
 * so entry i of both lists describes the same reward. IsClaimed is never serialized.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class SupportGiftContainer : DataContainer
{
    [JsonProperty("money")]
    public int Money;
    [JsonProperty("premium_money")]
    public int PremiumMoney;
    [JsonProperty("gift_boxes")]
    public GiftBoxType[] GiftBoxes;
    [JsonProperty("warehouse_items")]
    public Dictionary<WarehouseItemType, int> WarehouseItems;
    [JsonProperty("reputation")]
    public int Reputation;
    [JsonProperty("exp")]
    public int Exp;
    [JsonProperty("event_id")]
    public int EventId;
    // This exists so clients know when the gift has been claimed
    [JsonIgnore]
    public bool IsClaimed;
    [JsonProperty("id")]
    public int Id;

    [JsonConstructor]
    public SupportGiftContainer()
    {
        // Newtonsoft runs this constructor before setting fields, so -1 remains only when event_id
        // is absent from the JSON.
        EventId = -1;
        IsClaimed = false;
    }

    public bool ShouldBeAutoClaimed()
    {
        // Only unclaimed gifts whose EventId is still -1 qualify; a gift with any other event id
        // never does.
        return !IsClaimed && EventId == -1;
    }

    public List<Sprite> GetDisplaySprites()
    {
        // Five is only the starting capacity; more rewards grow the list.
        List<Sprite> displaySprites = new List<Sprite>(5);

        if (Money > 0)
        {
            displaySprites.Add(ResourcesManager.Instance.CoinSprite);
        }
        if (Exp > 0)
        {
            displaySprites.Add(ResourcesManager.Instance.ExpStarSprite);
        }
        if (PremiumMoney > 0)
        {
            displaySprites.Add(ResourcesManager.Instance.DiamondSprite);
        }
        if (Reputation > 0)
        {
            displaySprites.Add(ResourcesManager.Instance.HeartSprite);
        }
        if (WarehouseItems != null && WarehouseItems.Count > 0)
        {
            // One sprite per item type, matched by GetDisplayAmounts with that type's count.
            foreach (WarehouseItemType itemType in WarehouseItems.Keys)
            {
                displaySprites.Add(WarehouseItemDefinition.GetItemSprite(itemType));
            }
        }
        if (GiftBoxes != null && !GiftBoxes.IsEmpty())
        {
            Dictionary<GiftBoxType, int> frequencyDict = GiftBoxes.FrequencyDict();
            // A single box type, however many boxes, shows one sprite. Mixed types show one sprite
            // per distinct type, so boxes A, A, B give sprites for A and B.
            if (frequencyDict.Count == 1)
            {
                displaySprites.Add(GiftManager.GetGiftBoxSprite(GiftBoxes[0]));
            }
            else
            {
                foreach (GiftBoxType type in frequencyDict.Keys)
                {
                    displaySprites.Add(GiftManager.GetGiftBoxSprite(type));
                }
            }
        }

        return displaySprites;
    }

    public List<string> GetDisplayAmounts()
    {
        List<string> displayAmounts = new List<string>(5);

        if (Money > 0)
        {
            displayAmounts.Add(Money.ToString());
        }
        if (Exp > 0)
        {
            displayAmounts.Add(Exp.ToString());
        }
        if (PremiumMoney > 0)
        {
            displayAmounts.Add(PremiumMoney.ToString());
        }
        if (Reputation > 0)
        {
            displayAmounts.Add(Reputation.ToString());
        }
        if (WarehouseItems != null && WarehouseItems.Count > 0)
        {
            foreach (WarehouseItemType itemType in WarehouseItems.Keys)
            {
                displayAmounts.Add(WarehouseItems[itemType].ToString());
            }
        }
        if (GiftBoxes != null && !GiftBoxes.IsEmpty())
        {
            Dictionary<GiftBoxType, int> frequencyDict = GiftBoxes.FrequencyDict();
            if (frequencyDict.Count == 1)
            {
                // With a single type, the amount is the array length, so three boxes show "3".
                // With mixed types, each distinct type shows its own count, so A, A, B show "2"
                // and "1".
                displayAmounts.Add(GiftBoxes.Length.ToString());
            }
            else
            {
                foreach (GiftBoxType type in frequencyDict.Keys)
                {
                    displayAmounts.Add(frequencyDict[type].ToString());
                }
            }
        }

        return displayAmounts;
    }
}
