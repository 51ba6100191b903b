/*
 * Lets the player pick a diagnosis for a patient with a special illness. Awake fills a pool of ten
 * decision buttons, reusing those under the parent and instantiating prefab copies for the rest.
 * RefreshDecisionPanel asks SpecialIllness for candidate illnesses, orders them, assigns one per
 * button and hides the unused buttons. A click comes back through DecisionButtonClicked, which
 * checks the treatment room again, diagnoses the stored patient and hands the result to the finish
 * panel.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class ManualCureDecisionPanel : MonoBehaviour
{
    public GameObject DecisionButtonsParent;
    private List<ManualCureDecisionButton> decisionButtons;

    public ManualCureFinishPanel FinishPanel;

    private Patient currentPatient;

    public TextMeshProUGUI PanelTitleText;
    public TextMeshProUGUI DoctorTextTitle;
    public TextMeshProUGUI DoctorTextBody;

    void Awake() {
        CreateDecisionButtons();
    }

    void CreateDecisionButtons() {
        decisionButtons = new List<ManualCureDecisionButton>();
        decisionButtons.AddRange(DecisionButtonsParent.GetComponentsInChildren<ManualCureDecisionButton>());

        // Also the most candidates the panel can show at once; extra options are trimmed in
        // RefreshDecisionPanel.
        int maxButtons = 10;

        while(decisionButtons.Count < maxButtons) {
            var newButton = GameObject.Instantiate(ResourcesManager.Instance.ManualCureDecisionButtonPrefab);
            // Passing false keeps the prefab's local layout values instead of preserving its world
            // position under the new parent.
            newButton.transform.SetParent(DecisionButtonsParent.transform, false);

            var newDecisionButton = newButton.GetComponent<ManualCureDecisionButton>();
            decisionButtons.Add(newDecisionButton);
        }


        for(int i = 0; i < decisionButtons.Count; i++) {
            decisionButtons[i].Init(this);
        }
    }

    void Start() {
        UpdateBasicLabels();
    }

    void UpdateBasicLabels()
    {
        if(PanelTitleText != null) {
            string panelTitle = LocalizationManager.GetText("MANUALCURE_UI_PANEL_TITLE");
            PanelTitleText.text = panelTitle;
        }

        if(DoctorTextTitle != null) {
            string doctorBodyTitle = LocalizationManager.GetText("MANUALCURE_UI_DECISION_ADVISOR_TITLE_TEXT");
            DoctorTextTitle.text = doctorBodyTitle;
        }
    }

    public void RefreshDecisionPanel(Patient patient) {
        if(patient == null) {
            return;
        }

        // Stored for ConfirmDecisionButtonClicked, which runs later on a click.
        currentPatient = patient;

        var decisionOptions = SpecialIllness.GetIllnessDecisionSelection(currentPatient.Illness, currentPatient.SpecialSymptoms, currentPatient.TreatmentsReceived);
        if(decisionOptions == null) {
            return;
        }

        if(decisionOptions.Count > decisionButtons.Count) {
            int range = decisionButtons.Count - 1;
            // With 10 buttons and 14 options, range is 9 and 14 - 9 - 1 = 4 entries are removed
            // from index 9, which leaves exactly 10.
            decisionOptions.RemoveRange(range, decisionOptions.Count - range - 1);
        }

        // Sorting by the IllnessType enum value gives a fixed button order whatever order the
        // candidates arrive in; the returned list is sorted in place.
        decisionOptions.Sort((Illness i1, Illness i2) => {
            return i1.IllnessType.CompareTo(i2.IllnessType);
        });

        RefreshDoctorAdvice(decisionOptions, currentPatient.SpecialSymptoms);

        int index = 0;
        for(; index < decisionOptions.Count && index < decisionButtons.Count; index++) {
            var decisionButton = decisionButtons[index];
            if(decisionButton == null) {
                continue;
            }
            decisionButton.Refresh(decisionOptions[index], currentPatient.SpecialSymptoms);
        }

        for(; index < decisionButtons.Count; index++) {
            var decisionButton = decisionButtons[index];
            if(decisionButton == null) {
                continue;
            }
            decisionButton.ToggleVisibility(false);
        }


        ToggleVisibility(true);
    }


    public void RefreshDoctorAdvice(List<Illness> probableIllnesses, List<SpecialSymptomType> foundSymptoms) {
        string doctorAdvice = string.Empty;
        // The body text only tells apart having no candidates from having some.
        if(probableIllnesses == null || probableIllnesses.Count == 0) {
            doctorAdvice = LocalizationManager.GetText("MANUALCURE_UI_DECISION_ADVISOR_BODY_NO_SYMPTOMS_TEXT");
        } else {
            doctorAdvice = LocalizationManager.GetText("MANUALCURE_UI_DECISION_ADVISOR_BODY_SYMPTOMS_TEXT");
        }

        if(DoctorTextBody != null) {
            DoctorTextBody.text = doctorAdvice;
        }
    }

    #region Clicking
    public void DecisionButtonClicked(ManualCureDecisionButton decisionButton) {
        ConfirmDecisionButtonClicked(decisionButton.IllnessType);
    }

    public void ConfirmDecisionButtonClicked(IllnessType selectedType) {
        // CommonCold is what a button reports when it holds no illness, so such a click does
        // nothing.
        if(currentPatient == null || selectedType == IllnessType.CommonCold) {
            return;
        }

        if(!CanChooseIllness(selectedType)) {
            return;
        }

        bool correct = currentPatient.Diagnose(selectedType);

        FinishPanel.Refresh(currentPatient, correct);
    }

    bool CanChooseIllness(IllnessType selectedType) {
        // The illness's treatment room is checked against placed rooms at click time; an illness
        // with RoomType.None always passes.
        RoomType reqRoom = IllnessManager.GetIllnessByType(selectedType).TreatmentRoomType;
        if(reqRoom != RoomType.None) {
            var roomsOfType = RoomManager.GetPlacedRoomsOfType(reqRoom);
            if(roomsOfType.Count == 0) {
                return false;
            }
        }

        return true;
    }
    #endregion

    public void ToggleVisibility(bool flag) {
        // Visibility goes through the DoozyUI UIElement on this same GameObject.
        UIUtil.ShowHideUiElement(this.GetComponent<DoozyUI.UIElement>(), flag, false);
    }
}
