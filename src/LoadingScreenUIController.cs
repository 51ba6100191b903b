/*
 * Shows loading progress from the game state's current loading phase. Start picks one tip key at
 * random, then FixedUpdate calls RefreshUI on every physics step. RefreshUI reads the phase once
 * for the bar and the phase text, then shows that same tip and the current player's id again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DoozyUI;
using TMPro;

// The manager for all things having to do with the loading screen UI
public class LoadingScreenUIController : MonoBehaviour {
	public UIElement LoadingScreen;
	public Image LoadingBar;
	public TextMeshProUGUI LoadingScreenText;
	public TextMeshProUGUI LoadingTipsText;
	public TextMeshProUGUI PlayerIdText;

	private string currentLoadingTip;

	private void Start() {
		currentLoadingTip = GetRandomLoadingTip();
	}

	public void FixedUpdate() {
		RefreshUI();
	}

	public void RefreshUI() {
		int currentPhase = GameStateManager.CurrentLoadingPhase;
		UpdateLoadingBarProgress(currentPhase);
		UpdateLoadingPhase(currentPhase);
		UpdateLoadingTip();
		UpdatePlayerID();
	}

	private string GetRandomLoadingTip() {
		List<string> loadingTipKeys = LocalizationKeys.LoadingTipsKeys;
		// The integer overload excludes the upper bound, so the index runs from 0 to Count - 1.
		int index = Random.Range(0, loadingTipKeys.Count);
		return loadingTipKeys[index];
	}

	public void UpdateLoadingBarProgress(int currentPhase) {
		// Casting both values avoids integer division, so phase 3 of 6 gives a fill of 0.5, not 0.
		float progress = (float) currentPhase / (float) GalvoviaSettings.HospitalLoadingPhases;
		if (LoadingBar != null ) {
			LoadingBar.fillAmount = progress;
		}
	}

	private void UpdateLoadingPhase(int currentPhase) {
		List<string> loadingPhaseKeys = LocalizationKeys.LoadingPhasesKeys;
		// A phase past the last key leaves the previous text in place.
		if (currentPhase < loadingPhaseKeys.Count) {
			string phaseText = LocalizationManager.GetText(loadingPhaseKeys[currentPhase]);
			LoadingScreenText.text = phaseText;
		}
	}

	private void UpdateLoadingTip() {
		if (LoadingTipsText != null) {
			string tipText = LocalizationManager.GetText(currentLoadingTip);
			LoadingTipsText.text = tipText;
		}
	}

	private void UpdatePlayerID() {

		if (PlayerIdText != null) {

			string friendlyId = string.Empty;

			// With no player loaded yet, the label is shown blank.
			if (PlayerProfile.CurrentPlayer != null) {
				friendlyId = PlayerProfile.CurrentPlayer.FriendlyId;
			}

			PlayerIdText.text = friendlyId;
		}
	}

	public void ToggleLoadingScreen(bool flag) {
		UIUtil.ShowHideUiElement(LoadingScreen, flag);
	}
}
