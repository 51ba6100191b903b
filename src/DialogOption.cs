/*
 * Pairs localised option and result texts with a condition and an action. The condition decides
 * whether a patient may pick the option, and the action decides what picking it does; TargetDialog
 * points back to the owning dialog blocker.
 */
using System;

public class DialogOption
{
	private string optionTextKey;
	private string resultTextKey;
	
	public bool IsPositive;
	
	public PatientDialogBlocker TargetDialog;
	
	public Func<Patient, bool> OptionAction;
	
	public Func<Patient, bool> OptionCondition;
	
	public DialogOption(string optionTextKey, string resultText, bool isPositive, Func<Patient, bool> optionCondition, Func<Patient, bool> optionAction)
	{
		this.optionTextKey = optionTextKey;
		resultTextKey = resultText;
		IsPositive = isPositive;
		OptionCondition = optionCondition;
		OptionAction = optionAction;
	}
	
	public string OptionText
	{
		get
		{
			return LocalizationManager.GetText(optionTextKey);
		}
	}
	
	public string ResultText
	{
		get
		{
			return LocalizationManager.GetText(resultTextKey);
		}
	}
	
	/// <summary>
	/// A missing condition makes the option unavailable, not always available.
	/// </summary>
	public bool CanChooseOption(Patient patient)
	{
		if (patient == null)
		{
			return false;
		}
		return OptionCondition != null && OptionCondition.Invoke(patient);
	}
	
	public bool ChooseOption(Patient patient)
	{
		if (patient == null)
		{
			return false;
		}
		if (!CanChooseOption(patient))
		{
			return false;
		}
		// The condition is checked again before acting, and a missing action counts as failure.
		return OptionAction != null && OptionAction(patient);
	}
}
