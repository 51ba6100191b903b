/*
 * Scroller cell that shows a patient's name and portrait. Init stores the patient and draws it,
 * and RefreshCellView redraws from the stored patient whenever the scroller refreshes the cell.
 * Subclasses can extend both virtual methods.
 */
using EnhancedUI.EnhancedScroller;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PatientListItem : EnhancedScrollerCellView
{
    public TextMeshProUGUI Name;
    public Image PatientPortrait;

    protected Patient Patient;

    public virtual void Init(Patient patient)
    {
        this.Patient = patient;
        Refresh();
    }

    public override void RefreshCellView()
    {
        base.RefreshCellView();
        Refresh();
    }
    public virtual void Refresh()
    {
        // Nothing is drawn until Init has supplied a patient. Missing Name or portrait references
        // are skipped.
        if (Patient == null)
        {
            return;
        }
        if (Name != null)
        {
            Name.text = Patient.GetName();
        }
        if (PatientPortrait != null)
        {
            Sprite sprite = PersonManager.GetPatientPortrait(Patient.PatientSubClass, Patient.Illness.IllnessType);
            PatientPortrait.sprite = sprite;
        }
    }
}
