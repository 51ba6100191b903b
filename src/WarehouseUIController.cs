/*
 * Manages the warehouse storage panel in two modes: a plain warehouse view, and an overflow view
 * in which items that do not fit are listed separately and clicks move slots between storage and
 * the overflow list. Init pre-creates the storage slot UI items and wires their click handlers.
 * OnShow sorts the storage, picks the mode from ShouldShowOverflowDialog, refreshes everything and
 * culls the camera, while OnHide resets the camera and clears the selection. Each action first
 * calls the warehouse model and then redraws the affected list, the item card and the buttons. The
 * selected slot is shared between selection, the info card and the delete button.
 */
using System.Collections.Generic;

using UnityEngine;

using DoozyUI;
using TMPro;

public class WarehouseUIController : UISingleton<WarehouseUIController>
{
    /// <summary>
    /// Defaults to Warehouse, the first enum value, until OnShow, a tab click or an overflow action
    /// sets it.
    /// </summary>
    private DisplayMode currentDisplayMode;
    
    public GameObject ItemsListParent;
    /// <summary>
    /// Holds the pre-placed children plus MaxWarehouseStorageSlots instantiated items; UI item i
    /// shows storage slot i.
    /// </summary>
    private List<WarehouseUIItemStoredItem> storageSlotItems;

    public GameObject UnlockSlotButton;
    public TextMeshProUGUI UnlockSlotPriceText;
    
    // selected item info
    private WarehouseStorageSlot selectedSlot;
    public WarehouseUIItemInfoCard SelectedItemCard;
    public GameObject DeleteItemButton;

    // overflow items
    public UIElement OverflowPanel;
    public GameObject OverflowPanelSpacer;
    public GameObject OverflowListParent;
    /// <summary>
    /// Stays null when OverflowListParent is not set. It grows on demand in RefreshOverflowList and
    /// never shrinks.
    /// </summary>
    private List<WarehouseUIItemStoredItem> overflowListItems;

    public TextMeshProUGUI PanelHeadline;

    #region initialization

    protected override void Init()
    {
        InitStorageElements();
        InitOverflowElements();
        RefreshLocalizedLabels();
    }

    private void RefreshLocalizedLabels()
    {
        if ( PanelHeadline != null )
        {
            PanelHeadline.text = LocalizationManager.GetText("WAREHOUSE_UI_TITLE");
        }
    }

    private void InitStorageElements()
    {
        storageSlotItems = new List<WarehouseUIItemStoredItem>();
        storageSlotItems.AddRange( ItemsListParent.GetComponentsInChildren<WarehouseUIItemStoredItem>() );
        System.Action<WarehouseUIItem> warehouseItemClicked = WarehouseItemClicked;

        int maxSlotItemsCount = GalvoviaSettings.MaxWarehouseStorageSlots;
        // Unlike the production slot list, this creates the full maximum count on top of any
        // pre-placed children.
        for ( int i = 0; i < maxSlotItemsCount; i++ )
        {
            GameObject slotItem = Instantiate( ResourcesManager.Instance.StoredWhItemPrefab );
            slotItem.transform.SetParent( ItemsListParent.transform, false );
            WarehouseUIItemStoredItem uiItem = slotItem.GetComponent<WarehouseUIItemStoredItem>();
            storageSlotItems.Add( uiItem );
        }

        for ( int i = 0; i < storageSlotItems.Count; i++ )
        {
            storageSlotItems[i].AddOnClickAction( warehouseItemClicked );
        }

        // unlock slot button should be located after all slot items, even the new ones
        UnlockSlotButton.transform.SetSiblingIndex(UnlockSlotButton.transform.parent.childCount);
    }

    private void InitOverflowElements()
    {
        if ( OverflowListParent == null )
        {
            return;            
        }
        overflowListItems = new List<WarehouseUIItemStoredItem>();
        WarehouseUIItemStoredItem[] overflowItems = OverflowListParent.GetComponentsInChildren<WarehouseUIItemStoredItem>();
        overflowListItems.AddRange( overflowItems );
        System.Action<WarehouseUIItem> overflowItemClicked = OverflowItemClicked;
        for ( int i = 0; i < overflowListItems.Count; i++ )
        {
            overflowListItems[i].AddOnClickAction( overflowItemClicked );
        }
    }

    #endregion initialization

    /// <summary>
    /// Redraws the card, the item list and the unlock button; the delete button is shown only in
    /// Warehouse mode while the card is active.
    /// </summary>
    private void Refresh()
    {
        RefreshCurrentItemCard();
        RefreshItemsList();
        RefreshUnlockSlotButton();

        // refresh right buttons - additional check used to avoid NRE in editor
        if (SelectedItemCard.isActiveAndEnabled)
        {
            DeleteItemButton.gameObject.SetActive( currentDisplayMode == DisplayMode.Warehouse );
        }
        else
        {
            DeleteItemButton.gameObject.SetActive( false );
        }
    }

    public void WarehouseTabButtonClicked()
    {
        currentDisplayMode = DisplayMode.Warehouse;
        Refresh();
    }

    private void SelectStorageItem( WarehouseUIItemStoredItem uiItem )
    {
        if ( uiItem == null )
        {
            return;
        }

        WarehouseItemType itemType = uiItem.ItemType;

        selectedSlot = uiItem.StorageSlot;
        // A missing or empty slot hides the card and the delete button; otherwise the card is
        // filled with the slot's item and shown.
        if ( selectedSlot == null || selectedSlot.IsEmpty )
        {
            // refresh current item info
            UIUtil.ShowHideUiElement( SelectedItemCard.GetComponent<UIElement>(), false, false );
            DeleteItemButton.SetActive(false);
        }
        else
        {
            RefreshCurrentItemCard();
            UIUtil.ShowHideUiElement( SelectedItemCard.GetComponent<UIElement>(), true, false );
            DeleteItemButton.SetActive(true);
        }
    }

    private void RefreshItemsList()
    {
        List<WarehouseStorageSlot> storageSlots = Warehouse.PlayerWarehouse.StorageSlots;
        int storageIndex = 0;
        // The first loop fills UI items from the player's slots up to the shorter of the two
        // lists, and the second clears and hides the rest. For example, 12 slots and 20 UI items
        // show 12 and hide 8.
        for ( ; storageIndex < storageSlots.Count && storageIndex < storageSlotItems.Count; storageIndex++ )
        {
            WarehouseStorageSlot storageSlot = storageSlots[storageIndex];
            WarehouseUIItemStoredItem uiItem = storageSlotItems[storageIndex];
            uiItem.RefreshFromSlot( storageSlot );
            uiItem.gameObject.SetActive(true);
        }
        for ( ; storageIndex < storageSlotItems.Count; storageIndex++ )
        {
            WarehouseUIItemStoredItem uiItem = storageSlotItems[storageIndex];
            uiItem.RefreshFromSlot( null );
            uiItem.gameObject.SetActive(false);
        }
    }

    private void RefreshCurrentItemCard()
    {
        if ( SelectedItemCard != null )
        {
            // Only a non-empty selection re-initialises the card; this method does not show the
            // card itself, which SelectStorageItem does.
            if ( selectedSlot == null || selectedSlot.IsEmpty )
            {
                // refresh current item info
                UIUtil.ShowHideUiElement( SelectedItemCard.GetComponent<UIElement>(), false, false );
                DeleteItemButton.SetActive(false);
            }
            else
            {
                SelectedItemCard.Init( selectedSlot.ItemType );
            }
        }
    }

    private void RefreshUnlockSlotButton()
    {
        bool canUnlockNewSlot = Warehouse.PlayerWarehouse.CanUnlockNewStorageSlot();

        // The button is hidden when no more storage slots can be unlocked.
        if ( ! canUnlockNewSlot )
        {
            UnlockSlotButton.gameObject.SetActive( false );
            return;
        }
 
        // slot location is already set in init

        if ( UnlockSlotPriceText != null )
        {
            int unlockPrice = Warehouse.PlayerWarehouse.GetStorageSlotUnlockPrice();
            // The price text is coloured from the premium price through GetMoneyBasedColoredText.
            UnlockSlotPriceText.text = UIUtil.GetMoneyBasedColoredText(unlockPrice, Currency.Premium);
        }
        UnlockSlotButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// In overflow mode, clicking a stored item moves its slot into overflow before selecting it;
    /// in warehouse mode the click only selects it.
    /// </summary>
    public void WarehouseItemClicked( WarehouseUIItem uiItem )
    {
        WarehouseUIItemStoredItem item =  ( uiItem as WarehouseUIItemStoredItem );
        if ( item == null )
        {
            return;
        }

        // if mode is overflow, also add this item to the overflow list
        if ( currentDisplayMode == DisplayMode.Overflow )
        {
            WarehouseStorageSlot slot = item.StorageSlot;
            if ( slot != null )
            {
                AddStorageSlotToOverflow( slot );
            }
        }

        SelectStorageItem( item );
    }

    /// <summary>
    /// Removes one unit; when that empties the slot, the selection is dropped so the card hides.
    /// The list is redrawn afterwards.
    /// </summary>
    public void DeleteItemButtonClicked()
    {
        if ( selectedSlot == null || selectedSlot.IsEmpty )
        {
            return;
        }
        selectedSlot.RemoveItem(1);
        if (selectedSlot.IsEmpty)
        {
            selectedSlot = null;
        }
        RefreshCurrentItemCard();
        RefreshItemsList();

        AudioManager.Instance.PlaySoundFX(AudioManager.SoundFXType.InvalidPlacement);
    }

    public void SortWarehouseButtonClicked()
    {
        Warehouse.PlayerWarehouse.SortStorage();
        RefreshItemsList();
    }

    public void UnlockStorageSlotButtonClicked()
    {
        bool unlockSuccess = Warehouse.PlayerWarehouse.TryUnlockNewStorageSlot();
        if ( unlockSuccess )
        {
            // if in overflow mode, this might lead to more space and the possibility to remove some items from the overflow
            if ( currentDisplayMode == DisplayMode.Overflow )
            {
                Warehouse.PlayerWarehouse.TryToStoreOverflow();
                RefreshOverflowList();
            }

            RefreshItemsList();
            RefreshUnlockSlotButton();
            AudioManager.Instance.PlaySoundFX(AudioManager.SoundFXType.SimpleBlip);
        }
    }

    public void RefreshOverflowList()
    {
        // When overflow no longer needs to be shown, switches back to Warehouse mode, hides the
        // panel and returns without touching the list items.
        if ( ! Warehouse.PlayerWarehouse.ShouldShowOverflowDialog() )
        {
            currentDisplayMode = DisplayMode.Warehouse;
            ToggleOverflowPanel( false );
            return;
        }

        List<WarehouseStorageSlot> overflowSlots = Warehouse.PlayerWarehouse.OverflowSlots;
        // Creates UI items until the list is as long as the overflow slots, and each new item gets
        // the overflow click handler.
        if ( overflowSlots.Count > overflowListItems.Count )
        {
            System.Action<WarehouseUIItem> overflowItemClicked = OverflowItemClicked;
            while ( overflowSlots.Count > overflowListItems.Count )
            {
                GameObject slotItem = Instantiate( ResourcesManager.Instance.OverflowWhItemPrefab );
                slotItem.transform.SetParent( OverflowListParent.transform, false );
                WarehouseUIItemStoredItem uiItem = slotItem.GetComponent<WarehouseUIItemStoredItem>();
                uiItem.AddOnClickAction( overflowItemClicked );
                overflowListItems.Add( uiItem );
            }
        }

        int index = 0;
        for ( ; index < overflowSlots.Count && index < overflowListItems.Count; index++ )
        {
            WarehouseStorageSlot slot = overflowSlots[index];
            WarehouseUIItemStoredItem overflowItem = overflowListItems[index];
            overflowItem.RefreshFromSlot( slot );
            overflowItem.gameObject.SetActive(true);
        }
        for ( ; index < overflowListItems.Count; index++ )
        {
            WarehouseUIItemStoredItem overflowItem = overflowListItems[index];
            overflowItem.gameObject.SetActive(false);
        }
    }

    private void OverflowItemClicked( WarehouseUIItem uiItem )
    {
        WarehouseUIItemStoredItem item = ( uiItem as WarehouseUIItemStoredItem );
        if ( item == null )
        {
            return;
        }
        // show items infocard
        SelectStorageItem( item );

        // remove
        if ( item != null )
        {
            if ( item.StorageSlot != null )
            {
                RemoveStorageSlotFromOverflow( item.StorageSlot );
            }
        }
    }

    public void AddStorageSlotToOverflow( WarehouseStorageSlot slot  )
    {
        if ( slot == null )
        {
            return;
        }
        // Both lists are redrawn only when the model reports that the move succeeded.
        if ( Warehouse.PlayerWarehouse.AddSlotToOverflow( slot ) )
        {
            RefreshOverflowList();
            RefreshItemsList();
        }
    }

    public void RemoveStorageSlotFromOverflow( WarehouseStorageSlot slot  )
    {
        if ( slot == null )
        {
            return;
        }
        // Mirrors AddStorageSlotToOverflow: the lists are redrawn only when the model accepts the
        // removal.
        if ( Warehouse.PlayerWarehouse.RemoveSlotFromOverflow( slot ) )
        {
            RefreshOverflowList();
            RefreshItemsList();
        }
    }

    public void ClearOverflowButtonClicked()
    {
        // Clears the overflow in the model, hides every overflow UI item and the panel, and
        // returns to Warehouse mode, so the delete button then follows the card's visibility.
        Warehouse.PlayerWarehouse.ClearOverflow();

        for ( int i = 0; i < overflowListItems.Count; i++ )
        {
            WarehouseUIItemStoredItem slotItem = overflowListItems[i];
            slotItem.gameObject.SetActive(false);
        }

        ToggleOverflowPanel( false );

        currentDisplayMode = DisplayMode.Warehouse;

        // refresh right buttons - additional check used to avoid NRE in editor
        if (SelectedItemCard.isActiveAndEnabled)
        {
            DeleteItemButton.gameObject.SetActive( currentDisplayMode == DisplayMode.Warehouse );
        }
        else
        {
            DeleteItemButton.gameObject.SetActive( false );
        }
    }

    #region Generic

    /// <summary>
    /// Showing also runs OnShow; hiding does not call OnHide here.
    /// </summary>
    public void ToggleVisibility(bool flag)
    {
        UIUtil.ShowHideUiElement(GetComponent<UIElement>(), flag, false);
        if ( flag )
        {
            OnShow();
        }
    }

    public void OnHide()
    {
        CameraManager.Instance.ResetCameraCullMask();
        WarehouseUIItemStoredItem.SelectedItem = null;
        selectedSlot = null;
    }

    public void OnShow()
    {
        // Storage is sorted before the mode is chosen and the lists are refreshed, so the list
        // shows the sorted order.
        Warehouse.PlayerWarehouse.SortStorage();

        if ( Warehouse.PlayerWarehouse.ShouldShowOverflowDialog() )
        {
            ToggleOverflowPanel( true );
            RefreshOverflowList();
            currentDisplayMode = DisplayMode.Overflow;
        }
        else
        {
            currentDisplayMode = DisplayMode.Warehouse;
            ToggleOverflowPanel( false );
        }

        Refresh();
        CameraManager.Instance.CullEverything();
    }

    private void ToggleOverflowPanel( bool show )
    {
        UIUtil.ShowHideUiElement( OverflowPanel, show, false );
        // The spacer is toggled together with the panel.
        OverflowPanelSpacer.SetActive( show );
    }

    #endregion Generic

    /// <summary>
    /// Warehouse allows deleting the selected item; Overflow makes clicks move slots between
    /// storage and the overflow list.
    /// </summary>
    private enum DisplayMode 
    {
        Warehouse,
        Overflow,
    }
}
