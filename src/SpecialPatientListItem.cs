/*
 * Shows a special or VIP patient as a row whose description text is rewritten on every fixed step.
 * A click selects the patient, moves the camera over them and updates the UI state.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SpecialPatientListItem : PatientListItem {

    public TextMeshProUGUI TimeLeft;

    #region Data Updates

    public override void Refresh()
    {
        base.Refresh();

        if(Patient == null)
        {
            return;
        }

        if(TimeLeft != null)
        {
            string timeString = Patient.GetRichDescription();
            TimeLeft.text = timeString;
        }
    }

    /// <summary>
    /// Unity skips FixedUpdate on inactive objects, so only visible rows refresh.
    /// </summary>
    void FixedUpdate()
    {
        Refresh();
    }

    #endregion

    #region Button Callbacks

    public void ListItemClicked()
    {
        if(Patient == null)
        {
            return;
        }

        // A patient awaiting admission is also passed to DetailsTapped here, ahead of the call
        // below.
        if(Patient.CurrentPatientState == global::Patient.PatientState.AwaitingAdmission)
        {
            GameController.Instance.DetailsTapped(Patient);
        }

        GameController.Instance.DetailsTapped(Patient);
        CameraManager.Instance.AnimateCameraOverTarget(Patient.Position);
        UIController.Instance.UpdateUIState();
    }

    #endregion
}
