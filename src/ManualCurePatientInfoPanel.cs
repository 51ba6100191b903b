/*
 * Fills the patient summary on the manual cure screen: the symptoms found so far, the patient's
 * name and a rewards preview. Refresh does nothing unless the patient has a special illness. The
 * symptom nodes are gathered once in Awake from FoundSymptomNodesParent and reused, one node per
 * found symptom.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ManualCurePatientInfoPanel : MonoBehaviour
{
    public TextMeshProUGUI PatientNameText;
    public GameObject FoundSymptomNodesParent;
    private List<SpecialSymptomNode> foundSymptomNodes;

    public RewardsPanel RewardsPanel;

    private void Awake()
    {
        foundSymptomNodes = new List<SpecialSymptomNode>();
        foundSymptomNodes.AddRange(FoundSymptomNodesParent.GetComponentsInChildren<SpecialSymptomNode>());
    }
    
    public void Refresh(Patient patient)
    {
        if (patient == null || !patient.IsIllnessSpecial)
        {
            return;
        }

        RefreshSymptoms(patient.SpecialSymptoms);
        RefreshPatientInfo(patient);
        RefreshRewards(patient);
    }

    private void RefreshSymptoms(List<SpecialSymptomType> foundSymptoms)
    {
        // All nodes are hidden first; a null list leaves them all hidden.
        for (int i = 0; i < foundSymptomNodes.Count; ++i)
        {
            foundSymptomNodes[i].gameObject.SetActive(false);
        }
        if (foundSymptoms == null)
        {
            return;
        }        
        // Node i shows symptom i, and i and j stay equal throughout; symptoms beyond the node
        // count are dropped and extra nodes stay hidden.
        for (int i = 0, j = 0; i < foundSymptomNodes.Count && j < foundSymptoms.Count; ++i, ++j)
        {
            SpecialSymptomNode node = foundSymptomNodes[i];
            node.ChangeIcon(SpecialSymptomManager.GetSymptomSprite(foundSymptoms[j]));
            node.ChangeName(SpecialSymptomManager.GetSymptomName(foundSymptoms[j]));
            foundSymptomNodes[j].gameObject.SetActive(true);
        }
    }

    private void RefreshPatientInfo(Patient patient)
    {
        if (patient == null)
        {
            return;
        }
        if (PatientNameText != null)
        {
            PatientNameText.text = patient.GetName();
        }
        
    }

    private void RefreshRewards(Patient patient)
    {
        // Rewards come from the dialog blocker GetRandomDialog returns for this patient; when it
        // returns null or has no rewards, the rewards panel keeps what it showed before.
        PatientDialogBlocker dialogBlocker = PatientDialogBlocker.GetRandomDialog(patient);
        if (dialogBlocker == null || dialogBlocker.Rewards == null)
        {
            return;
        }

        if (this.RewardsPanel != null)
        {
            this.RewardsPanel.RefreshRewardDisplay(dialogBlocker.Rewards);
        }        
    }
}
