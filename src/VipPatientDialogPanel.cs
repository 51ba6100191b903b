/*
 * Adds a VIP section to the patient dialog: score bars, progressive rewards and the illness name.
 * The section is shown only for VIP patients and hidden otherwise. Refresh draws the base dialog
 * first, then the VIP section, then rewrites the two localized labels on every call. The override
 * exposes a fixed list of three UI element names to the base panel.
 */
using UnityEngine;
using DoozyUI;
using TMPro;

public class VipPatientDialogPanel : PatientDialogPanel
{
	public UIElement VipPatientPanel;
	public VipPatientScorePanel VipPatientScore;
	public VipPatientRewardsPanel VipPatientRewards;
	public TextMeshProUGUI PatientIllnessName;

	//Magic UI
	public TextMeshProUGUI CuresRequiredText;
	public TextMeshProUGUI VipscoreLabel;

	public static string[] doozyUIElements = new string[] {"vip_patient_dialog_mask", "vip_patient_dialog_panel", "patient_dialog_rewards"};

	public override string[] DoozyUIElements { get { return doozyUIElements; } }

	public override void Refresh(Patient patient)
	{
		base.Refresh(patient);
		RefreshVipPatientPanel(patient);
		RefreshLocalizationLabels(); //UIMagick
	}

	/// <summary>
	/// For null or non-VIP patients the panel is hidden and its children are not refreshed, so they
	/// keep their last VIP data until the next VIP patient.
	/// </summary>
	private void RefreshVipPatientPanel(Patient patient)
	{
		if(patient == null || patient.PatientClass != PatientClass.Vip)
		{
			UIUtil.ShowHideUiElement(VipPatientPanel, false);
			return;
		}
		if(VipPatientScore != null)
		{
			VipPatientScore.Refresh(patient);
		}
		if(VipPatientRewards != null)
		{
			VipPatientRewards.Refresh(patient.VipData);
		}
		if(PatientIllnessName != null)
		{
			PatientIllnessName.text = patient.Illness.Name;
		}
		UIUtil.ShowHideUiElement(VipPatientPanel, true);
	}

	/// <summary>
	/// Helper method for UI prototype coding (remember text and everything else is on prefab..) 
	/// </summary>
	private  void RefreshLocalizationLabels(){
		VipscoreLabel.text = LocalizationManager.GetText("UI_HELICOPTER_VIPSCORE_TEXT");
		CuresRequiredText.text = LocalizationManager.GetText("UI_HELICOPTER_CURESREQUIRED_TEXT");
	}
}
