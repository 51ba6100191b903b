/*
 * Defines dialog blockers, which hold a cured patient until the player picks a dialog option, plus
 * the static factory that builds them. Each instance owns a list of DialogOption objects. The base
 * list offers only sending the patient home, and subclasses add more in InitDialogOptions. Success
 * and sending home both go through DialogCompleted, which releases the patient from
 * PatientBlockerManager and restarts the dialog cooldown. Random dialogs come from a seed taken
 * from the patient's name, so the same patient data yields the same items and rewards; the
 * tutorial dialog is a fixed instance looked up by type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.Analytics;

public class PatientDialogBlocker : PatientBlocker
{
	/// <summary>
	/// Floor for the maximum money reward after diamonds are traded against money at difficulties 1
	/// to 3.
	/// </summary>
	public const int MINIMUM_DIALOG_MONEY_REWARD = 200;
	/// <summary>
	/// Money taken off the maximum reward for each diamond granted.
	/// </summary>
	public const int MONEY_DEDUCTED_FOR_DIAMOND = 200;

	private string reasonKey;
	public RewardItem Rewards;
	
	private List<DialogOption> DialogOptions;
	
	// assigned after creation in code
	private BlockerType blockerType = BlockerType.None;

	/// <summary>
	/// Holds only fixed dialogs; random dialogs are built per call and never stored here.
	/// </summary>
	private static Dictionary<BlockerType, PatientDialogBlocker> DefinedDialogs;
	private static bool initialized = false;
	
	private static PatientItemsDialogBlocker tutorialBlocker;
	
	/// <summary>
	/// InitDialogOptions is virtual and runs inside this constructor, so a subclass override runs
	/// before the subclass's own constructor body and must not read its fields right away.
	/// </summary>
	public PatientDialogBlocker(string reason, RewardItem rewards)
	{
		reasonKey = reason;
		Rewards = rewards;
		InitDialogOptions();
	}
	
	/// <summary>
	/// Dialog blockers never lift themselves; the patient leaves the blocked list through
	/// DialogCompleted.
	/// </summary>
	public override bool CanUnblock(Patient patient)
	{
		return false;
	}
	
	public override bool Unblock(Patient patient)
	{
		return false;
	}
	
	public override string GetReason(Patient patient)
	{
		return LocalizationManager.GetText(reasonKey);
	}
	
	public override BlockerType GetBlockerType()
	{
		return blockerType;
	}
	
	protected virtual void InitDialogOptions()
	{
		DialogOptions = new List<DialogOption>();
		
		// The condition always allows sending home. The action only opens a confirmation and
		// returns true at once. Confirming sends the patient home, while cancelling reopens the
		// patient's details and refreshes the UI.
		DialogOption sendHomeOption = new DialogOption("PATIENT_DIALOG_SENDHOME_TEXT", 
		                                               "PATIENT_DIALOG_SENDHOME_RESULT", 
		                                               false, 
		                                               (Patient patient) => { return true; },
		                                               (Patient patient) => {
			Action confirmAction = () =>
				{
				SendPatientHomeSelected(patient);
				};
			Action cancelAction = (() =>
				{
				GameController.Instance.DetailsTapped(patient);
				UIController.Instance.UpdateUIState();
				});
			GenericOptionDialog.ShowDialog(LocalizationManager.GetText("PATIENT_DIALOG_SENDHOME_TEXT"), LocalizationManager.GetText("PATIENT_DIALOG_SENDHOME_CONFIRM"),
			                               confirmAction, cancelAction, true, string.Empty, string.Empty);
            return true;
		    });

		AddDialogOption(sendHomeOption);
	}
	
	/// <summary>
	/// Returns the internal list itself, not a copy.
	/// </summary>
	public List<DialogOption> GetDialogOptions()
	{
		return DialogOptions;
	}
	
	/// <summary>
	/// Null or already listed options are ignored; each added option gets TargetDialog set to this
	/// blocker.
	/// </summary>
	protected void AddDialogOption(DialogOption option)
	{
		if (option != null && !DialogOptions.Contains(option))
		{
			DialogOptions.Add(option);
			option.TargetDialog = this;
		}
	}
	
	public void SuccessfulOptionSelected(Patient patient)
	{
		if (patient == null)
		{
			return;
		}
		
		GrantRewards(patient);
		patient.SpecialPatientFinished = true;
		patient.IsCuredSuccessfully = true;
		DialogCompleted(patient);
		patient.LeaveHospital();
		
		// Only non-VIP patients without a special illness count toward the special-request
		// achievement.
		if(patient.IsIllnessSpecial == false && patient.PatientClass != PatientClass.Vip)
		{
			AchievementsManager.Instance.AddProgress(AchievementType.CureSpecialRequestPatients, 1);
		}
	}

	public void GrantRewards(Patient patient)
	{
		RewardItem targetRewardItem = null;

		// A VIP's own reward data replaces this dialog's Rewards; if the chosen reward is null,
		// nothing is granted.
		if (patient.VipData != null)
		{
			targetRewardItem = patient.VipData.GetReceivedRewards();
		}
		else
		{
			targetRewardItem = Rewards;
		}

		if (targetRewardItem != null)
		{
			targetRewardItem.GrantRewards();
			targetRewardItem.CreateRewardParticles();
		}
	}

	public void SendPatientHomeSelected(Patient patient)
	{
		if (patient == null)
		{
			return;
		}
		// Zeroing health and happiness and setting IsAngrilyLeaving mark a failed visit, while the
		// success path sets the cured flags instead.
		patient.Health = 0f;
		patient.Happiness = 0f;
		DialogCompleted(patient);
		patient.LeaveHospital();
        patient.IsAngrilyLeaving = true;
    }
	
	protected virtual void DialogCompleted(Patient patient)
	{
		if (patient == null)
		{
			return;
		}
		patient.CurrentPatientState = Patient.PatientState.Waiting;
		patient.CurrentBlocker = null;
		// Removing the patient here is what ends the block, since CanUnblock always returns false.
		PatientBlockerManager.Instance.BlockedPatients.Remove(patient);
		
		PatientGenerator.Instance.NextDialogTime.InitTimer(TimeManager.Now, TimeManager.GetFutureDateTime(GalvoviaSettings.TimeBetweenDialogPatients));
		
		patient.AllRoomsVisited();
	}
	
	// STATIC METHODS
	private static void Init()
	{
		// Only TutorialDialog is registered, and the loop stamps each registered blocker with its
		// key so GetBlockerType reports it. The static constructor has already built
		// tutorialBlocker by the time this runs.
		DefinedDialogs = new Dictionary<BlockerType, PatientDialogBlocker>();
		
		DefinedDialogs[BlockerType.TutorialDialog] = tutorialBlocker;
		
		foreach (BlockerType type in DefinedDialogs.Keys)
		{
			DefinedDialogs[type].blockerType = type;
		}

		initialized = true;
	}
	
	static PatientDialogBlocker()
	{
		string tutorialDialogText = "PATIENT_DIALOG_REQUIRES_CURES_TEXT";
		// By argument position, as in CreateRandomRewardItem: 150 minimum and 150 maximum money, 1
		// diamond and 2 medals, with no gift box or item.
		RewardItem tutorialReward = new RewardItem(150, 150, 1, 2, GiftBoxType.NONE, 0, WarehouseItemType.NONE, 0);
		Dictionary<WarehouseItemType, int> tutorialRequiredItems = new Dictionary<WarehouseItemType, int>() { { WarehouseItemType.Booster_HerbalTea, 2 } };
		tutorialBlocker = new PatientItemsDialogBlocker(tutorialDialogText,
		                                                tutorialReward,
		                                                tutorialRequiredItems);
	}
	
	public static PatientDialogBlocker GetDialogForType(BlockerType type)
    {
        if (!initialized)
        {
            Init();
        }

		if (DefinedDialogs.ContainsKey(type))
		{
			return DefinedDialogs[type];
		}
		return null;
	}
	
	public static PatientDialogBlocker GetRandomDialog(Patient patient)
	{
		if (patient == null)
		{
			return null;
		}

		// Seeding from the name makes the dialog repeatable. A patient and the container it came
		// from get the same dialog when name, level and difficulty match.
		int randSeed = PatientManager.GetDialogSeedFromPatient(patient.Name);
		int levelAdmitted = patient.LevelAdmitted;

		int difficulty = patient.Difficulty;
        PatientDialogBlocker dialog = GetRandomDialog(levelAdmitted, randSeed, difficulty);
        return dialog;
	}

	public static PatientDialogBlocker GetRandomDialog(PatientContainer container)
	{
		if (container == null)
		{
			return null;
		}

		int randSeed = PatientManager.GetDialogSeedFromPatient(container.Name);
		int levelAdmitted = container.LevelAdmitted;

		int difficulty = container.Difficulty;
		PatientDialogBlocker dialog = GetRandomDialog(levelAdmitted, randSeed, difficulty);
		return dialog;
	}
	
	public static PatientDialogBlocker GetRandomDialog(int playerLevel, int randSeed, int difficulty)
	{
        if (!initialized)
        {
            Init();
        }
		return GenerateBlocker(playerLevel, randSeed, difficulty);
    }
	
	private static PatientItemsDialogBlocker GenerateBlocker(int playerLevel, int randSeed, int difficulty)
	{
		PatientItemsDialogBlocker result;

		// One seeded generator feeds every step in a fixed order: special cure, item count, store
		// selection, then rewards. Adding, removing or reordering any Next call changes the dialog
		// produced for every existing seed.
		System.Random rnd = new System.Random(randSeed);

		Dictionary<WarehouseItemType, int> requiredItems = GetRandomCureSelection(rnd, playerLevel, difficulty);

		// Rewards
		RewardItem rewards = CreateRandomRewardItem(requiredItems, rnd, difficulty);
		result =  new PatientItemsDialogBlocker("PATIENT_DIALOG_REQUIRES_CURES_TEXT",
												 rewards,
												 requiredItems);
		// Set here because generated dialogs are not in DefinedDialogs and would otherwise report
		// None.
		result.blockerType = BlockerType.RandomItemDialog;

		return result;
	}
	
	public static Dictionary<WarehouseItemType, int> GetRandomCureSelection(System.Random rnd, int playerLevel, int difficulty)
	{
		WarehouseItemType specialCureType = GetRandomSpecialCure(playerLevel, difficulty, rnd);

		// The upper bound of Next is exclusive, so difficulty 0 always gives 2 items and
		// difficulty 2 gives 2 to 4; the cap keeps the count at 5 at most.
		int requiredItemCount = rnd.Next(2, 3 + difficulty);

		requiredItemCount = Mathf.Min(requiredItemCount, 5);

		int increaseChanceAmount = 3;
		// A special cure takes one of the item slots and lowers the increase-chance amount from 3
		// to 2. For example, difficulty 5 rolling 5 gives four store items plus the special cure
		// with count 1.
		if (specialCureType != WarehouseItemType.NONE)
		{
			requiredItemCount--;
			increaseChanceAmount--;
		}

		Dictionary<WarehouseItemType, int> requiredItems = WarehouseItemDefinition.GetRandomStoreItemsSelection(requiredItemCount, increaseChanceAmount, playerLevel, rnd);

		if (specialCureType != WarehouseItemType.NONE)
		{
			requiredItems[specialCureType] = 1;
		}

		return requiredItems;
	}

	public static WarehouseItemType GetRandomSpecialCure(int playerLevel, int difficulty, System.Random rnd)
	{
		// Outside difficulty 4 to 6 this returns before consuming any random number, so the later
		// rolls for those difficulties are not shifted.
		if (difficulty < 4 || difficulty > 6)
		{
			return WarehouseItemType.NONE;
		}

		List<WarehouseItemType> possibleSpecialCures = new List<WarehouseItemType>();

		// Candidates are research recipe results that are instant boosters and already unlocked at
		// this level. With no candidates, NONE is returned and no roll is made.
		foreach (var researchKvp in CraftingDefinition.ResearchCraftDefinitions)
		{
			WarehouseItemType resultItemType = researchKvp.Value.Result;
			if (GlobalBoosterDefinition.IsItemInstantBooster(resultItemType) &&
			    ResearchCraftManager.Instance.IsRecipeLevelUnlocked(researchKvp.Key, playerLevel))
			{
				possibleSpecialCures.Add(resultItemType);
			}
		}

		if (possibleSpecialCures.Count == 0)
		{
			return WarehouseItemType.NONE;
		}


		int index = rnd.Next(possibleSpecialCures.Count);
		return possibleSpecialCures[index];
	}

	public static RewardItem CreateRandomRewardItem(Dictionary<WarehouseItemType, int> requiredItems, System.Random rnd, int difficulty)
	{
		int minMoneyReward = 0;
		int maxMoneyReward = 0;

		int diamondRandAmount = 0;

		int patientMedalAmount = difficulty + 1;
		int totalCureWorth = 0;
		int totalTimeInMinutes = 0;

		foreach (var itemKvp in requiredItems)
		{
			WarehouseItemDefinition itemDef = WarehouseItemDefinition.GetItemDefinition(itemKvp.Key);
			int amount = itemKvp.Value;

			// Each item's contribution is cast separately, so fractions are dropped item by item;
			// ProductionTime is divided by 60 to count minutes.
			totalCureWorth += (int)(itemDef.Price * amount);
			totalTimeInMinutes += (int)(itemDef.ProductionTime / 60f * amount);
		}

		if (difficulty == 0)
		{
			// Difficulty 0 example: worth 100, 30 minutes, and rolls 10 and 9 give max
			// 200+100+15=315 and min 144+100+15=259, with no diamonds.
			maxMoneyReward = 20 * rnd.Next(9, 11) + totalCureWorth + totalTimeInMinutes / 2;
			minMoneyReward = 16 * rnd.Next(9, 11) + totalCureWorth + totalTimeInMinutes / 2;
			diamondRandAmount = 0;
		}
		else if (difficulty >= 1 && difficulty <= 3)
		{
			maxMoneyReward = totalCureWorth + rnd.Next(23, 28) * 10 * difficulty + rnd.Next(0, 11) * 10;
			minMoneyReward = totalCureWorth / 2 + rnd.Next(30, 35) * 10 * difficulty + rnd.Next(0, 11) * 10;
			if (difficulty == 1)
			{
				diamondRandAmount = 0;
			}
			else if (difficulty == 2)
			{
				// Next(2,5) yields 2 to 4, so difficulty 2 gives 0, 0 or 1 diamonds; difficulty 3
				// uses Next(1,5), giving 0, 1, 1 or 2.
				diamondRandAmount = rnd.Next(2, 5);
				diamondRandAmount = diamondRandAmount / 2 - 1;
			}
			else if (difficulty == 3)
			{
				diamondRandAmount = rnd.Next(1, 5);
				diamondRandAmount /= 2;
			}
			// Each diamond costs 200 off the maximum, which never goes below 200; only the maximum
			// is adjusted.
			maxMoneyReward = Math.Max(maxMoneyReward - diamondRandAmount * MONEY_DEDUCTED_FOR_DIAMOND, MINIMUM_DIALOG_MONEY_REWARD);
		}
		else if (difficulty >= 4 && difficulty <= 6)
		{
			maxMoneyReward = (int)(totalCureWorth * 1.65f) + rnd.Next(20, 22) * 10 * difficulty + rnd.Next(65, 81) * 10;
			minMoneyReward = (int)(totalCureWorth / 1.65f) + rnd.Next(20, 23) * 10 * difficulty + rnd.Next(55, 61) * 10;
			// Extra medals: at difficulty 4, Next(3,4) is always 3, plus 2, for 10 medals in
			// total; at difficulty 6 the extra is 6 to 8.
			patientMedalAmount += rnd.Next(3, difficulty) + difficulty / 2;
		}

		// Rounds down to a multiple of 5, so 317 becomes 315. Difficulties outside 0 to 6 reach
		// this with both values still 0.
		maxMoneyReward -= maxMoneyReward % 5;
		minMoneyReward -= minMoneyReward % 5;

		RewardItem rewards = new RewardItem(minMoneyReward, maxMoneyReward, diamondRandAmount, patientMedalAmount, GiftBoxType.NONE, 0, WarehouseItemType.NONE, 0);

		AddItemRewards(rewards, difficulty, rnd);

		return rewards;
	}

	private static void AddItemRewards(RewardItem rewards, int difficulty, System.Random rnd)
	{
		if (difficulty >= 4)
		{
			int fullBoxChance = difficulty - 4;
			fullBoxChance = (fullBoxChance + 1) * 3;

			// The super box chance is (difficulty - 3) * 3 percent. At difficulty 4 only rolls 97
			// to 99 out of 0 to 99 hit, which is 3 percent; difficulty 6 gives 9 percent.
			if (rnd.Next(100) >= 100 - fullBoxChance)
			{
				rewards.GiftBoxRewardType = GiftBoxType.Super;
			}
			else
			{
				rewards.GiftBoxRewardType = GiftBoxType.Basic;
			}

			rewards.GiftBoxRewardCount = 1;
		}
		else if (difficulty > 1)
		{
			rewards.ItemRewardType = WarehouseItemDefinition.GetRandomGearReward(0, rnd);
			rewards.ItemCount = 1;
		}
	}
}
