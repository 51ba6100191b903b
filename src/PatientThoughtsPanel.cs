/*
 * Shows a patient's thoughts in a fixed set of item slots. The first loop fills and shows one slot
 * per thought, up to the number of slots, and the second hides every remaining slot, so thoughts
 * beyond the slot count are not shown. Null slots are skipped in both loops.
 */
using UnityEngine;

public class PatientThoughtsPanel : MonoBehaviour
{
    [SerializeField]private PatientThoughtItem[] PatientThoughtItems;

    public void Refresh(Patient patient)
    {
        // A null patient or an empty slot array leaves the slots as they were.
        if (patient == null)
        {
            return;
        }
        if (PatientThoughtItems == null || PatientThoughtItems.IsEmpty())
        {
            return;
        }

        int i = 0;
        for (; i < patient.PatientThoughts.Count && i < PatientThoughtItems.Length; i++)
        {
            var thought = patient.PatientThoughts[i];
            if (PatientThoughtItems[i] == null)
            {
                continue;
            }
            PatientThoughtItems[i].Refresh(thought);
            PatientThoughtItems[i].ToggleVisibility(true);
        }

        for (; i < PatientThoughtItems.Length; i++)
        {
            if (PatientThoughtItems[i] == null)
            {
                continue;
            }
            PatientThoughtItems[i].ToggleVisibility(false);
        }
    }
}
