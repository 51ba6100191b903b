/*
 * Ends a manual cure with a message about whether the decision was right and a button that routes
 * the player onward. Refresh stores the patient and outcome, writes the text and shows the panel;
 * OnButtonClick reads that stored state, so Refresh must come first. On success it opens the
 * patient dialog only when the patient is blocked by a PatientDialogBlocker; on failure it returns
 * the game to idle. Both paths hide the panel.
 */
using DoozyUI;
using TMPro;
using UnityEngine;

public class ManualCureFinishPanel : MonoBehaviour
{
    public TextMeshProUGUI InfoText;
    private bool success;
    private Patient currentPatient;

    public void Refresh(Patient patient, bool success)
    {      
        this.success = success;
        this.currentPatient = patient;

        RefreshInfoText();

        ToggleVisibility(true);
    }

    public void ToggleVisibility(bool flag)
    {
        UIElement uiElement = GetComponent<UIElement>();
        UIUtil.ShowHideUiElement(uiElement, flag);
        
    }

    private void RefreshInfoText()
    {
        if (currentPatient == null || InfoText == null)
        {
            return;
        }
        string text = string.Empty;
        if (success)
        {
            // The two localized strings take their arguments in opposite order: here {0} is the
            // patient name and {1} the illness name in light blue; in the failure text {0} is the
            // illness in yellow and {1} the name.
            text = string.Format(LocalizationManager.GetText("MANUALCURE_DECIDED_GREATWORK_TEXT"), currentPatient.GetName(), UIUtil.GetColoredText(Constants.HexColorLightBlue, currentPatient.Illness.Name));
        } else
        {
            text = string.Format(LocalizationManager.GetText("MANUALCURE_DECIDED_OHNO_TEXT"), UIUtil.GetColoredText(Constants.HexColorYellow, currentPatient.Illness.Name), currentPatient.GetName());
        }
        InfoText.text = text;
    }

    public void OnButtonClick()
    {
        if (success)
        {
            // Opens the patient dialog for this patient, hides the patient info view and passes
            // the patient to DetailsTapped; with any other blocker the click only hides this
            // panel.
            if (currentPatient.CurrentBlocker != null && currentPatient.CurrentBlocker is PatientDialogBlocker)
            {
                UIController.Instance.PatientDialogPanel.Refresh(currentPatient);
                UIController.Instance.PatientDialogPanel.ToggleVisibility(true);
                UIController.Instance.PatientInfoController.ToggleVisibility(false);
                GameController.Instance.DetailsTapped(currentPatient);
            }
        } else
        {           
            // The UI state is updated after the revert, so it is computed from the idle state.
            GameController.Instance.RevertToIdle();
            UIController.Instance.UpdateUIState();            
        }
        ToggleVisibility(false);
    }
}
