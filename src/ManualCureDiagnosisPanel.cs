/*
 * Shows the treatment choices for one symptom slot of a patient with a special illness and carries
 * out the player's choice. Refresh stores the patient and symptom index, fills the treatment cards
 * and shows the regular panel. The click handlers later act on those stored values. They queue a
 * treatment, apply it directly when the tutorial allows, or give cure items from the warehouse.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class ManualCureDiagnosisPanel : MonoBehaviour
{
    private Patient currentPatient;
    private int currentSymptomIndex;

    public TextMeshProUGUI DiagnosesHeadline;

    public DoozyUI.UIElement RegularDiagnosisPanel;
    public List<ManualCureTreatmentButton> TreatmentCards;

    public DoozyUI.UIElement SpecialDiagnosisPanel;
    public WarehouseItemsDictPanel RequiredDiagItemsPanel;

    public DoozyUI.UIElement DiagnosisBlackMask;

    public void Refresh(Patient patient, int symptomIndex) {
        if(patient == null || !patient.IsIllnessSpecial) {
            return;
        }

        currentPatient = patient;
        // Kept for PatientGivenCuresForSymptom, which looks up the symptom again by this index.
        currentSymptomIndex = symptomIndex;

        var illness = patient.Illness as SpecialIllness;
        if(illness == null) {
            return;
        }

        SpecialSymptomType symptom = illness.SpecialSymptoms[currentSymptomIndex];

        DiagnosesHeadline.text = UIUtil.GetColoredText(Constants.HexColorYellow, new string[] { LocalizationManager.GetText("MANUALCURE_POSSIBLE_DIAGNOSES_HEADLINE") });

        RefreshRegularDiagnosis(currentPatient, illness, symptomIndex);

        ToggleVisibility(true);
    }

    public void RefreshRegularDiagnosis(Patient patient, SpecialIllness illness, int symptomIndex) {
        if(patient == null || illness == null) {
            return;
        }

        var treatmentsReceived = patient.TreatmentsReceived;
        var foundSymptoms = patient.SpecialSymptoms;

        var possibleTreatments = TreatmentManager.GetPossibleTreatments(illness, symptomIndex);
        // Cards past the number of possible treatments are left as they were.
        for(int i = 0; i < TreatmentCards.Count && i < possibleTreatments.Count; i++) {
            var card = TreatmentCards[i];
            card.InitButton(possibleTreatments[i], this);
            card.Refresh(patient);
        }

        UIUtil.ShowHideUiElement(RegularDiagnosisPanel, true, false);
    }

    public void RefreshSpecialDiagnosis(Patient patient) {
        // The item set comes from TreatmentManager for this patient and is only displayed here;
        // GiveCuresButtonClicked requests its own set when the player confirms.
        var randomItems = TreatmentManager.GetSpecialTreatmentRandomItems(patient);

        if(RequiredDiagItemsPanel != null) {
            RequiredDiagItemsPanel.Refresh(randomItems);
        }

        UIUtil.ShowHideUiElement(SpecialDiagnosisPanel, true, false);
    }

    #region Button Clicks
    public void TreatmentButtonClicked(TreatmentType treatment) {
        if(currentPatient == null) {
            return;
        }

        bool success = TreatmentManager.TryToEnqueuePatientForTreatment(treatment, currentPatient);

        // A queued treatment closes both this panel and the whole manual cure UI.
        if(success) {
            ToggleVisibility(false);
            UIController.Instance.ManualCureUIController.ToggleVisibility(false);

        } else if(TutorialActionManager.CanSkipManualCureDiagnosis(treatment)) {
            TreatmentDuringTutorial(treatment);
        }
    }

    void TreatmentDuringTutorial(TreatmentType treatment) {
        if(currentPatient == null || treatment == TreatmentType.None) {
            return;
        }

        // Unlike the queued path, the treatment is applied at once, and the manual cure UI stays
        // open and is refreshed before the tutorial moves to its next frame.
        currentPatient.CurrentTreatment = treatment;
        TreatmentManager.ApplyTreatmentToPatient(treatment, currentPatient);

        ToggleVisibility(false);
        UIController.Instance.ManualCureUIController.Refresh();

        TutorialManager.Instance.GoToFrame(TutorialFrameType.TreatPatientManualCure);
    }

    public void GoToStoreButtonClicked() {
        ToggleVisibility(false);
        UIController.Instance.ManualCureUIController.ToggleVisibility(false);

        GameController.Instance.RevertToIdle();
        UIController.Instance.UpdateUIState();

        GeneralUIHelpers.GoToWarehouseStore();
    }

    public void GiveCuresButtonClicked() {
        if(currentPatient == null) {
            return;
        }

        var randomItems = TreatmentManager.GetSpecialTreatmentRandomItems(currentPatient);

        // With enough stock the items are removed here; otherwise the missing-resources dialog
        // receives the items and a callback that applies the cure, and this branch removes nothing
        // itself.
        if(Warehouse.PlayerWarehouse.ItemStockCheck(randomItems)) {
            Warehouse.PlayerWarehouse.RemoveItems(randomItems);
            PatientGivenCuresForSymptom();
        } else {
            Action successAction = () => {
                PatientGivenCuresForSymptom();
            };

            GenericAdvisorDialog.Instance.ShowMissingResourcesDialog(0, randomItems, successAction, "Patient", "PatientGivenCures", "ManualCure");
        }
    }

    /// <summary>
    /// Also runs as the dialog's success callback, so it relies on currentPatient and
    /// currentSymptomIndex still holding the values from the last Refresh.
    /// </summary>
    void PatientGivenCuresForSymptom() {
        var illness = currentPatient.Illness as SpecialIllness;
        if(illness != null) {
            SpecialSymptomType symptom = illness.SpecialSymptoms[currentSymptomIndex];
            TreatmentType treatment = TreatmentManager.GetTreatmentForSymptom(symptom);

            // A symptom with no mapped treatment still closes this panel and refreshes the manual
            // cure UI.
            if(treatment != TreatmentType.None) {
                TreatmentManager.ApplyTreatmentToPatient(treatment, currentPatient);
                currentPatient.CurrentTreatment = treatment;
            }
        }

        ToggleVisibility(false);
        UIController.Instance.ManualCureUIController.ToggleVisibility(true);
        UIController.Instance.ManualCureUIController.Refresh();
    }
    #endregion

    public void ToggleVisibility(bool flag) {
        // Showing only turns on the black mask, because the regular and special panels are shown
        // by their own Refresh methods; hiding turns off all three.
        UIUtil.ShowHideUiElement(DiagnosisBlackMask, flag, false);
        if(!flag) {
            UIUtil.ShowHideUiElement(RegularDiagnosisPanel, flag, false);
            UIUtil.ShowHideUiElement(SpecialDiagnosisPanel, flag, false);
        }
    }
}
