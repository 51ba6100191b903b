/*
 * Renders one reward card: an icon, name and count from a RewardItem, a regular or rare background
 * from the package quality, and a matching sound when its animation completes. The static helpers
 * pick a single reward kind by checking fields in a fixed priority order: coins, diamonds,
 * experience, reputation, warehouse item, then gift box. A RewardItem holding several kinds
 * therefore shows only the first one that matches. The stored Package is what the gift box screen
 * opens on confirm.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GiftRewardDisplayItem : MonoBehaviour
{
    public Image ItemImage;

    public Image BackgroundImage;

    public TextMeshProUGUI ItemNameText;
    public TextMeshProUGUI ItemCountText;

    public Sprite RegularCardSprite;

    public Sprite RareCardSprite;

    public RewardItemWithQuality Package;

    public void Init(RewardItemWithQuality package)
    {
        // Stored before the null check, so Init(null) clears the card's package but leaves its
        // previous visuals in place.
        Package = package;
        if(Package == null)
        {
            return;
        }

        UpdateContentImage(ItemImage, Package.Rewards);
        UpdateContentText(ItemNameText, ItemCountText, Package.Rewards);
        UpdateBackgroundImage(package.Quality);
    }

    public void Init(RewardItem rewards)
    {
        // Shows a bare RewardItem with no quality. Package is cleared, so the card has nothing to
        // open on confirm and no sound to play.
        Package = null;
        UpdateContentImage(ItemImage, rewards);
        UpdateContentText(ItemNameText, ItemCountText, rewards);
    }

    public void UpdateBackgroundImage(RewardItemQuality quality)
    {
        // Any quality other than Rare falls back to the regular card sprite.
        Sprite sprite = RegularCardSprite;
        if(quality == RewardItemQuality.Rare)
        {
            sprite = RareCardSprite;
        }

        if(BackgroundImage != null)
        {
            BackgroundImage.sprite = sprite;
        }
    }

    /// <summary>
    /// Plays the sound for the stored Package. Cards set up through the RewardItem overload stay
    /// silent because their Package is null.
    /// </summary>
    public void OnAnimationComplete()
    {
        PlayRewardSound(Package);
    }

    public static void UpdateContentImage(Image image, RewardItem rewards)
    {
        if(rewards == null || image == null)
        {
            return;
        }

        // Stays null if no reward kind matches, which clears the image's sprite.
        Sprite sprite = null;

        // Coins take priority over every other kind; for example, a reward with both coins and an
        // item shows the coin sprite.
        if(rewards.MoneyReward > 0)
        {
            sprite = ResourcesManager.Instance.CoinSprite;
        }
        else if(rewards.PremiumMoneyReward > 0)
        {
            sprite = ResourcesManager.Instance.DiamondSprite;
        }
        else if(rewards.ExpReward > 0)
        {
            sprite = ResourcesManager.Instance.ExpStarSprite;
        }
        else if(rewards.ReputationReward > 0)
        {
            sprite = ResourcesManager.Instance.HeartSprite;
        }
        else if(rewards.ItemRewardType != WarehouseItemType.INVALID)
        {
            WarehouseItemType itemType = rewards.ItemRewardType;
            sprite = WarehouseItemDefinition.GetItemSprite(itemType);
        }
        else if(rewards.GiftBoxRewardType != GiftBoxType.NONE)
        {
            GiftBoxType boxType = rewards.GiftBoxRewardType;
            sprite = GiftManager.GetGiftBoxSprite(boxType);
        }

        if(image != null)
        {
            image.sprite = sprite;
        }
    }

    public static void UpdateContentText(TextMeshProUGUI nameLabel, TextMeshProUGUI countLabel, RewardItem rewards)
    {
        if(rewards == null)
        {
            return;
        }

        string nameText = string.Empty;
        string countText = string.Empty;
        bool itemAdded = false;

        if(rewards.MoneyReward > 0)
        {
            nameText = LocalizationManager.GetText("REWARD_COINS_NAME");
            countText = rewards.MoneyReward.ToString();
        }
        else if(rewards.PremiumMoneyReward > 0)
        {
            nameText = LocalizationManager.GetText("REWARD_DIAMONDS_NAME");
            countText = rewards.PremiumMoneyReward.ToString();
        }
        else if(rewards.ExpReward > 0)
        {
            nameText = LocalizationManager.GetText("REWARD_XP_NAME");
            countText = rewards.ExpReward.ToString();
        }
        else if(rewards.ReputationReward > 0)
        {
            nameText = LocalizationManager.GetText("REWARD_REP_NAME");
            countText = rewards.ReputationReward.ToString();
        }
        else if(rewards.ItemRewardType != WarehouseItemType.INVALID)
        {
            WarehouseItemType itemType = rewards.ItemRewardType;
            countText = rewards.ItemCount.ToString();
            nameText = WarehouseItemDefinition.GetItemName(itemType);
            itemAdded = true;
        }
        else if(rewards.GiftBoxRewardType != GiftBoxType.NONE)
        {
            // Gift box rewards show no count, and since nameText stays empty, no name either.
            countText = string.Empty;
        }

        if(nameLabel != null)
        {
            nameLabel.text = nameText;
        }

        if(countLabel != null)
        {
            // Only warehouse items get the x prefix. For example, ItemCount 3 shows x3, while 500
            // coins shows 500.
            string prefix = itemAdded ? "x" : string.Empty;
            countLabel.text = prefix + countText;
        }
    }

    public static void PlayRewardSound(RewardItemWithQuality package)
    {
        if(package == null)
        {
            return;
        }

        // Uses the same priority order as the display helpers, so the sound matches the reward
        // shown on the card.
        if(package.Rewards.MoneyReward > 0)
        {
            AudioManager.Instance.PlaySoundFX(AudioManager.SoundFXType.CoinJingle);
        }
        else if(package.Rewards.PremiumMoneyReward > 0)
        {
            AudioManager.Instance.PlaySoundFX(AudioManager.SoundFXType.CoinJingleMusic);
        }
        else if(package.Rewards.ExpReward > 0)
        {
            AudioManager.Instance.PlaySoundFX(AudioManager.SoundFXType.SimpleBlip);
        }
        else if(package.Rewards.ReputationReward > 0)
        {
            AudioManager.Instance.PlaySoundFX(AudioManager.SoundFXType.SimpleBlip);
        }
        else if(package.Rewards.ItemRewardType != WarehouseItemType.INVALID || package.Rewards.GiftBoxRewardType != GiftBoxType.NONE)
        {
            // A gift box reward has its ItemRewardType checked here too. Unless that type counts
            // as a boost or booster, a random warehouse item sound plays.
            if(WarehouseItemDefinition.IsItemPatientBoost(package.Rewards.ItemRewardType) ||
               WarehouseItemDefinition.IsItemStaffBoost(package.Rewards.ItemRewardType) ||
               GlobalBoosterDefinition.IsItemBooster(package.Rewards.ItemRewardType))
            {
                AudioManager.Instance.PlaySoundFX(AudioManager.SoundFXType.PatientGivenCure);
            }
            else
            {
                AudioManager.Instance.PlayRandomWhItemAddSound();
            }
        }
    }
}
