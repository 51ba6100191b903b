/*
 * Defines the fixed coin and diamond package catalog, the level-based conversion between coins and
 * diamonds, and the handling of a completed diamond purchase. The package tables are built lazily
 * by Init on the first call to GetCoinPackage, GetDiamondPackage or
 * UpdateDiamondPackageShownPrice, which also stamps each package with its enum key. Store
 * initialization overwrites each package's shown price with the store's localized string.
 * PlayerPurchasedPremiumPackage finds the package by store id, credits the sale-adjusted diamond
 * amount, shows feedback, grants sale bonuses through PremiumSaleManager, autosaves, refreshes the
 * shop and logs analytics.
 */
using UnityEngine;
using System.Collections.Generic;

public class PremiumShopManager
{

	#region Coin Package Types
    /// <summary>
    /// Pairs a localization key, resolved on every Name read, with a price; PackageType is filled
    /// in by Init.
    /// </summary>
    public class PremiumShopMoneyPackage
    {
        public PremiumShopMoneyPackage(string nameKey, int price){
            this.nameKey = nameKey;
            this.Price = price;
        }

        public string Name{
            get{
                return LocalizationManager.GetText(nameKey);
            }
        }
        public int Price;

		string nameKey;
		public CoinPackageType PackageType;
    }

	static PremiumShopMoneyPackage SmallMoneyPackage = new PremiumShopMoneyPackage("PREMIUM_SHOP_MONEY_PACKAGE_SMALL_NAME", 10);
    static PremiumShopMoneyPackage MediumMoneyPackage = new PremiumShopMoneyPackage("PREMIUM_SHOP_MONEY_PACKAGE_MEDIUM_NAME", 20);
    static PremiumShopMoneyPackage LargeMoneyPackage = new PremiumShopMoneyPackage("PREMIUM_SHOP_MONEY_PACKAGE_LARGE_NAME", 40);


    static Dictionary<CoinPackageType, PremiumShopMoneyPackage> CoinPackages;
	
    /// <summary>
    /// Each diamond costs (10 + level) * 15 coins: at level 5 that is 225, so 4 diamonds are worth
    /// 900 coins.
    /// </summary>
    public static int GetMoneyValue( int playerLevel, int diamondAmount)
    {
        int diamondPrice = (10 + playerLevel) * 15;

        return diamondPrice * diamondAmount;
    }

    /// <summary>
    /// Uses a lower rate of (10 + level) * 11.5 coins per diamond and rounds to the nearest
    /// diamond: at level 5 the rate is 172.5, so 1000 coins give 5.797, rounded to 6.
    /// </summary>
    public static int GetDiamondValue( int playerLevel, long coins)
    {
        float poundRatio = (10 + playerLevel)* 11.5f;

		return Mathf.RoundToInt(coins / poundRatio);
    }
	#endregion
	
	#region Diamond Package Types

	/// <summary>
	/// UnityShopHandler registers these same ids with Unity Purchasing, and completed purchases are
	/// matched back to packages by them.
	/// </summary>
	private static string GetSmallDiamondPackageIapId()
	{
		return "dreamhospital.products.diamond_pack_01";
	}

	private static string GetMediumDiamondPackageIapId()
	{
		return "dreamhospital.products.diamond_pack_02";
	}

	private static string GetLargeDiamondPackageIapId()
	{
		return "dreamhospital.products.diamond_pack_03";
	}

	// Very Large purchase
	private static string GetVeryLargeDiamondPackageIapId()
	{
		return "dreamhospital.products.diamond_pack_04";
	}

	private static string GetXLDiamondPackageIapId()
	{
		return "dreamhospital.products.diamond_pack_05";
	}

	private static string GetXXXLDiamondPackageIapId()
	{
		return "dreamhospital.products.diamond_pack_06";
	}

	public class PremiumShopDiamondPackage
	{
		/// <summary>
		/// Price is a display string, first a fixed fallback and later replaced by the store's
		/// localized price; DiamondValue is the base count before any sale bonus.
		/// </summary>
		public PremiumShopDiamondPackage(string iapID, string iapName, string price, int diamondValue, string nameKey)
		{
			this.IapID = iapID;
			this.IapName = iapName;
			this.Price = price;
			this.DiamondValue = diamondValue;
			this.NameKey = nameKey;
		}

		public string Name
		{
			get
			{
				return LocalizationManager.GetText(NameKey);
			}
		}
		public string IapID;
		public string IapName;
		public string Price;
		public int DiamondValue;

		public string NameKey { get; private set; }
		public DiamondPackageType PackageType;
	}
	
	/// <summary>
	/// Static fields initialize in textual order, so these packages exist before DefinedPackages
	/// reads their ids through the properties; placing DefinedPackages above them would dereference
	/// null packages.
	/// </summary>
	static PremiumShopDiamondPackage SmallDiamondPackage = new PremiumShopDiamondPackage(GetSmallDiamondPackageIapId(), "Small Pack of Diamonds", "1.99", 100, "PREMIUM_SHOP_DIAMOND_PACKAGE_SMALL_NAME");
	static PremiumShopDiamondPackage MediumDiamondPackage = new PremiumShopDiamondPackage(GetMediumDiamondPackageIapId(), "Medium Pack of Diamonds", "4.99", 300, "PREMIUM_SHOP_DIAMOND_PACKAGE_MEDIUM_NAME");

	static PremiumShopDiamondPackage LargeDiamondPackage = new PremiumShopDiamondPackage(GetLargeDiamondPackageIapId(), "Large Pack of Diamonds", "9.99", 750, "PREMIUM_SHOP_DIAMOND_PACKAGE_LARGE_NAME");

	static PremiumShopDiamondPackage VeryLargeDiamondPackage = new PremiumShopDiamondPackage(GetVeryLargeDiamondPackageIapId(), "Very Large Pack of Diamonds", "19.99", 1600, "PREMIUM_SHOP_DIAMOND_PACKAGE_VERYLARGE_NAME");

	static PremiumShopDiamondPackage XLDiamondPackage = new PremiumShopDiamondPackage(GetXLDiamondPackageIapId(), "XL Pack of Diamonds", "49.99", 4250, "PREMIUM_SHOP_DIAMOND_PACKAGE_XL_NAME");

	static PremiumShopDiamondPackage XXXLDiamondPackage = new PremiumShopDiamondPackage(GetXXXLDiamondPackageIapId(), "XXXL Pack of Diamonds", "99.99", 9000, "PREMIUM_SHOP_DIAMOND_PACKAGE_XXXL_NAME");

	public static string[] DefinedPackages =
	{
		SmallDiamondPackageIapID,
		MediumDiamondPackageIapID,
		LargeDiamondPackageIapID,
		VeryLargeDiamondPackageIapID,
		XLDiamondPackageIapID,
		XXXLDiamondPackageIapID
	};

	/// <summary>
	/// Filled only by Init; GetDiamondPackageByName and GetDiamondPackageByID read it without
	/// calling Init, so a guarded accessor must have run first.
	/// </summary>
	static Dictionary<DiamondPackageType, PremiumShopDiamondPackage> DiamondPackages;

	public static string SmallDiamondPackageIapID
	{
		get
		{
			return SmallDiamondPackage.IapID;
		}
	}
	public static string MediumDiamondPackageIapID
	{
		get
		{
			return MediumDiamondPackage.IapID;
		}
	}
	public static string LargeDiamondPackageIapID
	{
		get
		{
			return LargeDiamondPackage.IapID;
		}
	}

	public static string VeryLargeDiamondPackageIapID
	{
		get
		{
			return VeryLargeDiamondPackage.IapID;
		}
	}

	public static string XLDiamondPackageIapID
	{
		get
		{
			return XLDiamondPackage.IapID;
		}
	}

	public static string XXXLDiamondPackageIapID
	{
		get
		{
			return XXXLDiamondPackage.IapID;
		}
	}

	static bool initialized = false;
	/// <summary>
	/// Writes each dictionary key back into its package's PackageType, which purchase handling
	/// later passes to sale queries and dialogs.
	/// </summary>
	private static void Init()
	{
		initialized = true;
		CoinPackages = new Dictionary<CoinPackageType, PremiumShopMoneyPackage>()
		{
			{CoinPackageType.MoneySmall, SmallMoneyPackage},
			{CoinPackageType.MoneyMedium, MediumMoneyPackage},
		};
		
		foreach (CoinPackageType packageType in CoinPackages.Keys)
		{
			CoinPackages[packageType].PackageType = packageType;
		}

		DiamondPackages = new Dictionary<DiamondPackageType, PremiumShopDiamondPackage>()
		{
			{DiamondPackageType.DiamondSmall, SmallDiamondPackage},
			{DiamondPackageType.DiamondMedium, MediumDiamondPackage},
			{DiamondPackageType.DiamondLarge, LargeDiamondPackage},
			{DiamondPackageType.DiamondVeryLarge, VeryLargeDiamondPackage},
			{DiamondPackageType.DiamondXL, XLDiamondPackage},
			{DiamondPackageType.DiamondXXXL, XXXLDiamondPackage},
		};

		foreach (DiamondPackageType packageType in DiamondPackages.Keys)
		{
			DiamondPackages[packageType].PackageType = packageType;
		}
    }

	public static PremiumShopMoneyPackage GetCoinPackage(CoinPackageType packageType)
	{
		if (!initialized)
			Init();

		// An unregistered type logs an error and returns null, so callers must check for null.
		if (CoinPackages.ContainsKey(packageType))
		{
			return CoinPackages[packageType];
		}

		Debug.LogError("No coin package defined for " + packageType);

		return null;
	}
	
	public static PremiumShopDiamondPackage GetDiamondPackage(DiamondPackageType packageType)
	{
		if (!initialized)
			Init();

		if (DiamondPackages.ContainsKey(packageType))
		{
			return DiamondPackages[packageType];
		}

		Debug.LogError("No Diamond package defined for " + packageType);

		return null;
	}

	/// <summary>
	/// Called from store initialization with each product's localized title and price; the lookup
	/// uses only the id, and iapName appears only in the error message.
	/// </summary>
	public static void UpdateDiamondPackageShownPrice(string iapID, string iapName, string price)
	{
		if (!initialized)
			Init();

		PremiumShopDiamondPackage package = GetDiamondPackageByID(iapID);
		if (package == null)
		{
			Debug.LogError("No package defined with name " + iapName);
			return;
		}

		package.Price = price;
	}

	public static PremiumShopDiamondPackage GetDiamondPackageByName(string iapName)
	{
		PremiumShopDiamondPackage package = null;

		foreach (PremiumShopDiamondPackage p in DiamondPackages.Values)
		{
			int result = string.Compare(p.IapName, iapName);
			if (result == 0)
			{
				package = p;
				break;
			}
		}

		return package;
	}

	public static PremiumShopDiamondPackage GetDiamondPackageByID(string iapID)
	{
		PremiumShopDiamondPackage package = null;

		// string.Compare returns 0 only for an exact case-sensitive match under the current
		// culture; the first match wins and null is returned when none matches.
		foreach (PremiumShopDiamondPackage p in DiamondPackages.Values)
		{
			int result = string.Compare(p.IapID, iapID);
			if (result == 0)
			{
				package = p;
				break;
			}
		}

		return package;
	}
	#endregion

	/// <summary>
	/// Runs after a validated store purchase; an unknown id is logged and nothing is credited. The
	/// sale-adjusted amount is computed before PremiumPackagePurchased grants the bonuses.
	/// </summary>
	public static void PlayerPurchasedPremiumPackage(IapProduct product)
	{
		string iapID = product.id;
		string iapName = product.name;

		PremiumShopDiamondPackage package = GetDiamondPackageByID(iapID);
		if (package == null)
		{
			CrashManager.LogException("InvalidPurchase", "Could not find package with ID " + iapID + ", named" + iapName);
			return;
		}

		int amount = PremiumSaleManager.Instance.GetPremiumPurchaseAmount(package.PackageType);

		PlayerProfile.CurrentPlayer.ReceivePremiumMoney(amount);

		if (UIController.Instance != null)
		{
			UIController.Instance.PlayerReceivedPremiumMoney(amount);
		}
		DisplayPremiumPurchaseInfo(package.PackageType, amount);

		bool hasBonusItems = PremiumSaleManager.Instance.IsPackageAffectedByCurrentSale(package.PackageType);

		// Bonus items are granted before the autosave below.
		PremiumSaleManager.Instance.PremiumPackagePurchased(package.PackageType);

		if (GameLoopController.Instance != null)
		{
			GameLoopController.Instance.AutoSaveGame();
		}

		RefreshShopUI();
		LogPurchaseEvent(package, product.priceValue, product.currencyCode);
	}

	static void LogPurchaseEvent(PremiumShopDiamondPackage package, float priceValue, string currencyCode)
	{
		// A null currency code from the store is reported as USD to every analytics call below.
		if(null==currencyCode) currencyCode = "USD";
	
		// priceValue is the numeric store price, while package.Price is the display string set
		// during store initialization.
		FabricAnswersManager.LogPurchaseEvent(priceValue, package.IapName, currencyCode, true);
		FacebookManager.LogFBPurchaseEvent(package.Price, priceValue, package.IapName, currencyCode, true);
		
		AnalyticsManager.SendUnityAnalytics("IAPurchase", null);
		
		Dictionary<string, string> appsFlyerAttribute = new Dictionary<string, string>
		{
			{"af_content_id", package.IapID},
			{"af_content_type", "premium_diamond_package"},
			{"af_revenue", priceValue.ToString()},
			{"af_price", priceValue.ToString()},
			{"af_currency", currencyCode}
		};
		AnalyticsManager.SendAppsFlyerAnalytics("af_purchase", appsFlyerAttribute);
	}
	
	static void DisplayPremiumPurchaseInfo(DiamondPackageType packageType, int amount)
	{
		if (GalvoviaSettings.IsTesting)
		{
			return;
		}

		// A sale purchase refreshes the sale dialog for this package instead of showing the plain
		// message, which formats the credited amount, bonus included, into the localized text.
		if (PremiumSaleManager.Instance.IsPackageAffectedByCurrentSale(packageType))
		{
			PremiumSalePurchaseDialog saleDialog = UIController.Instance.ShopUIController.SalePurchaseDialog;
			saleDialog.Refresh(packageType);
		}
		else
		{

			if (UIController.Instance != null)
			{
				string infoMessage = LocalizationManager.GetText("INFOMESSAGES_DIAMOND_PURCHASE_COMPLETED_TEXT");
				infoMessage = string.Format(infoMessage, amount);
				UIController.Instance.ShowInfoMessage(infoMessage);
			}
		}
	}

	static void RefreshShopUI()
	{
		// Returns without action in testing or when no UI or shop controller exists, so a purchase
		// completes without any UI.
		if (GalvoviaSettings.IsTesting || (UIController.Instance == null) || (UIController.Instance.ShopUIController == null))
			return;

		UIController.Instance.ShopUIController.RefreshPremiumShop();
	}

	public static Sprite GetCoinPackageSprite(CoinPackageType packageType)
	{
		return ResourcesManager.Instance.GetCoinPackageIcon(packageType);
	}

	public static Sprite GetDiamondPackageSprite(DiamondPackageType packageType)
	{
		return ResourcesManager.Instance.GetDiamondPackageIcon(packageType);
	}
}
