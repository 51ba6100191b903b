/*
 * Fills a panel of booster effects in two ways. ShowBoosterEffects previews what one booster type
 * would give, and ShowCurrentGlobalEffects shows the values now active in the hospital. Both pass
 * through the same four refresh methods, which show or hide each effect's parent row. Labels are
 * localized once in Start, and the boolean effects only toggle visibility, so their text does not
 * change after that.
 */
using Boomlagoon.JSON;
using TMPro;
using UnityEngine;

public class GlobalTimedBoosterEffectsPanel : MonoBehaviour
{
    [SerializeField]
    TextMeshProUGUI panelTitle;

    [SerializeField]
    TextMeshProUGUI patientHealthEffect;
    [SerializeField]
    TextMeshProUGUI patientHealthEffectTitle;
    [SerializeField]
    TextMeshProUGUI patientHappinessEffect;
    [SerializeField]
    TextMeshProUGUI patientHappinessEffectTitle;

    [SerializeField]
    TextMeshProUGUI staffEnergyLossBlockedEffect;
    [SerializeField]
    TextMeshProUGUI patientHappinessLossBlockedEffect;

    void Start()
    {
        RefreshLocalizedLabels();
    }

    public void ShowBoosterEffects(WarehouseItemType boosterType)
    {
        // Each effect is looked up from the booster type's definition, not from what is currently
        // active.
        float healthBoost = GlobalBoosterDefinition.GetPatientHealthBoost(boosterType);
        RefreshPatientHealthBoostEffect(healthBoost);

        float happinessBoost = GlobalBoosterDefinition.GetPatientHappinessBoost(boosterType);
        RefreshPatientHappinessBoostEffect(happinessBoost);

        bool blockEnergyLoss = GlobalBoosterDefinition.GetDoesBoosterBlockStaffEnergyLoss(boosterType);
        RefreshStaffEnergyLossBlockedEffect(blockEnergyLoss);

        bool blockHappinessLoss = GlobalBoosterDefinition.GetDoesBoosterBlockPatientHappinessLoss(boosterType);
        RefreshPatientHappinessLossBlockedEffect(blockHappinessLoss);
    }

    /// <summary>
    /// Reads the live values from HospitalGlobalEffects, so calling it after a booster starts or
    /// ends updates the rows.
    /// </summary>
    public void ShowCurrentGlobalEffects()
    {
        RefreshPatientHealthBoostEffect(HospitalGlobalEffects.Instance.PatientHealthBoost);

        RefreshPatientHappinessBoostEffect(HospitalGlobalEffects.Instance.PatientHappinessBoost);

        RefreshPatientHappinessLossBlockedEffect(HospitalGlobalEffects.Instance.PatientHappinessLossBlocked);

        RefreshStaffEnergyLossBlockedEffect(HospitalGlobalEffects.Instance.StaffEnergyLossBlocked);
    }

    #region Refresh Methods

    void RefreshLocalizedLabels()
    {
        if (panelTitle != null)
        {
            string titleLabel = LocalizationManager.GetText("UI_GLOBAL_EFFECTS_CURRENT_EFFECTS_TITLE");
            panelTitle.text = titleLabel;
        }

        if (patientHealthEffectTitle != null)
        {
            // The health and happiness titles share the same per-treatment text.
            string label = LocalizationManager.GetText("UI_GLOBAL_BOOSTERS_PER_TREATMENT_TEXT");
            patientHealthEffectTitle.text = label;
        }

        if (patientHappinessEffectTitle != null)
        {
            string label = LocalizationManager.GetText("UI_GLOBAL_BOOSTERS_PER_TREATMENT_TEXT");
            patientHappinessEffectTitle.text = label;
        }

        if (staffEnergyLossBlockedEffect != null)
        {
            string label = LocalizationManager.GetText("UI_GLOBAL_BOOSTERS_NO_STAFF_ENERGY_LOSS_TEXT");
            staffEnergyLossBlockedEffect.text = label;
        }

        if (patientHappinessLossBlockedEffect != null)
        {
            string label = LocalizationManager.GetText("UI_GLOBAL_BOOSTERS_NO_PATIENT_HAPPINESS_LOSS_TEXT");
            patientHappinessLossBlockedEffect.text = label;
        }
    }

    void RefreshPatientHealthBoostEffect(float boost)
    {
        if (patientHealthEffect == null) return;

        // Rows are hidden for zero or negative boosts. A zero returns before formatting, which
        // leaves the old text in the hidden row.
        patientHealthEffect.transform.parent.gameObject.SetActive(boost > 0);
        if (boost == 0) return;

        // The 0% pattern multiplies by 100 and rounds to a whole percent, so boosts are fractions
        // here: 0.25 shows as "+25%" and 0.333 as "+33%".
        string displayValue = string.Format("+{0:0%}", boost);
        patientHealthEffect.text = displayValue;
    }

    void RefreshPatientHappinessBoostEffect(float boost)
    {
        if (patientHappinessEffect == null) return;

        patientHappinessEffect.transform.parent.gameObject.SetActive(boost > 0);
        if (boost == 0) return;

        // This uses the same scaling as the health row, so 0.1 shows as "+10%".
        string displayValue = string.Format("+{0:0%}", boost);
        patientHappinessEffect.text = displayValue;
    }

    void RefreshStaffEnergyLossBlockedEffect(bool effectActive)
    {
        if (staffEnergyLossBlockedEffect == null) return;

        // Only the row's visibility changes. Its text was set once from localization in
        // RefreshLocalizedLabels.
        staffEnergyLossBlockedEffect.transform.parent.gameObject.SetActive(effectActive);
    }

    void RefreshPatientHappinessLossBlockedEffect(bool effectActive)
    {
        if (patientHappinessLossBlockedEffect == null) return;

        patientHappinessLossBlockedEffect.transform.parent.gameObject.SetActive(effectActive);
    }

    #endregion
}
