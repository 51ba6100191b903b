/*
 * Drives the quest panel, showing the current quest's title, description, goal image, per-goal
 * progress bars and rewards, or a no-active-quest message. The shown quest is cached and re-read
 * from QuestManager.CurrentQuest while the cache is null. OnShow, OnHide and the new-quest
 * handlers clear it to force a fresh read. While visible, FixedUpdate keeps the bars, complete
 * button and daily timer current. Notification icons update even when hidden. Completing a quest
 * plays a sound, shows the completion popup and loads the next quest.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DoozyUI;

public class QuestUIController : MonoBehaviour 
{
	public TextMeshProUGUI MainTitleText;
	public TextMeshProUGUI RewardsTitleText;
	public TextMeshProUGUI QuestTitleText;
	public TextMeshProUGUI QuestDescriptionText;
	public GameObject RewardsGroup;
	public RewardsPanel Rewards;
	public UIElement CompleteQuestButton;
	public TextMeshProUGUI CompleteQuestButtonText;
	public Image QuestGoalImage;
	public GameObject QuestGoalImagePanel;
	public TextMeshProUGUI DailyQuestRemainingTimeLabel;
	public TextMeshProUGUI DailyQuestRemainingTime;
	public GameObject DailyQuestTimerPanel;
	public LoaderBarWithIcon[] QuestProgressBars;
	public UIElement QuestNotificationIcon;
	public UIElement QuestNewIcon;
	public UIElement[] QuestCompleteElements;
	public GameObject DebugNewDailyQuestButton;


	/// <summary>
	/// Names of the panel and background elements that ToggleVisibility shows or hides together.
	/// </summary>
	private static readonly string[] DoozyUIElements = 
		new string[] { "quest_panel", "quest_black_bg" };

	private Quest currentQuest;
	/// <summary>
	/// The getter falls back to QuestManager.CurrentQuest only while the cache is null, so a quest
	/// set here stays shown until the cache is cleared.
	/// </summary>
	public Quest CurrentQuest
	{
		get 
		{
			if (currentQuest == null)
			{
				currentQuest = QuestManager.CurrentQuest;
			}

			return currentQuest;
		}

		set { currentQuest = value; }
	}

	private bool isVisible;
	/// <summary>
	/// Set by NewDailyQuest and NewTutorialQuest and cleared by OnShow; it drives the "new" icon.
	/// </summary>
	private bool playerGotNewQuest;

	public void Refresh()
	{
		if (DebugNewDailyQuestButton != null)
		{
			DebugNewDailyQuestButton.SetActive(GalvoviaSettings.IsDebug);
		}

		// With no quest, the no-active-quest layout is shown and the quest-specific steps below
		// are skipped.
		if (CurrentQuest == null)
		{
			ShowNoActiveQuest();
			return;
		}
		
		RefreshPassiveStrings();
		RefreshQuestStrings(CurrentQuest);
		RefreshRewards(CurrentQuest);
		RefreshQuestImage(CurrentQuest);
		UpdateQuestProgress(CurrentQuest);
		RefreshCompleteQuestButtonText(CurrentQuest);

		// Turns back on the rewards group and progress bars that ShowNoActiveQuest hides.
		RewardsGroup.gameObject.SetActive(true);
		ToggleProgressBars(true);
	}

	private void RefreshPassiveStrings()
	{
		MainTitleText.text = LocalizationManager.GetText("UI_QUESTS_MAINTITLE_TEXT");
		RewardsTitleText.text = LocalizationManager.GetText("GENERIC_REWARDS_TEXT");
		DailyQuestRemainingTimeLabel.text = LocalizationManager.GetText("UI_QUESTS_REMAININGTIME_TEXT");
	}

	private void RefreshQuestStrings(Quest quest)
	{
		if (quest == null) return;

		QuestTitleText.text = UIUtil.GetColoredText(Constants.HexColorYellow, quest.GetName());
		QuestDescriptionText.text = CurrentQuest.GetDescription();
	}

	private void RefreshQuestImage(Quest quest)
	{
		// Only the first goal supplies the image; a quest without goals leaves the image and
		// layout as they were.
		if (quest == null || quest.QuestGoals.Count == 0)
		{
			return;
		}

		Sprite goalSprite = quest.QuestGoals[0].GetGoalSprite();

		if (QuestGoalImage != null)
		{
			QuestGoalImage.sprite = goalSprite;
		}

		// A null sprite hides the image panel and switches the description and first bar to the
		// wider layout.
		bool sizeNormalOrExpanded = goalSprite != null;
		if (QuestGoalImagePanel != null)
		{
			QuestGoalImagePanel.SetActive(sizeNormalOrExpanded);
		}

		// If there is no image, then we need to expand panels that depend on the width.
		ToggleExpandedElements(!sizeNormalOrExpanded);
	}

	private void ToggleExpandedElements(bool expand)
	{
		RectTransform descriptionRect = QuestDescriptionText.GetComponent<RectTransform>();
		// Only the first progress bar is moved, so the array must hold at least one bar.
		RectTransform progressBar = QuestProgressBars[0].GetComponent<RectTransform>();

		// Only the x position and width change; y and height are kept from the current rect.
		if (expand)
		{
			descriptionRect.localPosition = new Vector2(182, descriptionRect.localPosition.y);
			descriptionRect.sizeDelta = new Vector2(873, descriptionRect.sizeDelta.y);

			progressBar.localPosition = new Vector2(12, progressBar.localPosition.y);
			progressBar.sizeDelta = new Vector2(601, progressBar.sizeDelta.y);
		}
		else
		{
			descriptionRect.localPosition = new Vector2(-114, descriptionRect.localPosition.y);
			descriptionRect.sizeDelta = new Vector2(531, descriptionRect.sizeDelta.y);

			progressBar.localPosition = new Vector2(-316, progressBar.localPosition.y);
			progressBar.sizeDelta = new Vector2(381, progressBar.sizeDelta.y);
		}
	}

	private void ShowNoActiveQuest()
	{
		QuestTitleText.text = LocalizationManager.GetText("UI_QUESTS_NOACTIVE_TEXT");
		// When a new daily quest is due, the description invites the player to claim it. Otherwise
		// the time left on the daily quest timer is inserted into a localized format string.
		bool generateNewDaily = QuestManager.ShouldGenerateNewDailyQuest();
		if (generateNewDaily)
		{
			QuestDescriptionText.text = LocalizationManager.GetText("UI_QUESTS_CLAIMNEWQUEST_TEXT");
		}
		else
		{
			string until = StringUtil.GetTimeString(QuestManager.DailyQuestTimer.TimeRemaining, true);
			QuestDescriptionText.text = string.Format(LocalizationManager.GetText("UI_QUESTS_NOACTIVEDAILY_DESC"), until);
		}
		
		// The no-quest layout hides the complete button, rewards, every bar and the image panel.
		// It uses the expanded width because no image is shown.
		RefreshCompleteQuestButton(false);
		RewardsGroup.gameObject.SetActive(false);
		ToggleProgressBars(false);
		if (QuestGoalImagePanel != null)
		{
			QuestGoalImagePanel.SetActive(false);
		}

		// If there is no image, then we need to expand panels that depend on the width.
		ToggleExpandedElements(true);
	}

	private void RefreshRewards(Quest quest)
	{
		if (quest == null || Rewards == null)
		{
			return;
		}
		
		Rewards.RefreshRewardDisplay(quest.Rewards);
	}

	private void RefreshCompleteQuestButton(bool show)
	{
		UIUtil.ShowHideUiElement(CompleteQuestButton, show);
	}

	private void RefreshCompleteQuestButtonText(Quest quest)
	{
		string newText = LocalizationManager.GetText("UI_QUESTS_BUTTONCLAIMREWARDS_TEXT");
		// A quest whose first goal is a SendItemPackageQuestGoal gets a give-items label instead
		// of the claim-rewards label.
		if (quest != null 
			&& quest.QuestGoals.Count > 0
			&& quest.QuestGoals[0] is SendItemPackageQuestGoal)
		{
			newText = LocalizationManager.GetText("UI_QUESTS_BUTTONCLAIMGIVEITEMS_TEXT");
		}

		if (CompleteQuestButtonText != null)
		{
			CompleteQuestButtonText.text = newText;
		}
	}

	public void FixedUpdate()
	{
		// Nothing runs while GameLoopController reports that updates should not run.
		if (!GameLoopController.ShouldRunUpdate())
		{
			return;
		}

		UpdateQuestNotificationIcon();

		// Everything below this point runs only while the panel is visible.
		if (!isVisible)
		{
			return;
		}

		UpdateQuestProgress(CurrentQuest);
		UpdateRemainingDailyQuestTime();

		// A quest that disappears while the panel is open switches it to the no-active-quest
		// layout.
		if (CurrentQuest == null)
		{
			ShowNoActiveQuest();
		}
	}

	private void UpdateQuestProgress(Quest quest)
	{
		if (quest == null) return;
		
		int i = 0;
		if (quest.QuestGoals != null)
		{
			// Fills one bar per goal, up to the shorter of the two counts. With 2 goals and 3
			// bars, bars 0 and 1 are filled and the second loop hides bar 2. A null goal skips its
			// bar without hiding it.
			for (; i < quest.QuestGoals.Count && i < QuestProgressBars.Length; i++)
			{
				QuestGoal questGoal = quest.QuestGoals[i];
				if (questGoal == null) continue;
				
				QuestProgressBars[i].ChangeBarFill(questGoal.GetGoalProgress());
				
				string barText = questGoal.GetGoalProgressString();
				QuestProgressBars[i].ChangeText(barText);

				string barTitleText = UIUtil.GetColoredText(
					Constants.HexColorYellow, questGoal.GetGoalProgressDesc());
				QuestProgressBars[i].ChangeTitleText(barTitleText);
				
				QuestProgressBars[i].gameObject.SetActive(true);
			}
		}

		for (; i < QuestProgressBars.Length; i++)
		{
			QuestProgressBars[i].gameObject.SetActive(false);
		}

		// The complete button is shown only while the quest can be completed.
		RefreshCompleteQuestButton(quest.CanComplete());
	}

	private void UpdateRemainingDailyQuestTime()
	{
		string remainingText = string.Empty;
		// The timer panel is hidden, and its text cleared, in four cases: no quest, tutorial not
		// completed, no timer, or a quest that can already be completed.
		if (CurrentQuest == null || !QuestManager.IsTutorialCompleted || 
			QuestManager.DailyQuestTimer == null || 
			CurrentQuest.CanComplete())
		{
			DailyQuestTimerPanel.gameObject.SetActive(false);
		}
		else
		{
			string timeUntilNewQuest = StringUtil.GetTimeString(QuestManager.DailyQuestTimer.TimeRemaining, true);
			remainingText = timeUntilNewQuest;
			DailyQuestTimerPanel.gameObject.SetActive(true);
		}

		DailyQuestRemainingTime.text = remainingText;
	}

	private void ToggleProgressBars(bool flag)
	{
		for (int i = 0; i < QuestProgressBars.Length; i++)
		{
			QuestProgressBars[i].gameObject.SetActive(flag);
		}
	}

	private void UpdateQuestNotificationIcon()
	{
		if (CurrentQuest == null)
		{
			UIUtil.ShowHideUiElement(QuestNotificationIcon, false);
			UIUtil.ShowHideUiElement(QuestNewIcon, false);
			return;
		}

		UIUtil.ShowHideUiElement(QuestNotificationIcon, CurrentQuest.CanComplete());
		// The "new" icon shows only when a quest arrived since the panel was last opened and the
		// quest is not yet completable, so the two icons never show together.
		UIUtil.ShowHideUiElement(QuestNewIcon, playerGotNewQuest && !CurrentQuest.CanComplete());
	}

	private void SelectQuest(Quest quest)
	{
		CurrentQuest = quest;
	}

	public void CompleteQuestButtonClicked()
	{
		if (CurrentQuest == null) 
		{
			return;
		}

		if (CurrentQuest.CanComplete())
		{
			// After completion, the quest is re-read from QuestManager. The panel then moves to
			// the following quest, or to the no-quest layout if there is none.
			CurrentQuest.CompleteQuest();
			PlayRandomQuestCompleteSound();
			ShowQuestCompletePopup();
			SelectQuest(QuestManager.CurrentQuest);
			Refresh();
		}
	}

	public void ShowQuestCompletePopup()
	{
		if (QuestCompleteElements == null) return;

		for (int i = 0; i < QuestCompleteElements.Length; i++)
		{
			UIUtil.ShowHideUiElement(QuestCompleteElements[i], true);
		}
	}

	private void PlayRandomQuestCompleteSound()
	{
		AudioManager.Instance.PlaySoundFX(AudioManager.SoundFXType.QuestCompletedChoir);
	}

	public void ToggleVisibility(bool flag)
	{
		// Completion popup elements are hidden on every call, whether the panel is being shown or
		// hidden.
		if (QuestCompleteElements != null)
		{
			for (int i = 0; i < QuestCompleteElements.Length; i++)
			{
				UIUtil.ShowHideUiElement(QuestCompleteElements[i], false);
			}
		}
		for (int i = 0; i < DoozyUIElements.Length; i++)
		{
			UIUtil.ShowHideUiElement(DoozyUIElements[i], flag);
		}

		// The main left and right buttons show only while the panel is hidden.
		UIController.Instance.ToggleMainLeftRightButtons(!flag);
	}

	public void OnHide()
	{
		isVisible = false;
		currentQuest = null;
	}

	public void OnShow()
	{
		// Clearing the cache makes Refresh read the quest fresh from QuestManager.
		currentQuest = null;
		playerGotNewQuest = false;
		isVisible = true;
		Refresh();
	}

	public void NewDailyQuest()
	{
		playerGotNewQuest = true;
		// When hidden, only the flag is recorded; the quest is re-read on the next OnShow.
		if (!isVisible) return;

		currentQuest = null;
		Refresh();
	}

	public void NewTutorialQuest()
	{
		playerGotNewQuest = true;
		if (!isVisible) return;
		
		currentQuest = null;
		Refresh();
	}

	public void DebugNewDailyQuestButtonClicked()
	{
		// An unfinished tutorial is skipped first, passing false, before a daily quest is
		// generated and displayed.
		if (!QuestManager.IsTutorialCompleted)
		{
			QuestManager.SkipTutorial(false);
		}
		QuestManager.GenerateNewDailyQuest();
		NewDailyQuest();
	}

	public void SkipTutorialButtonClicked()
	{
		QuestManager.SkipTutorial(true);
	}

	public void QuestCompletePopupHidden()
	{
		int questIndex = QuestManager.CurrentTutorialQuestIndex;
		// Once the completion popup closes, the rate-game controller is asked to try showing its
		// dialog.
		RateGameUIController.Instance.TryShowDialog();
	}
}
