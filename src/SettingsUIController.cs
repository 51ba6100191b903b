using UnityEngine;
using TMPro;
using DoozyUI;

// The manager for all things having to do with the Settings UI
public class SettingsUIController : UISingleton<SettingsUIController> {

	// UI Text components
	public TextMeshProUGUI TitleLabel;
	public TextMeshProUGUI MusicInfoLabel;
	public TextMeshProUGUI SoundFxInfoLabel;
	public TextMeshProUGUI BackgroundInfoLabel;
	public TextMeshProUGUI TipsEnabledLabel;
	public TextMeshProUGUI RateUsButtonLabel;
	public TextMeshProUGUI ResetButtonLabel;
	public TextMeshProUGUI FacebookButtonLabel;
	public TextMeshProUGUI FacebookLinkLabel;
	public TextMeshProUGUI AchievementsButtonLabel;
	public TextMeshProUGUI GoogleLinkLabel;
	public TextMeshProUGUI PlayerFriendlyIdLabel;
	public TextMeshProUGUI GeneralTabLabel;
	public TextMeshProUGUI LanguagesTabLabel;
	public TextMeshProUGUI DailyLoginStreakTitle;
	public TextMeshProUGUI GameVersionLabel;

    // Buttons for debugging operations
    public GameObject[] DebugButtons;

	protected override void Init() {
		if (DebugButtons == null) {
			// A null array also skips OnShow, so the labels stay unset.
			return;
		}

		for (int i = 0; i < DebugButtons.Length; i++) {
			// Debug buttons are shown only when the debug setting is on.
			DebugButtons[i].gameObject.SetActive(GalvoviaSettings.IsDebug);
		}

		// Fills in the labels at initialization as well as each time the panel is shown.
		OnShow();
	}

	public void UpdateLabels() {
		UpdateTitleLabel();
		UpdateTabLabels();
		UpdateMusicInfoLabel();
		UpdateSoundInfoLabel();
		UpdateBackgroundNoiseLabel();
		UpdateTipsEnabledLabel();
		UpdateFacebookLinkLabel();
		UpdateFacebookPageLabel();
		UpdateGoogleLinkLabel();
		UpdateAchievementsButtonLabel();
		UpdateRateUsButtonLabel();
		UpdateDailyLoginStreakLabel();
		UpdateResetButtonLabel();
		UpdateFriendlyIdLabel();
		UpdateGameVersionLabel();
	}

		// Panel header
	private void UpdateTitleLabel() {
		if (TitleLabel != null) {
			string titleText = LocalizationManager.GetText("MAIN_UI_BUTTON_SETTINGS");
			TitleLabel.text = titleText;
		}
	}

	private void UpdateTabLabels() {
		if (GeneralTabLabel != null) {
			string generalText = LocalizationManager.GetText("SETTINGS_UI_GENERAL_TAB");
			GeneralTabLabel.text = generalText;
		}

		if (LanguagesTabLabel != null) {
			string languageText = LocalizationManager.GetText("SETTINGS_UI_LANGUAGES_TAB");
			LanguagesTabLabel.text = languageText;
		}
	}

	private void UpdateMusicInfoLabel() {
		if (MusicInfoLabel != null) {
			// The label shows the on state, so the muted flag is inverted.
			string stateInfoText = GetOptionToggleText(!AudioManager.MusicMuted);
			string musicInfoKey = LocalizationManager.GetText("SETTINGS_UI_MUSIC_TEXT");
			MusicInfoLabel.text = musicInfoKey + ": " + stateInfoText;
		}
	}

	// Updates the label reflecting the local user's friendly/human-readable id
	private void UpdateFriendlyIdLabel() {
		if (PlayerFriendlyIdLabel != null) {
			string playerIdText = LocalizationManager.GetText("SETTINGS_UI_PLAYER_ID_TITLE_TEXT");
			// The player id sits on a second line under its title; CurrentPlayer is not
			// null-checked here.
			string playerText = string.Format("{0}:\n{1}", playerIdText, PlayerProfile.CurrentPlayer.FriendlyId);
			PlayerFriendlyIdLabel.text = playerText;
		}
	}

	// Updates the label reflecting the local game version to ensure accurate
	// version comparisons
	private void UpdateGameVersionLabel() {
		if (GameVersionLabel != null) {
			// Shows the version code rather than a display name.
			string versionText = AppUtil.GetGameVersionCode();
			GameVersionLabel.text = versionText;
		}
	}


	private void UpdateSoundInfoLabel() {
		if (SoundFxInfoLabel != null) {
			string stateInfoText = GetOptionToggleText(!AudioManager.SoundFxMuted);
			string soundInfoKey = LocalizationManager.GetText("SETTINGS_UI_SOUND_TEXT");
			SoundFxInfoLabel.text = soundInfoKey + ": " + stateInfoText;
		}
	}

	private void UpdateBackgroundNoiseLabel() {
		if (BackgroundInfoLabel != null) {
			string stateInfoText = GetOptionToggleText(!AudioManager.BackgroundNoiseMuted);
			string bgTextKey = LocalizationManager.GetText("SETTINGS_UI_BACKGROUND_MUSIC_TEXT");
			BackgroundInfoLabel.text = bgTextKey + ": " + stateInfoText;
		}
	}

	private void UpdateTipsEnabledLabel() {
		if (TipsEnabledLabel != null) {
			// The tips flag is an enabled flag and needs no inversion.
			string stateInfoText = GetOptionToggleText(GeneralTipManager.TipsEnabled);
			string tipInfoText = LocalizationManager.GetText("SETTINGS_UI_TIPS_TEXT");
			TipsEnabledLabel.text = tipInfoText + ": " + stateInfoText;
		}
	}

	private void UpdateFacebookLinkLabel() {
		// Checks the login state on every label refresh, even when the label is unassigned.
		bool linked = FacebookManager.IsFacebookLoggedIn();
		string text = string.Empty;

		if (linked) {
			text = LocalizationManager.GetText("SETTINGS_UI_FB_CONNECTED_TEXT");
		} else {
			text = LocalizationManager.GetText("SETTINGS_UI_FB_NOT_CONNECTED_TEXT");
		}

		if (FacebookLinkLabel != null) {
			FacebookLinkLabel.text = text;
		}
	}

	private void UpdateFacebookPageLabel() {
		string text = LocalizationManager.GetText("SETTINGS_UI_FB_PAGE_TEXT");

		if (FacebookButtonLabel != null) {
			FacebookButtonLabel.text = text;
		}
	}

	private void UpdateGoogleLinkLabel() {
		bool linked = PlayGamesManager.IsSignedIn();
		string text = string.Empty;

		if (linked) {
			text = LocalizationManager.GetText("SETTINGS_UI_GOOGLE_CONNECTED_TEXT");
		} else {
			text = LocalizationManager.GetText("SETTINGS_UI_GOOGLE_NOT_CONNECTED_TEXT");
		}

		if (GoogleLinkLabel != null) {
			GoogleLinkLabel.text = text;
		}
	}

	private void UpdateAchievementsButtonLabel() {
		string btnText = LocalizationManager.GetText("SETTINGS_UI_ACHIEVEMENTS_TEXT");

		if (AchievementsButtonLabel != null) {
			AchievementsButtonLabel.text = btnText;
		}
	}

	private void UpdateResetButtonLabel() {
		string btnText = LocalizationManager.GetText("SETTINGS_UI_RESET_HOSPITAL_TEXT");

		if (ResetButtonLabel != null) {
			ResetButtonLabel.text = btnText;
		}
	}

	private void UpdateRateUsButtonLabel() {
		string btnText = LocalizationManager.GetText("SETTINGS_UI_RATE_US_TEXT");

		if (RateUsButtonLabel != null) {
			RateUsButtonLabel.text = btnText;
		}
	}

	private void UpdateDailyLoginStreakLabel() {
		string btnText = LocalizationManager.GetText("DAILY_STREAK_TITLE");

		if (DailyLoginStreakTitle != null) {
			DailyLoginStreakTitle.text = btnText;
		}
	}

	private string GetOptionToggleText(bool optionTurnedOn) {
		if (optionTurnedOn) {
			return LocalizationManager.GetText("SYSTEM_OPTION_TURNED_ON");
		}

		return LocalizationManager.GetText("SYSTEM_OPTION_TURNED_OFF");
	}

	/// <summary>
	/// Handles the Settings Button being clicked
	/// </summary>
	public void SettingsButtonClicked() {
		ToggleVisibility(true);
	}

	/// <summary>
	/// Handles the Toggle Sound FX Button being clicked
	/// </summary>
	public void ToggleSoundButtonClicked() {
		// Toggles first, so the muted flag read below is the new state.
		AudioManager.Instance.ToggleSoundFxMute();

		// If the sound offs in Sound FX or music, DOOZY should be having sound
		if (UIManager.isSoundOn == AudioManager.SoundFxMuted) {
			// Example: effects just muted and UI sound still on, so UI sound turns off.
			UIManager.ToggleSound();
		}

		UpdateSoundInfoLabel();
	}

	/// <summary>
	/// Handles the Toggle Music Button being clicked
	/// </summary>
	public void ToggleMusicButtonClicked() {
		AudioManager.Instance.ToggleMusicMute();

		UpdateMusicInfoLabel();
	}

	/// <summary>
	/// Handles the Toggle Background Noise Button being clicked
	/// </summary>
	public void ToggleBackgroundNoiseButtonClicked() {
		AudioManager.Instance.ToggleBackgroundNoiseMute();

		UpdateBackgroundNoiseLabel();
	}

	/// <summary>
	/// Handles the Toggle Tips Button being clicked
	/// </summary>
	public void ToggleTipsButtonClicked() {
		GeneralTipManager.TipsEnabled = !GeneralTipManager.TipsEnabled;

		UpdateTipsEnabledLabel();
	}

	/// <summary>
	/// Handles the Logout Button being clicked in the Debug pane
	/// </summary>
	public void LogoutButtonClicked() {
		// Skipped while visiting another hospital.
		if (GameStateManager.IsVisitingHospital) {
			return;
		}

		// Reloads the hospital scene.
		GameLoopController.Instance.CloseHospitalSceneAndReload(true);
	}

	/// <summary>
	/// Handles one of the Simulate Time buttons being clicked
	/// </summary>
	public void SimulateTimeButtonClicked(int amount) {

		if (GameStateManager.IsVisitingHospital) {
			return;
		}

		// Shows the welcome panel again after the simulated time.
		KeyInputManager.DebugSimulateTimePassed(amount);
		UIController.Instance.WelcomeUIController.ToggleVisibility(true);
	}

	/// <summary>
	/// Handles the Load Full Hospital Button being clicked
	/// </summary>
	public void LoadFullHospitalButtonClicked() {
		// No Op
		if (GameStateManager.IsLoadingHospital) {
			// Skipped while a hospital is already loading.
			return;
		}

		// Wipe the current hospital out
		Hospital.ClearHospital();

		// Load the full hospital layout
		HospitalContainer container = HospitalContainer.LoadHospitalDataFromString(ResourcesManager.Instance.FullLayoutAsset.text);
		Debug.Log("Loading full layout!");

		// Set the current hospital to the one loaded
		Hospital.RememberHospitalContainer(container);
		GameLoopController.Instance.StartHospital();

		// Change the player state
		PlayerProfile.CurrentPlayer.Experience = GalvoviaSettings.PlayerLevels[GalvoviaSettings.PlayerLevels.Length - 1];
		// Fixed debug amounts that replace, rather than add to, the current balances.
		PlayerProfile.CurrentPlayer.Money = 150000;
		PlayerProfile.CurrentPlayer.PremiumMoney = 15000;
		PlayerProfile.CurrentPlayer.Reputation = 6000;
	}

	/// <summary>
	/// Handles the Load Beauty Testing hospital button press.
	/// </summary>
	public void LoadBeautyTestingHospitalButtonClicked() {
	}

	/// <summary>
	/// Handles the Facebook Button being clicked
	/// </summary>
	public void LikeUsButtonClicked() {
		// This URL scheme only works where the Facebook app handles it.
		Application.OpenURL("fb://page/100000000000001"); // Game's Facebook page ID
	}

	/// <summary>
	/// Handles the Facebook Button being clicked
	/// </summary>
	public void LinkFacebookButtonClicked() {
		bool linked = FacebookManager.IsFacebookLoggedIn();

		if (!linked) {
			// Login result is handled elsewhere; the label is not refreshed here.
			FacebookManager.LoginToFacebook();
		} else {
			FacebookManager.LogoutFacebook();
			// Unlinking reloads the hospital scene.
			GameLoopController.Instance.CloseHospitalSceneAndReload(false);
		}
	}

	public void InviteFriendsClicked() {
	}

	public void RateUsButtonClicked() {
		RateGameUIController.Instance.SendPlayerToRate();
	}

	public void ResetHospitalButtonClicked() {
		GenericOptionDialog.ShowResetHospitalDialog();
	}

	public void ShowAchievementsUI() {
		PlayGamesManager.ShowAchievementsUI();
	}

	public void LinkGooglePlayGames() {
		if (Application.isEditor) {
			// In the editor, a test id stands in for real sign-in before asking the server to
			// link.
			PlayGamesManager.TestId = "a_10000000000000001";
			WebSocketCommunicator.Instance.RequestLinkGoogle();
		} else {
			// Uses the platform's social user state, not the sign-in manager's flag.
			bool linked = Social.localUser.authenticated;

			if (!linked) {
				PlayGamesManager.SignIn(
					null,
					() => {
						Debug.Log(Social.localUser.id);
						// The server link request is sent only after sign-in succeeds.
						WebSocketCommunicator.Instance.RequestLinkGoogle();
					},
					() => {
						// A failed sign-in shows an error message instead.
						UIController.Instance.ShowInfoMessage(LocalizationManager.GetText("INFOMESSAGES_ERROR_LINKING_GOOGLE_TEXT"));
					}
				);
			} else {
				PlayGamesManager.SignOut();
				// Signing out reloads the hospital scene.
				GameLoopController.Instance.CloseHospitalSceneAndReload(false);
			}
		}
	}

    /// <summary>
    /// Handles showing and hiding this UI panel
    /// </summary>
    public void ToggleVisibility(bool flag) {

		// All three named elements are shown or hidden together.
		for (int i = 0; i < DoozyUIElements.Length; i++) {
			UIUtil.ShowHideUiElement(DoozyUIElements[i], flag);
		}
	}

	/// <summary>
	/// Overrides the OnShow method called when the UI is shown
	/// </summary>
	public void OnShow() {
		UpdateLabels();
		// Showing settings clears the current UI display mode.
		UIStateManager.DisplayMode = UIDisplayMode.None; // Reset the display mode
	}

	//-------------------------------------
	// UI Element Constants
	//-------------------------------------
	readonly static string[] DoozyUIElements = { "settings_screen", "settings_mask", "settings_ui" };

}
