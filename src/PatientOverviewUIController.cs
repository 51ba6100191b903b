/*
 * Runs the patient overview screen, which has a patient list, an instant-booster drawer and
 * localized labels. OnShow refreshes the labels and the list, culls every camera layer and marks
 * the screen visible. OnHide restores the cull mask, closes the drawer and clears that flag. While
 * the screen is visible, FixedUpdate rebuilds the list whenever the hospital's patient count
 * differs from the count stored at the last rebuild, so changes that leave the count equal are not
 * picked up. The list holds either the active booster's targets or every non-special patient in
 * the hospital, and the title switches to match.
 */
using DoozyUI;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class PatientOverviewUIController : MonoBehaviour
{
    public GameObject WorldButton;
    [SerializeField] private PatientListController patientList;
    [SerializeField] private GlobalInstantBoostUIPanel instantBoostPanel;
    [SerializeField] private GameObject centerLayoutSpacer;
    public GameObject BoostersLockedPanel;

    //Localized objects
    [SerializeField] private TextMeshProUGUI LockedHeadline;
    [SerializeField] private TextMeshProUGUI LockedInfoText;
    [SerializeField] private TextMeshProUGUI LockedUnlockText;
    [SerializeField] private TextMeshProUGUI MassCuresText;
    [SerializeField] private TextMeshProUGUI UseCuresDescriptionText;
    [SerializeField] private TextMeshProUGUI PatientListTitle;

    /// <summary>
    /// Number of patients in the list last passed to RefreshList.
    /// </summary>
    public int PatientsShown
    {
        get;
        private set;
    }
    /// <summary>
    /// Patient count stored at the last rebuild. ShouldRefreshPatientList compares against it every
    /// FixedUpdate.
    /// </summary>
    private int lastPatientsInHospital;
    /// <summary>
    /// Gates the FixedUpdate rebuilds. Only OnShow and OnHide set it.
    /// </summary>
    private bool isVisible;

    void Start()
    {
        RefreshLocalizedLabels();
    }

    public void Refresh()
    {
        instantBoostPanel.Refresh();

        RefreshLocalizedLabels();
    }

    void FixedUpdate()
    {
        if (ShouldRefreshPatientList())
        {
            RefreshPatientList();
        }
    }

    private void RefreshLocalizedLabels()
    {
        LockedHeadline.text = LocalizationManager.GetText("UI_CRAFTING_PHARMA_FACTORY_TITLE_TEXT");
        LockedInfoText.text = LocalizationManager.GetText("UI_CRAFTING_PHARMA_FACTORY_INFO_TEXT");
        MassCuresText.text = LocalizationManager.GetText("UI_PATIENT_OVERVIEW_MASS_CURES_TEXT");
        UseCuresDescriptionText.text = LocalizationManager.GetText("UI_PATIENT_OVERVIEW_USE_CURES_TEXT");
        int levelToUnlock = PlayerProfile.GetUserDisplayLevel(RoomType.PharmaFactory);
        LockedUnlockText.text = string.Format(LocalizationManager.GetText("GENERIC_ALERT_LOCKED_REACHLEVEL"), levelToUnlock);

        // This always resets the title to the plain list title, even while booster targets are
        // listed. OnShow calls RefreshPatientList afterwards, which sets the right title again.
        RefreshPatientListTitle(false);
    }
    public void RefreshPatientListTitle(bool patientsTargeted)
    {
        if (PatientListTitle == null)
        {
            return;
        }
        string displayText = string.Empty;
        if (patientsTargeted)
        {
            displayText = LocalizationManager.GetText("UI_GLOBAL_BOOSTERS_AFFECTED_PATIENTS_TITLE");
        }
        else
        {
            displayText = LocalizationManager.GetText("UI_PATIENT_OVERVIEW_PATIENT_LIST_TITLE");
        }
        PatientListTitle.text = displayText;
    }

    public void RefreshPatientList()
    {
        bool patientsTargeted = true;
        // A null result means no booster targeting is active. An empty list still counts as
        // targeted and shows an empty list under the targeted title.
        List<Patient> list = instantBoostPanel.GetCurrentBoosterTargets();
        if (list == null)//no special active
        {
            patientsTargeted = false;
            list = new List<Patient>();
            // Copies the list so that the RemoveAll below does not change PersonManager's own
            // list.
            for (int i = 0; i < PersonManager.PatientsInHospital.Count; i++)
            {
                list.Add(PersonManager.PatientsInHospital[i]);
            }
            //can't treat or increase happiness of super-critical patients
            list.RemoveAll((Patient patient) => patient.IsIllnessSpecial);
        }
        patientList.RefreshList(list);
        PatientsShown = list.Count;
        // Stored from PatientCount, not from the filtered list, because ShouldRefreshPatientList
        // compares against PatientCount.
        lastPatientsInHospital = PersonManager.PatientCount;

        RefreshPatientListTitle(patientsTargeted);
    }

    bool ShouldRefreshPatientList()
    {
        if (!GameLoopController.ShouldRunUpdate())
        {
            return false;
        }
        if (!isVisible)
        {
            return false;
        }
        int currentPatientsInHospital = PersonManager.PatientCount;
        if (currentPatientsInHospital == lastPatientsInHospital)
        {
            return false;
        }
        return true;
    }

    public void BoosterItemActivated(WarehouseItemType boosterType)
    {
        // The booster's definition decides which animations play. A booster that gives both health
        // and happiness plays both.
        bool antiSepsis = GlobalBoosterDefinition.GetPatientInstantHealthBoost(boosterType) > 0;
        bool happinessBoost = GlobalBoosterDefinition.GetPatientInstantHappinessBoost(boosterType) > 0;

        // GetComponentsInChildren skips inactive objects by default, so only active cells under
        // the list animate.
        PatientDetailedListItem[] allItems = patientList.GetComponentsInChildren<PatientDetailedListItem>();
        for (int i = 0; i < allItems.Length; i++)
        {
            if (antiSepsis)
            {
                allItems[i].PlayHealthGainAnim();
            }
            if (happinessBoost)
            {
                allItems[i].PlayHappinessGainAnim();
            }
        }

        instantBoostPanel.Refresh();
    }
    public void BoostDrawerArrowButtonClicked(bool flag)
    {
        // While instant boosters are locked, the locked panel is shown and the drawer state is
        // left unchanged.
        if (!HospitalGlobalEffects.Instance.isInstantBoosterUnlocked())
        {
            BoostersLockedPanel.SetActive(true);
            return;
        }
        // If CheckResearchTutorialStart returns true, the click is used up and the drawer does not
        // toggle.
        if (TutorialActionManager.CheckResearchTutorialStart())
        {
            return;
        }

        instantBoostPanel.ToggleVisibility(flag);
        // The spacer always follows the drawer's visibility, and OnHide turns both off together.
        centerLayoutSpacer.gameObject.SetActive(flag);
    }

    //This is the button being called from the UI Button
    public void ToggleVisibility(bool flag)
    {
        // Toggles the UIElement on this same GameObject.
        UIElement childUIElement = this.GetComponent<UIElement>();
        UIUtil.ShowHideUiElement(childUIElement, flag);
    }
    public void OnShow()
    {
        Refresh();
        RefreshPatientList();
        if (BoostersLockedPanel != null)
        {
            BoostersLockedPanel.SetActive(false);
        }

        // Culling stays in effect until OnHide calls ResetCameraCullMask.
        CameraManager.Instance.CullEverything();
        isVisible = true;
    }
    public void OnHide()
    {
        CameraManager.Instance.ResetCameraCullMask();

        instantBoostPanel.ToggleVisibility(false);
        centerLayoutSpacer.gameObject.SetActive(false);
        if (BoostersLockedPanel != null)
        {
            BoostersLockedPanel.SetActive(false);
        }
        isVisible = false;
    }
}
