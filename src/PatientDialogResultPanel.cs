/*
 * Shows the outcome of a dialog choice: either a failure panel with the option's result text, or a
 * success panel with its rewards and a set of extra success elements.
 */
using UnityEngine;
using TMPro;
using DoozyUI;

public class PatientDialogResultPanel : MonoBehaviour
{
	public DoozyUI.UIElement FailureResultPanel;
	public DoozyUI.UIElement SuccessResultPanel;
	public TextMeshProUGUI FailureDescText;
	public RewardsPanel ResultRewardsPanel;
	public DoozyUI.UIElement[] SuccessUIElements;

	public void ShowFailurePanel(string text)
	{
		if (FailureDescText != null)
		{
			FailureDescText.text = text;
		}
		UIUtil.ShowHideUiElement (FailureResultPanel, true, false);
	}

	public void ShowSuccessPanel(RewardItem rewards)
	{
		ResultRewardsPanel.RefreshRewardDisplay (rewards);

		// The success panel gets true as the third argument, the value ToggleVisibility passes as
		// instantFlag, while the failure panel gets false.
		UIUtil.ShowHideUiElement (SuccessResultPanel, true, true);

		for (int i = 0; i < SuccessUIElements.Length; i++)
		{
			UIUtil.ShowHideUiElement (SuccessUIElements[i], true, false);
		}
	}

	public void ToggleVisibility(bool showFlag, bool instantFlag)
	{
		UIUtil.ShowHideUiElement (FailureResultPanel, showFlag, instantFlag);
		UIUtil.ShowHideUiElement (SuccessResultPanel, showFlag, instantFlag);

		// The success elements are only ever hidden here; ShowSuccessPanel is what shows them.
		if (showFlag == false)
		{
			for (int i = 0; i < SuccessUIElements.Length; i++)
			{
				UIUtil.ShowHideUiElement (SuccessUIElements[i], showFlag, false);
			}
		}
	}
}
