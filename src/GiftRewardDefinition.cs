/*
 * Defines weighted reward tables for the three gift box types and rolls one reward into a
 * RewardItemWithQuality package. Each RandomGiftReward pairs a chance with an action that writes
 * coins, diamonds or an item into the package, plus a display key and a quality.
 * GenerateGiftBoxReward picks the table for the box type, adding gear or craftable entries when
 * allowed. GenerateRewardsFromList then walks that table with one random roll against cumulative
 * chances. Helpers pick cure items the player's level can produce, or craftable items from
 * discovered recipes.
 */
using System.Collections.Generic;
using UnityEngine;

public class GiftRewardDefinition
{
	/// <summary>
	/// One weighted table entry. GiftChance is a fraction of 1 that GenerateRewardsFromList adds up
	/// cumulatively, so both the order of the entries and their sum decide the odds.
	/// </summary>
	public class RandomGiftReward
	{
		public float GiftChance;
		public System.Action<RewardItemWithQuality> GiftAction;
		private string localizationKey;
		public RewardItemQuality GiftQuality;

		public RandomGiftReward(float giftChance, System.Action<RewardItemWithQuality> giftAction, string localizationKey, RewardItemQuality giftQuality = RewardItemQuality.Regular)
		{
			this.GiftChance = giftChance;
			this.GiftAction = giftAction;
			this.localizationKey = localizationKey;
			this.GiftQuality = giftQuality;
		}

		public string GetRewardName()
		{
			return LocalizationManager.GetText(this.localizationKey);
		}
	}

	/// <summary>
	/// Unity's integer Random.Range excludes the upper bound, so this gives 1 or 2 diamonds.
	/// </summary>
	private static RandomGiftReward BasicDiamondReward = new RandomGiftReward(0.1f, target =>
	{
		target.Rewards.PremiumMoneyReward = Random.Range(1, 3);
	}, "REWARD_DIAMONDS_NAME");

	private static RandomGiftReward BasicBlueprintReward = new RandomGiftReward(0.15f, target =>
	{
		target.Rewards.ItemRewardType = WarehouseItemType.Misc_Blueprint;
		target.Rewards.ItemCount = 1;
	}, "UI_ROOMUPGRADE_BLUEPRINTS_TEXT");

	/// <summary>
	/// The cure type is drawn from items unlocked at the player's level, and the count scales with
	/// the levels since that unlock.
	/// </summary>
	private static RandomGiftReward BasicCureReward = new RandomGiftReward(0.23f, target =>
	{
		WarehouseItemType rewardItemType = GetRandomMedicalCureItemType();
		int rewardItemCount = GetRandomMedicalCureItemCount(rewardItemType);

		target.Rewards.ItemRewardType = rewardItemType;
		target.Rewards.ItemCount = rewardItemCount;
	}, "GIFT_DEF_CURES_NAME");

	private static RandomGiftReward BasicMoneyReward = new RandomGiftReward(0.44f, target =>
	{
		int playerLevel = PlayerProfile.CurrentPlayer.Level;
		// Example at level 10: 10^1.3 ≈ 19.95 truncates to 19, so the base is 24. It is multiplied
		// by 18..23 (upper bound excluded); a multiplier of 20 gives 480.
		int moneyReward = (5 + ((int)Mathf.Pow(playerLevel, 1.3f) )) * Random.Range(18, 24);
		if (LeagueManager.Instance.CurrentLeague != null && LeagueManager.Instance.CurrentLeague.LeagueBonuses != null)
		{
			// GiftBoxBonus is added to 1 as a fraction, so a bonus of 0.1 turns 480 into 528.
			float leagueBonus = 1 + LeagueManager.Instance.CurrentLeague.LeagueBonuses.GiftBoxBonus;
			moneyReward = (int)(moneyReward * leagueBonus);
		}

		// Rounds down to a multiple of 5, so 528 becomes 525.
		moneyReward = moneyReward - (moneyReward % 5);
		target.Rewards.MoneyReward = moneyReward;
	}, "REWARD_COINS_NAME");

	/// <summary>
	/// Joins Basic tables only when allowGear is true, and draws from RARE warehouse-quality gear.
	/// </summary>
	private static RandomGiftReward BasicCommonGearReward = new RandomGiftReward(0.05f, target =>
	{
		target.Rewards.ItemRewardType = WarehouseItemDefinition.GetRandomGearReward(WarehouseItemQuality.RARE);
		target.Rewards.ItemCount = 1;
	}, "GIFT_DEF_COMMON_GEAR_NAME", RewardItemQuality.Rare);

	private static RandomGiftReward BasicUncommonGearReward = new RandomGiftReward(0.01f, target =>
	{
		target.Rewards.ItemRewardType = WarehouseItemDefinition.GetRandomGearReward(WarehouseItemQuality.GOLD);
		target.Rewards.ItemCount = 1;
	}, "GIFT_DEF_RARE_GEAR_NAME", RewardItemQuality.Rare);

	private static RandomGiftReward BasicCraftableCureReward = new RandomGiftReward(0.02f, target =>
	{
		WarehouseItemType rewardItemType = GetRandomCraftableItemReward();
		// With no craftable item, the package stays as cleared, though the caller still assigns
		// this entry's Rare quality.
		if (WarehouseItemType.NONE == rewardItemType)
		{
			return;
		}

		target.Rewards.ItemRewardType = GetRandomCraftableItemReward();
		target.Rewards.ItemCount = 1;
	}, "UI_GLOBAL_TIMED_BOOSTERS_TITLE", RewardItemQuality.Rare);



	/// <summary>
	/// Range(5, 8) yields 5 to 7 diamonds; the blueprint entry below yields 3 to 5.
	/// </summary>
	private static RandomGiftReward SuperDiamondReward = new RandomGiftReward(0.25f, target =>
	{
		target.Rewards.PremiumMoneyReward = Random.Range(5, 8);
	}, "REWARD_DIAMONDS_NAME");

	private static RandomGiftReward SuperBlueprintReward = new RandomGiftReward(0.27f, target =>
	{
		int reward = Random.Range(3, 6);
		target.Rewards.ItemRewardType = WarehouseItemType.Misc_Blueprint;
		target.Rewards.ItemCount = reward;
	}, "UI_ROOMUPGRADE_BLUEPRINTS_TEXT");

	private static RandomGiftReward SuperCraftableCureReward = new RandomGiftReward(0.1f, target =>
	{
		WarehouseItemType rewardType = GetRandomCraftableItemReward();
		if (WarehouseItemType.NONE == rewardType)
		{
			return;
		}

		target.Rewards.ItemRewardType = GetRandomCraftableItemReward();
		target.Rewards.ItemCount = 1;
	}, "UI_GLOBAL_TIMED_BOOSTERS_TITLE", RewardItemQuality.Rare);

	private static RandomGiftReward SuperUncommonGearReward = new RandomGiftReward(0.33f, target =>
	{
		target.Rewards.ItemRewardType = WarehouseItemDefinition.GetRandomGearReward(WarehouseItemQuality.GOLD);
		target.Rewards.ItemCount = 1;
	}, "GIFT_DEF_RARE_GEAR_NAME", RewardItemQuality.Rare);

	private static RandomGiftReward SuperRareGearReward = new RandomGiftReward(0.05f, target =>
	{
		target.Rewards.ItemRewardType = WarehouseItemDefinition.GetRandomGearReward(WarehouseItemQuality.EPIC);
		target.Rewards.ItemCount = 1;
	}, "GIFT_DEF_COMMON_GEAR_NAME", RewardItemQuality.Rare);



	/// <summary>
	/// A chance of 1 means every epic roll lands here, since Random.value never exceeds 1.
	/// </summary>
	private static RandomGiftReward EpicRareGearReward = new RandomGiftReward(1f, target =>
	{
		target.Rewards.ItemRewardType = WarehouseItemDefinition.GetRandomGearReward(WarehouseItemQuality.EPIC);
		target.Rewards.ItemCount = 1;
	}, "GIFT_DEF_RARE_GEAR_NAME", RewardItemQuality.Rare);



	/// <summary>
	/// The base basic chances sum to 0.92. The two gear entries (0.06) and the craftable entry
	/// (0.02) bring the total to 1.00 when all are added.
	/// </summary>
	private static List<RandomGiftReward> basicGiftBoxRewards = new List<RandomGiftReward>()
	{
		BasicDiamondReward,
		BasicBlueprintReward,
		BasicCureReward,
		BasicMoneyReward
	};

	/// <summary>
	/// The base super chances sum to 0.90; the craftable entry's 0.1 brings the total to 1.00.
	/// </summary>
	private static List<RandomGiftReward> superGiftBoxRewards = new List<RandomGiftReward>()
	{
		SuperDiamondReward,
		SuperBlueprintReward,
		SuperRareGearReward,
		SuperUncommonGearReward
	};

	private static List<RandomGiftReward> epicGiftBoxRewards = new List<RandomGiftReward>()
	{
		EpicRareGearReward
	};



	private static WarehouseItemType GetRandomMedicalCureItemType()
	{
		List<WarehouseItemType> producableItems = new List<WarehouseItemType>();
		// Keeps only items whose production level is at or below the player's level; Choose then
		// picks one of them.
		for (int i = 0; i < WarehouseItemDefinition.ProducableItems.Count; i++)
		{
			WarehouseItemType type = WarehouseItemDefinition.ProducableItems[i];
			int productionLevel = WarehouseItemDefinition.GetItemProductionLevel(type);
			if (productionLevel <= PlayerProfile.CurrentPlayer.Level)
			{
				producableItems.Add(WarehouseItemDefinition.ProducableItems[i]);
			}
		}

		WarehouseItemType result = producableItems.Choose();
		return result;
	}

	private static int GetRandomMedicalCureItemCount(WarehouseItemType rewardType)
	{
		int itemProductionLevel = WarehouseItemDefinition.GetItemProductionLevel(rewardType);
		// Player level counts as at most 15. Items unlocked at level 6 or later gain one extra per
		// 4 levels (offset 2), and earlier ones one per 3 levels (offset 1). An item at level 2
		// with a player at 20 gives 15-2 = 13 and 1 + 14/3 = 5. An item at level 6 with a player
		// at 12 gives 6 and 1 + 8/4 = 3.
		int levelsAfterItemAppeared = Mathf.Min(PlayerProfile.CurrentPlayer.Level, 15) - itemProductionLevel;

		int maxRewardCount;
		if (itemProductionLevel >= 6)
		{
			maxRewardCount = 1 + (levelsAfterItemAppeared + 2) / 4;
		}
		else
		{
			maxRewardCount = 1 + (levelsAfterItemAppeared + 1) / 3;
		}

		return maxRewardCount;
	}

	private static WarehouseItemType GetRandomCraftableItemReward()
	{
		if (!CanAddCraftableBooster())
		{
			return WarehouseItemType.NONE;
		}

		int playerLevel = PlayerProfile.CurrentPlayer.Level;
		List<WarehouseItemType> producableItems = new List<WarehouseItemType>();
		// Adds one entry per discovered recipe, so several recipes with the same result make that
		// result more likely.
		foreach (ResearchCraftType recipeType in ResearchCraftManager.Instance.DiscoveredRecipes)
		{
			WarehouseItemType result = CraftingDefinition.GetCraftRecipeDefinition(recipeType).Result;
			producableItems.Add(result);

		}

		if (producableItems.Count == 0)
		{
			return WarehouseItemType.NONE;
		}

		return producableItems.Choose();
	}

	private static bool CanAddCraftableBooster()
	{
		// Gates both whether craftable entries join the tables and whether a craftable item can be
		// picked at all.
		return ResearchCraftManager.Instance.DiscoveredRecipes != null && ResearchCraftManager.Instance.DiscoveredRecipes.Count > 0;
	}

	public static void GenerateGiftBoxReward(RewardItemWithQuality package, GiftBoxType packageType, bool allowGear = true)
	{
		// NONE matches no case, so the package is left as passed in.
		switch (packageType)
		{
			case GiftBoxType.Basic:
				List<RandomGiftReward> basicRewards = GetBasicGiftBoxRewards(allowGear);
				GenerateRewardsFromList(basicRewards, package);
				break;
			case GiftBoxType.Super:
				List<RandomGiftReward> superRewards = GetSuperGiftBoxRewards();
				GenerateRewardsFromList(superRewards, package);
				break;
			case GiftBoxType.Epic:
				List<RandomGiftReward> epicRewards = GetEpicGiftBoxRewards();
				GenerateRewardsFromList(epicRewards, package);
				break;
		}
	}

	public static List<RandomGiftReward> GetBasicGiftBoxRewards(bool allowGear = true)
	{
		// A new list is built on each call, so the optional entries never join the static table.
		List<RandomGiftReward> rewards = new List<RandomGiftReward>();
		rewards.AddRange(basicGiftBoxRewards);

		if (allowGear)
		{
			rewards.Add(BasicCommonGearReward);
			rewards.Add(BasicUncommonGearReward);
		}

		if (CanAddCraftableBooster())
		{
			rewards.Add(BasicCraftableCureReward);
		}

		return rewards;
	}

	public static List<RandomGiftReward> GetSuperGiftBoxRewards()
	{
		List<RandomGiftReward> rewards = new List<RandomGiftReward>();
		rewards.AddRange(superGiftBoxRewards);

		if (CanAddCraftableBooster())
		{
			rewards.Add(SuperCraftableCureReward);
		}

		return rewards;
	}

	public static List<RandomGiftReward> GetEpicGiftBoxRewards()
	{
		// Returns the static list itself rather than a copy, so changes a caller makes persist.
		return epicGiftBoxRewards;
	}

	private static void GenerateRewardsFromList(List<RandomGiftReward> rewards, RewardItemWithQuality package)
	{
		// Example for a full Basic table: a roll of 0.3 passes the cumulative 0.1 and 0.25 and
		// stops at 0.48, giving the cure reward.
		float roll = Random.value;
		float chanceSum = 0f;
		RandomGiftReward reward = null;

		for (int i = 0; i < rewards.Count; i++)
		{
			reward = rewards[i];
			chanceSum += reward.GiftChance;
			if (roll <= chanceSum)
			{
				reward.GiftAction(package);
				package.Quality = reward.GiftQuality;
				return;
			}
		}

		// Used when the roll exceeds every cumulative chance, such as a roll above 0.92 on a basic
		// table without gear or craftable entries. The last base basic entry, the coin reward, is
		// then applied whatever the box type.
		reward = basicGiftBoxRewards[basicGiftBoxRewards.Count - 1];
		reward.GiftAction(package);
		package.Quality = reward.GiftQuality;
	}
}
