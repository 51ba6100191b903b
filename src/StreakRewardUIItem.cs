/*
 * Draws one day of the daily streak: the reward icon and amount, the day number, and masks for
 * ready to claim, already collected, or covered by a grace day. Its state comes from comparing the
 * one-based cardIndex with DailyLoginManager's DailyStreakLength and its reward-available flag.
 * The card whose index equals the streak length is claimable while a reward is available.
 * TryToClaim grants that reward, tells the manager it was claimed, and then redraws the card.
 * Refresh does nothing while DailyReward is null, so Init has to run first.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class StreakRewardUIItem : MonoBehaviour
{
    /// <summary>
    /// One-based day shown on the card, set by Init as day + 1 and compared directly with
    /// DailyStreakLength.
    /// </summary>
    int cardIndex;

    // Card content
    public RewardItem DailyReward;
    public Image BgImage;
    public Image RewardImage;

    // masking
    public GameObject AlreadyCollectedMask;
    public GameObject JokerUsedMask;
    public GameObject ReadyToClaimMask;

    // Text rows
    public TextMeshProUGUI GraceDayUsedText;
    public TextMeshProUGUI RewardAmountText;
    public TextMeshProUGUI DayNumberText;

    public void Init(int day)
    {
        // Init only stores data; nothing is drawn until Refresh is called.
        DailyReward = DailyLoginRewardDefinition.GetStreakReward(day);
        cardIndex = day + 1;
    }

    /// <summary>
    /// Refreshes all the UI with icons, quantities, and behavior on click
    /// </summary>
    public void Refresh()
    {
        if (DailyReward == null)
        {
            return;
        }

        // the icon shown at center and quantity
        RefreshRewardDisplay();

        SetCardBGAndClick();
    }

    /// <summary>
    /// center part, icon and quantity of appropriate reward
    /// </summary>
    private void RefreshRewardDisplay()
    {
        int rewardQuantity = 0;
        Sprite rewardSprite = null;

        // Only one kind of reward is shown: the first field in this order that is positive or set
        // wins. Example: a reward with both coins and diamonds shows only the coins.
        if (DailyReward.MoneyReward > 0)
        {
            rewardQuantity = DailyReward.MoneyReward;
            rewardSprite = ResourcesManager.Instance.CoinSprite;
        }
        else if (DailyReward.PremiumMoneyReward > 0)
        {
            rewardQuantity = DailyReward.PremiumMoneyReward;
            rewardSprite = ResourcesManager.Instance.DiamondSprite;
        }
        else if (DailyReward.ReputationReward > 0)
        {
            rewardQuantity = DailyReward.ReputationReward;
            rewardSprite = ResourcesManager.Instance.HeartSprite;
        }
        else if (DailyReward.ItemRewardType != WarehouseItemType.NONE)
        {
            rewardQuantity = DailyReward.ItemCount;
            rewardSprite = WarehouseItemDefinition.GetItemSprite(DailyReward.ItemRewardType);
        }
        else if (DailyReward.GiftBoxRewardType != GiftBoxType.NONE)
        {
            rewardQuantity = DailyReward.GiftBoxRewardCount;
            rewardSprite = GiftManager.GetGiftBoxSprite(DailyReward.GiftBoxRewardType);
        }

        if (RewardAmountText != null)
        {
            // A quantity of zero leaves the amount text empty rather than showing 0.
            if (rewardQuantity > 0)
            {
                RewardAmountText.text = rewardQuantity.ToString();
            }
            else
            {
                RewardAmountText.text = string.Empty;
            }
        }

        if (RewardImage != null)
        {
            if (rewardSprite != null)
            {
                RewardImage.sprite = rewardSprite;
            }
            else
            {
                RewardImage.sprite = null;
            }
        }

        if (DayNumberText != null)
        {
            DayNumberText.text = cardIndex.ToString();
        }
    }

    private void SetCardBGAndClick()
    {
        bool isClaimableCard = IsClaimableCard();

        // show the glow mask
        if (ReadyToClaimMask != null)
        {
            ReadyToClaimMask.SetActive(isClaimableCard);
        }

        // enable button click
        Button cardButton = transform.GetComponent<Button>();
        if (cardButton != null)
        {
            cardButton.interactable = isClaimableCard;
        }

        GraceDayUsedText.text = LocalizationManager.GetText("DAILY_STREAK_GRACEUSED_TEXT");

        if (JokerUsedMask != null)
        {
            // The grace-day mask is asked per card index; on a card where a grace day was used, it
            // replaces the collected mask.
            JokerUsedMask.SetActive(DailyLoginManager.Instance.IsJokerUsed(cardIndex));
        }

        if (AlreadyCollectedMask != null)
        {
            AlreadyCollectedMask.SetActive(IsAlreadyCollected() && !DailyLoginManager.Instance.IsJokerUsed(cardIndex));
        }
    }

    public bool IsClaimableCard()
    {
        return cardIndex == DailyLoginManager.Instance.DailyStreakLength &&
            DailyLoginManager.Instance.IsRewardAvailableForClaiming;
    }

    private bool IsAlreadyCollected()
    {
        // Example with a streak length of 3: cards 1 and 2 are collected. Card 3 counts as
        // collected once no reward is available, and is otherwise claimable. Cards 4 and up are
        // still ahead.
        if (cardIndex < DailyLoginManager.Instance.DailyStreakLength)
        {
            return true;
        } 
        else if (cardIndex == DailyLoginManager.Instance.DailyStreakLength && 
            !DailyLoginManager.Instance.IsRewardAvailableForClaiming)
        {
            return true;
        }

        return false;
    }

    public void OnClick()
    {
        TryToClaim();
    }

    public bool TryToClaim()
    {
        if (IsClaimableCard())
        {
            if (DailyReward != null && DailyLoginManager.Instance.IsRewardAvailableForClaiming)
            {
                // Granting and particles come before RewardIsClaimed; the Refresh below then reads
                // the manager's state again to pick the masks.
                DailyReward.GrantRewards();

                DailyReward.CreateRewardParticles();

                DailyLoginManager.Instance.RewardIsClaimed();

                string message = LocalizationManager.GetText("DAILY_STREAK_REWARDCLAIMED_TEXT");
                UIController.Instance.ShowInfoMessage(message);

                AudioManager.Instance.PlaySoundFX(AudioManager.SoundFXType.QuestCompleted, -1);
            }

            Refresh();

            // Returns true for the claimable card even when nothing was granted, and that stops
            // the claim loop in the panel's OnHide.
            return true;
        }

        return false;
    }
}
