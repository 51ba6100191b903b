/*
 * Keeps one shared list of advisor alerts in step with game state. UpdateStep drives it: every
 * call runs the warehouse, research and VIP checks, and the other timed checks run once enough
 * time has built up. A check looks up the alert of its type, adds one with a localized name,
 * description and click action when its condition holds and none exists, and removes the existing
 * one when the condition no longer holds. Removing an alert also refreshes the advisor UI outside
 * testing mode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HospitalAlertManager
{
    /// <summary>
    /// Created by the Instance getter on first access.
    /// </summary>
    static HospitalAlertManager instance;
    
    public static HospitalAlertManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new HospitalAlertManager();
            }
            
            return instance;
        }
    }

    
    /// <summary>
    /// Time summed from the deltaTime values given to UpdateStep since the timed checks last ran,
    /// in the same units.
    /// </summary>
    float timedAlertsTime;
    /// <summary>
    /// timedAlertsTime must exceed this before the timed checks run.
    /// </summary>
    const float TimedAlertsInterval = 60;
    
    
    /// <summary>
    /// Holds one alert per type when alerts come only through the Check and AddPatientDied methods,
    /// because each looks up its type before adding; AddAlert itself does not reject duplicates.
    /// </summary>
    public List<HospitalAlert> Alerts;

    public HospitalAlertManager()
    {
        Alerts = new List<HospitalAlert>();
    }

    public void AddAlert(HospitalAlert alert)
    {
        // Null alerts are dropped; GetAlertOfType reads AlertType from every entry it scans.
        if (alert == null) return;
        
        Alerts.Add(alert);
    }
    
    public void RemoveAlert(HospitalAlert alert)
    {
        // Removing an alert not in the list, null included, leaves the list unchanged, but the
        // advisor UI is still refreshed outside testing mode.
        Alerts.Remove(alert);
        if (!GalvoviaSettings.IsTesting)
        {
            UIController.Instance.AdvisorUIController.Refresh();
        }
    }

    public void ClearAlerts()
    {
        // The null-conditional covers Alerts having been set to null, since the field is public.
        Alerts?.Clear();
    }

    public HospitalAlert GetAlertOfType(HospitalAlertType type)
    {
        // Linear scan that stops at the first alert of the given type; stays null when none
        // matches.
        HospitalAlert result = null;
        for (int i = 0; i < Alerts.Count; i++)
        {
            if (Alerts[i].AlertType == type)
            {
                result = Alerts[i];
                break;
            }
        }
        
        return result;
    }

    public void UpdateStep(float deltaTime)
    {
        // In testing mode no check runs and timedAlertsTime does not advance.
        if(GalvoviaSettings.IsTesting) return;
        
        CheckWarehouseOverflowAlert();
        CheckResearchTutorialAlert();
        CheckVipTutorialAlert();

        timedAlertsTime += deltaTime;
        // Strictly greater: with a steady deltaTime of 0.5 the sum equals 60 after 120 steps, so
        // the timed checks run on step 121 at 60.5, and the reset to 0 drops the 0.5 overshoot.
        if (timedAlertsTime > TimedAlertsInterval)
        {
            timedAlertsTime = 0;
            CheckAmbulanceAlert();
            CheckStaffUnhappyAlert();
            CheckLowHospitalBeautyAlert();
            CheckRenameHospitalAlert();
            CheckPaintShopAlert();
        }
    }

    public void CheckAmbulanceAlert()
    {
        HospitalAlert alert = GetAlertOfType(HospitalAlertType.AmbulanceAvailable);
        // The alert is only created when at least one ambulance object is listed; the first one
        // becomes the camera target.
        if (SpecialPatientGenerator.GetGenerator(PatientClass.Special).CanSendSpecialRequest())
        {
            if (alert == null && UIController.Instance.AmbulanceUIController.Ambulances.Length>0)
            {
                // Captured by the action and checked again at click time, where Unity's overloaded
                // null check also catches a destroyed object.
                GameObject target = UIController.Instance.AmbulanceUIController.Ambulances[0];
                Action action = () =>
                {
                    if (target != null)
                    {
                        Vector3 pos = target.transform.position;
                        // The two-argument constructor leaves z at 0, so an ambulance at (10, 0,
                        // 5) gives a camera target of (6, 8, 5).
                        Vector3 dev = new Vector3(-4,8);
                        pos += dev;
                        CameraManager.Instance.AnimateCameraOverTarget(pos, false);
                    }
                    // The advisor panel is hidden even when the target is gone.
                    UIController.Instance.AdvisorUIController.ToggleVisibility(false);
                };
                alert = new HospitalAlert(HospitalAlertType.AmbulanceAvailable, 
                    LocalizationManager.GetText("HOSPITAL_ALERTS_AMBULANCE_NAME"), 
                    LocalizationManager.GetText("HOSPITAL_ALERTS_AMBULANCE_DESC"),
                    action);
                AddAlert(alert);
            }
        }
        else
        {
            if (alert != null)
            {
                RemoveAlert(alert);
            }
        }
    }

    public void CheckStaffUnhappyAlert()
    {
        HospitalAlert alert = GetAlertOfType(HospitalAlertType.StaffUnhappy);
        int unhapyCount = StaffManager.Instance.GetUnhappyStaffCount();
        // A single unhappy staff member is enough to keep the alert.
        if (unhapyCount > 0)
        {
            if (alert == null)
            {
                Action action = () =>
                {
                    string text = LocalizationManager.GetText("HOSPITAL_ALERTS_UNHAPPYSTAFF_DESC");
                    string okText = LocalizationManager.GetText("CONFIRMATION_OK");
                    GenericAdvisorDialog.Instance.ShowDialog(text, okText, null, 6, true);
                };
                alert = new HospitalAlert(HospitalAlertType.StaffUnhappy, 
                    LocalizationManager.GetText("HOSPITAL_ALERTS_UNHAPPYSTAFF_NAME"), 
                    LocalizationManager.GetText("HOSPITAL_ALERTS_UNHAPPYSTAFF_DESC"),
                    action);
                AddAlert(alert);
            }
        }
        else
        {
            if (alert != null)
            {
                RemoveAlert(alert);
            }
        }
    }

    public void CheckWarehouseOverflowAlert()
    {
        HospitalAlert alert = GetAlertOfType(HospitalAlertType.WarehouseOverflow);

        // The warehouse decides the condition; this check runs every step, not on the timer.
        bool shouldHaveAlert = Warehouse.PlayerWarehouse.ShouldShowOverflowDialog();

        if (shouldHaveAlert)
        {
            if (alert == null)
            {
                Action action = () =>
                {
                    // Other UI is hidden before the warehouse panel is shown.
                    UIController.Instance.HideAllUIElements();
                    UISingleton<WarehouseUIController>.Instance.ToggleVisibility(true);
                };
                alert = new HospitalAlert(HospitalAlertType.WarehouseOverflow,
                    LocalizationManager.GetText("HOSPITAL_ALERTS_WAREHOUSEFULL_NAME"),
                    LocalizationManager.GetText("HOSPITAL_ALERTS_WAREHOUSEFULL_DESC"),
                    action);
                AddAlert(alert);
            }
        }
        else
        {
            if (alert != null)
            {
                RemoveAlert(alert);
            }
        }
    }

    public void CheckLowHospitalBeautyAlert()
    {
        HospitalAlert alert = GetAlertOfType(HospitalAlertType.LowHospitalBeauty);

        int beautyBaseline = AestheticsNeedManager.Instance.GetExpectedBaselineBeautyValue();
        
        int hospitalBeauty = AestheticsNeedManager.Instance.HospitalBeautyValue;
        
        // Being equal to the baseline does not trigger it: beauty 100 against a baseline of 100
        // gives no alert, while 99 gives one.
        bool shouldHaveAlert = hospitalBeauty < beautyBaseline;

        if (shouldHaveAlert)
        {
            if (alert == null)
            {
                Action action = () =>
                {
                    var text = LocalizationManager.GetText("HOSPITAL_ALERTS_LOWBEAUTY_ADVISOR");
                    var okKey = LocalizationManager.GetText("CONFIRMATION_OK");
                    GenericAdvisorDialog.Instance.ShowDialog(text, okKey, null, 6, true);
                };
                alert = new HospitalAlert(HospitalAlertType.LowHospitalBeauty,
                    LocalizationManager.GetText("HOSPITAL_ALERTS_LOWBEAUTY_NAME"),
                    LocalizationManager.GetText("HOSPITAL_ALERTS_LOWBEAUTY_DESC"),
                    action);
                AddAlert(alert);
            }
        }
        else
        {
            if (alert != null)
            {
                RemoveAlert(alert);
            }
        }
    }

    public void CheckRenameHospitalAlert()
    {
        HospitalAlert alert = GetAlertOfType(HospitalAlertType.RenameHospital);

        // Both conditions are required: a level 4 player with a random name gets no alert, and
        // neither does a level 7 player who has renamed the hospital.
        bool shouldHaveAlert = PlayerProfile.CurrentPlayer.IsNameRandom() && PlayerProfile.CurrentPlayer.Level >= 5;

        if (shouldHaveAlert)
        {
            if (alert == null)
            {
                // The sign text object is read when the alert is created, not when it is clicked.
                GameObject target = UIController.Instance.MainUIController.HospitalSignNameText.gameObject;
                
                Action action = () =>
                {
                    string text = LocalizationManager.GetText("HOSPITAL_ALERTS_RENAMEHOSPITAL_ADVISOR");
                    string okKey = LocalizationManager.GetText("CONFIRMATION_OK");
                    GenericAdvisorDialog.Instance.ShowDialog(text, okKey, null, 6, true);

                    if (target != null)
                    {
                        Vector3 pos = target.transform.position;
                        CameraManager.Instance.AnimateCameraOverTarget(pos, false);
                        CameraManager.Instance.AnimateCameraZoom(GalvoviaSettings.MinZoomLevel + 1f, 4f);
                    }
                    UIController.Instance.AdvisorUIController.ToggleVisibility(false);
                };
                alert = new HospitalAlert(HospitalAlertType.RenameHospital,
                    LocalizationManager.GetText("HOSPITAL_ALERTS_RENAMEHOSPITAL_NAME"),
                    LocalizationManager.GetText("HOSPITAL_ALERTS_RENAMEHOSPITAL_DESC"),
                    action);
                AddAlert(alert);
            }
        }
        else
        {
            if (alert != null)
            {
                RemoveAlert(alert);
            }
        }
    }

    void CheckPaintShopAlert()
    {
        HospitalAlert alert = GetAlertOfType(HospitalAlertType.VisitPaintShop);

        // Level 4 or above, and the paint-shop info dialog not yet marked as shown.
        bool shouldHaveAlert = PlayerProfile.CurrentPlayer.Level >= 4
            && !PlayerPrefsManager.GetIsInfoDialogShown(PlayerPrefsManager.PaintShopDialogShownKey);

        if (shouldHaveAlert)
        {
            if (alert == null)
            {
                // The lambda reads the captured alert variable, which holds the constructed alert
                // by the time it can be clicked.
                Action action = () =>
                {
                    string text = LocalizationManager.GetText("HOSPITAL_ALERTS_PAINT_SHOP_ADVISOR");
                    string okKey = LocalizationManager.GetText("CONFIRMATION_OK");
                    GenericAdvisorDialog.Instance.ShowDialog(text, okKey, null, 6, true);
                    
                    // Fixed world position used as the camera target.
                    Vector3 pos = new Vector3(10f, 0f, -28f);
                    CameraManager.Instance.AnimateCameraOverTarget(pos, false);
                    CameraManager.Instance.AnimateCameraZoom(GalvoviaSettings.MinZoomLevel + 1f, 4f);
                    
                    UIController.Instance.AdvisorUIController.ToggleVisibility(false);

                    // Once marked, the timed check's condition is false, so a later run neither
                    // keeps nor re-creates the alert.
                    PlayerPrefsManager.SetIsInfoDialogShown(PlayerPrefsManager.PaintShopDialogShownKey, true);
                    RemoveAlert(alert); // no need to keep the alert any longer
                };
                alert = new HospitalAlert(HospitalAlertType.VisitPaintShop,
                    LocalizationManager.GetText("HOSPITAL_ALERTS_PAINT_SHOP_NAME"),
                    LocalizationManager.GetText("HOSPITAL_ALERTS_PAINT_SHOP_DESC"),
                    action);
                AddAlert(alert);
            }
        }
        else
        {
            if (alert != null)
            {
                RemoveAlert(alert);
            }
        }
    }

    public void AddPatientDiedAlert()
    {
        // While a patient-died alert is listed, further calls do nothing.
        HospitalAlert alert = GetAlertOfType(HospitalAlertType.PatientDied);
        
        // Return if the alert exists
        if (alert != null) return;
        
        // The lambda captures the local variable, not its current null value, so at click time it
        // removes the alert assigned below; nothing else in this class removes this type, so it
        // leaves only when clicked or cleared.
        Action action = () =>
        {
            string text = LocalizationManager.GetText("HOSPITAL_ALERTS_PATIENTDIED_ADVISOR");
            string okKey = LocalizationManager.GetText("CONFIRMATION_OK");
            GenericAdvisorDialog.Instance.ShowDialog(text, okKey, null, 0, true);
            
            RemoveAlert(alert);
        };
        alert = new HospitalAlert(HospitalAlertType.PatientDied,
            LocalizationManager.GetText("HOSPITAL_ALERTS_PATIENTDIED_NAME"),
            LocalizationManager.GetText("HOSPITAL_ALERTS_PATIENTDIED_DESC"),
            action);
        AddAlert(alert);
    }

    public void CheckResearchTutorialAlert()
    {
        // Below level 12 the check exits without touching any existing ResearchUnlocked alert.
        if (PlayerProfile.CurrentPlayer.Level < 12) return;

        bool researchTutorialCompleted = TutorialManager.Instance.IsResearchTutorialCompleted();
        HospitalAlert alert = GetAlertOfType(HospitalAlertType.ResearchUnlocked);

        if (researchTutorialCompleted)
        {
            // Reached every step once the tutorial is done; RemoveAlert accepts a null alert and
            // leaves the list unchanged.
            RemoveAlert(alert);
            return;
        }

        if (alert != null) return;
        
        Action action = () =>
        {
            // Clicking only hands off to the tutorial system; the alert stays until the tutorial
            // reports completion.
            TutorialActionManager.CheckResearchTutorialStart();
        };
        alert = new HospitalAlert(
            HospitalAlertType.ResearchUnlocked,
            LocalizationManager.GetText("HOSPITAL_ALERTS_RESEARCH_UNLOCKED_NAME"),
            LocalizationManager.GetText("HOSPITAL_ALERTS_RESEARCH_UNLOCKED_DESC"),
            action);
        AddAlert(alert);
    }
    
    public void CheckVipTutorialAlert()
    {
        // Follows the research check, but is gated on the helicopter unlock level from settings.
        if (PlayerProfile.CurrentPlayer.Level < GalvoviaSettings.HelicopterUnlockLevel) return;

        bool vipTutorialCompleted = TutorialManager.Instance.IsVipTutorialCompleted();
        HospitalAlert alert = GetAlertOfType(HospitalAlertType.VIPUnlocked);

        if (vipTutorialCompleted)
        {
            RemoveAlert(alert);
            return;
        }

        if (alert != null) return;
        Action action = () =>
        {
            // Clicking hands off to the VIP tutorial start check; the alert remains until
            // IsVipTutorialCompleted returns true.
            TutorialActionManager.CheckVIPTutorialStart();
        };
        alert = new HospitalAlert(
            HospitalAlertType.VIPUnlocked, 
            LocalizationManager.GetText("HOSPITAL_ALERTS_HELICOPTER_UNLOCKED_NAME"),
            LocalizationManager.GetText("HOSPITAL_ALERTS_HELICOPTER_UNLOCKED_DESC"),
            action);
            
        AddAlert(alert);
    }
}
