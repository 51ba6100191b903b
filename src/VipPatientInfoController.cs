/*
 * Patient info panel for VIP patients, adding a score panel, a thoughts panel, progressive rewards
 * and a booster panel to the shared patient info controller. On each UpdateStep, when the game
 * loop allows it and a patient is set, the base update runs first, then status, scores, thoughts
 * and rewards are redrawn from the current patient. A button toggles the booster panel, whose open
 * state lives in vipBoosterDisplayShown, and OnHide closes it. Applying a booster removes one
 * warehouse item matched to the patient's illness and sends a balance-change analytics event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DoozyUI;
using UnityEngine.UI;
using TMPro;
using AlleTro.Analytics; 

public class VipPatientInfoController : PatientInfoController
{
	[SerializeField]
	private VipPatientScorePanel scorePanel;
	[SerializeField]
	private PatientThoughtsPanel thoughtsPanel;
	[SerializeField]
	private VipPatientRewardsPanel progressiveRewardsPanel;

	[SerializeField]
	private UIElement VipBoosterEffectsPanel;
	[SerializeField]
	private WarehouseUIItemWithCount VipBoosterDisplay;
	[SerializeField]
	private TextMeshProUGUI ApplyBoostButtonLabel;
	[SerializeField]
	private GameObject ApplyBoostButton;

	//Magic UI
	[SerializeField]
	private TextMeshProUGUI vipscoreLabel;
	[SerializeField]
	private TextMeshProUGUI rewardsLabel;
	[SerializeField]
	private TextMeshProUGUI visitedroomsLabel;

	/// <summary>
	/// Thought count last drawn; -1 means nothing drawn yet, which no real count can equal.
	/// </summary>
	private int prevShownThoughts;
	private bool vipBoosterDisplayShown = false;

	private void Start()
	{
		UpdateBasicLabels();
		vipBoosterDisplayShown = false;
	}

	private void UpdateBasicLabels()
	{
		if(SendHomeButtonLabel != null)
		{
			string sendHomeText = LocalizationManager.GetText("PATIENT_DIALOG_SENDHOME_TEXT");
			SendHomeButtonLabel.text = sendHomeText;
		}
		if(ApplyBoostButtonLabel != null)
		{
			string applyBoosterText = LocalizationManager.GetText("UI_GLOBAL_BOOSTERS_APPLY_BUTTON_LABEL");
			ApplyBoostButtonLabel.text = applyBoosterText;
		}

		//UI Prototype
		vipscoreLabel.text = LocalizationManager.GetText("UI_HELICOPTER_VIPSCORE_TEXT");
		rewardsLabel.text = LocalizationManager.GetText("GENERIC_REWARDS_TEXT");
		visitedroomsLabel.text = LocalizationManager.GetText("UI_HELICOPTER_VISITEDROOMS_TEXT");
	}

	public override void Refresh(Patient patient)
	{
		if(patient == null)
		{
			return;
		}
		base.Refresh(patient);
		// Reset after the base refresh so the new patient's thoughts are drawn even if its thought
		// count equals the previous patient's.
		prevShownThoughts = -1;
	}

	protected override void UpdateStep()
	{
		if(!GameLoopController.ShouldRunUpdate() || patient == null)
		{
			return;
		}
		base.UpdateStep();
		UpdatePatientStatus();
		UpdateScore(patient);
		UpdateThoughts(patient);
		UpdateMagicRewardsUI(patient);
	}

	private void UpdateMagicRewardsUI(Patient patient)
	{
		if(patient == null || patient.VipData == null)
		{
			return;
		}
		if(progressiveRewardsPanel != null)
		{
			progressiveRewardsPanel.Refresh(patient.VipData);
		}
	}

	private void UpdateThoughts(Patient patient)
	{
		if(thoughtsPanel != null)
		{
			// The count is read from the patient field while the redraw uses the parameter;
			// UpdateStep passes that same field.
			if(this.patient.PatientThoughts.Count == prevShownThoughts)
			{
				return;
			}
			thoughtsPanel.Refresh(patient);
		}
	}

	private void UpdateScore(Patient patient)
	{
		if(scorePanel != null)
		{
			scorePanel.Refresh(patient);
		}
	}

	public override void SendPatientHomeButtonClicked()
	{
		Action onConfirm = () =>
		{
			PatientUIHelpers.SendPatientHome(patient);
		};
		string message = LocalizationManager.GetText("PATIENT_DIALOG_SENDHOME_TEXT");
		string confirmText = LocalizationManager.GetText("PATIENT_DIALOG_SENDHOME_CONFIRM");
		GenericOptionDialog.ShowDialog(message, confirmText, onConfirm);
	}

	public void OnOpenVipBoostButtonClick()
	{
		if(VipBoosterEffectsPanel == null)
		{
			return;
		}
		
		// A second click closes the panel. Opening refreshes the booster stock first, so the count
		// and the apply button reflect the warehouse at that moment.
		if(vipBoosterDisplayShown)
		{
			UIUtil.ShowHideUiElement(VipBoosterEffectsPanel, false);
			vipBoosterDisplayShown = false;
		}
		else
		{
			RefreshVipBoosterDisplay();

			UIUtil.ShowHideUiElement(VipBoosterEffectsPanel, true);
			vipBoosterDisplayShown = true;
		}
	}

	/// <summary>
	/// Illnesses mapped to WarehouseItemType.None do nothing. Otherwise one booster leaves the
	/// warehouse, is applied to the VIP data and the display is refreshed. Stock is not checked
	/// here; RefreshVipBoosterDisplay hides the apply button when stock is zero.
	/// </summary>
	public void OnGiveVipBoostButtonClick()
	{
		if(patient == null || patient.VipData == null)
		{
			return;
		}

		WarehouseItemType boosterType = GlobalBoosterDefinition.GetCureForIllness(patient.Illness.IllnessType);
		if(boosterType == WarehouseItemType.None)
		{
			return;
		}

		string boosterName = boosterType.ToString();
		Warehouse.PlayerWarehouse.RemoveItem(boosterType, 1);
		patient.VipData.ApplyVipBooster();

		RefreshVipBoosterDisplay();

		// Analytics records a one-unit change of this booster type, tagged with the patient class.
		var itemParams = EventDefinitions.GetWarehouseItemParams(new Dictionary<WarehouseItemType, int>{ { boosterType, 1}});
		var eventParams = EventDefinitions.CreatePurchaseParams("Patient", "PatientGivenBooster", patient.PatientClass.ToString(), itemParams);
		AnalyticsManager.SendAlleTroBalanceChangeEvent(eventParams);
	}

	private void RefreshVipBoosterDisplay()
	{
		if(patient == null)
		{
			return;
		}

		WarehouseItemType boosterType = GlobalBoosterDefinition.GetCureForIllness(patient.Illness.IllnessType);
		if(boosterType == WarehouseItemType.None)
		{
			return;
		}

		int boosterStock = Warehouse.PlayerWarehouse.GetItemStocks(boosterType);

		if(VipBoosterDisplay != null)
		{
			VipBoosterDisplay.Init(boosterType);
			VipBoosterDisplay.RefreshItemCount(boosterStock);
		}
		if(ApplyBoostButton != null)
		{
			// With zero boosters in stock the apply button is hidden.
			bool enable = boosterStock > 0;
			ApplyBoostButton.gameObject.SetActive(enable);
		}
	}

	/// <summary>
	/// Hiding also closes the booster panel and clears the flag, so the next open click opens the
	/// panel instead of closing it.
	/// </summary>
	override public void OnHide()
	{
		base.OnHide();
		UIUtil.ShowHideUiElement(VipBoosterEffectsPanel, false);
		vipBoosterDisplayShown = false;
	}
}
