/*
 * Asks the player to hold TargetGoal units of one warehouse item, with the current stock as the
 * watched value. When the quest completes, those units are taken from the warehouse and a
 * balance-change analytics event records them. The money reward adds three quarters of the
 * package's item value to the base reward.
 */
using System.Collections.Generic;
using AlleTro.Analytics;
using UnityEngine;

public class SendItemPackageQuestGoal : QuestGoal
{
	public WarehouseItemType TargetItem;

	public SendItemPackageQuestGoal() : base()
	{
	}

	public SendItemPackageQuestGoal(QuestDefinitions.SendItemPackageGoalDefinition goalDefinition) : base(goalDefinition)
	{
		if (goalDefinition == null)
			return;

		TargetItem = goalDefinition.TargetItem;
	}

	public override QuestGoalType GoalType
	{
		get { return QuestGoalType.SendItemPackage; }
	}

	public override string GetGoalProgressDesc()
	{
		string goal = WarehouseItemDefinition.GetItemName(TargetItem);
		
		return goal;
	}

	public override int GetWatchedValue()
	{
		// This is the absolute stock, not the change since creation.
		return Warehouse.PlayerWarehouse.GetItemStocks(TargetItem);
	}

	public override void QuestCompleted()
	{
		base.QuestCompleted();

		// Items are removed only at completion, so the stock counts toward the goal until then.
		Warehouse.PlayerWarehouse.RemoveItem(TargetItem, TargetGoal);
		
		// AlleTro Analytics
		var itemParams = new Dictionary<WarehouseItemType, int>();
		// The analytics event carries one entry that maps the item to the number of units removed.
		itemParams.Add(TargetItem, TargetGoal);
		var receiveItemParams = EventDefinitions.GetWarehouseItemParams(itemParams);

    var itemDescParams = EventDefinitions.CreatePurchaseParams("Quests", "SendItemsQuestComplete", string.Empty, receiveItemParams);
		AnalyticsManager.SendAlleTroBalanceChangeEvent(itemDescParams);
	}

	public override string GetGoalStringPiece(int index)
	{
		// Index 0 is the required count and index 1 is the item name.
		if (index == 0)
			return TargetGoal.ToString();
		else if(index == 1)
		{
			string itemNameString = WarehouseItemDefinition.GetItemName(TargetItem);
			return itemNameString;
		}

		return base.GetGoalStringPiece(index);
	}

	public override int GetMoneyReward(int playerLevel)
	{
		// Determined by the amount of individual pieces in the package (Product price * amount needed)
		float singleGoalReward = WarehouseItemDefinition.GetItemPrice(TargetItem);
		// The cast drops any fraction. Example: price 12.5 times 3 gives 37, then 0.75 times 37
		// gives 27.75, which is cut to 27 and added to the base reward.
		int totalGoalReward = (int)(singleGoalReward * TargetGoal);

		// Quest completion: an extra bonus if the player completes the whole quest (the incentive in this quest).
		float questBonusMultiplier = 0.75f;

		int goalReward = base.GetMoneyReward(playerLevel) + (int)(questBonusMultiplier * totalGoalReward);

		return goalReward;
	}

	public override Sprite GetGoalSprite()
	{
		return WarehouseItemDefinition.GetItemSprite(TargetItem);
	}
}
