/*
 * Shows a reward summary with one panel each for experience, coins, diamonds and reputation, plus
 * one gift panel that holds either a warehouse item or a gift box. Each amount panel is shown only
 * for a positive value, and its image and label are toggled along with it. RefreshRewardDisplay
 * takes the values either separately or unpacked from a RewardItem. The title text is localized
 * once, on Start.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class RewardsPanel : MonoBehaviour
{
	public TextMeshProUGUI RewardTitle;

	public GameObject FillObject;

	public GameObject ExpPanel;
	public Image ExpImage;
	public TextMeshProUGUI ExpText;

	public GameObject CoinPanel;
	public Image CoinImage;
	public TextMeshProUGUI CoinText;

	public GameObject RepPanel;
	public Image RepImage;
	public TextMeshProUGUI RepText;

	public GameObject DiamondPanel;
	public Image DiamondImage;
	public TextMeshProUGUI DiamondText;

    public GameObject GiftPanel;
    public Image GiftImage;
    public TextMeshProUGUI GiftText;

    void Start()
    {
		UpdateBasicLabels();
    }

	void UpdateBasicLabels()
	{
		if(RewardTitle != null)
		{
			RewardTitle.text = LocalizationManager.GetText("GENERIC_REWARDS_TEXT");
		}
	}

    public void RefreshRewardDisplay(int exp, int coin, int diamond, int rep, WarehouseItemType giftItem, GiftBoxType giftBox)
	{
		if(FillObject != null)
		{
			FillObject.SetActive(true);
		}

		RefreshExp(exp);
		RefreshCoin(coin);
        RefreshDiamond(diamond);
		RefreshRep(rep);

        // A reward naming both a gift item and a gift box is rejected after the amounts are
        // updated, which leaves the gift panel in its previous state.
        if(giftItem != WarehouseItemType.INVALID && giftBox != GiftBoxType.NONE)
        {
            Debug.LogError("Cannot display rewards properly: both gift item and gift box are supposed to be shown!");
            return;
        }

		RefreshGift(giftItem, giftBox);
	}

	public void RefreshRewardDisplay(RewardItem rewardItem)
	{
		if(rewardItem == null)
		{
			return;
		}

		// The RewardItem's money maps to coins and its premium money to diamonds, in the order the
		// other overload expects.
		RefreshRewardDisplay(rewardItem.ExpReward, rewardItem.MoneyReward, rewardItem.PremiumMoneyReward, rewardItem.ReputationReward, rewardItem.ItemRewardType, rewardItem.GiftBoxRewardType);
	}

    void RefreshExp(int reward)
    {
        // A zero or negative amount hides the panel; for example, 0 coins shows no coin panel.
        bool shouldShow = reward > 0;

        // The label is written even when hidden. ExpText must be assigned, because it is not
        // null-checked here as it is in ToggleItemsVisibility.
        ExpText.text = reward.ToString();
        ToggleItemsVisibility(ExpPanel, ExpImage, ExpText, shouldShow);
    }

    void RefreshCoin(int reward)
    {
        bool shouldShow = reward > 0;

        CoinText.text = reward.ToString();
        ToggleItemsVisibility(CoinPanel, CoinImage, CoinText, shouldShow);
    }

    void RefreshDiamond(int reward)
    {
        bool shouldShow = reward > 0;

        DiamondText.text = reward.ToString();
        ToggleItemsVisibility(DiamondPanel, DiamondImage, DiamondText, shouldShow);
    }

    void RefreshRep(int reward)
    {
        bool shouldShow = reward > 0;

        RepText.text = reward.ToString();
        ToggleItemsVisibility(RepPanel, RepImage, RepText, shouldShow);
    }

    void RefreshGift(WarehouseItemType giftItem, GiftBoxType giftBox)
    {
        // Either gift kind shows the shared gift panel. An item shows its own name, while a gift
        // box uses a generic localized gift label.
        bool shouldShowGift = giftItem != WarehouseItemType.INVALID || giftBox != GiftBoxType.NONE;
        ToggleItemsVisibility(GiftPanel, GiftImage, GiftText, shouldShowGift);

        if(!shouldShowGift)
        {
            return;
        }

        if(giftItem != WarehouseItemType.INVALID)
        {
            Sprite giftItemSprite = WarehouseItemDefinition.GetItemSprite(giftItem);
            string giftName = WarehouseItemDefinition.GetItemName(giftItem);
            ChangeGiftDisplay(giftItemSprite, giftName);
        }

        if(giftBox != GiftBoxType.NONE)
        {
            Sprite giftBoxSprite = GiftManager.GetGiftBoxSprite(giftBox);
            string giftBoxName = LocalizationManager.GetText("UI_QUESTS_GIFT_TEXT");
            ChangeGiftDisplay(giftBoxSprite, giftBoxName);
        }
    }

    void ChangeGiftDisplay(Sprite sprite, string text)
    {
        if(GiftImage != null)
        {
            GiftImage.sprite = sprite;
        }
        if(GiftText != null)
        {
            GiftText.text = text;
        }
    }

    void ToggleItemsVisibility(GameObject panel, Image image, TextMeshProUGUI text, bool flag)
    {
        // Each part is toggled on its own, and any unassigned part is skipped.
        if(panel != null)
        {
            panel.gameObject.SetActive(flag);
        }
        if(image != null)
        {
            image.gameObject.SetActive(flag);
        }
        if(text != null)
        {
            text.gameObject.SetActive(flag);
        }
    }
}
