/*
 * Shows the per-treatment health, happiness and income bonuses of one beauty quality level as
 * signed percentages. Start localizes the titles once, and each Refresh call writes the bonus
 * values for the level it is given. BeautyLevelDialog and BeautyLevelListItem both drive it
 * through Refresh.
 */
using TMPro;
using UnityEngine;

public class BeautyEffectsPanel : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI panelTitle;
    
    [SerializeField]
    private TextMeshProUGUI patientHealthEffectTitle;
    [SerializeField]
    private TextMeshProUGUI patientHealthBonusText;

    [SerializeField]
    private TextMeshProUGUI patientHappinessEffectTitle;
    [SerializeField]
    private TextMeshProUGUI patientHappinessBonusText;

    [SerializeField]
    private TextMeshProUGUI incomeEffectTitle;
    [SerializeField]
    private TextMeshProUGUI incomeBonusText;
    
    
    private void Start()
    {
        RefreshLocalizedLabels();
    }
    
    /// <summary>
    /// The health and happiness titles deliberately share one localization key. Each title is set
    /// only when its field is assigned.
    /// </summary>
    private void RefreshLocalizedLabels()
    {
        if (panelTitle != null)
        {
            string title = LocalizationManager.GetText("UI_GLOBAL_EFFECTS_CURRENT_EFFECTS_TITLE");
            panelTitle.text = title;
        }
        
        if (patientHealthEffectTitle != null)
        {
            string healthEffectTitle = LocalizationManager.GetText("UI_GLOBAL_BOOSTERS_PER_TREATMENT_TEXT");
            patientHealthEffectTitle.text = healthEffectTitle;
        }
        
        if (patientHappinessEffectTitle != null)
        {
            string happinessEffectTitle = LocalizationManager.GetText("UI_GLOBAL_BOOSTERS_PER_TREATMENT_TEXT");
            patientHappinessEffectTitle.text = happinessEffectTitle;
        }
        
        if (incomeEffectTitle != null)
        {
            string incomeTitle = LocalizationManager.GetText("UI_BEAUTY_BONUS_INCOME_TEXT");
            incomeEffectTitle.text = incomeTitle;
        }
    }

    /// <summary>
    /// Any unassigned value field is skipped, so one panel prefab can show a subset of the bonuses.
    /// </summary>
    public void Refresh(BeautyQualityLevel beautyLevel)
    {
        RefreshBeautyBonusEffects(beautyLevel);
    }

    private void RefreshBeautyBonusEffects(BeautyQualityLevel beautyLevel)
    {
        if (patientHealthBonusText != null)
        {
            float healthBonus = beautyLevel.TreatmentHealthBonus;
            // The three format sections cover positive, negative and zero values. The percent sign
            // multiplies by 100, so 0.05 shows "+5.0%", -0.125 shows "-12.5%" and 0 shows "0%".
            string patientHealthBonusString = healthBonus.ToString("+0.0%;-0.0%;0%");
            patientHealthBonusText.text = patientHealthBonusString;
        }
        
        if (patientHappinessBonusText != null)
        {
            float happinessBonusFloat = beautyLevel.TreatmentHappinessBonus;
            string patientHappinessBonusString = happinessBonusFloat.ToString("+0.0%;-0.0%;0%");
            patientHappinessBonusText.text = patientHappinessBonusString;
        }

        if (incomeBonusText != null)
        {
            float incomeBonusFloat = beautyLevel.TreatmentIncomeBonus;
            string incomeBonusString = incomeBonusFloat.ToString("+0.0%;-0.0%;0%");
            incomeBonusText.text = incomeBonusString;
        }
    }
}
