/*
 * One symptom icon with an optional name, green checkmark and red cross, used by the manual cure
 * panels. Awake fills any reference left unassigned by searching descendants for children named
 * icon, name, checkmark and xmark. Init binds the node to one symptom of the patient's special
 * illness and greys it out until the patient has found that symptom; the other methods let the
 * panels change icon, name, marks and visibility directly.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SpecialSymptomNode : MonoBehaviour
{
    public Image SymptomIcon;
    public TextMeshProUGUI SymptomName;
    public Image GreenCheckmark;
    public Image RedCross;


    /// <summary>
    /// Index into the illness's SpecialSymptoms list; set by Init.
    /// </summary>
    public int SymptomIndex;

    private SpecialSymptomType symptom;
    /// <summary>
    /// True while the symptom is still undiscovered; set only by Init.
    /// </summary>
    private bool clickable;

    private void Awake()
    {
        GetComponents();
    }

    private void GetComponents()
    {
        // Assigned references are kept and only null fields are looked up; a missing child leaves
        // the field null, which the setters below tolerate.
        if (SymptomIcon == null)
        {
            string childName = "icon";
            Transform tr = transform.FindDeepChild(childName);
            if (tr != null)
            {
                SymptomIcon = tr.GetComponent<Image>();
            }
        }
        if (SymptomName == null)
        {
            string childName = "name";
            Transform tr = transform.FindDeepChild(childName);
            if (tr != null)
            {
                SymptomName = tr.GetComponent<TextMeshProUGUI>();
            }
        }
        if (GreenCheckmark == null)
        {
            string childName = "checkmark";
            Transform tr = transform.FindDeepChild(childName);
            if (tr != null)
            {
                GreenCheckmark = tr.GetComponent<Image>();
            }
        }
        if (RedCross == null)
        {
            string childName = "xmark";
            Transform tr = transform.FindDeepChild(childName);
            if (tr != null)
            {
                RedCross = tr.GetComponent<Image>();
            }
        }
    }

    public void Init(int symptomIndex, Patient patient)
    {
        if (patient == null || !patient.IsIllnessSpecial)
        {
            return;
        }
        // SymptomIndex is stored before the SpecialIllness check, so it changes even when that
        // check fails; it must be in range of the illness's SpecialSymptoms.
        this.SymptomIndex = symptomIndex;

        SpecialIllness si = patient.Illness as SpecialIllness;
        if (si == null)
        {
            return;
        }
        this.symptom = si.SpecialSymptoms[SymptomIndex];

        ChangeIcon(SpecialSymptomManager.GetSymptomSprite(symptom));

        bool found = patient.SpecialSymptoms.Contains(symptom);

        // Found symptoms show in colour and are not clickable; unfound ones are grayscale and
        // clickable.
        clickable = !found;
        ToggleGrayscale(!found);
    }

    public void ChangeIcon(Sprite icon)
    {
        // A null icon is ignored, so the previous sprite stays.
        if (icon != null && SymptomIcon != null)
        {
            SymptomIcon.sprite = icon;
        }
    }

    public void ChangeName(string name)
    {
        if (name != null && SymptomName != null)
        {
            SymptomName.text = name;
        }
    }

    /// <summary>
    /// Each mark is set on its own; both or neither may be shown.
    /// </summary>
    public void ChangeCheckmarkStatus(bool showCheckmark, bool showCross)
    {
        if (GreenCheckmark != null)
        {
            GreenCheckmark.gameObject.SetActive(showCheckmark);
        }
        if (RedCross != null)
        {
            RedCross.gameObject.SetActive(showCross);
        }
    }

    public void ToggleGrayscale(bool grayscale)
    {
        if (SymptomIcon != null)
        {
            if (grayscale)
            {
                SymptomIcon.material = ResourcesManager.Instance.GrayscaleMat;
            } else
            {
                // A null material makes the Image fall back to its default UI material, which
                // removes the grayscale.
                SymptomIcon.material = null;
            }
        }
    }

    public void ToggleVisibility(bool flag)
    {
        gameObject.SetActive(flag);
    }
}
