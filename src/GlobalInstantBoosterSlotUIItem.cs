/*
 * Slot UI for the global instant booster. Besides the base slot display, it shows the booster's
 * description and target illnesses, and either an apply button or a produce button depending on
 * warehouse stock. Applying activates the booster, keeps the same type equipped, notifies
 * listeners and the parent patient overview, plays a sound and redraws. Producing opens the
 * crafting screen and hides the patient overview.
 */
using DoozyUI;
using UnityEngine;

public class GlobalInstantBoosterSlotUIItem : EquipmentSlotUIItem
{
    public GameObject NoItemPanel;

    public GameObject ActivateBoostButton;
    public GameObject ProduceBoostButton;
    public TMPro.TextMeshProUGUI EquipmentDesc;

    public TMPro.TextMeshProUGUI BoostButtonText;
    public TMPro.TextMeshProUGUI ProduceButtonText;
    public TMPro.TextMeshProUGUI TargetIllnessesList;

    GlobalInstantBoosterSlot boosterSlot;

    public override void Init(IEquipmentSlot slot)
    {
        base.Init (slot);
        // The same slot is kept under its concrete type for the booster calls. It is null if the
        // slot passed in is not a GlobalInstantBoosterSlot.
        boosterSlot = slot as GlobalInstantBoosterSlot;
    }   

    public override void Refresh ()
    {
        base.Refresh();
        RefreshButtonLabels();
        RefreshBoostButton();
        RefreshTargetIllnesses();
        UpdateEquipmentDesc();
    }

    void RefreshButtonLabels()
    {
        if (BoostButtonText != null)
        {
            string activateBoostText = LocalizationManager.GetText("UI_GLOBAL_BOOSTERS_APPLY_BUTTON_LABEL");
            BoostButtonText.text = activateBoostText;
        }

        if (ProduceButtonText != null)
        {
            string produceBoosterText = LocalizationManager.GetText("UI_CRAFTING_INFO_BUTTON_TEXT");
            ProduceButtonText.text = produceBoosterText;
        }
    }

    void UpdateEquipmentDesc ()
    {
        if (EquipmentDesc != null) 
        {   
            string equipmentDescText = string.Empty;       
            if (Slot.HasEquipment ()) 
            {
                WarehouseItemType equipmentType = Slot.GetCurrentEquipment ();
                equipmentDescText = WarehouseItemDefinition.GetItemDescription (equipmentType);
            }
            
            EquipmentDesc.text = equipmentDescText;            
        }
    }

    void RefreshTargetIllnesses()
    {
        // When nothing is equipped, the method returns without clearing the text, so the list
        // keeps the previous booster's illnesses.
        if (!Slot.HasEquipment() || TargetIllnessesList == null)
        {
            return;
        }
        
        System.Text.StringBuilder sb = new System.Text.StringBuilder();

        var illnessTargets = GlobalBoosterDefinition.GetInstantBoosterIllnesses(Slot.GetCurrentEquipment());
        // Each illness name goes on its own line, with a trailing newline, so two targets give
        // "A\nB\n".
        for (int i = 0; i < illnessTargets.Count; i++)
        {
            sb.Append(IllnessManager.GetIllnessByType(illnessTargets[i]).Name);
            sb.Append("\n");
        }

        TargetIllnessesList.text = sb.ToString();
    }

    void RefreshBoostButton ()
    {
        WarehouseItemType boostItemType = boosterSlot.GetCurrentEquipment();
        // Exactly one of the two buttons is shown. With stock 0 the produce button appears, and
        // with stock 1 or more the apply button appears.
        bool hasBoosterInInventory = Warehouse.PlayerWarehouse.GetItemStocks (boostItemType) > 0;

        ToggleBoostButton(hasBoosterInInventory);
        ToggleProduceButton(!hasBoosterInInventory);
    }

    public void ToggleBoostButton(bool flag)
    {
        if (ActivateBoostButton != null) 
        {
            ActivateBoostButton.gameObject.SetActive (flag);
        }
    }

    public void ToggleProduceButton(bool flag)
    {
        if (ProduceBoostButton != null) 
        {
            ProduceBoostButton.gameObject.SetActive (flag);
        }
    }

    public void ActivateBoostButtonClicked()
    {
        if(!boosterSlot.HasEquipment())
        {
            return;
        }

        WarehouseItemType boostItemType = boosterSlot.GetCurrentEquipment();
        
        bool activatedBooster = boosterSlot.ActivateBooster();
        
        // If activation left the slot empty, the same type is equipped again. The slot then keeps
        // showing the booster just used, and the apply button can be pressed again while stock
        // remains.
        if (!boosterSlot.HasEquipment())
        {
            boosterSlot.EquipItem(boostItemType);
        }

        // onEquipItemAction is the inherited equip listener. It is invoked after the re-equip so
        // listeners see the booster still in place.
        if (onEquipItemAction != null) 
        {
            onEquipItemAction (this);
        }

        PatientOverviewUIController patientCtrl = GetComponentInParent<PatientOverviewUIController>();
        if (patientCtrl != null)
        {
            patientCtrl.BoosterItemActivated(boostItemType);
        }
        
        AudioManager.Instance.PlaySoundFX(AudioManager.SoundFXType.PatientHealed);
        Refresh();
    }

    public void ProduceBoosterButtonClicked()
    {
        UIController.Instance.CraftingUIController.OpenCraftingInstantBoostersClicked(true);
        UIController.Instance.PatientOverviewController.ToggleVisibility (false);
    }
}
