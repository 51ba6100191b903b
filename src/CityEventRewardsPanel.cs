using UnityEngine;
using TMPro;
using EnhancedUI.EnhancedScroller;

// This class handles the logic and visuals behind the RewardsPanel portion of the
// city events UI. It initializes the data for the scrollable list of rewards.
public class CityEventRewardsPanel : MonoBehaviour {

	/*---------------*\
	|*  Serialized   *|
	\*---------------*/

	[SerializeField] private TextMeshProUGUI PanelTitle;
	/// <summary>
	/// Refresh forwards to this list without a null check, so it must be assigned in the inspector.
	/// </summary>
	[SerializeField] private CityEventRewardsListController RewardsList;

	/*-------------------*\
	|*  Unity Functions  *|
	\*-------------------*/

	private void Start() {
		// Labels are set once on Start, so a language change after that is not reflected here.
		RefreshLocalizedLabels();
	}

	/*-----------------*\
	|*  Initialization *|
	\*-----------------*/

	private void RefreshLocalizedLabels() {
		// Panel title
		if (PanelTitle != null) {
			string titleText = LocalizationManager.GetText("UI_EVENTS_REWARDS_TITLE_TEXT");
			PanelTitle.text = titleText;
		}
	}

	/*------------*\
	|*  Refresh   *|
	\*------------*/

	// Shortcut method to the RewardsList for the CityEventUIController so that
	// it does not have to directly access this object.
	public void Refresh() {
		// The list builds its data only on its first refresh, so this must be called before the
		// rewards show.
		RewardsList.Refresh();
	}
}
