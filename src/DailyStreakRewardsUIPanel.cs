/*
 * Shows the daily login streak as a row of reward cards, one per reward definition, which Start
 * builds once under RewardCardsList. Refresh rewrites the localized texts and asks each card to
 * redraw itself, and OnShow calls it. On every fixed step RefreshTimer rewrites the countdown to
 * local midnight. When the time of day falls below the value from the previous step, it rechecks
 * the streak with DailyLoginManager and refreshes. On hide, a pending reward is claimed through
 * the first card that accepts it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DoozyUI;
using System;
using System.Collections.Generic;

public class DailyStreakRewardsUIPanel : MonoBehaviour
{
    public GameObject RewardCardsList;
    List<StreakRewardUIItem> rewardCards;

    [SerializeField] private TextMeshProUGUI DailyStreakPanelTitle;
    [SerializeField] private TextMeshProUGUI DailyStreakMessage;
    [SerializeField] private TextMeshProUGUI DaysRemainingText;
    [SerializeField] private TextMeshProUGUI NextItemInText;
    [SerializeField] private TextMeshProUGUI GraceDaysLeftText;
    [SerializeField] private TextMeshProUGUI GraceDaysLeftNumber;

    /// <summary>
    /// Time of day seen on the previous RefreshTimer call; a smaller current value means the clock
    /// has passed midnight. It starts at zero, so the first call can never trigger the midnight
    /// branch.
    /// </summary>
    System.TimeSpan oldTime;

    // Start is called before the first frame update
    void Start()
    {
        CreateRewardCards();
    }

    /// <summary>
    /// Runs on the physics timestep, so the countdown text and the midnight check update at that
    /// rate rather than once per rendered frame.
    /// </summary>
    void FixedUpdate()
    {
        RefreshTimer();
    }

    /// <summary>
    /// Init all showcased reward cards with the appriopriate data
    /// </summary>
    public void CreateRewardCards()
    {
        rewardCards = new List<StreakRewardUIItem>();

        int numberOfRewards = DailyLoginRewardDefinition.GetRewardsCount();

        // Card i is initialised for day i, so card order follows the order of the reward
        // definitions.
        for (int i = 0; i < numberOfRewards; i++)
        {
            CreateRewardCard(i);
        }
    }

    private StreakRewardUIItem CreateRewardCard(int day)
    {
        GameObject cardGameObject = Instantiate(ResourcesManager.Instance.StreakRewardCardPrefab);

        // Passing false for worldPositionStays keeps the prefab's local layout inside the list
        // container instead of its world position.
        cardGameObject.transform.SetParent(RewardCardsList.transform, false);

        StreakRewardUIItem cardUIItem = cardGameObject.GetComponent<StreakRewardUIItem>();
        // Init stores day + 1 as the number shown on the card, so the first card reads 1.
        cardUIItem.Init(day);
        rewardCards.Add(cardUIItem);

        return cardUIItem;
    }

    public void Refresh()
    {
        RefreshLocalizationStrings();
        RefreshCards();
    }
    
    // a method that sets all the UI dialog text strings
    public void RefreshLocalizationStrings()
    {
        DailyStreakPanelTitle.text = LocalizationManager.GetText("DAILY_STREAK_TITLE");
        DailyStreakMessage.text = LocalizationManager.GetText("DAILY_STREAK_MESSAGE_TEXT");
        DaysRemainingText.text = string.Format( LocalizationManager.GetText("DAILY_STREAK_DAYSREMAINING_TEXT"),
            DailyLoginManager.Instance.RewardDaysLeft());
        GraceDaysLeftText.text = LocalizationManager.GetText("DAILY_STREAK_GRACEDAYS_TEXT"); 
    }

    // sets all the reward cards
    public void RefreshCards()
    {
        // Refresh can run before Start has built the cards, for example from OnShow or the timer;
        // in that case nothing here is set, including the grace-day count.
        if (rewardCards == null)
        {
            return;
        }

        for (int i = 0; i < rewardCards.Count; i++)
        {
            rewardCards[i].Refresh();
        }

        GraceDaysLeftNumber.text = DailyLoginManager.Instance.AvailableJokersCount().ToString();
    }

    public void RefreshTimer()
    {
        // update reward card timer
        System.TimeSpan timeNow = TimeManager.Now.TimeOfDay;

        // Example: at 18:30 local time, 24 hours minus 18:30 leaves 5:30 until the next reward.
        System.TimeSpan timeToNextItem = System.TimeSpan.FromHours(24) - timeNow;

        string timeLeftString = StringUtil.GetTimeString((float)timeToNextItem.TotalSeconds, true);

        NextItemInText.text = string.Format(LocalizationManager.GetText("DAILY_STREAK_NEXTITEMIN_TEXT"), timeLeftString);
        
        // The time of day wrapping back, such as 23:59:59 followed by 00:00:01, marks the start of
        // a new day.
        if (timeNow < oldTime)
        {
            DailyLoginManager.Instance.CheckDailyStreak();
            Refresh();
        }

        oldTime = timeNow;
    }

    public void OnShow()
    {
        Refresh();
    }

    public void OnHide()
    {
        // Cards are tried in order and the loop stops at the first one that claims. TryToClaim
        // only succeeds on the card whose index matches the current streak length, so at most one
        // reward is granted per hide.
        if (DailyLoginManager.Instance.IsRewardAvailableForClaiming)
        {
            for (int i = 0; i < rewardCards.Count; i++)
            {
                if (rewardCards[i] != null && rewardCards[i].TryToClaim())
                {
                    break;
                }
            }
        }
    }

    public void ToggleVisibility(bool visible)
    {
        for (int i = 0; i < DoozyUIElements.Length; i++)
        {
            UIUtil.ShowHideUiElement(DoozyUIElements[i], visible);
        }
    }

    private static readonly string[] DoozyUIElements = new string[]
{
            "daily_streak",
            "daily_streak_mask"
};

}
