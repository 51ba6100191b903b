/*
 * Shows what one finished diagnostic treatment revealed for a patient: the room that ran it, the
 * symptom it examines with a check or cross, and one card per candidate illness marked confirmed,
 * discarded or unchanged. Refresh is the entry point; it returns early for a null patient or no
 * treatment, and otherwise fills the room icon, the symptom node and the cards before making the
 * panel visible. The cards are collected once in Awake from ResultCardsParent, so Refresh needs
 * Awake to have run first. The static labels are localized once in Start.
 */
using System.Collections.Generic;
using DG.Tweening;
using DoozyUI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ManualCureDiagnosisResultsPanel : MonoBehaviour
{
    public TextMeshProUGUI PanelTitleText;
    public TextMeshProUGUI AdvisorTextTitle;
    public TextMeshProUGUI AdvisorTextBody;
    public TextMeshProUGUI ConfirmButtonLabel;
    public Image DiagnosisRoomIcon;
    public SpecialSymptomNode ExaminedSymptomNode;
    public GameObject ResultCardsParent;
    /// <summary>
    /// Filled in Awake with every result card under ResultCardsParent, in hierarchy order; card i
    /// shows the i-th illness after sorting.
    /// </summary>
    private List<ManualCureDiagnosisResultCard> resultCards;

    private void Awake()
    {
        resultCards = new List<ManualCureDiagnosisResultCard>();
        resultCards.AddRange(ResultCardsParent.GetComponentsInChildren<ManualCureDiagnosisResultCard>());
    }

    private void Start()
    {
        UpdateBasicLabels();
    }

    /// <summary>
    /// Each label reference is optional; a missing one just skips its text.
    /// </summary>
    private void UpdateBasicLabels()
    {
        if (PanelTitleText != null)
        {
            string text = LocalizationManager.GetText("MANUALCURE_UI_PANEL_TITLE");
            PanelTitleText.text = text;
        }
        if (AdvisorTextTitle != null)
        {
            string text = LocalizationManager.GetText("MANUALCURE_UI_RESULTS_ADVISOR_TITLE_TEXT");
            AdvisorTextTitle.text = text;
        }
        if (AdvisorTextBody != null)
        {
            string text = LocalizationManager.GetText("MANUALCURE_UI_RESULTS_ADVISOR_BODY_TEXT");
            AdvisorTextBody.text = text;
        }
        if (ConfirmButtonLabel != null)
        {
            string text = LocalizationManager.GetText("GENERIC_GREAT_TEXT");
            ConfirmButtonLabel.text = text;
        }
    }

    public void Refresh(Patient patient, TreatmentType receivedTreatment)
    {
        // With no patient or no treatment nothing is changed or shown, so the panel keeps its
        // previous contents and visibility.
        if (patient == null || receivedTreatment == TreatmentType.None)
        {
            return;
        }
        
        RefreshRoomIcon(receivedTreatment);
        RefreshExaminedSymptomIcon(patient, receivedTreatment);
        RefreshResultCards(patient, receivedTreatment);
        ToggleVisibility(true);
    }

    private void RefreshRoomIcon(TreatmentType treatment)
    {
        if (treatment == TreatmentType.None || DiagnosisRoomIcon == null)
        {
            return;
        }

        RoomType type = TreatmentManager.GetTreatmentRoomType(treatment);
        Sprite icon = RoomDefinition.GetRoomIcon(type);
        DiagnosisRoomIcon.sprite = icon;
    }

    private void RefreshExaminedSymptomIcon(Patient patient, TreatmentType treatment)
    {
        if (treatment == TreatmentType.None || ExaminedSymptomNode == null || patient == null)
        {
            return;
        }

        // Only the first symptom the treatment examines is shown; the list must hold at least one
        // entry or the index throws.
        SpecialSymptomType symptom = TreatmentManager.GetTreatmentExaminedSymptoms(treatment)[0];
        Sprite icon = SpecialSymptomManager.GetSymptomSprite(symptom);
        ExaminedSymptomNode.ChangeIcon(icon);
        
        // Exactly one mark is shown: a checkmark if the patient has now found the symptom,
        // otherwise a red cross.
        if (patient.SpecialSymptoms.Contains(symptom))
        {
            ExaminedSymptomNode.ChangeCheckmarkStatus(true, false);
        } else
        {
            ExaminedSymptomNode.ChangeCheckmarkStatus(false, true);
        }
    }
    
    private void RefreshResultCards(Patient patient, TreatmentType treatment) 
    {
        if (patient == null || treatment == TreatmentType.None)
        {
            return;
        }
        // Every card is hidden first so cards left from an earlier, longer result list do not stay
        // visible.
        for (int i = 0; i < resultCards.Count; i++)
        {
            resultCards[i].gameObject.SetActive(false);
        }

        // Rebuilds the found symptoms as they were before this treatment by removing everything it
        // examines; List.Remove drops only the first match. Example: found [A, B], treatment
        // examines [B], gives [A].
        List<SpecialSymptomType> withoutCurrentExaminedSymptoms = new List<SpecialSymptomType>();
        withoutCurrentExaminedSymptoms.AddRange(patient.SpecialSymptoms);
        List<SpecialSymptomType> examinedSymptoms = TreatmentManager.GetTreatmentExaminedSymptoms(treatment);
        for (int i = 0; i < examinedSymptoms.Count; i++)
        {
            withoutCurrentExaminedSymptoms.Remove(examinedSymptoms[i]);
        }


        // Likewise drops one occurrence of this treatment from the received list.
        List<TreatmentType> treatmentsWithoutCurrent = new List<TreatmentType>();
        treatmentsWithoutCurrent.AddRange(patient.TreatmentsReceived);
        treatmentsWithoutCurrent.Remove(treatment);

        // Candidate illnesses before the treatment and now, with all symptoms and treatments;
        // comparing the two lists shows what the treatment changed.
        List<Illness> illnessesWithoutCurrent = SpecialIllness.GetIllnessDecisionSelection(patient.Illness, withoutCurrentExaminedSymptoms, treatmentsWithoutCurrent);
        List<Illness> currentIllnesses = SpecialIllness.GetIllnessDecisionSelection(patient.Illness, patient.SpecialSymptoms, patient.TreatmentsReceived);
        bool wasTreatmentEffective = TreatmentManager.WasTreatmentEffective(treatment, patient.SpecialSymptoms);

        // Sorting by IllnessType keeps the card order fixed whatever order the selection returns.
        illnessesWithoutCurrent.Sort(delegate (Illness i1, Illness i2) {
            return i1.IllnessType.CompareTo(i2.IllnessType);
        });

        // Cards and illnesses advance together; illnesses beyond the card count are not shown and
        // surplus cards stay hidden.
        for (int i = 0, j = 0; i < resultCards.Count && j < illnessesWithoutCurrent.Count; ++i, ++j)
        {
            Illness illness = illnessesWithoutCurrent[j];
            // The illness is taken from illnessesWithoutCurrent, so this is true for every card
            // and discarded reduces to the illness no longer being a candidate.
            bool illnessWithout = illnessesWithoutCurrent.Contains(illness);
            bool illnessWithCurrent = currentIllnesses.Contains(illness);

            // Confirmed is tested first: an effective treatment on a still-possible illness.
            // Discarded means it was ruled out; anything else, such as a still-possible illness
            // after an ineffective treatment, is shown as unchanged.
            bool refreshConfirmed = wasTreatmentEffective && illnessWithCurrent;
            bool refreshDiscarded = illnessWithout && !illnessWithCurrent;
            bool refreshUnchanged = !refreshConfirmed && !refreshDiscarded;
            if (refreshConfirmed)
            {
                resultCards[i].RefreshConfirmed(illnessesWithoutCurrent[j].IllnessType, examinedSymptoms);
            } else if (refreshDiscarded)
            {
                resultCards[i].RefreshDiscarded(illnessesWithoutCurrent[j].IllnessType);
            } else
            {
                resultCards[i].RefreshUnchanged(illnessesWithoutCurrent[j].IllnessType);
            }
            resultCards[i].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// True only for a SpecialIllness that has a symptom group matching any symptom the treatment
    /// examines; false for a null illness, a non-special illness or no treatment.
    /// </summary>
    private bool ShouldShowIllnessInResults(Illness illness, TreatmentType treatment)
    {
        if (illness == null || treatment == TreatmentType.None)
        {
            return false;
        }
        SpecialIllness specialIllness = illness as SpecialIllness;
        if (specialIllness == null)
        {
            return false;
        }
        List<SpecialSymptomType> symptomGroups = TreatmentManager.GetTreatmentExaminedSymptoms(treatment);
        for (int i = 0; i < symptomGroups.Count; ++i)
        {
            if (specialIllness.HasSymptomGroup(symptomGroups[i]))
            {
                return true;
            }
        }
        return false;
    }

    public void ToggleVisibility(bool flag)
    {      
        UIUtil.ShowHideUiElement(GetComponent<UIElement>(), flag);
    }

    /// <summary>
    /// Plays the X-mark animation on every card in the list, hidden or not.
    /// </summary>
    public void OnShow()
    {
        for (int i = 0; i < resultCards.Count; ++i)
        {
            resultCards[i].AnimateXMark();
        }
    }
}
