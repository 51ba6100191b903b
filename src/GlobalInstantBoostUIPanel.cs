/*
 * Shows the global instant booster slot, a booster selection list and the chosen booster's health
 * and happiness boosts, and keeps the parent patient overview's list in step. Refresh binds the
 * slot UI to the hospital's instant booster slot before it redraws the list and the effects. A
 * list click refreshes the slot and the effects, then the patient list. OnHide unequips the slot
 * before it refreshes that list.
 */
using DoozyUI;
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class GlobalInstantBoostUIPanel : MonoBehaviour
{
    [SerializeField]
    TextMeshProUGUI patientHealthEffect;
    [SerializeField]
    TextMeshProUGUI patientHappinessEffect;


    public EquippableItemsListPanel boosterSelectionList;    
    
    [SerializeField]
    GlobalInstantBoosterSlotUIItem instantBoosterSlot;

    /// <summary>
    /// The patient overview found among the parents in Start. It is told to refresh its patient
    /// list when the chosen booster changes or the panel hides.
    /// </summary>
    PatientOverviewUIController parent;

    [SerializeField]
    TextMeshProUGUI effectsPanelTitle;

    [SerializeField]
    TextMeshProUGUI affectedIllnessesTitle;

    void Start ()
    {
        // The clicked item type is ignored, because BoosterListItemClicked reads the current
        // equipment back from the slot.
        Action<WarehouseItemType> onBoosterListItemClick = (itemType) =>{BoosterListItemClicked();};
        boosterSelectionList.AddOnClickAction (onBoosterListItemClick);

        parent = GetComponentInParent<PatientOverviewUIController>();
        if (parent == null)
        {
            Debug.LogError("Global instant boost panel couldn't find patient overview controller in parent object!");
        }

        RefreshLocalizedLabels();
    }

    void RefreshLocalizedLabels()
    {
        effectsPanelTitle.text = LocalizationManager.GetText("UI_GLOBAL_BOOSTERS_EFFECTS_TITLE");
        affectedIllnessesTitle.text = UIUtil.GetColoredText(Constants.HexColorYellow, LocalizationManager.GetText("UI_GLOBAL_BOOSTERS_AFFECTED_ILLNESSES_TITLE"));
    }

    void LinkToSlot()
    {
        if (instantBoosterSlot != null)
        {
            instantBoosterSlot.Init(HospitalGlobalEffects.Instance.InstantBoosterSlot);
        }
    }

    public void Refresh()
    {
        // Binding comes first so the list and the effect labels below read the global slot rather
        // than whatever the slot UI held before.
        LinkToSlot();
        RefreshBoostersList();
        RefreshCurrentBoosterEffects();
        instantBoosterSlot.Refresh();
    }

    void RefreshBoostersList()
    {
        if (boosterSelectionList == null)
        {
            return;
        }

        boosterSelectionList.Refresh(instantBoosterSlot);
    }

    void RefreshCurrentBoosterEffects ()
    {
        if (instantBoosterSlot == null) return;

        bool hasBooster = instantBoosterSlot.HasEquipment();
        if (!hasBooster) return;

        if (patientHealthEffect != null) 
        {
            float healthBoost = GlobalBoosterDefinition.GetPatientInstantHealthBoost (instantBoosterSlot.GetCurrentEquipment());
            patientHealthEffect.transform.parent.gameObject.SetActive (healthBoost > 0);            
            // Values are shown as given, not scaled, so 12.5 becomes "+12.5 %". The #.# pattern
            // drops leading zeros, so 0.5 prints as "+.5 %".
            string increaseLabel = string.Format ("+{0:#.#} %", healthBoost);
            patientHealthEffect.text = increaseLabel;
        }

        if (patientHappinessEffect != null) 
        {
            float happinessBoost = GlobalBoosterDefinition.GetPatientInstantHappinessBoost (instantBoosterSlot.GetCurrentEquipment());
            patientHappinessEffect.transform.parent.gameObject.SetActive (happinessBoost > 0);            
            string increaseLabel = string.Format ("+{0:#.#} %", happinessBoost);
            patientHappinessEffect.text = increaseLabel;
        }
    }

    public List<Patient> GetCurrentBoosterTargets()
    {
        // Returns null, not an empty list, when there is no slot UI, no underlying slot or nothing
        // equipped, so callers must handle null.
        if (instantBoosterSlot == null || instantBoosterSlot.Slot == null)
            return null;
            
        WarehouseItemType boostItemType = instantBoosterSlot.Slot.GetCurrentEquipment ();
        if (boostItemType == WarehouseItemType.None)
            return null;

        var treatmentTargets = HospitalGlobalEffects.Instance.GetInstantBoosterTargetedPatients(boostItemType);
        return treatmentTargets;
    }

    public void BoosterListItemClicked ()
    {
        instantBoosterSlot.Refresh();
        RefreshCurrentBoosterEffects();        

        if (parent != null)
        {
            parent.RefreshPatientList ();
            // This runs after instantBoosterSlot.Refresh, which set the boost button from
            // warehouse stock, so it can only turn the button off, never on.
            if (parent.PatientsShown == 0 && instantBoosterSlot != null)
            {
                // If there are no patients matching the selected booster type, disable the boosting button
                instantBoosterSlot.ToggleBoostButton(false);
            }
        }
    }

    public void ToggleVisibility(bool flag)
    {
        UIElement uiElement = GetComponent<UIElement> ();
        UIUtil.ShowHideUiElement (uiElement, flag);
    }      

    public void OnShow ()
    {
        // The first entry is selected before Refresh so the slot and the effects show a booster
        // straight away. The scroll position is then reset to the start.
        boosterSelectionList.SelectListItem (0);
        Refresh ();        
        ScrollRect scrollRect = boosterSelectionList.GetComponentInChildren<ScrollRect>();
        if (scrollRect != null)
        {
            scrollRect.horizontalNormalizedPosition = 0f;
        }

        parent.RefreshPatientListTitle (true);
    }

    public void OnHide ()
    {
        if (instantBoosterSlot != null && instantBoosterSlot.Slot != null)
        {
            // Unequipping means the patient list is refreshed with no booster equipped, and the
            // next OnShow selects the first entry again.
            instantBoosterSlot.Slot.UnequipItem ();
        }
        
        parent.RefreshPatientList();
    }    
}
