/*
 * Helicopter version of the slot item. It reuses the base state switching, adds VIP reward and
 * score panels, and adds a go-to button. Inside the on-assignment panel it swaps between an
 * on-assignment sub-panel and a tracking sub-panel. The locked state is overridden to do nothing,
 * so a null slot leaves the panels as they were.
 */
using UnityEngine;
using TMPro;

public class HelicopterSlotUIItem : AmbulanceSlotUIItem
{
    [SerializeField]
    private VipPatientRewardsPanel vipRewardsPanel;
    [SerializeField]
    private VipPatientScorePanel vipScorePanel;
    
    [SerializeField]
    private GameObject onAssignmentSubPanel;
    [SerializeField]
    private GameObject trackingPatientSubPanel;
    
    [SerializeField]
    private TextMeshProUGUI goToButtonLabel;

    [SerializeField]
    private TextMeshProUGUI vipscoreLabel;
    
    [SerializeField]
    private TextMeshProUGUI rewardsLabel;

    protected override void UpdateBasicLabels()
    {
        base.UpdateBasicLabels();

        if (goToButtonLabel != null)
        {
            string goToText = LocalizationManager.GetText("UI_STAFFSELECTION_BUTTON_GOTO_TEXT");
            goToButtonLabel.text = goToText;
        }
        
        // Unlike goToButtonLabel, these two labels are not null-checked.
        vipscoreLabel.text = LocalizationManager.GetText("UI_HELICOPTER_VIPSCORE_TEXT");
        rewardsLabel.text = LocalizationManager.GetText("GENERIC_REWARDS_TEXT");
    }

    protected override void UpdateActiveSlot()
    {
        base.UpdateActiveSlot();
        ToggleSubPanels(true, false);
    }

    /// <summary>
    /// The base call runs first to show the on-assignment panel and the patient info. The VIP
    /// panels and sub-panel switch follow only when a patient is tracked; without one the
    /// sub-panels keep their previous state.
    /// </summary>
    protected override void UpdateTrackingSlot()
    {
        base.UpdateTrackingSlot();

        Patient assignedPatient = Slot.TrackedPatient;
        if (assignedPatient == null) return;
        
        if (vipRewardsPanel != null)
        {
            vipRewardsPanel.Refresh(assignedPatient.VipData);
        }
        
        if (vipScorePanel != null)
        {
            vipScorePanel.Refresh(assignedPatient);
        }
        
        ToggleSubPanels(false, true);
    }

    /// <summary>
    /// Empty on purpose in effect: no locked panel, status text or unlock cost is set for
    /// helicopters.
    /// </summary>
    protected override void UpdateLockedSlot()
    {
    }

    private void ToggleSubPanels(bool onAssignment, bool tracking)
    {
        if (onAssignmentSubPanel != null)
        {
            onAssignmentSubPanel.SetActive(onAssignment);
        }

        if (trackingPatientSubPanel != null)
        {
            trackingPatientSubPanel.SetActive(tracking);
        }
    }

    /// <summary>
    /// Only acts while tracking. It selects the tracked patient and closes the helicopter UI.
    /// </summary>
    public void GoToButtonClicked()
    {
        if (Slot != null && Slot.IsTrackingPatient)
        {
            GeneralUIHelpers.SelectPerson(Slot.TrackedPatient);
            UIController.Instance.HelicopterUIController.ToggleVisibility(false);
        }
    }
}
