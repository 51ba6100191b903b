/*
 * Shows the welcome-back dialog: how long the player was away, plus the patient and reputation
 * totals that HospitalTimeSimulator reports. ToggleVisibility shows or hides the mask and panel
 * and refreshes the text when showing. The welcomeDialogShown flag lets the dialog appear at most
 * once per instance. Hiding the dialog reports back to UIController through OnHide.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DoozyUI;

public class WelcomeUIController : MonoBehaviour 
{
	public TextMeshProUGUI WelcomeTitle;
	public TextMeshProUGUI AwayText;
	public TextMeshProUGUI PatientStatsHeader;
	public TextMeshProUGUI PatientStatVisitsText;
	public TextMeshProUGUI PatientStatCuredText;
	public TextMeshProUGUI PatientStatFailedText;
	public TextMeshProUGUI PatientStatVisitsNumber;
	public TextMeshProUGUI PatientStatCuredNumber;
	public TextMeshProUGUI PatientStatFailedNumber;
	public TextMeshProUGUI ReputationStatsHeader;
	public TextMeshProUGUI ReputationStatGainedText;
	public TextMeshProUGUI ReputationStatLostText;
	public TextMeshProUGUI ReputationStatReputationText;
	public TextMeshProUGUI ReputationStatGainedNumber;
	public TextMeshProUGUI ReputationStatLostNumber;
	public TextMeshProUGUI ReputationStatReputationNumber;
	public TextMeshProUGUI ButtonOKText;
	public DoozyUI.UIElement WelcomeMaskElement;
	public DoozyUI.UIElement WelcomePanelElement;

	/// <summary>
	/// Set by every ToggleVisibility call that passes the guard. After the first call, even one
	/// that hides, later requests to show are ignored.
	/// </summary>
	private bool welcomeDialogShown;

	public void Refresh()
	{
		RefreshPassiveLocalizedTexts();
		RefreshAwayText();
		RefreshPatientStatsText();
		RefreshReputationStatsText();
	}

	private void RefreshPatientStatsText()
	{
		// Numbers are written only when all three number fields are assigned; otherwise the whole
		// step is skipped.
		if (PatientStatVisitsNumber == null
			|| PatientStatCuredNumber == null
			|| PatientStatFailedNumber == null)
		{
			return;
		}

		int ps_visits = HospitalTimeSimulator.PatientsAdmitted;
		int ps_cured = HospitalTimeSimulator.PatientsCured;
		int ps_failed = HospitalTimeSimulator.PatientsCureFailed;

		PatientStatVisitsNumber.text = ps_visits.ToString();
		PatientStatCuredNumber.text = ps_cured.ToString();
		PatientStatFailedNumber.text = ps_failed.ToString();
	}

	private void RefreshReputationStatsText()
	{
		if (ReputationStatGainedNumber == null
		    || ReputationStatLostNumber == null 
		    || ReputationStatReputationNumber == null)
		{
			return;
		}


		long rs_gained = HospitalTimeSimulator.ReputationGained;
		long rs_lost = HospitalTimeSimulator.ReputationLost;
		// Gained and lost come from the simulator as long values, while the total is the player's
		// current reputation.
		int currentRep = PlayerProfile.CurrentPlayer.Reputation;

		ReputationStatGainedNumber.text = rs_gained.ToString();
		ReputationStatLostNumber.text = rs_lost.ToString();
		ReputationStatReputationNumber.text = currentRep.ToString();
	}

	private void RefreshAwayText()
	{
		if (AwayText == null)
		{
			return;
		}
		// The away time is the number of seconds the simulator reports it will simulate, turned
		// into a time string and placed into the localized sentence.
		string timePart = StringUtil.GetTimeString(HospitalTimeSimulator.GetSecondsToSimulate(), true);
		AwayText.text = string.Format(LocalizationManager.GetText("UI_WELCOMEBACK_YOUHAVEBEENAWAY_TEXT"), timePart);
	}

	public void RefreshPassiveLocalizedTexts()
	{
		// Unlike the number fields, these label fields are used without null checks and must all
		// be assigned.
		WelcomeTitle.text = UIUtil.GetColoredText(Constants.HexColorYellow, 
			LocalizationManager.GetText("UI_WELCOMEBACK_WELCOMETITLE_TEXT"));
		PatientStatsHeader.text = UIUtil.GetColoredText(Constants.HexColorYellow, 
			LocalizationManager.GetText("UI_WELCOMEBACK_PATIENTSTATS_HEADER"));
		PatientStatVisitsText.text = LocalizationManager.GetText("UI_WELCOMEBACK_PATIENT_VISITS_TEXT");
		PatientStatCuredText.text = LocalizationManager.GetText("UI_WELCOMEBACK_PATIENT_CURED_TEXT");
		PatientStatFailedText.text = LocalizationManager.GetText("UI_WELCOMEBACK_PATIENT_FAILED_TEXT");

		ReputationStatsHeader.text = UIUtil.GetColoredText(Constants.HexColorYellow, 
			LocalizationManager.GetText("UI_WELCOMEBACK_REPUTATIONSTATS_HEADER"));
		ReputationStatGainedText.text = LocalizationManager.GetText("UI_WELCOMEBACK_REPUTATION_GAINED_TEXT");
		ReputationStatLostText.text = LocalizationManager.GetText("UI_WELCOMEBACK_REPUTATION_LOST_TEXT");
		ReputationStatReputationText.text = LocalizationManager.GetText("UI_PLAYERREP_REPUTATION_HEADLINE");

		ButtonOKText.text = LocalizationManager.GetText("CONFIRMATION_OK");
	}

	public void ToggleVisibility(bool flag)
	{
		if (flag && welcomeDialogShown)
		{
			return;
		}

		UIUtil.ShowHideUiElement(WelcomeMaskElement, flag);
		UIUtil.ShowHideUiElement(WelcomePanelElement, flag);

		if (flag)
		{
			// Text is refreshed only when showing, after the elements have been told to appear.
			Refresh();
		}

		welcomeDialogShown = true;
	}

	public void OnShow()
	{
	}

	public void OnHide()
	{
		// UIController is told each time the dialog finishes hiding.
		UIController.Instance.WelcomeDialogHidden();
	}
}
