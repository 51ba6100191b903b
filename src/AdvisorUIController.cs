/*
 * Builds the advisor drawer's alert lists, keeps them filled and keeps its two tab buttons and
 * their counters current. Start fills pools of list items from prefabs under one parent. Refresh
 * hides every pooled item, then fills only the lists of the current mode with data read from the
 * patient, thought and alert managers. UpdateStep recounts both kinds of alert, shows each tab
 * button only while its count is above zero, and plays a tween when a count rises over the value
 * from the previous call. ShowGeneralAlerts and ShowPatientAlerts pick the mode before opening the
 * drawer, so the refresh that opening triggers draws that mode.
 */
using System;
using System.Collections.Generic;
using DoozyUI;
using UnityEngine;
using UnityEngine.UI;


public class AdvisorUIController : MonoBehaviour
{
    // Current Displayed List
    private enum ListMode
    {
        General,
        Patients
    }
    /// <summary>
    /// Selects which lists Refresh fills: General covers regular blocked patients, complaints and
    /// hospital alerts, and Patients covers special, VIP and dialog-blocked patients.
    /// </summary>
    private ListMode currentListMode = ListMode.General;

    /// <summary>
    /// Item pools. Each is replaced with a new list in Start, so anything assigned in the inspector
    /// is dropped, and the Hide methods need these lists built before Refresh runs.
    /// </summary>
    public List<PatientListItem> SpecialPatientListItems;
    public List<PatientListItem> DialogBlockedPatientListItems;
    public List<PatientListItem> BlockedPatientListItems; // regular block patient list
    public List<PatientThoughtListItem> ThoughtListItems;
    public List<HospitalAlertListItem> AlertListItems;

    public GameObject ListsParent;

    public Button AlertsButton;
    public Button PatientAlertsButton;

    public GameObject AlertsCountBubble;
    public TMPro.TextMeshProUGUI AlertsCountText;

    public GameObject PatientAlertsCountBubble;
    public TMPro.TextMeshProUGUI PatientAlertsCountText;

    /// <summary>
    /// Counts from the last UpdateStep. They start at zero, so the first non-zero count plays the
    /// received animation.
    /// </summary>
    private int previousAlertsCount;
    private int previousPatientAlertsCount;

    public UIElement AdvisorListDrawer;
    public TMPro.TextMeshProUGUI HeadlineText;

    public void Start()
    {
        if(HeadlineText != null)
        {
            HeadlineText.text = LocalizationManager.GetText("ADVISOR_UI_HEADLINE_TEXT");
        }

        // The order of creation sets the sibling order under ListsParent: special items first,
        // then dialog-blocked, regular blocked, thoughts and alerts.
        CreateSpecialPatientItems();
        CreateBlockedPatientItems();
        CreatePatientThoughtItems();
        CreateAlertListItems();
    }

    #region ListItem Creation

    private void CreateSpecialPatientItems()
    {
        // One item per allowed special patient. RefreshSpecialPatientsList adds more when special
        // and VIP patients together outnumber the pool.
        int maxSpecialPatientsInHospital = GalvoviaSettings.MaxSpecialPatientsInHospital;
        SpecialPatientListItems = new List<PatientListItem>();

        for(int i = 0; i < maxSpecialPatientsInHospital; i++)
        {
            CreateSpecialPatientItem();
        }
    }

    private void CreateSpecialPatientItem()
    {
        GameObject uiItem = GameObject.Instantiate(ResourcesManager.Instance.SpecialPatientListItemPrefab);
        // Passing false keeps the prefab's local position, rotation and scale instead of its world
        // placement, so the item fits the list layout.
        uiItem.transform.SetParent(ListsParent.transform, false);
        SpecialPatientListItem specialItem = uiItem.GetComponent<SpecialPatientListItem>();
        // Stored as the base PatientListItem so the shared RefreshPatientsList can fill it.
        SpecialPatientListItems.Add(specialItem);
    }


    private void CreateBlockedPatientItems()
    {
        // Dialog blocked items
        int numDialogItems = GalvoviaSettings.InitialNumberOfDialogBlockedPatients;
        DialogBlockedPatientListItems = new List<PatientListItem>();

        for(int i = 0; i < numDialogItems; i++)
        {
            CreateDialogBlockedPatientListItem();
        }


        // Regular Blocked
        int maxBlockedPatients = GalvoviaSettings.MaxNumberOfBlockedPatients;

        // Dialog items start at an initial count and can grow on demand. Regular blocked items are
        // created once at the maximum and never grow.
        BlockedPatientListItems = new List<PatientListItem>();

        for(int i = 0; i < maxBlockedPatients; i++)
        {
            GameObject uiItem = GameObject.Instantiate(ResourcesManager.Instance.BlockedPatientListItemPrefab);
            uiItem.transform.SetParent(ListsParent.transform, false);
            BlockedPatientListItem blockedItem = uiItem.GetComponent<BlockedPatientListItem>();
            BlockedPatientListItems.Add(blockedItem);
        }
    }

    /// <summary>
    /// The default of -1 leaves the new item last among ListsParent's children. Any other value
    /// places it four positions past that index; for example, 3 special and 2 dialog items give
    /// index 5 and a final position of 9.
    /// </summary>
    private void CreateDialogBlockedPatientListItem(int siblingIndex = -1)
    {
        GameObject uiItem = GameObject.Instantiate(ResourcesManager.Instance.BlockedPatientListItemPrefab);
        uiItem.transform.SetParent(ListsParent.transform, false);

        if(siblingIndex > -1)
        {
            uiItem.transform.SetSiblingIndex(siblingIndex + 4);
        }

        BlockedPatientListItem blockedItem = uiItem.GetComponent<BlockedPatientListItem>();
        DialogBlockedPatientListItems.Add(blockedItem);
    }

    private void CreatePatientThoughtItems()
    {
        // Fixed pool of 20, so RefreshComplaintsList shows at most 20 thought types and drops the
        // rest.
        int count = 20;

        ThoughtListItems = new List<PatientThoughtListItem>();

        for(int i = 0; i < count; i++)
        {
            GameObject uiItem = GameObject.Instantiate(ResourcesManager.Instance.PatientThoughtListItemPrefab);
            uiItem.transform.SetParent(ListsParent.transform, false);
            PatientThoughtListItem thoughtItem = uiItem.GetComponent<PatientThoughtListItem>();
            ThoughtListItems.Add(thoughtItem);
        }
    }

    private void CreateAlertListItems()
    {
        // Fixed pool of 5, so only the first five hospital alerts are listed.
        int count = 5;

        AlertListItems = new List<HospitalAlertListItem>();

        for(int i = 0; i < count; i++)
        {
            GameObject uiItem = GameObject.Instantiate(ResourcesManager.Instance.HospitalAlertListItemPrefab);
            uiItem.transform.SetParent(ListsParent.transform, false);
            HospitalAlertListItem alertItem = uiItem.GetComponent<HospitalAlertListItem>();
            AlertListItems.Add(alertItem);
        }
    }
    #endregion

    #region Data Updates

    public void Refresh()
    {
        // Nothing is hidden or redrawn while GameLoopController.ShouldRunUpdate returns false.
        if(!GameLoopController.ShouldRunUpdate())
        {
            return;
        }

        // Every item of both modes is hidden first, so after a mode switch no rows of the other
        // mode stay visible.
        HideUnusedListItems();

        // refresh the active list
        if(currentListMode == ListMode.General)
        {
            RefreshRegularBlockedPatientsList();
            RefreshComplaintsList();
            RefreshAlertsList();
        }
        else
        {
            RefreshSpecialPatientsList();
            RefreshDialogPatientsList();
        }
    }

    private void HideUnusedListItems()
    {
        HideSpecialAndDialogPatients();
        HideBlockedPatients();
        HidePatientThoughts();
        HideAlerts();
    }

    private void HideSpecialAndDialogPatients()
    {
        for(int i = 0; i < SpecialPatientListItems.Count; i++)
        {
            SpecialPatientListItems[i].gameObject.SetActive(false);
        }

        for(int i = 0; i < DialogBlockedPatientListItems.Count; i++)
        {
            DialogBlockedPatientListItems[i].gameObject.SetActive(false);
        }
    }

    private void HideBlockedPatients()
    {
        for(int i = 0; i < BlockedPatientListItems.Count; i++)
        {
            BlockedPatientListItems[i].gameObject.SetActive(false);
        }
    }

    private void HidePatientThoughts()
    {
        for(int i = 0; i < ThoughtListItems.Count; i++)
        {
            ThoughtListItems[i].gameObject.SetActive(false);
        }
    }

    private void HideAlerts()
    {
        for(int i = 0; i < AlertListItems.Count; i++)
        {
            AlertListItems[i].gameObject.SetActive(false);
        }
    }

    private void RefreshComplaintsList()
    {
        var thoughts = PatientThoughtManager.Instance.AllThoughts;

        if(thoughts == null)
        {
            return;
        }

        // Keeps only types with at least one alert thought, in the order the dictionary's keys
        // enumerate; that order becomes the row order.
        List<ThoughtType> validThoughtTypes = new List<ThoughtType>();
        foreach(ThoughtType type in thoughts.Keys)
        {
            int count = PatientThoughtManager.Instance.GetPatientAlertThoughtsCount(type);

            if(count > 0) // We only want to display categories that have valid data
            {
                validThoughtTypes.Add(type);
            }
        }


        int uiItemIndex = 0;

        // Set the ones that still have valid data
        for(; uiItemIndex < validThoughtTypes.Count && uiItemIndex < ThoughtListItems.Count; uiItemIndex++)
        {
            PatientThoughtListItem listItem = ThoughtListItems[uiItemIndex];

            if(listItem == null)
            {
                continue;
            }

            listItem.Init(validThoughtTypes[uiItemIndex]);
            listItem.gameObject.SetActive(true);
        }

        // Disable all the unused ones
        for(; uiItemIndex < ThoughtListItems.Count; uiItemIndex++)
        {
            PatientThoughtListItem listItem = ThoughtListItems[uiItemIndex];

            if(listItem == null)
            {
                continue;
            }

            listItem.gameObject.SetActive(false);
        }
    }

    private void RefreshSpecialPatientsList()
    {
        // Capacity is preset to the combined count. Special patients come first and VIP patients
        // after them, which is also the row order.
        List<Patient> patientsList = new List<Patient>(PersonManager.SpecialPatientCount + PersonManager.VipPatientCount);

        patientsList.AddRange(PersonManager.SpecialPatientsInHospital);
        patientsList.AddRange(PersonManager.VipPatientsInHospital);
        
        // Grows the pool until there is one item per patient, so no patient is left without a row.
        // New items are appended after all existing children of ListsParent.
        while(patientsList.Count > SpecialPatientListItems.Count)
        {
            CreateSpecialPatientItem();
        }

        RefreshPatientsList(patientsList, SpecialPatientListItems);
    }

    private void RefreshDialogPatientsList()
    {
        List<Patient> blockedPatients = PatientBlockerManager.Instance.GetBlockedPatientsWithBlockerType(PatientBlockerManager.DialogBlockerTypes);

        // Remove any patients that have already been cured or admitted
        for(int i = blockedPatients.Count - 1; i >= 0; i--)
        {
            Patient p = blockedPatients[i];
            if(p.IsCuredSuccessfully || p.PatientClass == PatientClass.Vip)
            {
                blockedPatients.Remove(p);
            }
        }

        // Because the test is >=, the pool ends at least one item larger than the patient list;
        // for example, 4 patients and 4 items create one more, giving 5. The sibling index comes
        // from the current counts, so each new item lands after the existing dialog items.
        while(blockedPatients.Count >= DialogBlockedPatientListItems.Count)
        {
            int siblingIndex = SpecialPatientListItems.Count + DialogBlockedPatientListItems.Count;
            CreateDialogBlockedPatientListItem(siblingIndex);
        }

        RefreshPatientsList(blockedPatients, DialogBlockedPatientListItems);
    }

    private void RefreshRegularBlockedPatientsList()
    {
        // The regular blocked pool has a fixed size, so patients beyond MaxNumberOfBlockedPatients
        // get no row.
        List<Patient> blockedPatients = PatientBlockerManager.Instance.GetBlockedPatientsWithBlockerType(PatientBlockerManager.RegularBlockerTypes);
        RefreshPatientsList(blockedPatients, BlockedPatientListItems);
    }


    /// <summary>
    /// Shared filler in which row i shows patient i, up to the shorter of the two lists. A null
    /// patient is skipped and its row keeps its previous state, which is hidden when called through
    /// Refresh.
    /// </summary>
    private void RefreshPatientsList(List<Patient> blockedPatients, List<PatientListItem> uiItems)
    {
        int uiItemIndex = 0;

        // Set the ones that still have valid data
        for(; uiItemIndex < blockedPatients.Count && uiItemIndex < uiItems.Count; uiItemIndex++)
        {
            Patient blockedPatient = blockedPatients[uiItemIndex];
            PatientListItem listItem = uiItems[uiItemIndex];

            if(blockedPatient == null)
            {
                continue;
            }

            listItem.Init(blockedPatient);
            listItem.gameObject.SetActive(true);
        }
        

        // Disable all the unused ones
        for(; uiItemIndex < BlockedPatientListItems.Count; uiItemIndex++)
        {
            PatientListItem listItem = BlockedPatientListItems[uiItemIndex];

            if(listItem == null)
            {
                continue;
            }

            listItem.gameObject.SetActive(false);
        }
    }

    private void RefreshAlertsList()
    {
        int uiItemIndex = 0;

        // Shows alert i in row i, up to the smaller of the five items and the manager's alert
        // count. The loop below hides the remaining rows.
        for(; uiItemIndex < AlertListItems.Count && uiItemIndex < HospitalAlertManager.Instance.Alerts.Count; uiItemIndex++)
        {
            HospitalAlertListItem listItem = AlertListItems[uiItemIndex];

            if(listItem == null)
            {
                continue;
            }

            listItem.Init(HospitalAlertManager.Instance.Alerts[uiItemIndex]);
            listItem.gameObject.SetActive(true);
        }

        // Disable all the unused ones
        for(; uiItemIndex < AlertListItems.Count; uiItemIndex++)
        {
            HospitalAlertListItem listItem = AlertListItems[uiItemIndex];

            if(listItem == null)
            {
                continue;
            }

            listItem.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Touches only the two tab buttons, not the drawer lists, and unlike Refresh has no
    /// ShouldRunUpdate guard.
    /// </summary>
    public void UpdateStep()
    {
        UpdateGeneralAlertsButton();
        UpdatePatientAlertsButton();
    }

    #region General Alerts (top tab button)

    private void UpdateGeneralAlertsButton()
    {
        int count = GetGeneralAlertsCount();

        if(AlertsButton != null)
        {
            // The button is hidden at zero and shown otherwise. The count text is written even
            // while the button is hidden.
            AlertsButton.gameObject.SetActive(count > 0);
        }

        if(AlertsCountText != null)
        {
            AlertsCountText.text = count.ToString();
        }

        // Only a rise plays the animation: going from 2 to 3 plays it, while 3 to 2 or 3 to 3 do
        // not. The stored value is updated in every case.
        if(count > previousAlertsCount)
        {
            PlayAlertReceivedAnim();
        }

        previousAlertsCount = count;
    }

    private int GetGeneralAlertsCount()
    {
        int complaintsCount = PatientThoughtManager.Instance.GetTotalAlertThoughtCount();
        int blockedCount    = PatientBlockerManager.Instance.GetRegularBlockedPatientsCount();
        int hospitalCount   = HospitalAlertManager.Instance.Alerts.Count;

        // The sum matches the three lists drawn in General mode.
        return complaintsCount + blockedCount + hospitalCount;
    }
    #endregion

    #region Patient Alerts (left Tab button)

    private void UpdatePatientAlertsButton()
    {
        int count = GetPatientAlertsCount();

        if(PatientAlertsButton != null)
        {
            PatientAlertsButton.gameObject.SetActive(count > 0);
        }

        if(PatientAlertsCountText != null)
        {
            PatientAlertsCountText.text = count.ToString();
        }

        if(count > previousPatientAlertsCount)
        {
            PlayPatientAlertReceivedAnim();
        }

        previousPatientAlertsCount = count;
    }

    /// <summary>
    /// Starts from the dialog-blocked, special and VIP counts, then subtracts one for each cured
    /// special patient and one for each VIP that is cured or blocked. For example, 3
    /// dialog-blocked, 2 special with 1 cured and 1 blocked VIP give 3 - 1 - 1 + 2 + 1 = 4. Null
    /// entries are skipped.
    /// </summary>
    private int GetPatientAlertsCount()
    {
        int dialogCount      = PatientBlockerManager.Instance.GetDialogBlockedPatientsCount();
        int specialCount     = PersonManager.SpecialPatientCount;
        int vipPatientCount  = PersonManager.VipPatientCount;

        for(int i = 0; i < PersonManager.SpecialPatientCount; i++)
        {
            Patient p = PersonManager.SpecialPatientsInHospital[i];

            if(p != null)
            {
                if(p.IsCuredSuccessfully)
                {
                    dialogCount--;
                }
            }
        }

        for(int i = 0; i < PersonManager.VipPatientCount; i++)
        {
            Patient p = PersonManager.VipPatientsInHospital[i];

            if(p != null)
            {
                if(p.IsCuredSuccessfully || p.CurrentPatientState == Patient.PatientState.Blocked)
                {
                    dialogCount--;
                }
            }
        }

        return dialogCount + specialCount + vipPatientCount;
    }
    #endregion

    #endregion

    #region Animations
    private void PlayAlertReceivedAnim()
    {
        // Calls UIUtil.StartStopDoTweenAnim with true on the DOTweenAnimation of the button and of
        // its count bubble. Both components are looked up on every call.
        UIUtil.StartStopDoTweenAnim(AlertsButton.GetComponent<DG.Tweening.DOTweenAnimation>(), true);
        UIUtil.StartStopDoTweenAnim(AlertsCountBubble.GetComponent<DG.Tweening.DOTweenAnimation>(), true);
    }

    private void PlayPatientAlertReceivedAnim()
    {
        UIUtil.StartStopDoTweenAnim(PatientAlertsButton.GetComponent<DG.Tweening.DOTweenAnimation>(), true);
        UIUtil.StartStopDoTweenAnim(PatientAlertsCountBubble.GetComponent<DG.Tweening.DOTweenAnimation>(), true);
    }
    #endregion

    #region Event Handling
    /// <summary>
    /// Hiding sets the display mode to None and clears any thought bubbles opened from the
    /// complaints list. Showing sets Alerts and refreshes the lists before the drawer element
    /// itself is shown; the drawer is shown or hidden in both cases.
    /// </summary>
    public void ToggleVisibility(bool flag)
    {
        if(flag == false)
        {
            UIStateManager.DisplayMode = UIDisplayMode.None;
            PatientThoughtDisplayManager.Instance.HideThoughtBubbles();
            
        }
        else
        {
            UIStateManager.DisplayMode = UIDisplayMode.Alerts;
            Refresh();
        }

        UIUtil.ShowHideUiElement(AdvisorListDrawer, flag);
    }

    public void ShowGeneralAlerts()
    {
        // The mode must be set before ToggleVisibility because the Refresh inside it reads
        // currentListMode.
        currentListMode = ListMode.General;
        ToggleVisibility(true);
    }

    public void ShowPatientAlerts()
    {
        currentListMode = ListMode.Patients;
        ToggleVisibility(true);
    }
    #endregion

    #region DrawerInterface
    public void OnShow()
    {
        // The info dialog appears only if it was never marked shown and no guided tutorial is
        // active. The flag is set on every show, so if the drawer is first opened during the
        // tutorial, the dialog never appears later.
        bool hasDismissedInfo = PlayerPrefsManager.GetIsInfoDialogShown(PlayerPrefsManager.AlertInfoDialogShownKey);
        if(!hasDismissedInfo && !TutorialManager.Instance.IsGuidedTutorialActive)
        {
            GenericAdvisorDialog.Instance.ShowAlertsInfoDialog();
        }

        PlayerPrefsManager.SetIsInfoDialogShown(PlayerPrefsManager.AlertInfoDialogShownKey, true);
    }
    public void OnHide()
    {

    }

    #endregion

}
