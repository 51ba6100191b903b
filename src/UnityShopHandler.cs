using UnityEngine;
using System.Collections;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using System.Collections.Generic;
using Fabric.Crashlytics;

/// <summary>
/// Connects Unity IAP to the shop: registers the six diamond products, buys them and sends
/// completed purchases for validation before crediting.
/// </summary>
public class UnityShopHandler : MonoBehaviour, IStoreListener
{
	/// <summary>
	/// Static, so the store connection outlives this component and a new instance does not
	/// initialize again.
	/// </summary>
	static IStoreController m_StoreController;          // The Unity Purchasing system.
	static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

	public static UnityShopHandler Instance { get; set; }

	void Awake()
	{
		Instance = this;

	}
	
	void Start()
	{
		if (m_StoreController == null)
			InitializePurchasing();
	}

	public void InitializePurchasing()
	{
		if (IsInitialized())
		{
			return;
		}

		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

		builder.AddProduct(PremiumShopManager.SmallDiamondPackageIapID, ProductType.Consumable);
		builder.AddProduct(PremiumShopManager.MediumDiamondPackageIapID, ProductType.Consumable);
		builder.AddProduct(PremiumShopManager.LargeDiamondPackageIapID, ProductType.Consumable);
		builder.AddProduct(PremiumShopManager.VeryLargeDiamondPackageIapID, ProductType.Consumable);
		builder.AddProduct(PremiumShopManager.XLDiamondPackageIapID, ProductType.Consumable);
		builder.AddProduct(PremiumShopManager.XXXLDiamondPackageIapID, ProductType.Consumable);

		UnityPurchasing.Initialize(this, builder);
	}

	//
	// --- IStoreListener
	//

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		// Purchasing has succeeded initializing. Collect our Purchasing references.
		m_StoreController = controller;
		m_StoreExtensionProvider = extensions;

		for (int i = 0; i < controller.products.all.Length; i++)
		{
			Product p = controller.products.all[i];
			if (p.availableToPurchase)
			{
				// Only products the store can sell get their shown price updated; others keep the
				// hardcoded price.
				PremiumShopManager.UpdateDiamondPackageShownPrice(p.definition.id, p.metadata.localizedTitle, p.metadata.localizedPriceString);
			}
		}
	}

	private bool IsInitialized()
	{
		// Only say we are initialized if both the Purchasing references are set.
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}

	public void BuyConsumable(string iapID)
	{
		// Buy the consumable product using its general identifier. Expect a response either
		// through ProcessPurchase or OnPurchaseFailed asynchronously.
		BuyProductID(iapID);
	}
	
	void BuyProductID(string productId)
	{
		// If Purchasing has been initialized ...
		if (IsInitialized())
		{
			// ... look up the Product reference with the general product identifier and the Purchasing
			// system's products collection.
			Product product = m_StoreController.products.WithID(productId);

			// If the look up found a product for this device's store and that product is ready to be sold ... 
			if (product != null && product.availableToPurchase)
			{
				Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
				// ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
				// asynchronously.
				m_StoreController.InitiatePurchase(product);
			}
			// Otherwise ...
			else
			{
				// ... report the product look-up failure situation  
				Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
			}
		}
		// Otherwise ...
		else
		{
			// ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
			// retrying initiailization.
			Debug.Log("BuyProductID FAIL. Not initialized.");
		}
	}

	
	public void OnInitializeFailed(InitializationFailureReason error)
	{
		// Purchasing set-up has not succeeded. Check the error code and handle the error. 
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
	}
	
	
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		// Complete is returned at once, before validation finishes, so the store closes the
		// transaction whatever the validator decides.
		PurchaseProcessingResult result = PurchaseProcessingResult.Complete;

		IapProduct product = CreateIapProduct(args.purchasedProduct);

		// The validator may call back off the main thread, so HandlePurchase passes the Unity work
		// through UnityMainThreadDispatcher.
		System.Action<bool> validationResultCallback = (validationResult) =>
		{
			HandlePurchase(product, validationResult);
		};

		IAPValidator.Instance.ValidatePurchase(product, validationResultCallback);

		return result;
	}

	void HandlePurchase(IapProduct product, bool validationResult)
	{
		if (validationResult)
		{
			UnityMainThreadDispatcher.Instance().Enqueue(HandleOnSuccess(product));
		}
		else
		{
			UnityMainThreadDispatcher.Instance().Enqueue(HandleOnFailure(product));
		}

		// The server gets a record of every purchase, valid or not, except in local play or debug
		// builds.
		if(!GameStateManager.LocalPlay && !GalvoviaSettings.IsDebug)
		{	
			bool isValid = validationResult;

			PremiumShopManager.PremiumShopDiamondPackage package = PremiumShopManager.GetDiamondPackageByID(product.id);
			if(null != package)
				WebSocketCommunicator.Instance.RequestSavePurchase(package.DiamondValue, product, isValid);
		}
	}

	IEnumerator HandleOnSuccess(IapProduct product)
	{
		PremiumShopManager.PlayerPurchasedPremiumPackage(product);
		yield break;
	}

	IEnumerator HandleOnFailure(IapProduct product)
	{
		UIController.Instance.ShowInfoMessage(LocalizationManager.GetText("INFOMESSAGES_DIAMOND_PURCHASE_FAILED_TEXT"));
		yield break;
	}

	IapProduct CreateIapProduct(Product purchasedProduct)
	{
		IapProduct product = new IapProduct
		{
			id = purchasedProduct.definition.id,
			name = purchasedProduct.metadata.localizedTitle,
			priceValue = (float)purchasedProduct.metadata.localizedPrice,
			currencyCode = purchasedProduct.metadata.isoCurrencyCode,
			receipt = purchasedProduct.receipt
		};

		return product;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		// A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
		// this reason with the user to guide their troubleshooting actions.
		Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
		// Player cancellations are not reported as crash exceptions; the failure message is shown
		// in either case.
		if(failureReason != PurchaseFailureReason.UserCancelled)
		{
			Crashlytics.RecordCustomException("Failed purchase: " + product.definition.storeSpecificId, failureReason.ToString(), failureReason.ToString());
		}

		UIController.Instance.ShowInfoMessage(LocalizationManager.GetText("INFOMESSAGES_DIAMOND_PURCHASE_FAILED_TEXT"));
	}
}
