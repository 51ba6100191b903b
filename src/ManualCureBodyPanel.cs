/*
 * Keeps the body diagram of the manual cure screen in step with a patient by showing the patient's
 * full-body portrait and the body nodes for the special symptoms. Refresh first hides every node,
 * then shows the nodes and gives them successive symptom indices. A patient without a special
 * illness therefore leaves all nodes hidden.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ManualCureBodyPanel : MonoBehaviour
{
    public GameObject BodyNodesParent;
    public List<ManualCureBodyNode> BodyNodes;

    [SerializeField]
    private Image PatientFullBodyPortrait;

    public ManualCureBodyPanel() {
    }

    void Start() {
        BodyNodes = new List<ManualCureBodyNode>();
        // Only nodes active at Start are collected, because GetComponentsInChildren skips inactive
        // objects by default; the list is not rebuilt afterwards.
        BodyNodes.AddRange(BodyNodesParent.GetComponentsInChildren<ManualCureBodyNode>());
    }

    public void Refresh(Patient patient) {
        RefreshPatientInfo(patient);

        ResetBodyIcons();
        RefreshBodyIcons(patient);
    }

    void RefreshPatientInfo(Patient patient) {
        if(patient == null) {
            return;
        }

        // Requires patient.Illness to be set, since its type is read to pick the portrait.
        Sprite patientSprite = PersonManager.GetPatientPortrait(patient.PatientSubClass, patient.Illness.IllnessType);

        if(PatientFullBodyPortrait != null) {
            PatientFullBodyPortrait.sprite = patientSprite;
        }
    }

    #region Body Icons
    void ResetBodyIcons() {
        if(BodyNodes == null || BodyNodes.Count == 0) {
            return;
        }
        for(int i = 0; i < BodyNodes.Count; i++) {
            if(BodyNodes[i] == null) {
                continue;
            }
            BodyNodes[i].ToggleVisibility(false);
        }
    }

    void RefreshBodyIcons(Patient patient) {
        if(patient == null || BodyNodes == null || BodyNodes.Count == 0) {
            return;
        }

        var illness = patient.Illness as SpecialIllness;
        if(illness == null) {
            return;
        }

        var illnessSymptoms = illness.SpecialSymptoms;

        // Every collected node counts as a symptom node, whatever the illness.
        var symptomNodes = GetSymptomNodesForIllness(illness);

        for(int i = 0; i < BodyNodes.Count; i++) {
            var bodyNode = BodyNodes[i];
            bool show = symptomNodes.Contains(bodyNode);
            bodyNode.ToggleVisibility(show);
        }

        // Only as many nodes as there are symptoms are initialised; the log reports any mismatch.
        if(symptomNodes.Count != illnessSymptoms.Count) {
            Debug.LogError("Number of nodes is different from number of illness symptoms! Nodes: " + symptomNodes.Count + ". Symptoms: " + illnessSymptoms.Count);
        }

        // With 5 nodes and 3 symptoms, nodes 0 to 2 receive indices 0 to 2, while nodes 3 and 4
        // are shown but not initialised.
        for(int i = 0; i < symptomNodes.Count && i < illnessSymptoms.Count; i++) {
            var bodyNode = symptomNodes[i];
            bodyNode.Init(i, patient);
        }
    }

    List<ManualCureBodyNode> GetSymptomNodesForIllness(SpecialIllness illness) {
        return BodyNodes;
    }
    #endregion
}
