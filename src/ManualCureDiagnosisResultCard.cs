/*
 * Displays one illness on the diagnosis result screen in one of three states. RefreshConfirmed
 * shows the illness's symptom icons with checkmarks for found symptoms. RefreshDiscarded clears
 * the checkmarks and shows an animated red X, and RefreshUnchanged clears both. Symptom nodes are
 * gathered once in Awake, and every refresh reuses them.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class ManualCureDiagnosisResultCard : MonoBehaviour
{
    public TextMeshProUGUI IllnessNameText;

    public GameObject SymptomNodesParent;
    private List<SpecialSymptomNode> symptomNodes;

    public GameObject RedXMark;

    void Awake() {
        symptomNodes = new List<SpecialSymptomNode>();
        symptomNodes.AddRange(SymptomNodesParent.GetComponentsInChildren<SpecialSymptomNode>());
    }

    #region Rendering 
    public void RefreshConfirmed(IllnessType illness, List<SpecialSymptomType> foundSymptoms) {
        RefreshIllnessName(illness);
        RefreshSymptoms(illness, foundSymptoms, true);
        ToggleXMark(false);
    }

    public void RefreshDiscarded(IllnessType illness) {
        RefreshIllnessName(illness);
        RefreshSymptoms(illness, null, false);
        ToggleXMark(true);
    }

    public void RefreshUnchanged(IllnessType illness) {
        RefreshIllnessName(illness);
        RefreshSymptoms(illness, null, false);
        ToggleXMark(false);
    }

    void RefreshIllnessName(IllnessType illness) {
        // CommonCold leaves the name text as it was.
        if(illness == IllnessType.CommonCold) {
            return;
        }

        var illnessObj = IllnessManager.GetIllnessByType(illness);
        string illnessName = illnessObj.Name;
        if(IllnessNameText != null) {
            IllnessNameText.text = illnessName;
        }
    }

    void RefreshSymptoms(IllnessType illness, List<SpecialSymptomType> foundSymptoms, bool markFound) {
        // For a non-special illness the symptom nodes are not touched at all.
        if(!IllnessManager.IsIllnessTypeSpecial(illness)) {
            return;
        }

        var illnessObj = IllnessManager.GetIllnessByType(illness) as SpecialIllness;
        if(illnessObj == null) {
            return;
        }

        // Nodes beyond the illness's symptom count keep their previous icon and checkmark.
        for(int i = 0; i < illnessObj.SpecialSymptoms.Count && i < symptomNodes.Count; i++) {
            SpecialSymptomType symptom = illnessObj.SpecialSymptoms[i];
            symptomNodes[i].ChangeIcon(SpecialSymptomManager.GetSymptomSprite(symptom));

            bool found = false;
            // foundSymptoms is read only when markFound is set, so the discarded and unchanged
            // states can pass null.
            if(markFound && foundSymptoms != null) {
                found = foundSymptoms.Contains(symptom);
            }

            symptomNodes[i].ChangeCheckmarkStatus(found, false);
        }
    }

    void ToggleXMark(bool flag) {
        if(RedXMark != null) {
            RedXMark.gameObject.SetActive(flag);
            if(flag) {
                // The tweens are started only when the mark is shown; hiding it just deactivates
                // the object.
                AnimateXMark();
            }
        }
    }

    public void AnimateXMark() {
        // Every DOTweenAnimation on the mark object is started; AnimateXMark expects RedXMark to
        // be assigned.
        var tweens = RedXMark.GetComponents<DG.Tweening.DOTweenAnimation>();
        if (tweens != null) {
            foreach (var t in tweens) {
                UIUtil.StartStopDoTweenAnim(t, true);
            }
        }
    }
    #endregion

    #region Logic
    /// <summary>
    /// Returns the index of the first listed symptom in the same group as symptom, or -1 when none
    /// share it; an entry of the same group matches even if it is a different symptom.
    /// </summary>
    int GetMatchingGroupSymptom(SpecialSymptomType symptom, List<SpecialSymptomType> symptomsList) {
        var techSymptomGroup = SpecialSymptomManager.GetSymptomGroup(symptom);
        for(int i = 0; i < symptomsList.Count; i++) {
            var s = symptomsList[i];
            var symptomGroup = SpecialSymptomManager.GetSymptomGroup(s);
            if(techSymptomGroup == symptomGroup) {
                return i;
            }
        }
        return -1;
    }
    #endregion
}
