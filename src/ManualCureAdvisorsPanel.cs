/*
 * Fills the manual cure advisors panel for a patient: doctor names, a randomly chosen free hint
 * for each advisor, advisor or specialist titles, and the price of a paid specialist. The paid
 * button spends a fixed 10 premium currency to reveal one undiscovered special symptom, reports
 * the spend, and refreshes the manual cure UI. Once the patient's discovered symptoms match the
 * illness's full list, the correct decision is shown and the button is hidden. The price label and
 * the purchase both use the literal 10, so the two must change together.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class ManualCureAdvisorsPanel : MonoBehaviour
{
    public List<TextMeshProUGUI> AdvisorNames;
    public List<TextMeshProUGUI> AdvisorTexts;
    public List<TextMeshProUGUI> AdvisorTitleTexts;

    public TextMeshProUGUI PremiumAdvisorText;
    public TextMeshProUGUI PremiumAdvisorCostText;

    public void Refresh(Patient patient)
    {
        if (patient == null) return;

        RefreshAdvisorNames();
        RefreshAdvisorStrings(patient);
        RefreshAdvisorTitles();

        RefreshPremiumAdvisorPrice();
    }

    private void RefreshAdvisorNames()
    {
        // Each list index also serves as the advisor index and is formatted into the localized
        // doctor title.
        for (int i = 0; i < AdvisorNames.Count; i++)
        {
            AdvisorNames[i].text = string.Format(LocalizationManager.GetText("STAFF_TITLES_DR"), ManualCureAdvisorManager.GetAdvisorName(i));
        }
    }

    private void RefreshAdvisorStrings(Patient patient)
    {
        for (int i = 0; i < AdvisorTexts.Count; i++)
        {
            // The hint is picked at random on each call, so every Refresh may change the text.
            string advisorText = ManualCureAdvisorManager.GetRandomFreeAdvisorString(patient, i);
            AdvisorTexts[i].text = advisorText;
        }
    }

    private void RefreshAdvisorTitles()
    {
        if(AdvisorTitleTexts == null)
            return;
        
        for (int i = 0; i < AdvisorTitleTexts.Count; i++)
        {
            string advisorText = string.Empty;

            // Indices 0 and 1 get the advisor title; index 2 and above get the specialist title.
            if (i < 2)
            {
                advisorText = LocalizationManager.GetText("MANUALCURE_UI_ADVISORS_NAME_ADVISOR");
            }
            else
            {
                advisorText = LocalizationManager.GetText("MANUALCURE_UI_ADVISORS_NAME_SPECIALIST");
            }

            AdvisorTitleTexts[i].text = advisorText;
        }
    }

    private void RefreshPremiumAdvisorPrice()
	{
	    int premiumAdvisorCost = 10;

	    if (PremiumAdvisorCostText != null)
	    {
	        PremiumAdvisorCostText.text = UIUtil.GetMoneyBasedColoredText(premiumAdvisorCost, Currency.Premium);
	    }
	}

	public void ResetPremiumAdvisorText()
	{
		if (PremiumAdvisorText == null) return;
		
		Patient patient = GameController.Instance.CurrentPerson as Patient;
		if (patient == null) return;

		SpecialIllness illness = patient.Illness as SpecialIllness;
		// Only counts are compared. When the patient's discovered symptom count reaches the
		// illness's total, the correct decision is shown; otherwise the call-specialist prompt
		// returns and the paid button reappears.
		if (patient.SpecialSymptoms.Count == illness.SpecialSymptoms.Count) 
		{
			IllnessIsFoundUIUpdate(patient);
		}
		else
		{
		    PremiumAdvisorText.text = LocalizationManager.GetText("MANUALCURE_ADVISOR_CALLSPECIALIST_TEXT");
		    EnableDiamondButton(true);
		}
		
	}

	public void PremiumAdvisorButtonClicked()
	{
		int premiumAdvisorCost = 10;

	    // Nothing happens when the payment fails.
	    if (PlayerProfile.CurrentPlayer.Pay(premiumAdvisorCost, Currency.Premium)) 
	    {
	        Patient patient = GameController.Instance.CurrentPerson as Patient;
	        if (patient == null) return;
	        
	        SpecialIllness specialIllness = patient.Illness as SpecialIllness;
	        List<SpecialSymptomType> undiscoveredSymptoms = specialIllness.GetUndiscoveredSymptoms(patient.SpecialSymptoms);

	        if (undiscoveredSymptoms != null && !undiscoveredSymptoms.IsEmpty())
	        {
	            // One undiscovered symptom is chosen at random and added to the patient. The
	            // announcement text is uppercased.
	            SpecialSymptomType discoveredSymptom = undiscoveredSymptoms.Choose();
	            patient.SpecialSymptoms.Add(discoveredSymptom);

	            PremiumAdvisorText.text = string.Format(LocalizationManager.GetText("MANUALCURE_ADVISOR_DISCOVERED_TEXT"), SpecialSymptomManager.GetSymptomName(discoveredSymptom)).ToUpper();
	        }

	        // Checked after the symptom is added, so the purchase that reveals the last symptom
	        // also shows the decision.
	        if (patient.SpecialSymptoms.Count == specialIllness.SpecialSymptoms.Count)
				IllnessIsFoundUIUpdate(patient);

	        // The negative amount matches the 10 premium currency just spent.
	        UIController.Instance.PlayerReceivedPremiumMoney(-premiumAdvisorCost);
			AnalyticsManager.SendOnlineAnalytics("D_ManualCureAdvice", AnalyticsManager.DiamondCostDictionary(premiumAdvisorCost));
			
			var purchaseCampaignParameters = AlleTro.Analytics.EventDefinitions.CreatePurchaseParams("SpecialPatient", "ExpertOpinionAdvisor", string.Empty, AlleTro.Analytics.EventDefinitions.GetDiamondParams(premiumAdvisorCost));
			AnalyticsManager.SendAlleTroBalanceChangeEvent(purchaseCampaignParameters);

	        UIController.Instance.ManualCureUIController.Refresh();
	    }
	}

	private void IllnessIsFoundUIUpdate(Patient patient)
	{
	    PremiumAdvisorText.text = ManualCureAdvisorManager.GetCorrectDecisionString(patient);

	    EnableDiamondButton(false);
	}

	private void EnableDiamondButton(bool enable)
	{
	    // The paid button is treated as the parent object of its price label.
	    GameObject premiumAdvisorButton = PremiumAdvisorCostText.transform.parent.gameObject;
	    if (null != premiumAdvisorButton)
	    {
	        premiumAdvisorButton.SetActive(enable);
	    }
	}
}
