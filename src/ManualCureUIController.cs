/*
 * Coordinates the manual cure screen for the patient GameController currently has selected. OnShow
 * and Refresh read that patient and refresh the body, patient info and advisors panels, plus the
 * diagnosis results panel once per finished treatment. A click on a body symptom or on the decide
 * button hides the main panel and opens the diagnosis or decision panel. While a patient is set,
 * FixedUpdate closes the screen whenever the patient's remaining-time check returns true.
 */
using DoozyUI;
using TMPro;
using UnityEngine;

public class ManualCureUIController : MonoBehaviour
{
    public UIElement MainPanel;
    public ManualCureBodyPanel BodyPanel;
    public ManualCureDiagnosisPanel DiagnosisPanel;
    public ManualCureDecisionPanel DecisionPanel;
    public ManualCurePatientInfoPanel PatientInfoPanel;
    public ManualCureDiagnosisResultsPanel DiagnosisResultsPanel;
    public ManualCureAdvisorsPanel AdvisorsPanel;
    public TextMeshProUGUI TitleLabel;
    public TextMeshProUGUI RewardsLabel;
    public TextMeshProUGUI FoundSymptomsLabel;
    public TextMeshProUGUI AdvisorsLabel;
    public TextMeshProUGUI DecideButtonLabel;
    /// <summary>
    /// Set by Refresh; stays null until a Person that is a Patient is selected, and FixedUpdate and
    /// the click handlers use it.
    /// </summary>
    Patient currentPatient;

    void Start()
    {
        UpdateBasicLabels();
    }

    private void UpdateBasicLabels()
    {
        if (TitleLabel != null)
        {
            string text = LocalizationManager.GetText("MANUALCURE_UI_PANEL_TITLE");
            TitleLabel.text = text;
        }
        if (AdvisorsLabel != null)
        {
            string text = LocalizationManager.GetText("MANUALCURE_UI_ADVISORS_TITLE");
            AdvisorsLabel.text = text;
        }
        if (FoundSymptomsLabel != null)
        {
            string text = LocalizationManager.GetText("MANUALCURE_UI_FOUND_SYMPTOMS_TITLE");
            FoundSymptomsLabel.text = text;
        }
        if (RewardsLabel != null)
        {
            string text = LocalizationManager.GetText("GENERIC_REWARDS_TEXT");
            RewardsLabel.text = text;
        }
        if (DecideButtonLabel != null)
        {
            string text = LocalizationManager.GetText("MANUALCURE_UI_DECIDE_BUTTON_TEXT");

            DecideButtonLabel.text = text;
        }
    }

    void FixedUpdate()
    {
        if (currentPatient != null && currentPatient.CheckRemainingPatientTime())
        {
            // Runs every fixed step and calls ToggleVisibility(false) each time the check is true.
            ToggleVisibility(false);
        }
    }

    public void ToggleVisibility(bool flag)
    {
        // Both named elements follow flag, but the main panel is shown either way and the three
        // sub-panels are always hidden, so any open sub-view closes.
        for (int i = 0; i < ShowingUIElements.Length; ++i)
        {
            UIUtil.ShowHideUiElement(ShowingUIElements[i], flag);
        }        
        
        UIUtil.ShowHideUiElement(MainPanel, true);
        DiagnosisPanel.ToggleVisibility(false);
        DecisionPanel.ToggleVisibility(false);
        DiagnosisResultsPanel.ToggleVisibility(false);
    }

    public void OnHide()
    {

    }

    public void OnShow()
    {
        Refresh();
        
        AdvisorsPanel.ResetPremiumAdvisorText();
    }

    public void Refresh()
    {
        if (GameController.Instance.CurrentPerson == null)
        {
            return;
        }
        currentPatient = GameController.Instance.CurrentPerson as Patient;
        if (currentPatient == null)
        {
            return;
        }

        BodyPanel.Refresh(currentPatient);
        PatientInfoPanel.Refresh(currentPatient);
        
        // CurrentTreatment is reset to None after the results panel is filled, so each finished
        // treatment's results appear once and later refreshes skip that panel.
        if (currentPatient.CurrentTreatment != TreatmentType.None)
        {
            DiagnosisResultsPanel.Refresh(currentPatient, currentPatient.CurrentTreatment);
            currentPatient.CurrentTreatment = TreatmentType.None;
        }
        AdvisorsPanel.Refresh(currentPatient);
    }

    public void BodySymptomClicked(int symptomIndex)
    {
        UIUtil.ShowHideUiElement(MainPanel, false);
        // The main panel is hidden first, then the clicked body symptom index is passed to
        // DiagnosisPanel.
        DiagnosisPanel.Refresh(currentPatient, symptomIndex);
    }

    public void DecisionButtonClicked()
    {
        UIUtil.ShowHideUiElement(MainPanel, false);
        DecisionPanel.RefreshDecisionPanel(currentPatient);
    }

    /// <summary>
    /// Names of the UI elements that ToggleVisibility shows or hides together.
    /// </summary>
    static string[] ShowingUIElements = new string[] {
        "manual_cure_panel",
        "manual_cure_black_mask"
    };
}
