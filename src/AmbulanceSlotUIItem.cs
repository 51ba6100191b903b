/*
 * Displays one ambulance slot in one of three panels: locked, ready, or on assignment. UpdateStep
 * stores the slot and picks a state: a null slot is locked, an available slot is ready, a tracking
 * slot shows its patient, and any other slot is on assignment or refuelling. Start fills the
 * static labels once, using SlotType to choose between ambulance and helicopter wording, so
 * SetSlotType has to run before Start. The instant button charges premium currency, priced in
 * tiers from the remaining return time, and then ends the trip early.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class AmbulanceSlotUIItem : MonoBehaviour
{
    public GameObject LockedPanel;
    public TextMeshProUGUI AmbulanceLockedTitle;
    public TextMeshProUGUI AmbulanceLockedInfo;
    public TextMeshProUGUI AmbulanceLockedButtonLabel;

    public GameObject ReadyPanel;
    public TextMeshProUGUI AmbulanceReadyTitle;
    public TextMeshProUGUI AmbulanceReadyInfo;
    public TextMeshProUGUI AmbulanceReadyButtonLabel;

    public GameObject OnAssignmentPanel;
    public LoaderBarWithIcon ProgressBar;
    public TextMeshProUGUI StatusText;
    public GameObject InstantButtonPanel;
    public TextMeshProUGUI InstantCostText;
    public TextMeshProUGUI CurrentPatientName;
    public Image CurrentPatientPortrait;

    [SerializeField]
    private RewardsPanel PatientRewardsPanel;
    [SerializeField]
    private TextMeshProUGUI RewardsPanelTitle;
    
    /// <summary>
    /// Only the label methods read this. Special gets the ambulance keys and every other class gets
    /// the helicopter keys.
    /// </summary>
    protected PatientClass SlotType;
    /// <summary>
    /// Null stands for a locked slot. UpdateStep replaces it on every call, and the instant-cost,
    /// refresh and button code all read the value stored here.
    /// </summary>
    protected AmbulanceSlot Slot = null;
    
    public void SetSlotType(PatientClass SlotType)
    {
        this.SlotType = SlotType;
    }

    private void Start()
    {
        UpdateBasicLabels();
    }

    /// <summary>
    /// Virtual so a subclass can add its own labels after these. Each optional text field is
    /// skipped when it is unassigned.
    /// </summary>
    protected virtual void UpdateBasicLabels()
    {
        if (RewardsPanelTitle != null)
        {
            string title = LocalizationManager.GetText("GENERIC_REWARDS_TEXT");
            RewardsPanelTitle.text = title;
        }

        if (AmbulanceReadyInfo != null)
        {
            string readyInfoText = LocalizationManager.GetText("UI_AMBULANCE_READY_INFO_TEXT");
            AmbulanceReadyInfo.text = readyInfoText;
        }

        if (AmbulanceReadyButtonLabel != null)
        {
            string readyButtonText = LocalizationManager.GetText("UI_AMBULANCE_READY_BUTTON_TEXT");
            AmbulanceReadyButtonLabel.text = readyButtonText;
        }
        
        UpdateLockedInfoTitle();
        UpdateLockedInfoText();
        UpdateReadyInfoTitle();
    }

    private void UpdateLockedInfoTitle()
    {
        string lockedInfoTitleText = string.Empty; 

        // Only Special uses ambulance wording. Any other PatientClass value falls through to the
        // helicopter text.
        if (SlotType == PatientClass.Special)
        {
            lockedInfoTitleText = LocalizationManager.GetText("UI_AMBULANCE_LOCKED_INFO_TITLE");
        }
        else
        {
            lockedInfoTitleText = LocalizationManager.GetText("UI_HELICOPTER_LOCKED_INFO_TITLE");
        }

        if (AmbulanceLockedTitle != null)
        {
            AmbulanceLockedTitle.text = lockedInfoTitleText;
        }
    }

    public void UpdateLockedInfoText()
    {
        string lockedInfoText = string.Empty;

        if (SlotType == PatientClass.Special)
        {
            lockedInfoText = LocalizationManager.GetText("UI_AMBULANCE_LOCKED_INFO_TEXT");
        }
        else
        {
            lockedInfoText = LocalizationManager.GetText("UI_HELICOPTER_LOCKED_INFO_TEXT");
        }
        
        if (AmbulanceLockedInfo != null)
        {
            AmbulanceLockedInfo.text = lockedInfoText;
        }
    }

    public void UpdateReadyInfoTitle()
    {
        string readyInfoTitle = string.Empty;

        if (SlotType == PatientClass.Special)
        {
            readyInfoTitle = LocalizationManager.GetText("UI_AMBULANCE_READY_INFO_TITLE");
        }
        else
        {
            readyInfoTitle = LocalizationManager.GetText("UI_HELICOPTER_READY_INFO_TITLE");
        }
        
        if (AmbulanceReadyTitle != null)
        {
            AmbulanceReadyTitle.text = readyInfoTitle;
        }
    }

    /// <summary>
    /// The order of the checks matters. Null is tested first so the later property reads are safe,
    /// and IsAvailable wins over IsTrackingPatient. The final branch covers both on-assignment and
    /// refuelling slots.
    /// </summary>
    public void UpdateStep(AmbulanceSlot slot)
    {
        Slot = slot;
        
        if (Slot == null)
        {
            UpdateLockedSlot();
        }
        else if(Slot.IsAvailable)
        {
            UpdateInactiveSlot();
        }
        else if (Slot.IsTrackingPatient)
        {
            UpdateTrackingSlot();
        }
        else
        {
            UpdateActiveSlot();    
        }
    }

    /// <summary>
    /// The unlock cost always comes from the Special generator, whatever SlotType is. Unlike most
    /// labels here, AmbulanceLockedButtonLabel is not null-checked.
    /// </summary>
    protected virtual void UpdateLockedSlot()
    {
        UpdateAmbulanceStatusText("UI_AMBULANCE_STATUS_LOCKED_TEXT");
        int cost = SpecialPatientGenerator.GetGenerator(PatientClass.Special).GetAmbulanceSlotUnlockCost();
        AmbulanceLockedButtonLabel.text = StringUtil.GetPremiumCostString(cost);
        ToggleStatusPanels(true, false, false);
    }

    /// <summary>
    /// A ready slot shows a full bar and hides the instant button, because there is no remaining
    /// time to buy off.
    /// </summary>
    protected virtual void UpdateInactiveSlot()
    {
        UpdateAmbulanceStatusText("UI_AMBULANCE_STATUS_READY_TEXT");

        ProgressBar.ChangeBarFill(1);

        InstantButtonPanel.gameObject.SetActive(false);
        
        ToggleStatusPanels(false, false, true);
    }
    
    /// <summary>
    /// Tracking hides both the progress bar and the instant button, and the on-assignment panel
    /// shows only the patient info.
    /// </summary>
    protected virtual void UpdateTrackingSlot()
    {
        UpdateAmbulanceStatusText("UI_AMBULANCE_STATUS_TRACKING_PATIENT_TEXT");

        InstantButtonPanel.gameObject.SetActive(false);
        ProgressBar.gameObject.SetActive(false);
        RefreshCurrentPatientInfo();

        ToggleStatusPanels(false, true, false);
    }

    /// <summary>
    /// The status text depends on whether the slot is refuelling. The rewards panel is shown only
    /// when the slot has a target container.
    /// </summary>
    protected virtual void UpdateActiveSlot()
    {
        if (Slot.IsRefuelling)
        {
            UpdateAmbulanceStatusText("UI_AMBULANCE_REFUELING_TEXT");
        }
        else
        {
            UpdateAmbulanceStatusText("UI_AMBULANCE_STATUS_ON_ASSIGNMENT_TEXT");
        }

        UpdateArrivingTimer();
        
        UpdateInstantCost();
        InstantButtonPanel.gameObject.SetActive(true);
        
        PatientRewardsPanel.gameObject.SetActive(Slot.TargetContainer != null);
        RefreshCurrentPatientInfo();

        ToggleStatusPanels(false, true, false);
    }

    private void UpdateArrivingTimer()
    {
        // The fill counts up as time runs out. With 30 of 120 seconds remaining, the progress is
        // 0.25 and the fill is 0.75.
        float loaderProgress = Slot.ReturnTime.TimeRemaining / Slot.ReturnTime.Duration;
        ProgressBar.ChangeBarFill(1f - loaderProgress);

        string arrivingTimer = StringUtil.GetTimeString(Slot.ReturnTime.TimeRemaining);
        
        string localizedValue = !Slot.IsRefuelling 
            ? LocalizationManager.GetText("UI_AMBULANCE_ARRIVING_TIMER_TEXT") 
            : LocalizationManager.GetText("UI_AMBULANCE_REFUELING_TIMER_TEXT");

        // The localized text is a format string whose first placeholder takes the formatted
        // remaining time.
        arrivingTimer = string.Format(localizedValue, arrivingTimer);

        ProgressBar.ChangeText(arrivingTimer);
        ProgressBar.gameObject.SetActive(true);
    }

    private void UpdateInstantCost()
    {
        int cost = GetInstantCost();
        InstantCostText.text = StringUtil.GetPremiumCostString(cost);
    }

    protected void UpdateAmbulanceStatusText(string localizationKey)
    {
        if (StatusText != null)
        {
            StatusText.text = LocalizationManager.GetText(localizationKey);
        }
    }
    
    /// <summary>
    /// Every caller passes exactly one true flag, so exactly one of the three panels stays visible.
    /// Unassigned panels are skipped.
    /// </summary>
    private void ToggleStatusPanels(bool locked, bool onAssignment, bool ready)
    {
        if (OnAssignmentPanel != null)
        {
            OnAssignmentPanel.SetActive(onAssignment);
        }

        if (ReadyPanel != null)
        {
            ReadyPanel.SetActive(ready);
        }

        if (LockedPanel != null)
        {
            LockedPanel.gameObject.SetActive(locked);
        }
    }

    /// <summary>
    /// The portrait is first set from the group's first illness type. It is then overwritten when a
    /// tracked patient or target container exists. The tracked patient takes precedence over the
    /// container for name, portrait and rewards. If both are null the method returns early and
    /// keeps the group portrait.
    /// </summary>
    protected virtual void RefreshCurrentPatientInfo()
    {
        if(Slot.CityPatientGroup != null)
        {
            IllnessType illType = Slot.CityPatientGroup.IllnessTypes[0];
            CurrentPatientPortrait.sprite = ResourcesManager.Instance.GetIllnessPortrait(illType);
        }

        PatientContainer targetContainer = Slot.TargetContainer;
        Patient trackedPatient = Slot.TrackedPatient;
        if (targetContainer == null && trackedPatient == null)
        {
            return;
        }
        
        string patientName = trackedPatient == null ? targetContainer.Name : trackedPatient.Name;
        if (CurrentPatientName != null)
        {
            CurrentPatientName.text = patientName;
        }
        
        Sprite portrait = trackedPatient == null ? targetContainer.GetPortrait() : trackedPatient.GetPortrait();
        if (CurrentPatientPortrait != null)
        {
            CurrentPatientPortrait.sprite = portrait;
        }
        
        PatientDialogBlocker randomPatientDialog = null;
        if (trackedPatient != null)
        {
            randomPatientDialog = PatientDialogBlocker.GetRandomDialog(trackedPatient);
        }
        else
        {
            randomPatientDialog = PatientDialogBlocker.GetRandomDialog(targetContainer);
        }
        if (PatientRewardsPanel != null)
        {
            // The rewards shown are those of the dialog that PatientDialogBlocker returns for the
            // same patient or container.
            PatientRewardsPanel.RefreshRewardDisplay(randomPatientDialog.Rewards);
        }
    }

    /// <summary>
    /// Does nothing for locked or ready slots, or when payment fails. After paying, it tries in
    /// order: bring back a patient (the camera moves to the patient and both the ambulance and
    /// helicopter UIs close), finish refuelling, or bring back a group. Only the patient case goes
    /// on to analytics and the sound.
    /// </summary>
    public void InstantButtonClicked()
    {
        if (Slot == null || Slot.IsAvailable) return;

        int cost = GetInstantCost();
        if (PlayerProfile.CurrentPlayer.Pay(cost, Currency.Premium))
        {
            // Passes the cost as a negative amount to the UI's premium money hook.
            UIController.Instance.PlayerReceivedPremiumMoney(-cost);

            Patient retPatient = Slot.ReturnWithPatient();
            if (retPatient != null)
            {
                CameraManager.Instance.AnimateCameraOverTarget(retPatient.Position);
                UIController.Instance.AmbulanceUIController.ToggleVisibility(false);
                UIController.Instance.HelicopterUIController.ToggleVisibility(false);
            }
            else if (Slot.IsRefuelling)
            {
                Slot.Refuell();
            }
            else if (Slot.CityPatientGroup != null)
            {
                Slot.ReturnWithGroup();
            }
            else
            {
                return;
            }

            // A VIP patient reports the helicopter event name and any other class reports the
            // ambulance one. The non-patient outcomes exit before any event is sent.
            string instantAnalyticsEventName;
            if (retPatient != null)
            {
                if (retPatient.PatientClass == PatientClass.Vip)
                {
                    instantAnalyticsEventName = "D_InstantHelicopterFetch";
                }
                else
                {
                    instantAnalyticsEventName = "D_InstantAmbulanceFetch";
                }
            }
            else
            {
                return;
            }
            
            AnalyticsManager.SendOnlineAnalytics(instantAnalyticsEventName, AnalyticsManager.DiamondCostDictionary(cost));
            
            var parameters = AlleTro.Analytics.EventDefinitions.CreatePurchaseParams(
                "SpecialFacility",
                AlleTro.Analytics.EventDefinitions.GetSpecialFacilitySubCategory(retPatient.PatientClass),
                "Patient",
                AlleTro.Analytics.EventDefinitions.GetDiamondParams(cost)
            );
            
            AnalyticsManager.SendAlleTroBalanceChangeEvent(parameters);

            AudioManager.Instance.PlaySoundFX(AudioManager.SoundFXType.SimpleBlip);
        }
    }

    /// <summary>
    /// Returns 0 when the slot is locked or ready, or when the remaining time is within the free
    /// threshold. Otherwise the price is tiered: the first 720 s use the short rate, time up to
    /// 5400 s uses the mid rate, and anything beyond uses the long rate. For example, 1000 s costs
    /// 720×short + 280×mid, and 6000 s costs 720×short + 4680×mid + 600×long.
    /// </summary>
    private int GetInstantCost()
    {
        if (Slot == null || Slot.IsAvailable) return 0;

        float shortRate = GalvoviaSettings.InstantSpecialFacilityCostPerSecondShort;
        float midRate = GalvoviaSettings.InstantSpecialFacilityCostPerSecondMid;
        float longRate = GalvoviaSettings.InstantSpecialFacilityCostPerSecondLong;
        
        float seconds = Slot.ReturnTime.TimeRemaining;
        if (seconds <= GalvoviaSettings.InstantTimerCostFreeTime) return 0;

        float premCost;
        // The tier bounds are 12 minutes and then 12 + 78 = 90 minutes, written as seconds.
        if (seconds <= 60*12)
        {
            premCost = shortRate * seconds;
        }
        else if (seconds <= 60*(12+78))
        {
            premCost = shortRate * 60 * 12;
            
            seconds -= 60 * 12;
            premCost += midRate * seconds;
        }
        else
        {
            premCost = shortRate * 60 * 12;
            
            seconds -= 60 * 12;
            premCost += midRate * 78 * 60;
            
            seconds -= 60 * 78;
            premCost += longRate * seconds;
        }

        // The cast truncates any fractional premium amount toward zero.
        return (int)premCost;
    }
}
