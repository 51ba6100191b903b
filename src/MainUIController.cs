using DoozyUI;
using TMPro;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// A controller/handler class for the main Ingame UI panel. This is the UI above the playfield. It handles the hospital name, hospital rating, done patient count, money stuff etc.
/// In addition it controls the info point text balloon showing the next task, which is always located at the main ui.
/// </summary>
public class MainUIController : MonoBehaviour
{
    public TextMeshPro HospitalSignNameText;

    public LoaderBarWithIcon PlayerReputationBar;
    public LoaderBarWithIcon PlayerMoneyBar;
    public LoaderBarWithIcon PlayerPremiumMoneyBar;
    public LoaderBarWithIcon HospitalBeautyBar;
    public LoaderBarWithIcon PlayerExpBar;

    public TextMeshProUGUI HospitalRatingText;

    public LoaderBarWithIcon GiftProgressLoaderBar;

    public GameObject MainStoreButton;
    private DOTweenAnimation mainStoreButtonAnim;

    public GameObject DiamondRVButton;
    public GameObject TicketCounterIcon;
    public TextMeshProUGUI TicketCounterText;

    /// <summary>
    /// Seconds since the last slow refresh; reset to zero, not reduced, so any overshoot past the
    /// interval is dropped.
    /// </summary>
    private float refreshCounter = 0.0f;
    private const float refreshInterval = 3.0f;

    // Shown values can be different from real game values because of animations. This is for storing the current shown values
    [HideInInspector]
    public long CurrentShownMoney;
    [HideInInspector]
    public long CurrentShownExp;
    [HideInInspector]
    public long CurrentShownRep;
    [HideInInspector]
    public long CurrentShownPremiumMoney;
    [HideInInspector]
    public long CurrentShownHospitalBeauty;

    private void Awake()
    {
        if (MainStoreButton != null)
        {
            mainStoreButtonAnim = MainStoreButton.GetComponent<DOTweenAnimation>();
        }
    }

    /// <summary>
    /// Shown values are set to the real profile values first, so the animations that follow start
    /// from the loaded state instead of from leftovers of a previous hospital.
    /// </summary>
    public void HospitalLoaded()
    {
        CurrentShownMoney = PlayerProfile.CurrentPlayer.Money;
        CurrentShownPremiumMoney = PlayerProfile.CurrentPlayer.PremiumMoney;
        CurrentShownHospitalBeauty = AestheticsNeedManager.Instance.HospitalBeautyValue;
        CurrentShownExp = PlayerProfile.CurrentPlayer.Experience;
        CurrentShownRep = PlayerProfile.CurrentPlayer.Reputation;

        SetLocalizedButtonsText();

        CheckMoneyAnimation();
        CheckPremiumMoneyAnimation();
        RefreshHospitalBeautyUI();
        CheckExpAnimation();
        CheckRepAnimation();
        RefreshHospitalEfficiencyText();

        UpdateGiftProgressBar();
        RefreshBeautyBarVisibility();
        CheckBeautyIconAnimation();
        RefreshName(PlayerProfile.CurrentPlayer.Name);
    }

    public void SetLocalizedButtonsText()
    {

    }

    public void RefreshName(string text)
    {
        if (HospitalSignNameText != null)
        {
            HospitalSignNameText.text = text;
        }
    }

    public void RefreshHospitalEfficiencyText()
    {
        float overallCureRate = PlayerStatsManager.GetOverallCureRate();

        if (HospitalRatingText != null)
        {
            // P0 formats the rate as a whole percentage, e.g. 0.756 shows as "76 %" depending on
            // culture.
            HospitalRatingText.text = string.Format(overallCureRate.ToString("P0"));
        }
    }

    private void FixedUpdate()
    {
        // Nothing here updates while the game loop is paused or during tests.
        if (!GameLoopController.ShouldRunUpdate() || GalvoviaSettings.IsTesting)
        {
            return;
        }

        // FixedUpdate reads Time.deltaTime as the fixed step, so the counter advances by the fixed
        // timestep per call.
        refreshCounter += Time.deltaTime;

        // Cure rate and beauty bar visibility refresh only every 3 seconds; the RV button and
        // ticket counter below are checked every fixed step.
        if (refreshCounter >= refreshInterval)
        {
            refreshCounter = 0.0f;
            RefreshHospitalEfficiencyText();
            RefreshBeautyBarVisibility();
        }
        UpdateDiamondRvButton();
        UpdateNotificationUI();
    }

    private void UpdateNotificationUI()
    {
        int numStored = GiftManager.Instance.GetTotalStoredBoxes();
        if (TicketCounterIcon != null)
        {
            // The counter icon is hidden when no boxes are stored; the text is only updated while
            // the icon object exists.
            TicketCounterIcon.gameObject.SetActive(numStored > 0);
            if (TicketCounterText != null)
            {
                TicketCounterText.text = numStored.ToString();
            }
        }
    }
    private void UpdateDiamondRvButton()
    {
        if (DiamondRVButton != null)
        {
            var shouldBeVisible = MobusiImplementation.Instance.GetAvailableRv(RewardVideoType.DiamondReward) > 0;
            // SetActive is only called on a change, not every fixed step.
            if (DiamondRVButton.activeSelf != shouldBeVisible)
            {
                DiamondRVButton.SetActive(shouldBeVisible);
            }
        }
    }

    public void OpenGiftBoxWindow()
    {
        UISingleton<GiftBoxUIController>.Instance.ToggleVisibility(true);
    }

    #region Main Money
    /// <summary>
    /// Checks if the shown money and the real money are different and shows animation
    /// </summary>
    private void CheckMoneyAnimation()
    {
        if (GalvoviaSettings.IsTesting)
        {
            return;
        }

        if (PlayerMoneyBar != null)
        {
            PlayerMoneyBar.RestartTextAnimation(CurrentShownMoney);
        }
    }

    /// <summary>
    /// Adds a given amount to the net amount of the players money.
    /// It changes the animating amount for the bar, so it GOES to that point. We do it that way because
    /// we want the player to see that money is generated by curing etc.
    /// The real amount of the players money + playters inventory worth is changed when the player chooses to end his day
    /// So we need to display the new money after that.
    /// </summary>
    /// <param name="amount"></param>
    public void AddShownMoney(long amount)
    {
        // Only the shown value moves; the real money is changed elsewhere, so the two can differ
        // until HospitalLoaded resets them.
        CurrentShownMoney += amount;
        CheckMoneyAnimation();
    }

    public void ShowMoneyGainIconAnim()
    {
        if (PlayerMoneyBar != null)
        {
            PlayerMoneyBar.StartIconAnimation();
        }
    }
    #endregion Main Money

    #region Main Exp
    /// <summary>
    /// Checks if the shown exp and the real exp are different and shows animation
    /// </summary>
    private void CheckExpAnimation()
    {
        if (GalvoviaSettings.IsTesting)
        {
            return;
        }

        if (PlayerExpBar != null)
        {
            // The bar fills from the current level's threshold to the next, e.g. 150 exp between
            // 100 and 300 gives a quarter fill.
            long expAmount = CurrentShownExp;
            long expCurrentRequired = PlayerProfile.CurrentPlayer.ExpRequiredForCurrentLevel();
            long expNextRequired = PlayerProfile.CurrentPlayer.ExpRequiredForNextLevel();
            PlayerExpBar.RestartBarFillAnimation(expAmount, expCurrentRequired, expNextRequired);
            // The level label comes from the real profile level, not from the shown exp, so it may
            // change before the bar catches up.
            string levelString = PlayerProfile.GetUserDisplayLevel(PlayerProfile.CurrentPlayer.Level).ToString();
            PlayerExpBar.ChangeText(levelString);
        }
    }

    /// <summary>
    /// Adds a given amount to the net amount of the players exp.
    /// It changes the animating amount for the bar, so it GOES to that point. We do it that way because
    /// we want the player to see that exp is generated by curing etc.
    /// The real amount of the players money + playters inventory worth is changed when the player chooses to end his day
    /// So we need to display the new money after that.
    /// </summary>
    /// <param name="amount"></param>
    public void AddShownExp(long amount)
    {
        CurrentShownExp += amount;
        CheckExpAnimation();
    }

    public void ShowExpGainIconAnim()
    {
        if (PlayerExpBar != null)
        {
            PlayerExpBar.StartIconAnimation();
        }
    }
    #endregion Main Exp

    #region Main Reputation
    /// <summary>
    /// Checks if the shown reputation and the real reputation are different and shows animation
    /// </summary>
    private void CheckRepAnimation()
    {
        if (PlayerReputationBar != null)
        {
            long currentRep = CurrentShownRep;
            // Both thresholds come from the shown reputation, so the bar range follows the
            // animated value rather than the saved one.
            long currentRepRequired = PlayerReputationManager.GetPlayerReputationLevel(currentRep).RequiredReputation;
            long nextRepRequired = PlayerReputationManager.GetPlayerNextReputationLevel(currentRep).RequiredReputation;
            PlayerReputationBar.RestartBarFillAnimation(currentRep, currentRepRequired, nextRepRequired);
            PlayerReputationBar.RestartTextAnimation(CurrentShownRep);
        }
    }

    public void UpdateGiftProgressBar()
    {
        if (GiftProgressLoaderBar != null)
        {
            int happyPatientsCount = GiftManager.Instance.HappilyCuredPatients;
            int requiredCount = GiftManager.GetRequiredHappyPatientsForGift(PlayerProfile.CurrentPlayer.Level);
            // Ratio of happy cures to the level's requirement, e.g. 3 of 12 gives 0.25; a required
            // count of 0 gives infinity or NaN in float math.
            float val = (float)happyPatientsCount / (float)requiredCount;
            GiftProgressLoaderBar.ChangeBarFill(val);

        }
    }

    /// <summary>
    /// Adds a given amount to the net amount of the players reputation.
    /// It changes the animating amount for the bar, so it GOES to that point. We do it that way because
    /// we want the player to see that reputation is generated by curing etc.
    /// The real amount of the players money + playters inventory worth is changed when the player chooses to end his day
    /// So we need to display the new money after that.
    /// </summary>
    /// <param name="amount"></param>
    public void AddShownRep(long amount)
    {
        // Gains that CanGainReputation rejects are dropped entirely, so the shown value and gift
        // bar stay unchanged.
        if (!PlayerReputationManager.CanGainReputation(CurrentShownRep, amount))
        {
        	return;
        }
        
        CurrentShownRep += amount;
        CheckRepAnimation();
        // The gift bar is refreshed here with reputation gains as well as at load.
        UpdateGiftProgressBar();
    }

    public void ShowRepGainIconAnim()
    {
        if (PlayerReputationBar != null)
        {
            PlayerReputationBar.StartIconAnimation();
        }
    }
    #endregion Main Reputation

    #region PremiumMoney
    /// <summary>
    /// Checks if the shown premiium money and the real premium money are different and shows animation
    /// </summary>
    private void CheckPremiumMoneyAnimation()
    {
        if (PlayerPremiumMoneyBar != null)
        {
            PlayerPremiumMoneyBar.RestartTextAnimation(CurrentShownPremiumMoney);
        }
    }

    /// <summary>
    /// Adds a given amount to the net amount of the players premium money.
    /// It changes the animating amount for the bar, so it GOES to that point. We do it that way because
    /// we want the player to see that money is generated by curing etc.
    /// The real amount of the players money + playters inventory worth is changed when the player chooses to end his day
    /// So we need to display the new money after that.
    /// </summary>
    /// <param name="amount"></param>
    public void AddShownPremiumMoney(long amount)
    {
        CurrentShownPremiumMoney += amount;
        CheckPremiumMoneyAnimation();
    }

    public void ShowPremiumMoneyGainIconAnim()
    {
        if (PlayerPremiumMoneyBar != null)
        {
            PlayerPremiumMoneyBar.StartIconAnimation();
        }
    }
    #endregion PremiumMoney

    #region HospitalBeauty
    private void RefreshBeautyBarVisibility()
    {
        bool isVisible = AestheticsNeedManager.Instance.IsNeedExpected(AestheticsNeedManager.Instance.GetExpectedBaselineBeautyValue());
        // The computed visibility is overwritten, so the beauty bar is always hidden by this
        // method.
        isVisible = false;
        // Compares against activeInHierarchy, so a bar under an inactive parent is also set, to
        // the same value.
        if (HospitalBeautyBar != null && HospitalBeautyBar.gameObject.activeInHierarchy != isVisible)
        {
            HospitalBeautyBar.gameObject.SetActive(isVisible);
            CheckBeautyIconAnimation();
        }
    }

    public void CheckBeautyIconAnimation()
    {
        // Only acts on a bar that is actually visible.
        if (HospitalBeautyBar == null || !HospitalBeautyBar.gameObject.activeInHierarchy)
        {
            return;
        }

        bool isTutorialCompleted = TutorialManager.Instance.IsBeautyTutorialCompleted();

        // The icon keeps animating until the beauty tutorial is done, drawing attention to the
        // bar.
        if (!isTutorialCompleted)
        {
            HospitalBeautyBar.StartIconAnimation();
        }
        else
        {
            HospitalBeautyBar.StopIconAnimation();
        }
    }

    private void AnimateHospitalBeautyValue()
    {
        if (HospitalBeautyBar != null && HospitalBeautyBar.gameObject.activeInHierarchy)
        {
            string colorStr = UIUtil.GetColorTier(AestheticsNeedManager.Instance.GetCurrentHospitalAestheticsQuality());
            // The colour reflects the current real aesthetics quality, not the shown beauty value
            // being animated.
            HospitalBeautyBar.RestartTextAnimation(CurrentShownHospitalBeauty, -1, colorStr);
        }
    }

    /// <summary>
    /// Adds a given positive or negative amount to the net amount of the current beauty value.
    /// It changes the animating amount for the bar, so it GOES to that point. We do it that way because
    /// we want the player to see that beauty is generated or lost by spawning adding props or doing removing original items.
    /// </summary>
    public void AddShownHospitalBeauty(long amount)
    {
        // Amount may be negative; the shown beauty can drop below zero if removals exceed it.
        CurrentShownHospitalBeauty += amount;
        AnimateHospitalBeautyValue();
    }

    /// <summary>
    /// Used to refresh the hospital Beauty UI without any animation. Should just be used after loading the game as the current visual value and the real value should stay similar.
    /// </summary>
    public void RefreshHospitalBeautyUI()
    {
        if (HospitalBeautyBar != null)
        {
            string colorStr = UIUtil.GetColorTier(AestheticsNeedManager.Instance.GetCurrentHospitalAestheticsQuality());
            // Text is coloured by quality tier and set directly with no count-up animation.
            string levelText = UIUtil.GetColoredText(colorStr, CurrentShownHospitalBeauty.ToString());
            HospitalBeautyBar.ChangeText(levelText);
        }
        RefreshBeautyBarVisibility();
    }
    #endregion HospitalBeauty

    public void ShowMainStoreButtonAnimation()
    {
        if (mainStoreButtonAnim != null)
        {
            UIUtil.StartStopDoTweenAnim(mainStoreButtonAnim, true);
        }
    }
}
