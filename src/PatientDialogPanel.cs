/*
 * Shows a patient's dialog blocker as a panel. Refresh reads the blocker and fills the portrait,
 * name, localized labels, option buttons, required items, reason text and rewards, then shows the
 * named UI elements. An option button calls DialogOptionSelected, which replaces the main panel
 * with a success or failure result and returns the game to idle. The blocker and patient from the
 * last Refresh stay in fields that the later handlers read, and OnHide clears the patient.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;
using UnityEngine.UI;

public class PatientDialogPanel : MonoBehaviour
{
	/// <summary>
	/// Names of the UI elements that ToggleVisibility shows and hides together.
	/// </summary>
	public static string[] doozyUIElements = new string[] { "patient_dialog_mask", "patient_dialog_panel", "patient_dialog_rewards" };

	public TextMeshProUGUI SpecialRequestHeadline;
	public TextMeshProUGUI RewardsText;
	public TextMeshProUGUI ButtonGoToStoreText;
	public TextMeshProUGUI ResultSuccessText;
	public TextMeshProUGUI ResultButtonGreatText;
	public Image PatientPortrait;
	public TextMeshProUGUI PatientName;
	public TextMeshProUGUI DialogReasonText;
	public RewardsPanel RewardsPanel;
	public List<PatientDialogOptionItem> optionButtons;
	public WarehouseItemsDictPanel DialogItemsPanel;

	private PatientDialogBlocker currentDialog;

	public DoozyUI.UIElement MainDialogPanel;
	public PatientDialogResultPanel DialogResultPanel;

	private Patient currentPatient;

	/// <summary>
	/// Virtual, so a subclass can have ToggleVisibility act on its own set of element names.
	/// </summary>
	public virtual string[] DoozyUIElements
	{
		get
		{
			return doozyUIElements;
		}
	}

	/// <summary>
	/// The panel is left untouched unless the patient's current blocker is a dialog blocker. Both
	/// fields must be set before the Refresh helpers run, because each helper reads currentDialog
	/// or currentPatient.
	/// </summary>
	public virtual void Refresh(Patient patient)
	{
		if (patient.CurrentBlocker == null || !(patient.CurrentBlocker is PatientDialogBlocker))
		{
			return;
		}

		PatientDialogBlocker blocker = patient.CurrentBlocker as PatientDialogBlocker;
		currentDialog = blocker;

		if (currentDialog == null)
		{
			return;
		}

		currentPatient = patient;

		if (PatientPortrait != null)
		{
			PatientPortrait.sprite = PersonManager.GetPatientPortrait (patient.PatientSubClass, patient.Illness.IllnessType);
		}

		if (PatientName != null)
		{
			PatientName.text = patient.GetName ();
		}

		RefreshLocalizationLabels ();

		RefreshOptionButtons ();

		RefreshRequiredItems ();

		RefreshDialogText ();

		RefreshRewards ();

		ToggleVisibility (true);
	}

	private void RefreshLocalizationLabels()
	{
		if (SpecialRequestHeadline != null)
		{
			SpecialRequestHeadline.text = UIUtil.GetColoredText (Constants.HexColorYellow, LocalizationManager.GetText ("UI_SPECREQUEST_SPECIALREQUEST_HEADLINE"));
		}

		RewardsText.text = LocalizationManager.GetText ("GENERIC_REWARDS_TEXT");

		if (ButtonGoToStoreText != null)
		{
			ButtonGoToStoreText.text = LocalizationManager.GetText ("UI_SPECREQUEST_BUTTON_GOTOSTORE_TEXT");
		}

		ResultSuccessText.text = LocalizationManager.GetText ("UI_SPECREQUEST_RESULT_SUCCESS2_TEXT");
		ResultButtonGreatText.text = LocalizationManager.GetText ("GENERIC_GREAT_TEXT");
	}

	private void RefreshRequiredItems()
	{
		if (DialogItemsPanel == null || currentDialog == null)
		{
			return;
		}

		// Only blockers that need items fill the items panel; for other dialogs the items panel
		// keeps whatever it last showed.
		PatientItemsDialogBlocker itemsBlocker = currentDialog as PatientItemsDialogBlocker;

		if (itemsBlocker != null)
		{
			DialogItemsPanel.Refresh (itemsBlocker.RequiredItems);
		}
	}

	private void RefreshOptionButtons()
	{
		// take n options for n buttons

		if (currentDialog == null)
		{
			return;
		}

		// i is declared outside the loop so the second loop carries on where the options ran out.
		// With 2 options and 4 buttons, buttons 0 and 1 are bound and shown and buttons 2 and 3
		// are hidden. With 5 options and 4 buttons, the fifth option gets no button.
		int i = 0;

		for (List<DialogOption> dialogOptions = currentDialog.GetDialogOptions(); i < dialogOptions.Count && i < optionButtons.Count; i++)
		{
			PatientDialogOptionItem optionButton = optionButtons [i];

			// A missing button still uses up its option index, so that option is not shown.
			if (optionButton == null)
			{
				continue;
			}

			optionButton.Init (dialogOptions [i], currentPatient);

			optionButtons [i].gameObject.SetActive (true);
		}

		for (; i < optionButtons.Count; i++)
		{
			PatientDialogOptionItem optionButton = optionButtons [i];

			if (optionButton == null)
			{
				continue;
			}

			optionButton.gameObject.SetActive (false);
		}
	}

	private void RefreshDialogText()
	{
		if (currentDialog == null)
		{
			return;
		}

		string dialogText = currentDialog.GetReason (currentPatient);

		if (DialogReasonText != null)
		{
			DialogReasonText.text = dialogText;
		}
	}

	private void RefreshRewards()
	{
		if (currentDialog == null || currentDialog.Rewards == null)
		{
			return;
		}

		if (RewardsPanel != null)
		{
			RewardsPanel.RefreshRewardDisplay (currentDialog.Rewards);
		}
	}

	public void DialogOptionSelected(DialogOption selectedOption)
	{
		if (currentDialog == null)
		{
			return;
		}

		// Success comes from the option's IsPositive flag, not from the result of ChooseOption.
		bool choiceSuccess = selectedOption.IsPositive;

		if (choiceSuccess) 
		{
			RewardItem wallItemReward = null;

			// A patient with VIP data shows the rewards that data reports as received; any other
			// patient shows the dialog's listed rewards.
			if (currentPatient != null && currentPatient.VipData != null)
			{
				wallItemReward = currentPatient.VipData.GetReceivedRewards ();
			}
			else
			{
				wallItemReward = currentDialog.Rewards;
			}
				
			DialogResultPanel.ShowSuccessPanel (wallItemReward);
			AudioManager.Instance.PlaySoundFX (AudioManager.SoundFXType.DialogCompleted);
		}
		else
		{
			DialogResultPanel.ShowFailurePanel (selectedOption.ResultText);
		}

		UIUtil.ShowHideUiElement (MainDialogPanel, false, false);
		GameController.Instance.RevertToIdle ();
	}

	public void DialogRewardsClosed()
	{
		// The warehouse panel opens after the reward screen closes only when the warehouse reports
		// an overflow.
		if (Warehouse.PlayerWarehouse.ShouldShowOverflowDialog())
		{
			UISingleton<WarehouseUIController>.Instance.ToggleVisibility(true);
		}
	}

	public void GoToStoreButtonClicked()
	{
		ToggleVisibility (false);
		GameController.Instance.RevertToIdle ();
		UIController.Instance.UpdateUIState ();

		GeneralUIHelpers.GoToWarehouseStore();
	}

	public void ToggleVisibility(bool flag)
	{
		for (int i = 0; i < DoozyUIElements.Length; i++)
		{
			UIUtil.ShowHideUiElement(DoozyUIElements[i], flag, false);
		}
	}

	/// <summary>
	/// Both result panels are hidden at once, so an earlier result does not show when the dialog
	/// opens again.
	/// </summary>
	public void OnShow()
	{
		DialogResultPanel.ToggleVisibility (false, true);
	}

	public void OnHide()
	{
		currentPatient = null;
		GameController.Instance.RevertToIdle ();
	}
}
