/*
 * Tracks how many gift boxes of each type the player holds, grants a Basic box after enough
 * happily cured patients, and rolls box contents through GiftRewardDefinition. The lazily created
 * singleton needs Init before any count is read or changed, because Init builds the count
 * dictionary and the reusable reward slot lists. AddGiftBox and RemoveGiftBox change a count and
 * then recompute the cached total. To open a box, GetGiftBoxRewards fills and returns that type's
 * slot list, and GiftBoxRewardsReceived then removes one box and adds achievement progress. Static
 * definitions supply localized names, descriptions, prices, currency, sprites and chance text.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public enum GiftBoxType
{
	Basic,
	Super,
	Epic,
	NONE
}

public class GiftManager
{
	private static GiftManager instance = null;

	/// <summary>
	/// Box count per GiftBoxType, NONE included. It stays null until Init runs, so AddGiftBox,
	/// RemoveGiftBox and GetGiftBoxCount throw NullReferenceException if called before Init.
	/// </summary>
	private Dictionary<GiftBoxType, int> storedGifts;
	/// <summary>
	/// Cached sum of all storedGifts values. CountStoredTickets refreshes it after every add or
	/// remove, and GetTotalStoredBoxes returns it.
	/// </summary>
	private int StoredGiftBoxes = 0;

	private List<RewardItemWithQuality> giftPackages;
	public const int GachaPackagesCount = 65;

	/// <summary>
	/// Reusable slot lists returned by GetGiftBoxRewards. Init sizes them 3, 4 and 3 to match
	/// GetGiftBoxItemsCount. Each roll overwrites the same objects, so a list returned earlier
	/// changes when the same box type is rolled again.
	/// </summary>
	private List<RewardItemWithQuality> basicRewards;
	private List<RewardItemWithQuality> superRewards;
	private List<RewardItemWithQuality> epicRewards;

	/// <summary>
	/// Counts qualifying cured patients toward the next Basic box; PatientCured sets it back to
	/// zero when a box is granted.
	/// </summary>
	public int HappilyCuredPatients = 0;

	public GiftManager()
	{

	}

	public static GiftManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new GiftManager();
			}

			return instance;
		}
	}

	public void Init()
	{
		storedGifts = new Dictionary<GiftBoxType, int>();

		// Every enum value, NONE included, gets a zero entry, so later indexing by any GiftBoxType
		// finds its key.
		foreach (GiftBoxType type in EnumUtil.GetValues<GiftBoxType>())
		{
			storedGifts[type] = 0;
		}

		StoredGiftBoxes = 0;

		giftPackages = new List<RewardItemWithQuality>(GachaPackagesCount);
		for (int i = 0; i < GachaPackagesCount; i++)
		{
			RewardItemWithQuality reward = new RewardItemWithQuality(new RewardItem(0, 0, 0, 0, GiftBoxType.NONE, 0, WarehouseItemType.NONE, 0));
			giftPackages.Add(reward);
		}

		basicRewards = new List<RewardItemWithQuality>();
		for (int i = 0; i < 3; i++)
		{
			RewardItemWithQuality reward = new RewardItemWithQuality(new RewardItem(0, 0, 0, 0, GiftBoxType.NONE, 0, WarehouseItemType.NONE, 0));
			basicRewards.Add(reward);
		}

		superRewards = new List<RewardItemWithQuality>();
		for (int i = 0; i < 4; i++)
		{
			RewardItemWithQuality reward = new RewardItemWithQuality(new RewardItem(0, 0, 0, 0, GiftBoxType.NONE, 0, WarehouseItemType.NONE, 0));
			superRewards.Add(reward);
		}

		epicRewards = new List<RewardItemWithQuality>();
		for (int i = 0; i < 3; i++)
		{
			RewardItemWithQuality reward = new RewardItemWithQuality(new RewardItem(0, 0, 0, 0, GiftBoxType.NONE, 0, WarehouseItemType.NONE, 0));
			epicRewards.Add(reward);
		}
	}

	public void Clear()
	{
		// Calling Clear before Init does nothing. Afterwards it zeroes the counts and the total
		// but leaves the reward lists and HappilyCuredPatients as they are.
		if (this.storedGifts == null)
		{
			return;
		}

		foreach (GiftBoxType type in EnumUtil.GetValues<GiftBoxType>())
		{
			storedGifts[type] = 0;
		}

		StoredGiftBoxes = 0;
	}

	public void AddGiftBox(GiftBoxType box)
	{
		int count = storedGifts[box] + 1;

		// Clamped to 0..100, so a type already holding 100 boxes stays at 100 and the extra box is
		// dropped.
		this.storedGifts[box] = Mathf.Clamp(count, 0, 100);

		CountStoredTickets();
	}

	/// <summary>
	/// Removes one box of that type and adds one OpenBox achievement step. The step is added even
	/// when the count was already zero, since the removal then just clamps at 0.
	/// </summary>
	public void GiftBoxRewardsReceived(GiftBoxType box)
	{
		RemoveGiftBox(box);
		AchievementsManager.Instance.AddProgress(AchievementType.OpenBox, 1);
	}

	public void RemoveGiftBox(GiftBoxType box)
	{
		int count = storedGifts[box] - 1;

		// Clamped at 0, so removing from an empty type leaves it at 0.
		this.storedGifts[box] = Mathf.Clamp(count, 0, 100);

		CountStoredTickets();
	}

	public int GetGiftBoxCount(GiftBoxType ticket)
	{
		return storedGifts[ticket];
	}

	private void CountStoredTickets()
	{
		int totalBoxes = 0;
		// Sums over every enum value, NONE included.
		foreach (GiftBoxType type in EnumUtil.GetValues<GiftBoxType>())
		{
			totalBoxes += GetGiftBoxCount(type);
		}

		StoredGiftBoxes = totalBoxes;
	}

	public int GetTotalStoredBoxes()
	{
		return StoredGiftBoxes;
	}

	public List<RewardItemWithQuality> GetGiftBoxRewards(GiftBoxType type)
	{
		// Basic's list is the default, so NONE uses the three basic slots. GenerateGiftBoxReward
		// has no NONE case, so no reward action runs on those slots.
		List<RewardItemWithQuality> giftPackage = this.basicRewards;

		if (type == GiftBoxType.Super)
		{
			giftPackage = this.superRewards;
		}
		else if (type == GiftBoxType.Epic)
		{
			giftPackage = this.epicRewards;
		}

		// For Basic boxes, the check runs after each slot is generated. A slot that rolls an
		// equippable item keeps it, and every later slot rolls without the two basic gear entries.
		// Super and Epic tables ignore this flag.
		bool allowGear = true;
		for (int i = 0; i < giftPackage.Count; i++)
		{
			InitGiftPackage(giftPackage[i], type, allowGear);

			if (giftPackage[i].Rewards.ItemRewardType != WarehouseItemType.NONE && type == GiftBoxType.Basic)
			{
				WarehouseItemType itemReward = giftPackage[i].Rewards.ItemRewardType;
				if (WarehouseItemDefinition.IsItemEquippable(itemReward))
				{
					allowGear = false;
				}
			}
		}

		return giftPackage;
	}

	public void InitGiftPackage(RewardItemWithQuality package, GiftBoxType packageType, bool allowGear)
	{
		// Null packages are skipped. Otherwise the package's rewards are cleared before the new
		// roll writes into it.
		if (package == null)
		{
			return;
		}

		package.ClearRewards();

		GiftRewardDefinition.GenerateGiftBoxReward(package, packageType, allowGear);
	}

	public void PatientCured(Patient patient)
	{
		// No progress is counted while GameStateManager reports a hospital visit.
		if (GameStateManager.IsVisitingHospital)
		{
			return;
		}

		if (patient == null) return;
		if (!patient.IsCured()) return;
		if (!patient.IsCuredSuccessfully) return;

		// Only non-special illnesses count, and only when the patient's happiness reaches the
		// configured threshold. Special illnesses end here without progress or a UI update.
		if (!patient.IsIllnessSpecial)
		{
			if (patient.Happiness < GalvoviaSettings.RequiredPatientHappinessForGift)
			{
				return;
			}

			HappilyCuredPatients++;
			int playerLevel = PlayerProfile.CurrentPlayer.Level;
			// The target is read at the player's current level, so a level-up mid-count raises the
			// target for patients already counted.
			if (HappilyCuredPatients >= GetRequiredHappyPatientsForGift(playerLevel))
			{
				Instance.AddGiftBox(GiftBoxType.Basic);
				HappilyCuredPatients = 0;
			}
			// Refreshes the progress bar after every counted patient, whether or not a box was
			// granted.
			UIController.Instance.MainUIController.UpdateGiftProgressBar();
		}
	}

	public static int GetRequiredHappyPatientsForGift(int playerLevel)
	{
		// Below level 8 the flat base applies; from level 8 on, each level adds one step. With
		// base B and step S, level 8 needs B+S and level 10 needs B+3S.
		if (playerLevel < 8)
		{
			return GalvoviaSettings.HappilyCuredPatientsForGift;
		}

		return GalvoviaSettings.HappilyCuredPatientsForGift + (GalvoviaSettings.HappilyCuredPatientsForGiftByLevelIncrease * (playerLevel - 7));
	}

	/// <summary>
	/// Epic and NONE both fall through to 3, matching the list sizes built in Init.
	/// </summary>
	public static int GetGiftBoxItemsCount(GiftBoxType type)
	{
		if (type == GiftBoxType.Basic)
			return 3;
		if (type == GiftBoxType.Super)
			return 4;
		return 3;
	}

	#region Definitions

	/// <summary>
	/// Stores localization keys, not text. Name and Description look the key up on every read, so
	/// they follow the current language.
	/// </summary>
	private class GiftBoxDefinition
	{
		private string name;
		private string description;
		public int Price;
		public Currency Currency;

		public GiftBoxDefinition(string name, string description, int price, Currency currency)
		{
			Name = name;
			Description = description;
			Price = price;
			Currency = currency;
		}

		public string Name
		{
			get { return LocalizationManager.GetText(name); }
			set { this.name = value; }
		}

		public string Description
		{
			get { return LocalizationManager.GetText(description); }
			set { this.description = value; }
		}
	}

	/// <summary>
	/// Types offered for purchase; NONE is not among them.
	/// </summary>
	public static readonly List<GiftBoxType> PurchasableGifts = new List<GiftBoxType>()
	{
		GiftBoxType.Basic,
		GiftBoxType.Super,
		GiftBoxType.Epic
	};

	private static GiftBoxDefinition RedTicketDefinition = new GiftBoxDefinition("GIFT_DEF_REGULAR_NAME", "GIFT_DEF_REGULAR_DESC", 1000, Currency.Regular);
	private static GiftBoxDefinition GreenTicketDefinition = new GiftBoxDefinition("GIFT_DEF_SUPER_NAME", "GIFT_DEF_SUPER_DESC", 20, Currency.Premium);
	private static GiftBoxDefinition WhiteTicketDefinition = new GiftBoxDefinition("GIFT_DEF_EPIC_NAME", "GIFT_DEF_EPIC_DESC", 50, Currency.Premium);

	private static Dictionary<GiftBoxType, GiftBoxDefinition> GiftBoxDefinitions = new Dictionary<GiftBoxType, GiftBoxDefinition>()
	{
		{GiftBoxType.Basic, RedTicketDefinition },
		{GiftBoxType.Super, GreenTicketDefinition },
		{GiftBoxType.Epic, WhiteTicketDefinition },
	};

	public static string GetGiftBoxName(GiftBoxType ticket)
	{
		if (GiftBoxDefinitions.ContainsKey(ticket))
		{
			return GiftBoxDefinitions[ticket].Name;
		}

		Debug.LogError("No gift box name: " + ticket);
		return string.Empty;
	}

	public static string GetGiftBoxDescription(GiftBoxType type)
	{
		if (GiftBoxDefinitions.ContainsKey(type))
		{
			return GiftBoxDefinitions[type].Description;
		}

		Debug.LogError("No gift box description: " + type);
		return string.Empty;
	}

	public static int GetGiftBoxPrice(GiftBoxType type)
	{
		if (GiftBoxDefinitions.ContainsKey(type))
		{
			// Basic's price grows with level: 1000 plus the truncated level^1.6, times 40. At
			// level 10, 10^1.6 ≈ 39.8 truncates to 39, giving 1000 + 1560 = 2560. Super and Epic
			// return their fixed premium price, and NONE logs an error and returns -1.
			if (GiftBoxDefinitions[type] == RedTicketDefinition)
			{
				return GiftBoxDefinitions[type].Price + (int)Mathf.Pow(PlayerProfile.CurrentPlayer.Level, 1.6f) * 40;
			}

			return GiftBoxDefinitions[type].Price;
		}

		Debug.LogError("No gift box price: " + type);
		return -1;
	}

	public static Currency GetGiftBoxCurrency(GiftBoxType type)
	{
		if (GiftBoxDefinitions.ContainsKey(type))
		{
			return GiftBoxDefinitions[type].Currency;
		}

		Debug.LogError("No gift box currency: " + type);
		return Currency.Regular;
	}

	public static Sprite GetGiftBoxSprite(GiftBoxType type)
	{
		// Anything other than Basic or Super, NONE included, gets the rare sprite.
		if (type == GiftBoxType.Basic)
			return ResourcesManager.Instance.CommonBoxSprite;
		if (type == GiftBoxType.Super)
			return ResourcesManager.Instance.UncommonBoxSprite;
		return ResourcesManager.Instance.RareBoxSprite;
	}

	public static string GetGiftBoxChancesDesc(GiftBoxType type)
	{
		if (type == GiftBoxType.Basic)
		{
			// Basic chances are shown with gear allowed, as for a box's first slot.
			return FormGiftBoxChancesString(GiftRewardDefinition.GetBasicGiftBoxRewards(true));
		}
		if (type == GiftBoxType.Super)
		{
			return FormGiftBoxChancesString(GiftRewardDefinition.GetSuperGiftBoxRewards());
		}

		return FormGiftBoxChancesString(GiftRewardDefinition.GetEpicGiftBoxRewards());
	}

	private static string FormGiftBoxChancesString(List<GiftRewardDefinition.RandomGiftReward> rewards)
	{
		if (rewards == null)
		{
			return string.Empty;
		}

		// Sorts in place by ascending chance, then reverses, so the highest chance comes first.
		// The list is the one passed in, which for Epic is GiftRewardDefinition's shared static
		// list.
		List<GiftRewardDefinition.RandomGiftReward> orederdRewards = rewards;
		orederdRewards.Sort(delegate (GiftRewardDefinition.RandomGiftReward r1, GiftRewardDefinition.RandomGiftReward r2) {
			return r1.GiftChance.CompareTo(r2.GiftChance);
		});
		rewards.Reverse();

		StringBuilder builder = new StringBuilder();
		for (int i = 0; i < rewards.Count; i++)
		{
			GiftRewardDefinition.RandomGiftReward reward = rewards[i];
			if (reward == null)
			{
				continue;
			}

			builder.Append(reward.GetRewardName());
			builder.Append(" ");
			// P0 formats the fraction as a whole percent, so 0.44 shows as 44 percent; the spacing
			// and symbol follow the current culture.
			builder.Append(reward.GiftChance.ToString("P0"));
			builder.Append("\n");
		}
		return builder.ToString();
	}
	#endregion
}
