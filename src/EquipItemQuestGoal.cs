/*
 * Counts how many items are equipped into one slot type. EquippedItemsCount is set to zero by Init
 * and goes up by one in ItemEquipped, which a caller must invoke on each equip. That count is the
 * watched value. Booster slots use the boosters-applied text, and only patient boosters have a
 * sprite.
 */
using UnityEngine;

public class EquipItemQuestGoal : QuestGoal
{
	public int EquippedItemsCount;
	public EquipmentSlotType TargetSlotType;

	public EquipItemQuestGoal() : base()
	{
	}

	public EquipItemQuestGoal(QuestDefinitions.EquipItemQuestGoalDefinition goalDefinition) : base(goalDefinition)
	{
		TargetSlotType = goalDefinition.TargetSlotType;
	}

	public override QuestGoalType GoalType
	{
		get { return QuestGoalType.EquipItem; }
	}

	public override void Init()
	{
		base.Init();
		EquippedItemsCount = 0;
	}

	public override int GetWatchedValue()
	{
		return EquippedItemsCount;
	}

	public void ItemEquipped(EquipmentSlotType slotType)
	{
		// Equips into any other slot type leave the count unchanged.
		if(slotType == TargetSlotType)
			EquippedItemsCount++;
	}

	public override string GetGoalProgressDesc()
	{
		if (TargetSlotType == EquipmentSlotType.PatientBooster ||
			TargetSlotType == EquipmentSlotType.StaffBooster)
		{
			return LocalizationManager.GetText("QUEST_GOAL_BOOSTERSAPPLIED_TEXT");
		}
		else
		{
			return LocalizationManager.GetText("QUEST_GOAL_ITEMSEQUIPPED_TEXT");
		}
	}

	public override Sprite GetGoalSprite()
	{
		// Every slot type other than PatientBooster returns no sprite.
		if(TargetSlotType == EquipmentSlotType.PatientBooster)
			return WarehouseItemDefinition.GetItemSprite(WarehouseItemType.Booster_HerbalTea);

		return null;
	}
}
