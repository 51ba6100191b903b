/*
 * Shows a blocked patient as a list row. Refresh adds the current blocker's reason, and a click
 * selects the patient, moves the camera over them and updates the UI state.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlockedPatientListItem : PatientListItem
{

    public TMPro.TextMeshProUGUI StatusText;

    public void Start()
    {
        Button btn = GetComponent<Button>();

        if(btn != null)
        {
            // The click handler is wired in code, so it only works when a Button sits on the same
            // object.
            btn.onClick.AddListener(ListItemClicked);
        }
    }

    #region Data Updates
    public override void Refresh()
    {
        base.Refresh();

        if(Patient == null)
        {
            return;
        }

        // With no current blocker, the status text keeps its previous value.
        if(Patient.CurrentBlocker != null)
        {
            string blockerReason = Patient.CurrentBlocker.GetRichReason(Patient);

            if(StatusText != null)
            {
                StatusText.text = blockerReason;
            }
        }
    }
    #endregion

    #region Button Callbacks
    public void ListItemClicked()
    {
        if(Patient == null)
        {
            return;
        }

        GameController.Instance.DetailsTapped(Patient);
        CameraManager.Instance.AnimateCameraOverTarget(Patient.Position);
        UIController.Instance.UpdateUIState();
    }
    #endregion
}
