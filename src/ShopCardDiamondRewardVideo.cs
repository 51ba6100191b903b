/*
 * Card that grants diamonds for watching a reward video. A click requests a video of the diamond
 * reward type. Only the completion callback gives the reward: it adds premium money, plays claim
 * particles, refreshes the premium shop and sends an analytics event. Each FixedUpdate rewrites
 * the remaining-count and recharge-timer labels. When video readiness changes, it greys out all
 * gathered images and toggles the button. The card counts as locked when no videos of this type
 * remain.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using AlleTro.Analytics;

public class ShopCardDiamondRewardVideo : ShopCard
{
    [SerializeField]
    private TextMeshProUGUI WatchNowLabel;

    [SerializeField]
    private TextMeshProUGUI RvAvailableLabel;

    [SerializeField]
    private TextMeshProUGUI NextRvTimerLabel;

    /// <summary>
    /// Gathered once in Start from this object and its active children.
    /// </summary>
    private Image[] images;

    /// <summary>
    /// Last readiness that was applied to the images. It starts false, so nothing is applied until
    /// readiness first differs from false.
    /// </summary>
    private bool lastDisplay;

    protected override void Start()
    {
        base.Start();
        images = GetComponentsInChildren<Image>();
    }

    private int GetDiamondRewardAmount()
    {
        return RewardVideoDefinition.RVDiamondRewardVideo;
    }

    protected override string GetName()
    {
        // The name is a plus sign, the reward amount and an inline diamond icon.
        string format = "+{0} " + UIUtil.GetInlineIcon(UIUtil.IconType.Diamond);
        string name = string.Format(format, GetDiamondRewardAmount());
        return name;
    }

    private void RefreshLocalizedLabels()
    {
        if (WatchNowLabel)
        {
            string format = LocalizationManager.GetText("RV_WATCH_AD_TITLE_TEXT");
            WatchNowLabel.text = string.Format(format, UIUtil.GetInlineIcon(UIUtil.IconType.PlayVideo));
        }
    }

    public override void Refresh()
    {
        base.Refresh();
        RefreshLocalizedLabels();
    }

    protected override long GetPrice()
    {
        return 0L;
    }

    protected override Sprite GetSprite()
    {
        return ResourcesManager.Instance.GetDiamondPackageIcon(DiamondPackageType.DiamondVeryLarge);
    }

    protected override bool TryToPurchase()
    {
        // Returns true as soon as the request is made; the reward comes only if the callback runs.
        MobusiImplementation.Instance.RequestRewardVideo(RewardVideoType.DiamondReward, delegate
        {
            RewardVideoWatched();
        });
        return true;
    }

    protected override bool IsLocked()
    {
        int availableRv = MobusiImplementation.Instance.GetAvailableRv(RewardVideoType.DiamondReward);
        // Zero or fewer remaining videos locks the card.
        return availableRv <= 0;
    }

    private void RewardVideoWatched()
    {
        int diamondRewardAmount = GetDiamondRewardAmount();
        // Diamonds are added first. In testing mode only the balance change and the analytics
        // event happen.
        PlayerProfile.CurrentPlayer.PremiumMoney += diamondRewardAmount;
        if (!GalvoviaSettings.IsTesting)
        {
            if (VFXManager.Instance)
            {
                Vector3 screenCenter = CameraManager.Instance.GetScreenCenter();
                VFXManager.Instance.CreateClaimParticles(screenCenter, ClaimVFXType.Diamond, diamondRewardAmount, worldPos: false);
            }
            if (UIController.Instance && UIController.Instance.ShopUIController)
            {
                UIController.Instance.ShopUIController.RefreshPremiumShop();
            }
        }
        AnalyticsManager.SendAlleTroRVEvent("Shop", "GemsReward", "Gems", diamondRewardAmount.ToString());
    }

    private void FixedUpdate()
    {
        RefreshChangingLabels();
        bool ready = MobusiImplementation.Instance.IsRewardVideoReady(RewardVideoType.DiamondReward);
        // Images and the button are touched only when readiness changes, not on every physics
        // step.
        if (lastDisplay != ready)
        {
            lastDisplay = ready;
            RefreshCardImages(ready);
        }
    }

    private void RefreshChangingLabels()
    {
        int maxRVsOfType = RewardVideoDefinition.GetMaxRVsOfType(RewardVideoType.DiamondReward);
        if (NextRvTimerLabel)
        {
            // The timer shows only when a limit exists and fewer videos remain than that limit.
            // With a limit of 3 and 1 left, it counts down to NextRvTime; with 3 of 3 left, it is
            // hidden.
            bool recharging = maxRVsOfType > 0 && MobusiImplementation.Instance.GetAvailableRv(RewardVideoType.DiamondReward) < maxRVsOfType;
            if (NextRvTimerLabel.IsActive() != recharging)
            {
                NextRvTimerLabel.gameObject.SetActive(recharging);
            }
            if (recharging)
            {
                string text = LocalizationManager.GetText("RV_NEXT_RV_TIME_TEXT");
                string timeLeftString = StringUtil.GetTimeString((float)TimeManager.GetSecondsUntil(MobusiImplementation.Instance.NextRvTime));
                text = string.Format(text, timeLeftString);
                NextRvTimerLabel.text = text;
            }
        }
        if (RvAvailableLabel)
        {
            string availableText = string.Empty;
            // A limit of zero or less leaves the counter empty instead of showing n/0.
            if (maxRVsOfType > 0)
            {
                availableText = $"{MobusiImplementation.Instance.GetAvailableRv(RewardVideoType.DiamondReward)}/{maxRVsOfType}";
            }
            RvAvailableLabel.text = availableText;
        }
    }

    private void RefreshCardImages(bool available)
    {
        if (images == null)
        {
            return;
        }
        // A null material sets each Image back to its default material, which undoes the
        // grayscale.
        Material material = (available ? null : ResourcesManager.Instance.GrayscaleMat);
        for (int i = 0; i < images.Length; i++)
        {
            Image image = images[i];
            if (image)
            {
                image.material = material;
            }
        }
        Button button = GetComponent<Button>();
        if (button)
        {
            button.interactable = available;
        }
    }
}
