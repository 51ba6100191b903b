/*
 * Shows one symptom entry on the clipboard: Init sets the node icon to the symptom's sprite and
 * the label to its name. Each step is skipped when its target is unassigned.
 */
using TMPro;
using UnityEngine;

public class ManualCureClipboardSymptom : MonoBehaviour
{
    public SpecialSymptomNode SymptomNode;
    public TextMeshProUGUI SymptomNameText;

    public void Init(SpecialSymptomType symptomType) {
        RefreshSymptomNode(symptomType);
        RefreshSymptomName(symptomType);
    }

    void RefreshSymptomNode(SpecialSymptomType symptomType) {
        if(SymptomNode != null) {
            var symptomSprite = SpecialSymptomManager.GetSymptomSprite(symptomType);
            SymptomNode.ChangeIcon(symptomSprite);
        }
    }

    void RefreshSymptomName(SpecialSymptomType symptomType) {
        if (SymptomNameText != null) {
            var symptomName = SpecialSymptomManager.GetSymptomName(symptomType);
            SymptomNameText.text = symptomName;
        }
    }

    public void ToggleVisibility(bool flag) {
        this.gameObject.SetActive(flag);
    }
}
