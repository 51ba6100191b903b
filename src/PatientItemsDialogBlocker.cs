/*
 * A dialog blocker that asks the player for specific warehouse items, adding a give-cures option
 * beside the inherited send-home option. If the warehouse holds every required item, the items are
 * removed and the dialog succeeds at once. Otherwise a missing-resources dialog is shown, and
 * success follows through its callback.
 */
using System;
using System.Collections.Generic;

using UnityEngine.Analytics;

public class PatientItemsDialogBlocker : PatientDialogBlocker
{
	public Dictionary<WarehouseItemType, int> RequiredItems;
	
	
	public PatientItemsDialogBlocker(string reason, RewardItem rewards, Dictionary<WarehouseItemType, int> requiredItems)
		: base(reason, rewards)
	{
		// Copied so later edits to the caller's dictionary don't change this dialog. The base
		// constructor has already run InitDialogOptions, whose action reads RequiredItems only
		// when invoked.
		RequiredItems = new Dictionary<WarehouseItemType, int>();
		foreach (WarehouseItemType item in requiredItems.Keys)
		{
			RequiredItems[item] = requiredItems[item];
		}
	}
	
	protected override void InitDialogOptions()
	{
		base.InitDialogOptions();
		
		// Built with a null action and filled in afterwards, because the action passes this same
		// option to the dialog panel and could not refer to it inside its own initializer.
		DialogOption giveCuresOption = new DialogOption("UI_SPECREQUEST_BUTTON_GIVECURES_TEXT", 
		                                               "UI_SPECREQUEST_RESULT_SUCCESS_TEXT", 
		                                               true, 
		                                               (Patient patient) => { return true; }, null);
			
		Func<Patient, bool> giveCuresAction = (Patient patient) => 
		{
			if (RequiredItemsCheck())
			{
				TakeRequiredItems();
				SuccessfulOptionSelected(patient);

				UnityEngine.Analytics.Analytics.CustomEvent("PatientGivenCures");
				return true;
			}
			
			Action returnAction = () =>
				{
					SuccessfulOptionSelected(patient);
                    
                    UnityEngine.Analytics.Analytics.CustomEvent("PatientGivenCures");
					if (patient.PatientClass == PatientClass.Vip)
					{
						UIController.Instance.VipPatientDialogPanel.DialogOptionSelected(giveCuresOption);
					}
					else
					{
						UIController.Instance.PatientDialogPanel.DialogOptionSelected(giveCuresOption);
					}
				};
			
			GenericAdvisorDialog.Instance.ShowMissingResourcesDialog(0, RequiredItems, returnAction, "Patient", "PatientGivenCures", string.Empty);
			// Returns false when items were missing; success then comes only through returnAction.
			return false;
			};
		giveCuresOption.OptionAction = giveCuresAction;
		AddDialogOption(giveCuresOption);
	}
	
	
	
	
	public bool RequiredItemsCheck()
	{
		return Warehouse.PlayerWarehouse.ItemStockCheck(RequiredItems);
	}
	
	private void TakeRequiredItems()
	{
		Warehouse.PlayerWarehouse.RemoveItems(RequiredItems);
	}
}
