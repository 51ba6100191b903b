/*
 * Fills a fixed set of effect rows that describe what a warehouse item does. Start gathers the
 * WarehouseItemEffectsUIItem rows under effectItemsParent and sets the localized title, and
 * Refresh needs that list to exist because it indexes into it. Refresh picks one branch by item
 * kind. Each branch fills rows from the top with an icon, a label and an optional value, then
 * HideEffects deactivates every row after the last one used.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WarehouseItemEffectsPanel : MonoBehaviour
{
	[SerializeField]
	private GameObject effectItemsParent;

	/// <summary>
	/// Filled by FetchUIElements in Start; the layout is expected to hold at least three rows.
	/// </summary>
	private List<WarehouseItemEffectsUIItem> effectItems;

	[SerializeField]
	private TextMeshProUGUI panelTitle;

	private void Start()
	{
		this.FetchUIElements();
		this.RefreshLocalizedLabels();
	}

	private void FetchUIElements()
	{
		this.effectItems = new List<WarehouseItemEffectsUIItem>();
		this.effectItems.AddRange(this.effectItemsParent.GetComponentsInChildren<WarehouseItemEffectsUIItem>());
		// A shortfall is only logged, and loading continues with the rows that were found.
		if (this.effectItems.Count < 3)
		{
			Debug.LogError("Expected 3 effect items in the effect panel!");
		}
	}

	private void RefreshLocalizedLabels()
	{
		if (this.panelTitle != null)
		{
			string text = LocalizationManager.GetText("UI_GLOBAL_BOOSTERS_EFFECTS_TITLE");
			this.panelTitle.text = text;
		}
	}

	public void Refresh(WarehouseItemType itemType)
	{
		// NONE returns without touching the rows, so whatever was shown before stays visible.
		if (itemType == WarehouseItemType.NONE)
		{
			return;
		}
		// Branch order matters: an item that is both equippable and room-equippable takes the room
		// branch. An item that matches none of the checks hides every row through HideEffects(0).
		if (WarehouseItemDefinition.IsItemEquippable(itemType) && !WarehouseItemDefinition.IsItemRoomEquippable(itemType))
		{
			this.RefreshStaffEquipment(itemType);
		}
		else if (WarehouseItemDefinition.IsItemRoomEquippable(itemType))
		{
			this.RefreshRoomEquipment(itemType);
		}
		else if (WarehouseItemDefinition.IsItemPatientBoost(itemType))
		{
			this.RefreshPatientBooster(itemType);
		}
		else if (GlobalBoosterDefinition.IsItemInstantBooster(itemType))
		{
			this.RefreshGlobalInstantBooster(itemType);
		}
		else if (GlobalBoosterDefinition.IsItemTimedBooster(itemType))
		{
			this.RefreshGlobalTimedBooster(itemType);
		}
		else if (itemType == WarehouseItemType.Misc_Blueprint)
		{
			this.RefreshBlueprintEffects();
		}
		else
		{
			this.HideEffects(0);
		}
	}

	private void RefreshRoomEquipment(WarehouseItemType itemType)
	{
		// rowIndex starts at -1 and is increased before each filled row, so it always indexes the last
		// row used. Adding 1 before HideEffects hides everything after it.
		int rowIndex = -1;
		float itemRoomTimeBonus = WarehouseItemDefinition.GetItemRoomTimeBonus(itemType);
		if (itemRoomTimeBonus > 0f)
		{
			rowIndex++;
			Sprite timerSprite = ResourcesManager.Instance.TimerSprite;
			string label = LocalizationManager.GetText("UI_ROOMSELECT_TIME_TEXT");
			// The bonus is a time reduction, so the formatted duration gets a leading minus sign.
			string timeString = StringUtil.GetTimeString(itemRoomTimeBonus, false);
			timeString = "-" + timeString;
			this.effectItems[rowIndex].RefreshEffects(timerSprite, label, timeString);
		}
		float itemRoomIncomeBonus = WarehouseItemDefinition.GetItemRoomIncomeBonus(itemType);
		if (itemRoomIncomeBonus > 0f)
		{
			rowIndex++;
			Sprite coinSprite = ResourcesManager.Instance.CoinSprite;
			string label = LocalizationManager.GetText("UI_ROOMSELECT_INCOME_TEXT");
			// Uses plain float formatting, e.g. an income bonus of 15 shows as "+15".
			string value = string.Format("+{0}", itemRoomIncomeBonus);
			this.effectItems[rowIndex].RefreshEffects(coinSprite, label, value);
		}
		float itemRoomHealthBonus = WarehouseItemDefinition.GetItemRoomHealthBonus(itemType);
		if (itemRoomHealthBonus > 0f)
		{
			rowIndex++;
			Sprite redCrossSprite = ResourcesManager.Instance.RedCrossSprite;
			string label = LocalizationManager.GetText("UI_PATIENTHEALTH_TEXT");
			string value = string.Format("+{0}", itemRoomHealthBonus);
			this.effectItems[rowIndex].RefreshEffects(redCrossSprite, label, value);
		}
		float itemRoomHappinessBonus = WarehouseItemDefinition.GetItemRoomHappinessBonus(itemType);
		if (itemRoomHappinessBonus > 0f)
		{
			rowIndex++;
			Sprite happyFaceSprite = ResourcesManager.Instance.HappyFaceSprite;
			string label = LocalizationManager.GetText("UI_PATIENTHAPPINESS_TEXT");
			string value = string.Format("+{0}", itemRoomHappinessBonus);
			this.effectItems[rowIndex].RefreshEffects(happyFaceSprite, label, value);
		}
		rowIndex++;
		this.HideEffects(rowIndex);
	}

	private void RefreshStaffEquipment(WarehouseItemType itemType)
	{
		// Stamina, skill and charisma rows are filled in that order, each only when its bonus is
		// positive, so an item with only a charisma bonus puts it in row 0.
		float itemStaminaBonus = WarehouseItemDefinition.GetItemStaminaBonus(itemType);
		int rowIndex = -1;
		if (itemStaminaBonus > 0f)
		{
			rowIndex++;
			Sprite staminaIcon = ResourcesManager.Instance.StaminaIcon;
			string label = LocalizationManager.GetText("STAFF_STATS_STAMINA_TEXT");
			// Any {0} placeholder in the localized stat label is filled with an empty string.
			label = string.Format(label, string.Empty);
			string value = string.Format("+{0}", itemStaminaBonus);
			this.effectItems[rowIndex].RefreshEffects(staminaIcon, label, value);
		}
		float itemSkillBonus = WarehouseItemDefinition.GetItemSkillBonus(itemType);
		if (itemSkillBonus > 0f)
		{
			rowIndex++;
			Sprite skillIcon = ResourcesManager.Instance.SkillIcon;
			string label = LocalizationManager.GetText("STAFF_STATS_SKILL_TEXT");
			label = string.Format(label, string.Empty);
			string value = string.Format("+{0}", itemSkillBonus);
			this.effectItems[rowIndex].RefreshEffects(skillIcon, label, value);
		}
		float itemCharismaBonus = WarehouseItemDefinition.GetItemCharismaBonus(itemType);
		if (itemCharismaBonus > 0f)
		{
			rowIndex++;
			Sprite charismaIcon = ResourcesManager.Instance.CharismaIcon;
			string label = LocalizationManager.GetText("STAFF_STATS_CHARISMA_TEXT");
			label = string.Format(label, string.Empty);
			string value = string.Format("+{0}", itemCharismaBonus);
			this.effectItems[rowIndex].RefreshEffects(charismaIcon, label, value);
		}
		rowIndex++;
		this.HideEffects(rowIndex);
	}

	private void RefreshPatientBooster(WarehouseItemType itemType)
	{
		// Same pattern as the room bonuses: health first, then happiness, each with a row only
		// when its bonus is positive.
		float patientHealthBonus = WarehouseItemDefinition.GetPatientHealthBonus(itemType);
		int rowIndex = -1;
		if (patientHealthBonus > 0f)
		{
			rowIndex++;
			Sprite redCrossSprite = ResourcesManager.Instance.RedCrossSprite;
			string label = LocalizationManager.GetText("UI_PATIENTHEALTH_TEXT");
			string value = string.Format("+{0}", patientHealthBonus);
			this.effectItems[rowIndex].RefreshEffects(redCrossSprite, label, value);
		}
		float patientHappinessBonus = WarehouseItemDefinition.GetPatientHappinessBonus(itemType);
		if (patientHappinessBonus > 0f)
		{
			rowIndex++;
			Sprite happyFaceSprite = ResourcesManager.Instance.HappyFaceSprite;
			string label = LocalizationManager.GetText("UI_PATIENTHAPPINESS_TEXT");
			string value = string.Format("+{0}", patientHappinessBonus);
			this.effectItems[rowIndex].RefreshEffects(happyFaceSprite, label, value);
		}
		rowIndex++;
		this.HideEffects(rowIndex);
	}

	private void RefreshGlobalTimedBooster(WarehouseItemType itemType)
	{
		int rowIndex = -1;
		float patientHealthBoost = GlobalBoosterDefinition.GetPatientHealthBoost(itemType);
		if (patientHealthBoost > 0f)
		{
			rowIndex++;
			Sprite redCrossSprite = ResourcesManager.Instance.RedCrossSprite;
			string label = LocalizationManager.GetText("UI_GLOBAL_BOOSTERS_PER_TREATMENT_TEXT");
			// The 0% format multiplies by 100 and rounds, so a boost of 0.25 shows as "+25%".
			string value = string.Format("+{0:0%}", patientHealthBoost);
			this.effectItems[rowIndex].RefreshEffects(redCrossSprite, label, value);
		}
		float patientHappinessBoost = GlobalBoosterDefinition.GetPatientHappinessBoost(itemType);
		if (patientHappinessBoost > 0f)
		{
			rowIndex++;
			Sprite happyFaceSprite = ResourcesManager.Instance.HappyFaceSprite;
			string label = LocalizationManager.GetText("UI_GLOBAL_BOOSTERS_PER_TREATMENT_TEXT");
			string value = string.Format("+{0:0%}", patientHappinessBoost);
			this.effectItems[rowIndex].RefreshEffects(happyFaceSprite, label, value);
		}
		// The two blocking flags add label-only rows; they are booleans, so no number is shown.
		bool doesBoosterBlockStaffEnergyLoss = GlobalBoosterDefinition.GetDoesBoosterBlockStaffEnergyLoss(itemType);
		if (doesBoosterBlockStaffEnergyLoss)
		{
			rowIndex++;
			Sprite staminaIcon = ResourcesManager.Instance.StaminaIcon;
			string label = LocalizationManager.GetText("UI_GLOBAL_BOOSTERS_NO_STAFF_ENERGY_LOSS_TEXT");
			// Passing null as the value hides the row's value area, which leaves only the icon and
			// the label.
			this.effectItems[rowIndex].RefreshEffects(staminaIcon, label, null);
		}
		bool doesBoosterBlockPatientHappinessLoss = GlobalBoosterDefinition.GetDoesBoosterBlockPatientHappinessLoss(itemType);
		if (doesBoosterBlockPatientHappinessLoss)
		{
			rowIndex++;
			Sprite happyFaceSprite = ResourcesManager.Instance.HappyFaceSprite;
			string label = LocalizationManager.GetText("UI_GLOBAL_BOOSTERS_NO_PATIENT_HAPPINESS_LOSS_TEXT");
			this.effectItems[rowIndex].RefreshEffects(happyFaceSprite, label, null);
		}
		rowIndex++;
		// If the earlier rows used up the whole list, the missing duration is logged and the
		// method returns before reaching HideEffects.
		if (rowIndex >= this.effectItems.Count)
		{
			Debug.LogError("Cannot display booster duration: not enough ui elements!");
			return;
		}
		// The duration row always follows the effect rows. For example, a health boost plus an
		// energy block fill rows 0 and 1, the duration goes to row 2, and HideEffects(3) hides the
		// rest.
		Sprite timerSprite = ResourcesManager.Instance.TimerSprite;
		string durationLabel = LocalizationManager.GetText("UI_GLOBAL_BOOSTERS_DURATION_TEXT");
		string timeString = StringUtil.GetTimeString(GlobalBoosterDefinition.GetTimedBoosterDuration(itemType), true);
		this.effectItems[rowIndex].RefreshEffects(timerSprite, durationLabel, timeString);
		rowIndex++;
		this.HideEffects(rowIndex);
	}

	private void RefreshGlobalInstantBooster(WarehouseItemType itemType)
	{
		// Instant boosters list only health and happiness amounts; unlike timed boosters, they
		// have no duration row.
		int rowIndex = -1;
		float patientInstantHealthBoost = GlobalBoosterDefinition.GetPatientInstantHealthBoost(itemType);
		if (patientInstantHealthBoost > 0f)
		{
			rowIndex++;
			Sprite redCrossSprite = ResourcesManager.Instance.RedCrossSprite;
			string label = LocalizationManager.GetText("UI_PATIENTHEALTH_TEXT");
			// The #.# format keeps at most one decimal place, e.g. 2.5 shows as "+2.5" and 3 shows
			// as "+3".
			string value = string.Format("+{0:#.#}", patientInstantHealthBoost);
			this.effectItems[rowIndex].RefreshEffects(redCrossSprite, label, value);
		}
		float patientInstantHappinessBoost = GlobalBoosterDefinition.GetPatientInstantHappinessBoost(itemType);
		if (patientInstantHappinessBoost > 0f)
		{
			rowIndex++;
			Sprite happyFaceSprite = ResourcesManager.Instance.HappyFaceSprite;
			string label = LocalizationManager.GetText("UI_PATIENTHAPPINESS_TEXT");
			string value = string.Format("+{0:#.#}", patientInstantHappinessBoost);
			this.effectItems[rowIndex].RefreshEffects(happyFaceSprite, label, value);
		}
		rowIndex++;
		this.HideEffects(rowIndex);
	}

	private void RefreshBlueprintEffects()
	{
		// Blueprints always use the first two rows with the tools icon and two usage texts. Their
		// value is an empty string rather than null, so the value area stays visible.
		Sprite toolsSprite = ResourcesManager.Instance.ToolsSprite;
		string value = string.Empty;
		string text = LocalizationManager.GetText("WAREHOUSE_DEF_MISC_BLUEPRINT_USAGE_1");
		this.effectItems[0].RefreshEffects(toolsSprite, text, value);
		text = LocalizationManager.GetText("WAREHOUSE_DEF_MISC_BLUEPRINT_USAGE_2");
		this.effectItems[1].RefreshEffects(toolsSprite, text, value);
		this.HideEffects(2);
	}

	private void HideEffects(int startIndex)
	{
		// A start below zero is clamped to 0, which hides every row. RefreshEffects turns a row
		// back on when it is filled again.
		startIndex = Mathf.Max(startIndex, 0);
		for (int i = startIndex; i < this.effectItems.Count; i++)
		{
			this.effectItems[i].gameObject.SetActive(false);
		}
	}
}
