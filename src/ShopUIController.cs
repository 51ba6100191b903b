using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shop UI controller.
/// </summary>
public class ShopUIController : MonoBehaviour {

	// List of elements we need to toggle together
	private static string[] shopDoozyElements = {
		"shop_bg",
		"shop_mask",
		"shop_side_buttons",
		"shop_tabs_room",
		"shop_tabs_prop",
		"shop_cards_prop_submenu"
	};

	// List of card components to toggle between
	private static string[] shopCardLists = {
		"shop_cards_premium",
		"shop_cards_prop",
		"shop_cards_room",
		"shop_cards_prop_submenu"
	};

	public TMPro.TextMeshProUGUI TabPremiumText;

	public TMPro.TextMeshProUGUI TabPropsText;

	public TMPro.TextMeshProUGUI TabUtilityText;

	public TMPro.TextMeshProUGUI TabTreatmentText;

	public TMPro.TextMeshProUGUI TabDiagnosticText;

	// Variables
	private ShopModeRooms currentRoomShopMode;

	[SerializeField]
	private RoomListController roomListController;
	
	private ShopModeProps currentPropShopMode;
	
	[SerializeField]
	private PropListController propListController;

	[SerializeField]
	public PremiumShopListController premiumListController;

	public PremiumSalePurchaseDialog SalePurchaseDialog;

	/// <summary>
	/// This is the scroll position used to land on the diamond packages in the premium list.
	/// </summary>
	private const float DiamondPackagesScrollFactor = 0.45f;

	#region Refreshing

	public void Refresh() {
		RefreshLocalizedTabNames();
		RefreshRooms();
		RefreshProps();
		RefreshPremiumShop();
	}

	public void RefreshLocalizedTabNames() {
		TabPremiumText.text = LocalizationManager.GetText("UI_SHOP_TAB_PREMIUM_TEXT");
		TabPropsText.text = LocalizationManager.GetText("UI_SHOP_TAB_PROPS_TEXT");
		TabUtilityText.text = LocalizationManager.GetText("UI_SHOP_TAB_UTILITY_TEXT");
		TabTreatmentText.text = LocalizationManager.GetText("UI_SHOP_TAB_TREATMENT_TEXT");
		TabDiagnosticText.text = LocalizationManager.GetText("UI_SHOP_TAB_DIAGNOSTIC_TEXT");
	}
	
	public void RefreshRooms() {
		roomListController.ReloadData(currentRoomShopMode);
	}

	public void RefreshProps() {
		propListController.ReloadData(currentPropShopMode);
	}

	public void RefreshPremiumShop(float scrollFactor = 0f) {
		premiumListController.ReloadData(scrollFactor);
	}

	/// <summary>
	/// Toggles the visibility of the container and all its subpanels.
	/// </summary>
	/// <param name='visible'>
	/// Toggles visibility.
	/// </param>
	public void ToggleVisibility(bool visible)
	{
		// Card lists are shown only when hiding the shop; when opening, ChangeStoreMode chooses
		// which single card list appears.
		foreach (string doozyItem in shopDoozyElements)
		{
			UIUtil.ShowHideUiElement(doozyItem, visible);
		}

		if (!visible)
		{
            foreach (string cardItem in shopCardLists)
            {
				UIUtil.ShowHideUiElement(cardItem, visible);
            }
		}
	}

	/// <summary>
	/// Toggles the visibility of the different store modes
	/// </summary>
	/// <param name='tab'>
	/// Specify the mode we are switching to.
	/// </param>
	public void ChangeStoreMode(int tab)
	{
		// The tab index is a position in shopCardLists, so ShopCardDisplayMode values must follow
		// that order: premium, prop, room, submenu.
		for (int i = 0; i < shopCardLists.Length; i++)
		{
			var flag = (i == tab);
			UIUtil.ShowHideUiElement(shopCardLists[i], flag);
		}

		// regardless of which tab were switching to, the purpose here is to switch cards
		Refresh();
	}

	public void ChangeRoomStoreMode(int mode) {
		// Change our mode
		ShopModeRooms newMode = (ShopModeRooms) mode;
		currentRoomShopMode = newMode;
		
		// Refresh
		Refresh();
	}

	public void ChangePropStoreMode(int mode) {
		// Change our mode
		ShopModeProps newMode = (ShopModeProps) mode;
		currentPropShopMode = newMode;
		
		// Refresh
		Refresh();
	}


	#endregion

	// Events

	/// <summary>
	/// Invoked when Open Shop button clicked.
	/// </summary>
	public void OpenShopButtonClicked() {
		ToggleVisibility (true);

		// The room mode is set before switching cards, so the room list reloads with Diagnostic
		// selected.
		ChangeRoomStoreMode ((int)ShopModeRooms.Diagnostic);
		ChangeStoreMode ((int)ShopCardDisplayMode.Rooms);

		// Both calls above already refresh everything, so this third refresh repeats the reload.
		Refresh ();
		
		UIController.Instance.ToggleMainLeftRightButtons (false);
	}

	/// <summary>
	/// Invoked when buy coins button clicked.
	/// </summary>
	public void BuyCoinsButtonClicked() {
		ToggleVisibility(true);

		ChangeStoreMode((int) ShopCardDisplayMode.Premium);
		RefreshPremiumShop();
		
		UIController.Instance.ToggleMainLeftRightButtons (false);
	}

	public void BuyDiamondsButtonClicked() {
		ToggleVisibility(true);
		
		ChangeStoreMode((int) ShopCardDisplayMode.Premium);
		RefreshPremiumShop(DiamondPackagesScrollFactor);
		
		UIController.Instance.ToggleMainLeftRightButtons (false);
	}

	public void WatchDiamondRVButtonClicked() {
		ToggleVisibility(true);
		
		ChangeStoreMode((int) ShopCardDisplayMode.Premium);
		RefreshPremiumShop();
		
		UIController.Instance.ToggleMainLeftRightButtons (false);
	}

	public void BuyPackageOnSaleButtonClicked() {
		ToggleVisibility(true);
		
		ChangeStoreMode((int) ShopCardDisplayMode.Premium);
		RefreshPremiumShop();

		// Scrolling happens after the reload, so the list already holds the package on sale.
		premiumListController.ScrollToPackageOnSale();
		
		UIController.Instance.ToggleMainLeftRightButtons (false);
	}
}
