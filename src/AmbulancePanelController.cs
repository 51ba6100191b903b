/*
 * Drives one vehicle panel and the matching vehicles in the world, with ambulance labels when
 * GeneratorType is Special and helicopter labels otherwise. Awake gathers the child slot items and
 * tags them with the type, Start writes the localized labels, and HospitalLoadingFinished fetches
 * the generator; FixedUpdate does nothing until then. After that, each fixed step uncovers one
 * world vehicle per generator slot and, unless the generator is locked, passes each slot item its
 * generator slot. ToggleVisibility chooses between the locked panel and the contents panel.
 */
using System.Collections.Generic;
using DG.Tweening;
using DoozyUI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AmbulancePanelController : MonoBehaviour
{
    public TextMeshProUGUI PanelTitle;

    private List<AmbulanceSlotUIItem> ambulanceSlots;

    public UIElement BlackMask;
    public UIElement LockedPanel;
    public TextMeshProUGUI LockedPanelHeadline;
    public TextMeshProUGUI LockedPanelInfoText;
    public TextMeshProUGUI LockedPanelRequiredLevelText;

    public UIElement ContentsPanel;
    public GameObject AmbulanceSlotsParent;

    private bool isVisible;

    public GameObject[] Ambulances;
    public GameObject[] CoveredAmbulances;

    private SpecialPatientGenerator patientGenerator;
    public PatientClass GeneratorType;

    void Awake() 
    {
        if(AmbulanceSlotsParent != null)
        {
            ambulanceSlots = new List<AmbulanceSlotUIItem>();
            // Slot items are collected in hierarchy order, skipping inactive ones. That index is
            // the one UpdateListItems pairs with the generator's slot index.
            AmbulanceSlotUIItem[] slots = AmbulanceSlotsParent.GetComponentsInChildren<AmbulanceSlotUIItem>();
            ambulanceSlots.AddRange(slots);
        }

        for(int i = 0; i < ambulanceSlots.Count; i++)
        {
            if(ambulanceSlots[i] != null)
            {
                ambulanceSlots[i].SetSlotType(GeneratorType);
            }
        }
    }

    void Start()
    {
        UpdateBasicLabels();
    }

    private void UpdateBasicLabels()
    {
        UpdatePanelTitle();
        UpdateLockedInfoText();
        UpdateLockedLevelRequiredText();
    }

    private void UpdatePanelTitle()
    {
        string panelTitle = string.Empty;

        // Any class other than Special gets the helicopter title. The locked panel's headline
        // reuses the same title.
        if(GeneratorType == PatientClass.Special)
        {
            panelTitle = LocalizationManager.GetText("UI_AMBULANCE_TITLE_TEXT");
        }
        else
        {
            panelTitle = LocalizationManager.GetText("UI_HELICOPTER_TITLE_TEXT");
        }

        if(PanelTitle != null)
        {
            PanelTitle.text = panelTitle;
        }

        if(LockedPanelHeadline != null)
        {
            LockedPanelHeadline.text = panelTitle;
        }
    }

    private void UpdateLockedInfoText()
    {
        if(LockedPanelInfoText != null)
        {
            string lockedText = string.Empty;

            if(GeneratorType == PatientClass.Vip)
            {
                lockedText = LocalizationManager.GetText("UI_HELICOPTER_GAMEPLAY_LOCKED_TEXT");
            }
            else
            {
                lockedText = LocalizationManager.GetText("UI_AMBULANCE_GAMEPLAY_LOCKED_TEXT");
            }

            LockedPanelInfoText.text = lockedText;
        }
    }

    private void UpdateLockedLevelRequiredText()
    {
        if(LockedPanelRequiredLevelText != null)
        {
            string alertString = string.Empty;
            string baseText = LocalizationManager.GetText("GENERIC_ALERT_LOCKED_REACHLEVEL");
            
            int levelRequired = 0;

            // The shown level is the display form of the unlock level from settings. It is
            // formatted into the localized text and colored yellow.
            if(GeneratorType == PatientClass.Special)
            {
                levelRequired = PlayerProfile.GetUserDisplayLevel(GalvoviaSettings.AmbulanceUnlockLevel);
            }
            else
            {
                levelRequired = PlayerProfile.GetUserDisplayLevel(GalvoviaSettings.HelicopterUnlockLevel);
            }

            alertString = string.Format(baseText, levelRequired);
            LockedPanelRequiredLevelText.text = UIUtil.GetColoredText(Constants.HexColorYellow, alertString);
        }
    }

    /// <summary>
    /// Must run before the panel is shown, because ToggleVisibility(true) and the click handlers
    /// use patientGenerator without a null check.
    /// </summary>
    public void HospitalLoadingFinished()
    {
        patientGenerator = SpecialPatientGenerator.GetGenerator(GeneratorType);
    }

    public void FixedUpdate()
    {
        if(!GameLoopController.ShouldRunUpdate() || patientGenerator == null)
        {
            return;
        }

        bool isLocked = patientGenerator.IsGeneratorLocked();

        // World vehicles are updated even while the generator is locked; only the slot list is
        // skipped.
        UpdateAmbulanceWorldObjects();

        if(isLocked)
        {
            // Early out if the generator is locked, since there is nothing to display in that case
            return;
        }

        UpdateListItems();

    }

    /// <summary>
    /// Pairs below the generator's slot count show the uncovered vehicle, and later pairs show the
    /// covered one. For example, 2 slots and 4 pairs uncover pairs 0 and 1 and cover pairs 2 and 3.
    /// </summary>
    public void UpdateAmbulanceWorldObjects()
    {
        int numAmbulances = patientGenerator.GetAmbulanceSlotsCount();

        int numValidAmbulances = Ambulances.Length;
        int numValidCoveredAmbulances = CoveredAmbulances.Length;

        int i = 0;
        for(; i < numAmbulances; i++)
        {
            if(i < numValidAmbulances && Ambulances[i] != null && CoveredAmbulances[i] != null)
            {
                Ambulances[i].gameObject.SetActive(true);
                CoveredAmbulances[i].gameObject.SetActive(false);
            }
        }

        for(; i < numValidCoveredAmbulances; i++)
        {
            if(Ambulances[i] != null && CoveredAmbulances[i] != null)
            {
                Ambulances[i].gameObject.SetActive(false);
                CoveredAmbulances[i].gameObject.SetActive(true);
            }
        }
    }

    public void UpdateListItems()
    {
        if(ambulanceSlots != null)
        {
            for(int i = 0; i < ambulanceSlots.Count; i++)
            {
                // Slot item i is handed generator slot i on every fixed step.
                AmbulanceSlot slot = patientGenerator.GetAmbulanceSlot(i);
                ambulanceSlots[i].UpdateStep(slot);
            }
        }
    }
    
    public void UnlockNewSlotClicked()
    {
        int diamondsUsed = patientGenerator.TryUnlockNewSlot();

        // The analytics event is sent only when the unlock spent diamonds.
        if(diamondsUsed > 0)
        {
            AnalyticsManager.SendOnlineAnalytics("D_AmbulanceSlotUnlocked", AnalyticsManager.DiamondCostDictionary(diamondsUsed));
        }        
    }

    public void GoToMapButtonClicked()
    {
        UIController.Instance.CityUIController.ShowCityButtonClicked();
    }
    
    public void ToggleVisibility(bool flag)
    {
        // For a VIP panel, when CheckVIPTutorialStart returns true the panel is not opened, and
        // the mask and panels keep their current state.
        if(flag && GeneratorType == PatientClass.Vip && TutorialActionManager.CheckVIPTutorialStart())
        {
            return;
        }

        UIUtil.ShowHideUiElement(BlackMask, flag);

        if(flag)
        {
            bool isLocked = patientGenerator.IsGeneratorLocked();
            UIUtil.ShowHideUiElement(LockedPanel, isLocked);
            UIUtil.ShowHideUiElement(ContentsPanel, !isLocked);
        }
        else
        {
            UIUtil.ShowHideUiElement(LockedPanel, false);
            UIUtil.ShowHideUiElement(ContentsPanel, false);
        }

        // The main left and right buttons are hidden while the panel is open and shown again when
        // it closes.
        UIController.Instance.ToggleMainLeftRightButtons(!flag);
    }

    public void OnShow()
    {
        isVisible = true;
    }
    public void OnHide()
    {
        isVisible = false;
    }
}
