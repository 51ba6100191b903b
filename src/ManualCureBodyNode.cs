/*
 * Drives one marker on the manual cure body diagram for one symptom slot of a patient's special
 * illness. Awake collects the group icon objects and wires the child button. Init then shows only
 * the icon for the symptom's group, or the symptom's own sprite once the patient has found it. A
 * click reports the stored slot index to the manual cure UI controller, so Init must set that
 * index before a click means anything.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ManualCureBodyNode : MonoBehaviour
{
    /// <summary>
    /// Filled in Awake from groupImageNames; a group whose child object is not found gets no entry,
    /// so ShowGroupIcon never touches it.
    /// </summary>
    private Dictionary<SpecialSymptomGroup, GameObject> groupImages;

    private static Dictionary<SpecialSymptomGroup, string> groupImageNames = new Dictionary<SpecialSymptomGroup, string>
    {
        { SpecialSymptomGroup.Head, "head" },
        { SpecialSymptomGroup.Lab, "vial" },
        { SpecialSymptomGroup.Chest, "chest" },
        { SpecialSymptomGroup.General, "general" },
        { SpecialSymptomGroup.Abdomen, "abdomen" },
        { SpecialSymptomGroup.Temperature, "thermometer" },
        { SpecialSymptomGroup.Throat, "throat" }
    };

    public GameObject GroupImagesParent;
    public Image FoundSymptomIcon;
    public int SymptomIndex;

    private SpecialSymptomGroup symptomGroup;

    public ManualCureBodyNode() {
    }

    void Awake() {
        GetComponents();

        var button = GetComponentInChildren<Button>();
        if(button != null) {
            button.onClick.AddListener(OnClick);
        }
    }

    void GetComponents() {
        groupImages = new Dictionary<SpecialSymptomGroup, GameObject>();

        foreach(var symptomGroup in groupImageNames.Keys) {
            var symptomName = groupImageNames[symptomGroup];
            // A missing child is logged and left out rather than stored as null.
            var symptomTransform = transform.FindDeepChild(symptomName);
            if(symptomTransform != null) {
                groupImages[symptomGroup] = symptomTransform.gameObject;
            } else {
                Debug.LogError("Couldn't find symptom " + symptomName);
            }
        }
    }

    public void Init(int symptomIndex, Patient patient) {
        if(patient == null || !patient.IsIllnessSpecial) {
            return;
        }

        // SymptomIndex is stored before the illness cast is checked, so a click still reports this
        // index even if the rest of Init returns early.
        SymptomIndex = symptomIndex;

        var illness = patient.Illness as SpecialIllness;
        if(illness == null) {
            return;
        }

        // The index must be below the illness's symptom count; ManualCureBodyPanel only passes
        // indices in that range.
        SpecialSymptomType symptom = illness.SpecialSymptoms[SymptomIndex];

        symptomGroup = SpecialSymptomManager.GetSymptomGroup(symptom);
        ShowGroupIcon(symptomGroup);

        Sprite symptomSprite = SpecialSymptomManager.GetSymptomSprite(symptom);
        if(FoundSymptomIcon != null) {
            FoundSymptomIcon.sprite = symptomSprite;
        }

        bool found = patient.SpecialSymptoms.Contains(symptom);
        ToggleFoundDisplay(found);
    }

    void ShowGroupIcon(SpecialSymptomGroup group) {
        // For None every group icon keeps its previous active state.
        if(group == SpecialSymptomGroup.None) {
            return;
        }

        foreach(var symptomsGroup in groupImages.Keys) {
            bool show = symptomsGroup == group;

            if(groupImages[symptomsGroup] != null) {
                groupImages[symptomsGroup].gameObject.SetActive(show);
            }
        }
    }

    /// <summary>
    /// The group icons and the found icon are never shown together: a found symptom hides the whole
    /// group icon parent and shows its own sprite instead.
    /// </summary>
    void ToggleFoundDisplay(bool found) {
        if(GroupImagesParent != null) {
            GroupImagesParent.SetActive(!found);
        }

        if(FoundSymptomIcon != null) {
            FoundSymptomIcon.gameObject.SetActive(found);
        }
    }

    public void ToggleVisibility(bool flag) {
        this.gameObject.SetActive(flag);
    }

    public void OnClick() {
        UIController.Instance.ManualCureUIController.BodySymptomClicked(SymptomIndex);
    }
}
