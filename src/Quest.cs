/*
 * A quest holds its goals, its rewards and its string ids, and it can complete when every goal can
 * complete. When built from a definition, it creates one goal per goal definition, copies the
 * fixed rewards and then calls OnCreate on each goal. Init and InitForDaily pass the call on to
 * every goal, and InitForDaily also clears the tutorial index. Random rewards add up each goal's
 * per-level amounts and gift box chances. CompleteQuest grants the rewards, lets the goals react,
 * and then informs QuestManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class Quest
{
	public QuestStrings.QuestStringId NameStringId;
	public QuestStrings.QuestStringId DescStringId;
	public int TutorialIndex;
	public bool IsCompleted;
	public RewardItem Rewards;
	public bool HasGiftBox;
	public List<QuestGoal> QuestGoals;

	public Quest()
	{
		QuestGoals = new List<QuestGoal>();
		IsCompleted = false;
	}

	public Quest(QuestDefinitions.QuestDefinition questDefinition)
	{
		// With a null definition, QuestGoals stays null and every other field keeps its default.
		if (questDefinition == null)
			return;

		QuestGoals = new List<QuestGoal>();
		foreach (QuestDefinitions.QuestGoalDefinition goalDefinition in questDefinition.QuestGoals)
		{
			QuestGoals.Add(QuestGoal.CreateNewGoal(goalDefinition));
		}

		NameStringId = questDefinition.NameStringId;
		DescStringId = questDefinition.DescStringId;
		TutorialIndex = questDefinition.TutorialIndex;
		Rewards = new RewardItem(questDefinition.ExpReward, questDefinition.MoneyReward, questDefinition.PremiumMoneyReward,
			questDefinition.ReputationReward, GiftBoxType.NONE, 0, WarehouseItemType.NONE, 0);

		// OnCreate runs only after all goals exist, so each one can record its starting value.
		OnCreate();
		IsCompleted = false;
	}

	protected string Name
	{
		get { return QuestStrings.GetDefinedString(NameStringId); }
	}

	protected string Description
	{
		get { return QuestStrings.GetDefinedString(DescStringId); }
	}

	public bool IsTutorialQuest
	{
		// A negative index marks a quest that is not a tutorial. InitForDaily sets it to -1.
		get { return TutorialIndex >= 0; }
	}

	public void OnCreate()
	{
		foreach (QuestGoal goal in QuestGoals)
			goal.OnCreate();
	}

	public void Init()
	{
		foreach (QuestGoal goal in QuestGoals)
			goal.Init();
	}

	public void InitForDaily()
	{
		foreach (QuestGoal goal in QuestGoals)
			goal.InitForDaily();

		TutorialIndex = -1;
	}

	public virtual bool CanComplete()
	{
		// After completion the quest never reports itself as completable again.
		if (IsCompleted)
			return false;

		if (QuestGoals == null)
			return true;

		foreach (QuestGoal goal in QuestGoals)
		{
			if (!goal.CanComplete())
				return false;
		}

		return true;
	}

	public virtual void CompleteQuest()
	{
		// IsCompleted is set before rewards are granted and before goals and QuestManager are
		// told.
		IsCompleted = true;
		GrantRewards();

		foreach (QuestGoal goal in QuestGoals)
			goal.QuestCompleted();

		QuestManager.QuestCompleted(this);
	}

	public virtual IInfoObject GetQuestTarget()
	{
		return null;
	}

	public void GrantRewards()
	{
		if (Rewards == null)
			return;

		Rewards.GrantRewards();
		Rewards.CreateRewardParticles();

		// The gift box is granted separately from the RewardItem.
		if (HasGiftBox)
			GiftManager.Instance.AddGiftBox(GiftBoxType.Basic);
	}

	public void GenerateRandomRewards(int playerLevel, bool hasCraftedReward)
	{
		int exp = GetRandomExpReward(playerLevel);
		int money = GetRandomMoneyReward(playerLevel);
		int reputation = GetRandomReputationReward(playerLevel);
		int premiumMoney = GetRandomPremiumMoneyReward(playerLevel);

		Rewards = new RewardItem(exp, money, premiumMoney, reputation, GiftBoxType.NONE, 0, WarehouseItemType.NONE, 0);

		// An item is added only when a recipe has been discovered. Otherwise the reward stays
		// money, experience, premium money and reputation.
		if (hasCraftedReward)
		{
			WarehouseItemType craftedItem = GetRandomCraftedItemReward(playerLevel);
			if (craftedItem != WarehouseItemType.NONE)
			{
				Rewards.ItemRewardType = craftedItem;
				Rewards.ItemCount = 1;
			}
		}

		HasGiftBox = CheckRandomGiftBoxReward();
	}

	public int GetRandomExpReward(int playerLevel)
	{
		int total = 0;
		foreach (QuestGoal goal in QuestGoals)
			total += goal.GetExpReward(playerLevel);

		return total;
	}

	public int GetRandomMoneyReward(int playerLevel)
	{
		int total = 0;
		foreach (QuestGoal goal in QuestGoals)
			total += goal.GetMoneyReward(playerLevel);

		return total;
	}

	public int GetRandomReputationReward(int playerLevel)
	{
		int total = 0;
		foreach (QuestGoal goal in QuestGoals)
			total += goal.GetRepReward(playerLevel);

		return total;
	}

	public int GetRandomPremiumMoneyReward(int playerLevel)
	{
		int total = 0;
		foreach (QuestGoal goal in QuestGoals)
			total += goal.GetPremiumMoneyReward(playerLevel);

		return total;
	}

	public WarehouseItemType GetRandomCraftedItemReward(int playerLevel)
	{
		int recipeCount = ResearchCraftManager.Instance.DiscoveredRecipes.Count;
		if (recipeCount == 0)
			return WarehouseItemType.NONE;

		// The integer Range excludes its upper bound, so the index is between 0 and recipeCount
		// minus 1. The loop then walks the collection to that position. For example, with 3
		// recipes and randomIndex 2, it returns the result of the third recipe.
		int randomIndex = Random.Range(0, recipeCount);
		int index = 0;
		foreach (ResearchCraftType recipe in ResearchCraftManager.Instance.DiscoveredRecipes)
		{
			if (index == randomIndex)
				return CraftingDefinition.GetCraftRecipeDefinition(recipe).Result;

			index++;
		}

		return WarehouseItemType.NONE;
	}

	public bool CheckRandomGiftBoxReward()
	{
		float chance = 0f;
		foreach (QuestGoal goal in QuestGoals)
			chance += goal.GetGiftBoxChance();

		// Random.value lies between 0 and 1. Two special-patient goals add up to 1.3, which always
		// gives a box, while one 0.1 goal gives it about one time in ten.
		return Random.value < chance;
	}

	public override string ToString()
	{
		return "~" + Name + "~";
	}

	public string GetName()
	{
		// Strings that contain variables are filled with the format pieces, and other strings are
		// returned as they are.
		if (QuestStrings.IsDefinedStringVariable(NameStringId))
		{
			string format = QuestStrings.GetDefinedString(NameStringId);
			object[] pieces = GetQuestFormatPieces();
			return string.Format(format, pieces);
		}

		return Name;
	}

	public string GetDescription()
	{
		if (QuestStrings.IsDefinedStringVariable(DescStringId))
		{
			string format = QuestStrings.GetDefinedString(DescStringId);
			object[] pieces = GetQuestFormatPieces();
			return string.Format(format, pieces);
		}

		return Description;
	}

	private string[] GetQuestFormatPieces()
	{
		// Pieces 0 to 2 come from the first goal and piece 3 is the player name, so QuestGoals
		// must hold at least one goal.
		int pieceCount = 4;
		string[] pieces = new string[pieceCount];

		for (int i = 0; i < pieces.Length; i++)
		{
			// The first pieces come from the main goal, the rest from the quest itself
			if (i < 3)
				pieces[i] = QuestGoals[0].GetGoalStringPiece(i);
			else
				pieces[i] = GetStringPiece(i);
		}

		return pieces;
	}

	private string GetStringPiece(int index)
	{
		if (index == 3)
			return PlayerProfile.CurrentPlayer.Name;

		// Any index other than 3 logs an error and returns an empty string.
		Debug.LogError("Unsupported quest piece index: " + index);
		return string.Empty;
	}
}
