/*
 * Builds and refreshes the medical store panel. On its first Start it creates one UI item for each
 * producible item type and orders them with the definition's comparer, pads the production slot
 * list up to the configured maximum, and sets the localized labels. Refresh links the player's
 * production slots to these UI items, updates the unlock-slot button and refreshes each producible
 * item. Clicking a producible item tries to produce it and, on failure, shows a message chosen by
 * a fixed order of checks. A successful slot unlock refreshes the whole panel, and
 * ToggleVisibility shows or hides the store elements together with the main side buttons.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class WarehouseShopUIController : MonoBehaviour
{
    public GameObject WarehouseShopWorldButton;

    public GameObject ProducableItemsParent;
    /// <summary>
    /// Keyed by item type and ordered by ProducableItemsComparer, so enumerating the keys gives the
    /// display order.
    /// </summary>
    private SortedDictionary<WarehouseItemType, WarehouseUIItemProducableItem> producableItems;

    public GameObject ProductionSlotsList;
    /// <summary>
    /// Holds the pre-placed children first and then the instantiated ones; UI item i shows the
    /// player's i-th production slot.
    /// </summary>
    private List<WarehouseProductionSlotUIItem> productionSlots;

    public GameObject UnlockNewSlotButton;
    public TextMeshProUGUI UnlockNewSlotCostText;

    public TextMeshProUGUI PanelTitle;
    public TextMeshProUGUI DailyStoreTabTitle;
    public TextMeshProUGUI ProductionTabTitle;

    public DailyStoreUIPanel DailyStorePanel;

    /// <summary>
    /// Names of the UI elements that ToggleVisibility shows or hides together.
    /// </summary>
    private static readonly string[] DoozyUIElements = new string[]{"warehouse_store_mask", "warehouse_store_main"};

    /// <summary>
    /// Set by Init; Start initialises only while it is still false.
    /// </summary>
    private bool initialized = false;

    private void Start()
    {
        if ( ! initialized )
        {
            Init();
        }
    }

    private void Init()
    {
        CreateProducableItems();
        CreateProductionSlots();
        UpdateBasicLabels();

        initialized = true;
    }

    private void UpdateBasicLabels()
    {
        if ( PanelTitle != null )
        {
            string titleText = LocalizationManager.GetText("UI_MEDICAL_STORE_TITLE");
            PanelTitle.text = titleText;
        }

        if ( DailyStoreTabTitle != null )
        {
            string storeTabText = LocalizationManager.GetText("UI_MEDICAL_STORE_DAILY_TAB_TITLE");
            DailyStoreTabTitle.text = storeTabText;
        }

        if ( ProductionTabTitle != null )
        {
            string craftTabText = LocalizationManager.GetText("UI_MEDICAL_STORE_SUPPLY_TAB_TITLE");
            ProductionTabTitle.text = craftTabText;
        }
    }

    private void CreateProducableItems()
    {
        // Add throws on a duplicate key, so ProducableItems must not list the same type twice.
        producableItems =
            new SortedDictionary<WarehouseItemType, WarehouseUIItemProducableItem>
                ( new WarehouseItemDefinition.ProducableItemsComparer() );
        System.Action<WarehouseUIItem> producableItemClicked = OnProducableItemClick;

        // we have some already in the editor, but we need to disable
        // them so their lerping is not messed up by the items
        // created below
        WarehouseUIItem[] uiItems = ProducableItemsParent.GetComponentsInChildren<WarehouseUIItem>();
        // Pre-placed children are only disabled: they are neither removed nor reused.
        for ( int i = 0; i < uiItems.Length; i++ )
        {
            if ( uiItems[i].gameObject.activeSelf )
            {
                Debug.LogError("Found one active item in the warehouse shop producable items list - will disable it");
                uiItems[i].gameObject.SetActive(false);
            }
        }

        List<WarehouseItemType> producableItemsList = WarehouseItemDefinition.ProducableItems;
        WarehouseUIItemProducableItem producableUIItem = null;
        for ( int i = 0; i < producableItemsList.Count; i++ )
        {
            WarehouseItemType producableItemType = producableItemsList[i];

            // Each new item is parented without keeping its world position, then initialised with
            // its type, refreshed, activated and wired to OnProducableItemClick.
            GameObject producableItemGO = Instantiate( ResourcesManager.Instance.ProducableWhItemPrefab );
            producableItemGO.transform.SetParent( ProducableItemsParent.transform, false );
            producableUIItem = producableItemGO.GetComponent<WarehouseUIItemProducableItem>();
            producableUIItem.Init( producableItemType );
            producableUIItem.Refresh();
            producableUIItem.gameObject.SetActive(true);
            producableUIItem.AddOnClickAction( producableItemClicked );

            producableItems.Add( producableItemType, producableUIItem );
        }

        // we should get this in our dict sorted by db_order and level
        int index = 0;
        // Items are instantiated in list order; this pass reorders the siblings by comparer order,
        // so the third key gets sibling index 2. The new items come before the disabled editor
        // items.
        foreach (WarehouseItemType producableItemType in producableItems.Keys)
        {
            WarehouseUIItemProducableItem producableItem = producableItems[producableItemType];
            producableItem.transform.SetSiblingIndex( index++ );
        }
    }

    private void CreateProductionSlots()
    {
        productionSlots = new List<WarehouseProductionSlotUIItem>();
        productionSlots.AddRange( ProductionSlotsList.GetComponentsInChildren<WarehouseProductionSlotUIItem>() );
        // Starts from the number of existing children and adds items only until the total reaches
        // MaxWarehouseProductionSlots; if there are already that many, nothing is added.
        for ( int count = productionSlots.Count; count < GalvoviaSettings.MaxWarehouseProductionSlots; count++ )
        {
            GameObject productionSlot = Instantiate( ResourcesManager.Instance.WarehouseProductionSlotPrefab );
            productionSlot.transform.SetParent( ProductionSlotsList.transform, false );
            WarehouseProductionSlotUIItem productionSlotUIItem = productionSlot.GetComponent<WarehouseProductionSlotUIItem>();
            productionSlots.Add( productionSlotUIItem );
        }
    }

    /// <summary>
    /// Slots are linked first so that they display current data.
    /// </summary>
    public void Refresh()
    {
        LinkProductionSlots();
        RefreshUnlockSlotButton();
        RefreshProducableItems();
    }

    public void RefreshDailyStore()
    {
        if ( DailyStorePanel != null )
        {
            DailyStorePanel.Refresh();
        }
    }

    private void RefreshProducableItems()
    {
        foreach (WarehouseItemType producableType in producableItems.Keys)
        {
            WarehouseUIItemProducableItem producableItem = producableItems[producableType];
            if ( producableItem != null )
            {
                producableItem.Refresh();
            }
        }
    }

    /// <summary>
    /// UI item i is linked to player slot i, and UI items beyond the player's slot count are
    /// hidden; any player slots beyond the number of UI items are not shown.
    /// </summary>
    private void LinkProductionSlots()
    {
        for ( int i = 0; i < productionSlots.Count; i++ )
        {
            List<WarehouseProductionSlot> playerSlots = Warehouse.PlayerWarehouse.Production.ProductionSlots;
            if ( i < playerSlots.Count )
            {
                productionSlots[i].Init( playerSlots[i] );
                productionSlots[i].RefreshSlotUI();
                productionSlots[i].gameObject.SetActive( true );
            }
            else
            {
                productionSlots[i].gameObject.SetActive( false );
            }
        }
    }

    private void RefreshUnlockSlotButton()
    {
        bool canUnlockNewSlot = Warehouse.PlayerWarehouse.Production.CanUnlockNewProductionSlot();
        if ( canUnlockNewSlot )
        {
            int unlockPrice = Warehouse.PlayerWarehouse.Production.GetProductionSlotUnlockPrice();
            // The price is shown in white when the player can afford it and in red otherwise.
            string textColor = (PlayerProfile.CurrentPlayer.CanPay( unlockPrice, Currency.Premium ) ? Constants.HexColorWhite : Constants.HexColorRed);
            UnlockNewSlotCostText.text = UIUtil.GetColoredText( textColor, unlockPrice.ToString());

            // this will be be below all production slots, becoming the very last child
            UnlockNewSlotButton.transform.SetAsLastSibling();
            UnlockNewSlotButton.gameObject.SetActive(true);
        }
        else
        {
            UnlockNewSlotButton.gameObject.SetActive(false);
        }
    }

    private void OnProducableItemClick( WarehouseUIItem uiItem )
    {
        if ( uiItem == null )
        {
            return;
        }
        WarehouseItemType itemType = uiItem.ItemType;

        bool produceSuccess = Warehouse.PlayerWarehouse.Production.TryToProduce( itemType );
        if ( produceSuccess )
        {
            AudioManager.Instance.PlayRandomWhItemAddSound();
        }
        else
        {
            // On failure the reason is checked in this order: tutorial restriction, player level,
            // regular currency and warehouse capacity. The first check that matches picks the
            // message, and if none matches, the failure is reported as too many items ordered.
            int itemPrice = (int)WarehouseItemDefinition.GetItemPrice(itemType);
            int productionLevel = WarehouseItemDefinition.GetItemProductionLevel(itemType);
            if ( ! TutorialActionManager.CanProduceItem( itemType ) )
            {
                UIController.Instance.ShowInfoMessage( LocalizationManager.GetText("INFOMESSAGES_WAREHOUSE_ORDERCORRECTITEM_TEXT") );
            }
            else if ( PlayerProfile.CurrentPlayer.Level < productionLevel )
            {
                // The required level is formatted through GetUserDisplayLevel before it is
                // inserted into the message.
                string showInfoMessage = string.Format( LocalizationManager.GetText("GENERIC_ALERT_LOCKED_REACHLEVEL"), PlayerProfile.GetUserDisplayLevel( productionLevel ) );
                UIController.Instance.ShowInfoMessage( showInfoMessage );
            }
            else if ( ! PlayerProfile.CurrentPlayer.CanPay( itemPrice, Currency.Regular ) )
            {
                GenericAdvisorDialog.Instance.ShowMissingCurrencyDialog( Currency.Regular );
            }
            else if ( ! Warehouse.PlayerWarehouse.CanAddItem( itemType, 1 ) )
            {
                UIController.Instance.ShowInfoMessage( LocalizationManager.GetText("INFOMESSAGES_WAREHOUSE_STORAGEISFULL_TEXT") );
            }
            else // production slot full
            {
                UIController.Instance.ShowInfoMessage( LocalizationManager.GetText("INFOMESSAGES_WAREHOUSE_TOOMANYORDERED_TEXT") );
            }
        }
    }

    public void OnUnlockSlotButtonClick()
    {
        // The panel is refreshed only on success; a failed unlock leaves the UI unchanged.
        bool unlockSuccess = Warehouse.PlayerWarehouse.Production.TryUnlockNewProductionSlot();
        if ( unlockSuccess )
        {
            Refresh();
        }
    }

    /// <summary>
    /// With flag true the store elements are shown and the main left and right buttons are hidden;
    /// with flag false it is the other way round.
    /// </summary>
    public void ToggleVisibility(bool flag)
    {
        for (int i = 0; i < DoozyUIElements.Length; i++)
        {
            UIUtil.ShowHideUiElement(DoozyUIElements[i], flag, false);
        }
        UIController.Instance.ToggleMainLeftRightButtons( ! flag );
    }

    public void ToggleProductionPanel(bool flag)
    {
        UIUtil.ShowHideUiElement("warehouse_production_panel", flag, false);
    }
}
