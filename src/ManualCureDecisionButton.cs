/*
 * Represents one selectable illness in the manual cure decision list. The panel calls Init once to
 * link itself, then Refresh with a candidate illness and the patient's found symptoms. Refresh
 * shows the illness name and the symptom icons, with checkmarks on found ones. It hides the
 * confirm button when the illness needs a treatment room that has not been placed. A click passes
 * this button back to the panel, which reads IllnessType to act on the choice.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class ManualCureDecisionButton : MonoBehaviour
{
    private Illness illness;
    public IllnessType IllnessType
    {
        get
        {
            // CommonCold is returned when no illness is set, and the decision panel ignores a
            // click carrying CommonCold.
            if(illness == null) {
                return global::IllnessType.CommonCold;
            }
            return illness.IllnessType;
        }
    }
    public TextMeshProUGUI IllnessNameText;
    public TextMeshProUGUI InfoText;
    public TextMeshProUGUI ButtonConfirmText;
    public GameObject ConfirmButton;

    public GameObject SymptomNodesParent;
    private List<SpecialSymptomNode> symptomNodes;

    private ManualCureDecisionPanel parent;

    void Awake() {
        symptomNodes = new List<SpecialSymptomNode>();
        // Collected once; only nodes active at Awake are included.
        symptomNodes.AddRange(SymptomNodesParent.GetComponentsInChildren<SpecialSymptomNode>());
    }

    public void Init(ManualCureDecisionPanel parent) {
        this.parent = parent;
    }

    public void Refresh(Illness illness, List<SpecialSymptomType> foundSymptoms) {
        // Stored first because every helper below reads it; the name and room helpers use it
        // without a null check, so Refresh needs a non-null illness.
        this.illness = illness;

        UpdateSymptomNodes(foundSymptoms);
        RefreshNameText();
        RefreshRequiredRoomText();

        ToggleVisibility(true);
    }

    #region Rendering
    void RefreshNameText() {
        if(IllnessNameText != null) {
            string illnessName = UIUtil.GetColoredText(Constants.HexColorYellow, new string[] { illness.Name });
            IllnessNameText.text = illnessName;
        }
    }

    void RefreshRequiredRoomText() {
        ButtonConfirmText.text = LocalizationManager.GetText("CONFIRMATION_CONFIRM");

        if(InfoText != null) {
            string requiredRoomText = string.Empty;

            RoomType roomType = illness.TreatmentRoomType;
            bool noRequiredRoom = roomType == RoomType.None;
            // A room is needed only when the type is not None; then at least one placed room of
            // that type enables the confirm button.
            bool hasRequiredRoom = noRequiredRoom || RoomManager.GetPlacedRoomsCount(roomType, true) > 0;
            if(hasRequiredRoom) {
                requiredRoomText = string.Empty;
                ConfirmButton.gameObject.SetActive(true);
            } else {
                requiredRoomText = UIUtil.GetColoredText(Constants.HexColorRed, new string[] { string.Format(LocalizationManager.GetText("MANUALCURE_UI_REQUIRES_TEXT"), illness.TreatmentRoomType) });
                ConfirmButton.gameObject.SetActive(false);
            }

            InfoText.text = requiredRoomText;
        }
    }

    void UpdateSymptomNodes(List<SpecialSymptomType> foundSymptoms) {
        if(illness == null) {
            return;
        }

        var specialIllness = illness as SpecialIllness;
        if(specialIllness == null) {
            return;
        }

        // Symptoms beyond the number of child nodes are not shown; nodes beyond the symptom count
        // are hidden.
        for(int i = 0; i < specialIllness.SpecialSymptoms.Count && i < symptomNodes.Count; i++) {
            Sprite symptomIcon = SpecialSymptomManager.GetSymptomSprite(specialIllness.SpecialSymptoms[i]);
            symptomNodes[i].ChangeIcon(symptomIcon);

            bool found = foundSymptoms.Contains(specialIllness.SpecialSymptoms[i]);
            symptomNodes[i].ChangeCheckmarkStatus(found, false);
            symptomNodes[i].ToggleVisibility(true);
        }
        // With 3 symptoms and 5 nodes, nodes 3 and 4 are hidden; with more symptoms than nodes
        // this loop does nothing.
        for(int i = specialIllness.SpecialSymptoms.Count; i < symptomNodes.Count; i++) {
            symptomNodes[i].ToggleVisibility(false);
        }
    }
    #endregion

    #region Clicking
    public void OnButtonClick() {
        if(parent != null) {
            parent.DecisionButtonClicked(this);
        }
    }
    #endregion

    public void ToggleVisibility(bool flag) {
        this.gameObject.SetActive(flag);
    }
}
