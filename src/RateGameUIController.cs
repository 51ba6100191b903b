using UnityEngine;
using DoozyUI;
using System;

public class RateGameUIController 
{
	private static RateGameUIController instance;
	public static bool PlayerSentToRate = false;

	private const int HOURS_UNTIL_NEXT_SHOW = 48;

	// Singleton
	public static RateGameUIController Instance
	{
		get
		{
			if(instance == null)
			{
				instance = new RateGameUIController();
			}
			return instance;
		}
	}

	public bool TryShowDialog() {
		if(!ShouldShowDialog()) {
			return false;
		}

		ShowFirstDialog();
		return true;
	}

	#region Dialog Logic
	public bool ShouldShowDialog()
	{
		// Only show if you've not already rated, and haven't refused before
		if(GalvoviaSettings.EditorSkipEnabled) {
			return false;
		}

		// The prompt appears only from level 8 and outside the guided tutorial.
		if(PlayerProfile.CurrentPlayer.Level < 8 || TutorialManager.Instance.IsGuidedTutorialActive)
		{
			return false;
		}

		if(PlayerPrefsManager.GetHasPlayerHidRatingDialog())
		{
			return false;
		}
		
		if(PlayerPrefsManager.GetHasPlayerRatedGame())
		{
			return false;
		}

		// An unset next-show time presumably converts to a past date, so the first prompt is not
		// delayed.
		if(!HasNextDialogTimerExpired()) {
			return false;
		}

		return true;
	}
	#endregion



	#region Generic Option Dialog
	// Show a dialog 
	private void ShowFirstDialog()
	{
		Action onYesAction = () => ShowRateUsDialog();
		Action onNoAction = () => PlayerRefusedFirstDialog();	
		string title = LocalizationManager.GetText("RATEUS_QUESTION_ENJOYING_NAME");
		string description = LocalizationManager.GetText("RATEUS_QUESTION_ENJOYING_DESC");
		string yesButtonText = LocalizationManager.GetText("RATEUS_BUTTON_YES_TEXT");
		string noButtonText = LocalizationManager.GetText("RATEUS_BUTTON_NO_TEXT");
	
		GenericOptionDialog.ShowDialog(title, description, onYesAction, onNoAction, false, yesButtonText, noButtonText);
	}

	// Player said no to rating the game first off
	private void PlayerRefusedFirstDialog()
	{
		// Hide the generic option dialog
		GenericOptionDialog.Instance.ToggleVisibility(false);
		
		// Pop the feedback dialog
		UIController.Instance.FeedbackDialog.ToggleVisibility(true);
		
		// Set that the player hid the rating dialog
		PlayerPrefsManager.SetHasPlayerHidRatingDialog(true);
	}
	
	
	
	// Second dialog shown if the player says yes to rating the game
	// Ask them if they would like to rate the game.
	private void ShowRateUsDialog()
	{
		Action onYesAction = () => SendPlayerToRate();
		Action onNoAction = () => PlayerHidRatingDialog();	
		string title = LocalizationManager.GetText("RATEUS_QUESTION_RATEUS_NAME");
		string description = LocalizationManager.GetText("RATEUS_QUESTION_RATEUS_DESC");
		string yesButtonText = LocalizationManager.GetText("CONFIRMATION_OK");
		string noButtonText = LocalizationManager.GetText("RATEUS_BUTTON_MAYBELATER_TEXT");
	
		string titleText = title;
		string descriptionText = description;
		Action callbackAction = onYesAction;
		Action rejectedCallback = (onNoAction);
		string confirmText = yesButtonText;
		GenericOptionDialog.ShowDialog(titleText, descriptionText, callbackAction, rejectedCallback, true, confirmText, noButtonText);
	}

	private void PlayerHidRatingDialog() {
		// Unlike a flat refusal, this leaves the hide flag clear so the 48-hour timer
		// decides when the prompt returns.
		PlayerPrefsManager.SetHasPlayerHidRatingDialog(false);
		
		// Reset the next timer
		ResetNextDialogTimer();
	}
	#endregion // Generic Option Dialog




	#region Actions
	public void SendPlayerToRate()
	{
		// Check if the player has previously been sent to rate the game
		// So we can give him the reward for rating the game when he returns
		if(!PlayerPrefsManager.GetHasPlayerRatedGame()) {
			PlayerSentToRate = true;
		}

		// Set that the player has rated the game, 
		PlayerPrefsManager.SetHasPlayerRatedGame(true);
		
		// Open the URL of the game
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.draritor.dreamhospital");
	}

	#endregion // Actions

	public void AppRegainedFocus() {
		// The flag is static and not persisted, so the reward is lost if the app restarts before
		// focus returns.
		if(PlayerSentToRate) {
			PlayerReturnedFromRating();
		}
	}

	private void PlayerReturnedFromRating() {
		// Give the player diamonds!
		Vector3 diamondSpawnPos = CameraManager.Instance.GetScreenCenter();
		// The particle count matches the amount granted, so both show the same number of diamonds.
		int rewardedDiamonds = 2;
		VFXManager.Instance.CreateClaimParticles(diamondSpawnPos, ClaimVFXType.Diamond, rewardedDiamonds);
		PlayerProfile.CurrentPlayer.ReceivePremiumMoney(rewardedDiamonds);

		// Show the user the 'Thank you' dialog
        string title = LocalizationManager.GetText("RATEUS_THANKYOU_TEXT");
        string confirmText = LocalizationManager.GetText("RATEUS_BUTTON_CLOSE_TEXT");

		int lifespan = 7;
		GenericAdvisorDialog.Instance.ShowDialog(title, confirmText, null, lifespan, true);

		// Reset flag
		PlayerSentToRate = false;
	}

	#region Timers

	public bool HasNextDialogTimerExpired() {
		long nextShowTimeStamp = PlayerPrefsManager.GetRatingDialogNextShowTime();
		DateTime nextShowDateTime = TimeManager.UnixTimeStampToDateTime(nextShowTimeStamp);
		double secondsUntilNextShow = TimeManager.GetSecondsUntil(nextShowDateTime);

		return (secondsUntilNextShow <= 0);
	}

	private void ResetNextDialogTimer() {
		// Get a future time, two days from now
		DateTime future = TimeManager.GetFutureDateTime(HOURS_UNTIL_NEXT_SHOW * 3600);

		// Convert it to a timestamp and store it in PlayerPrefs
		long futureTimeStamp = TimeManager.DateTimeToUnixTimeStamp(future);
		PlayerPrefsManager.SetRatingDialogNextShownTime(futureTimeStamp);
	}
	#endregion // Timers
}
