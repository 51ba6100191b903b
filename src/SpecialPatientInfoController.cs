/*
 * Shows a special-illness patient's portrait, name, status text, a countdown bar toward the
 * hospital leave time, and buttons to diagnose, instantly treat or send home. Refresh ignores null
 * and non-special patients. It then hands off to UpdateUI, which pushes each part of the patient's
 * state into its widget and skips any widget left unassigned. Labels that do not depend on the
 * patient are localized once in Start. The button handlers act on GameController's current person
 * at click time, not on the patient last passed to Refresh.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;

public class SpecialPatientInfoController : MonoBehaviour
{
	public Image PatientPortrait;
	public TextMeshProUGUI PatientName;
	public LoaderBarWithIcon TimeRemainingBar;
	public TextMeshProUGUI PatientStatusText;
	public GameObject DiagnoseButton;
	public TextMeshProUGUI DiagnoseButtonLabel;
	public GameObject InstantTreatmentButton;
	public TextMeshProUGUI InstantTreatmentButtonLabel;
	public GameObject SendHomeButton;
	public TextMeshProUGUI SendHomeButtonLabel;

	private void Start()
	{
		UpdateBasicLabels();
	}

	private void UpdateBasicLabels()
	{
		if(TimeRemainingBar != null)
		{
			string timeRemainingText = LocalizationManager.GetText("PATIENT_UI_TIME_BEFORE_LEAVING_TEXT");
			TimeRemainingBar.ChangeTitleText(timeRemainingText);
		}
		if(SendHomeButtonLabel != null)
		{
			string sendHomeText = LocalizationManager.GetText("PATIENT_DIALOG_SENDHOME_TEXT");
			SendHomeButtonLabel.text = sendHomeText;
		}
		if(DiagnoseButtonLabel != null)
		{
			string diagnoseButtonText = LocalizationManager.GetText("PATIENT_UI_DIAGNOSE_BUTTON_TEXT");
			DiagnoseButtonLabel.text = diagnoseButtonText;
		}
	}

	/// <summary>
	/// For a non-special patient the panel is left unchanged and keeps showing its previous
	/// content.
	/// </summary>
	public void Refresh(Patient patient)
	{
		if(patient == null || !patient.IsIllnessSpecial)
		{
			return;
		}

		UpdateUI(patient);
	}

	private void UpdateUI(Patient patient)
	{
		if(patient == null)
		{
			return;
		}

		UpdatePatientInfo(patient);
		UpdateCurrentStatus(patient);

		UpdateTimeRemaining(patient);

		UpdateDiagnoseButton(patient);
		UpdateInstantTreatmentButton(patient);
		UpdateInstantTreatmentButtonLabel(patient);
		UpdateSendHomeButton(patient);
	}

	private void UpdatePatientInfo(Patient patient)
	{
		if(PatientPortrait != null)
		{
			PatientPortrait.sprite = patient.GetPortrait();
		}

		if(PatientName != null)
		{
			PatientName.text = patient.Name;
		}
	}

	private void UpdateTimeRemaining(Patient patient)
	{
		if(patient == null)
		{
			return;
		}

		bool showDiagnose = ShouldShowDiagnoseButton(patient);

		if(patient.HospitalLeaveTime != null && TimeRemainingBar != null)
		{
			string timeRemainingText = StringUtil.GetTimeString(patient.HospitalLeaveTime.TimeRemaining);
			TimeRemainingBar.ChangeText(timeRemainingText);

			// The fill is remaining time over the fixed special cure window. For example, 30
			// remaining of a 120 window gives 0.25. The value is not clamped here.
			float percent = (float)patient.HospitalLeaveTime.TimeRemaining / GalvoviaSettings.TimeToCureSpecialPatients;
			TimeRemainingBar.ChangeBarFill(percent);
		}
	}

	private void UpdateDiagnoseButton(Patient patient)
	{
		bool showDiagnoseButton = ShouldShowDiagnoseButton(patient);
		if(DiagnoseButton != null)
		{
			DiagnoseButton.gameObject.SetActive(showDiagnoseButton);
		}
	}

	/// <summary>
	/// All three conditions must hold: CheckRemainingPatientTime returns false, the patient is not
	/// cured, and the state is Waiting or Blocked. A null patient gives false.
	/// </summary>
	private bool ShouldShowDiagnoseButton(Patient patient)
	{
		bool showDiagnoseButton = false;
		if(patient != null)
		{
			showDiagnoseButton = patient.CheckRemainingPatientTime() == false
				&& patient.IsCuredSuccessfully == false
				&& (patient.CurrentPatientState == Patient.PatientState.Waiting
					|| patient.CurrentPatientState == Patient.PatientState.Blocked);
		}
		return showDiagnoseButton;
	}

	private void UpdateCurrentStatus(Patient patient)
	{
		if(patient == null)
		{
			return;
		}
		if(PatientStatusText != null)
		{
			PatientStatusText.text = patient.GetRichDescription();
		}
	}

	/// <summary>
	/// Instant treatment shows only when the patient has a target room, that room's type is not
	/// flagged by IsRoomPatientNeedsRelated, and the patient is RoomInteracting or Queued.
	/// </summary>
	private void UpdateInstantTreatmentButton(Patient patient)
	{
		bool showInstantTreatmentButton = false;
		if(patient != null)
		{
			if(patient.CurrentTargetRoom == null)
			{
				showInstantTreatmentButton = false;
			}
			else if(RoomDefinition.IsRoomPatientNeedsRelated(patient.CurrentTargetRoom.RoomType))
			{
				showInstantTreatmentButton = false;
			}
			else 
			{
				var currentPatientState = patient.CurrentPatientState;
				showInstantTreatmentButton = currentPatientState == Patient.PatientState.RoomInteracting
					|| currentPatientState == Patient.PatientState.Queued;
			}
		}
		if(InstantTreatmentButton != null)
		{
			InstantTreatmentButton.gameObject.SetActive(showInstantTreatmentButton);
		}
	}

	/// <summary>
	/// Send home shows only when the patient has no target room and is not already Leaving. With no
	/// button assigned, nothing is evaluated.
	/// </summary>
	private void UpdateSendHomeButton(Patient patient)
	{
		if(patient == null || SendHomeButton == null)
		{
			return;
		}
		bool showSendHomeButton = patient.CurrentTargetRoom == null
			&& patient.CurrentPatientState != Patient.PatientState.Leaving;
		SendHomeButton.SetActive(showSendHomeButton);
	}

	/// <summary>
	/// The cost follows the time still needed. If the current room slot exists and is active, that
	/// slot's remaining time is used; otherwise the target room's total treatment time. With no
	/// target room, the label keeps its previous text.
	/// </summary>
	private void UpdateInstantTreatmentButtonLabel(Patient patient)
	{
		if(patient == null || patient.CurrentTargetRoom == null)
		{
			return;
		}

		float treatmentTime = 0f;
		if(patient.CurrentRoomSlot != null
			&& patient.CurrentRoomSlot.IsActive)
		{
			treatmentTime = patient.CurrentRoomSlot.GetRemainingTime();
		}
		else
		{
			treatmentTime = patient.CurrentTargetRoom.GetTotalTreatmentTime();
		}

		int cost = PersonManager.GetInstantTreatmentCost(treatmentTime);
		if(InstantTreatmentButtonLabel != null)
		{
			string costString = StringUtil.GetPremiumCostString(cost, false);
			InstantTreatmentButtonLabel.text = costString;
		}
	}

	public void OnDiagnoseButtonClick()
	{
		UIController.Instance.ManualCureUIController.ToggleVisibility(true);
	}

	/// <summary>
	/// Treats whichever person is current when clicked.
	/// </summary>
	public void OnInstantTreatmentButtonClick()
	{
		Person p = GameController.Instance.CurrentPerson;
		PatientUIHelpers.InstantTreatPerson(p);
	}

	/// <summary>
	/// The current person is read when the player confirms, not when the dialog opens.
	/// </summary>
	public void OnSendHomeButtonClick()
	{
		Action onConfirm = () =>
		{
			PatientUIHelpers.SendPatientHome(GameController.Instance.CurrentPerson as Patient);
		};
		string message = LocalizationManager.GetText("PATIENT_DIALOG_SENDHOME_TEXT");
		string confirmText = LocalizationManager.GetText("PATIENT_DIALOG_SENDHOME_CONFIRM");
		GenericOptionDialog.ShowDialog(message, confirmText, onConfirm);
	}

	public void ToggleVisibility(bool flag)
	{
		this.gameObject.SetActive(flag);
	}
}
