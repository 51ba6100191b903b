/*
 * Connects the booster selection list to the timed boost panel and drives both as this UI element
 * is shown or hidden. A list click is passed on only while an equipment slot is selected, so a
 * slot must be clicked before a list choice does anything. OnShow and OnHide make paired camera
 * calls, so they are meant to run in matching pairs.
 */
using DoozyUI;
using System;
using UnityEngine;

public class GlobalEffectsUIController : MonoBehaviour
{
    [SerializeField]
    GlobalTimedBoostUIPanel TimedBoostPanel;    

    public EquippableItemsListPanel boosterSelectionList;

    void Start ()
    {
        Action<WarehouseItemType> onBoosterListItemClick = (itemType) =>{OnEquippableItemsListClick (itemType);};
        boosterSelectionList.AddOnClickAction (onBoosterListItemClick);        

        if (TimedBoostPanel != null)
        {
            TimedBoostPanel.Init(this);
        }               
    }

    public void ToggleVisibility (bool flag)
    {
        UIElement uiElement = GetComponent<UIElement> ();
        UIUtil.ShowHideUiElement (uiElement, flag);
    }

    public void OnShow()
    {
        CameraManager.Instance.CullEverything();

        if (TimedBoostPanel != null)
        {
            TimedBoostPanel.OnShow();
        }
    }

    public void OnHide()
    {
        CameraManager.Instance.ResetCameraCullMask();
        if (TimedBoostPanel != null)
        {
            TimedBoostPanel.OnHide();
        }
        
        // The selection list is hidden explicitly here, and OnShow does not reopen it.
        boosterSelectionList.ToggleVisibility (false);
    }

    void OnEquippableItemsListClick (WarehouseItemType itemType)
    {
        if (EquipmentSlotUIItem.SelectedSlot != null)
        {
            TimedBoostPanel.EquipmentListItemClicked (itemType);

        }
    }
}
