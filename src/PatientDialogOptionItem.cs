/*
 * Binds one dialog choice to a button. Init stores the option and the patient, then shows the
 * option text in white when the patient can choose it and in red when not. A click applies the
 * option only while the patient is blocked by a dialog, and on success hands the option to the VIP
 * dialog panel or the regular one.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PatientDialogOptionItem : MonoBehaviour
{
	private DialogOption dialogOption;
	private Patient patient;

	public TextMeshProUGUI choiceText;

	public void Init(DialogOption dialogOption, Patient patient)
	{
		this.dialogOption = dialogOption;
		this.patient = patient;

		RefreshOptionAvailability ();
	}

	private void RefreshOptionAvailability()
	{
		if (dialogOption == null || choiceText == null || patient == null)
		{
			return;
		}

		string hexColor = (dialogOption.CanChooseOption (patient)) ? Constants.HexColorWhite : Constants.HexColorRed;
		string displayText = UIUtil.GetColoredText (hexColor, dialogOption.OptionText);

		choiceText.text = displayText;
	}

	public void OnClick()
	{
		if (patient == null)
		{
			return;
		}

		PatientDialogBlocker blocker = patient.CurrentBlocker as PatientDialogBlocker;

		if (blocker == null)
		{
			return;
		}

		// The dialog panel is told only when ChooseOption reports success; after a failed choice
		// this code changes nothing on screen.
		bool choiceSuccessful = dialogOption.ChooseOption (patient);

		if (choiceSuccessful)
		{
			if (patient.PatientClass == PatientClass.Vip)
			{
				UIController.Instance.VipPatientDialogPanel.DialogOptionSelected (dialogOption);
			}
			else
			{
				UIController.Instance.PatientDialogPanel.DialogOptionSelected (dialogOption);
			}
		}
	}
}
