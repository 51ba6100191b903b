/*
 * Keeps a static list of support gifts and grants their rewards to the current player.
 * ClaimSupportGifts, run during hospital loading, claims and removes the gifts marked for auto
 * claiming. Other gifts stay listed until claimed through ClaimSupportGift. The list is null until
 * one of the add methods creates it.
 */
using System.Collections.Generic;

public class SupportGiftsManager
{

    private static List<SupportGiftContainer> SupportGifts;

    public static void ClaimSupportGifts()
    {
        if (SupportGifts == null)
        {
            return;
        }

        // Iterating backward lets RemoveAt run without skipping entries. For example, with [A, B,
        // C] and only B auto-claimed, the loop visits C, then B (removed, leaving [A, C]), then A.
        for (int i = SupportGifts.Count - 1; i >= 0; i--)
        {
            if (SupportGifts[i] != null && SupportGifts[i].ShouldBeAutoClaimed())
            {
                ClaimSupportGift(SupportGifts[i]);
                SupportGifts.RemoveAt(i);
            }
        }
    }

    public static void ClaimSupportGift(SupportGiftContainer gift)
    {
        // The IsClaimed check stops a gift from paying out twice. Only positive amounts are
        // granted below.
        if (gift == null || gift.IsClaimed)
        {
            return;
        }

        if (gift.Money > 0)
        {
            PlayerProfile.CurrentPlayer.ReceiveMoney(gift.Money);
            UIController.Instance.PlayerReceivedMoney(gift.Money);
        }

        if (gift.PremiumMoney > 0)
        {
            PlayerProfile.CurrentPlayer.ReceivePremiumMoney(gift.PremiumMoney);
            UIController.Instance.PlayerReceivedMoney(gift.PremiumMoney);
        }

        if (gift.Reputation > 0)
        {
            PlayerProfile.CurrentPlayer.ReceiveReputation(gift.Reputation);
            UIController.Instance.PlayerReceivedRep(gift.Reputation);
        }

        if (gift.Exp > 0)
        {
            PlayerProfile.CurrentPlayer.ReceiveExp(gift.Exp);
            UIController.Instance.PlayerReceivedExp(gift.Exp);
        }

        if (gift.GiftBoxes != null)
        {
            for (int i = 0; i < gift.GiftBoxes.Length; i++)
            {
                GiftManager.Instance.AddGiftBox(gift.GiftBoxes[i]);
            }
        }

        if (gift.WarehouseItems != null)
        {
            Warehouse.PlayerWarehouse.AddItems(gift.WarehouseItems);
        }

        // The gift is marked claimed locally before the server is told. In local play, only the
        // local flag changes.
        gift.IsClaimed = true;

        if (!GameStateManager.LocalPlay)
        {
            WebSocketCommunicator.Instance.RequestClaimGift(gift.Id);
        }
    }

    public static SupportGiftContainer GetNextUnclaimedGift()
    {
        if (SupportGifts == null)
        {
            return null;
        }

        // Returns the first unclaimed entry in insertion order. Manually claimed gifts remain in
        // the list but are skipped.
        for (int i = 0; i < SupportGifts.Count; i++)
        {
            if (SupportGifts[i] != null && !SupportGifts[i].IsClaimed)
            {
                return SupportGifts[i];
            }
        }

        return null;
    }

    public static void AddSupportGifts(List<SupportGiftContainer> gifts)
    {
        if (SupportGifts == null)
        {
            SupportGifts = new List<SupportGiftContainer>();
        }
        SupportGifts.AddRange(gifts);
    }

    public static void AddSupportGift(SupportGiftContainer gifts)
    {
        if (SupportGifts == null)
        {
            SupportGifts = new List<SupportGiftContainer>();
        }

        SupportGifts.Add(gifts);
    }
}
