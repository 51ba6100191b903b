/*
 * Copies game state into Newtonsoft.Json containers for saving, and writes it back into the live
 * systems on load. The state covers preference flags, tutorial progress, the reward state held by
 * MobusiImplementation, player statistics, premium sale data, and quests with their goals and
 * daily deck. Most containers pair a save path (a static Save method or a constructor taking the
 * live object) with a load path (Init methods or Create factories) that copy the same fields in
 * the opposite direction. Quest goals are polymorphic: GoalToContainer picks a subclass by
 * QuestGoalType, and QuestContainer keeps a parallel list of goal types so each goal's JSON can be
 * parsed back into the right subclass. QuestProgressContainer patches older saves before it pushes
 * values into QuestManager's static state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Newtonsoft.Json;

///-container for data, should be saved and loaded on the player
public class PlayerPrefsContainer
{
	#region Dialogs
	/// <summary>
	/// Each field marked DefaultValueHandling.Ignore is left out of the JSON while it holds its
	/// type default (false or 0). A missing key leaves the field at that same default on load, so a
	/// flag that was never set round-trips as false.
	/// </summary>
	[JsonProperty("rep_info_dialog_shown", DefaultValueHandling = DefaultValueHandling.Ignore)]
	public bool RepInfoDialogShown;
	
	[JsonProperty("gift_info_dialog_shown", DefaultValueHandling = DefaultValueHandling.Ignore)]
	public bool GiftInfoDialogShown;
	
	[JsonProperty("alert_info_dialog_shown", DefaultValueHandling = DefaultValueHandling.Ignore)]
	public bool AlertInfoDialogShown;
	
	[JsonProperty("decor_props_info_dialog_shown", DefaultValueHandling = DefaultValueHandling.Ignore)]
	public bool DecorPropsInfoDialogShown;
	
	[JsonProperty("bins_info_dialog_shown", DefaultValueHandling = DefaultValueHandling.Ignore)]
	public bool BinPropsInfoDialogShown;
	
	[JsonProperty("global_boosters_info_dialog_shown", DefaultValueHandling = DefaultValueHandling.Ignore)]
	public bool GlobalBoosterInfoDialogShown;
	
	[JsonProperty("paint_shop_info_dialog_shown", DefaultValueHandling = DefaultValueHandling.Ignore)]
	public bool PaintShopInfoDialogShown;
	
	[JsonProperty("player_hid_rate_us_dialog", DefaultValueHandling = DefaultValueHandling.Ignore)]
	public bool PlayerHidRatingDialog;
	
	[JsonProperty("player_rated_game", DefaultValueHandling = DefaultValueHandling.Ignore)]
	public bool PlayerRatedGame;
	
	/// <summary>
	/// Copied straight through PlayerPrefsManager's getter and setter with no conversion here; a
	/// value of 0 is not written to the JSON.
	/// </summary>
	[JsonProperty("next_show_rate_us_time", DefaultValueHandling = DefaultValueHandling.Ignore)]
	public long RatingDialogNextShowTime;
	#endregion

	#region Mobusi
	/// <summary>
	/// Holds a Unix timestamp that SaveRvs produces with TimeManager.DateTimeToUnixTimeStamp and
	/// InitRvs converts back to a DateTime.
	/// </summary>
	[JsonProperty("next_rv_time", DefaultValueHandling = DefaultValueHandling.Ignore)]
	public long NextRVTime;

	/// <summary>
	/// It starts as an empty dictionary, so a snapshot taken while MobusiImplementation.Instance is
	/// null saves an empty map rather than null.
	/// </summary>
	[JsonProperty("rv_stored_by_type", DefaultValueHandling = DefaultValueHandling.Ignore)]
	public Dictionary<RewardVideoType, int> RvStoredByType = new Dictionary<RewardVideoType, int>();
	#endregion

	#region Tutorials
	[JsonProperty("vip_tutorial_completed", DefaultValueHandling = DefaultValueHandling.Ignore)]
	public bool VipTutorialCompleted;
	
	[JsonProperty("beauty_tutorial_completed", DefaultValueHandling = DefaultValueHandling.Ignore)]
	public bool BeautyTutorialCompleted;

	//was tutorial active: for handling if player had it active but quit the app
	[JsonProperty("was_tutorial_active", DefaultValueHandling = DefaultValueHandling.Ignore)]
	public bool WasTutActive;

	/// <summary>
	/// This field has no Ignore setting, so the -1 sentinel is always written. InitTutorials treats
	/// -1 as meaning no tutorial was recorded.
	/// </summary>
	[JsonProperty("last_tutorial_id")]
	public int LastTutId = -1;

	[JsonProperty("last_tutorial_frame")]
	public int LastTutFrame = -1;
	#endregion

	[JsonConstructor]
	public PlayerPrefsContainer()
	{
		// Newtonsoft only overwrites fields whose keys are present, so JSON that lacks the
		// tutorial keys keeps the -1 sentinels set here.
		this.LastTutId = -1;
		this.LastTutFrame = -1;
	}

	/// <summary>
	/// Reads PlayerPrefsManager, TutorialManager.Instance and MobusiImplementation.Instance into a
	/// new container. InitPlayerPrefs performs the reverse copy.
	/// </summary>
	public static PlayerPrefsContainer SavePlayerPrefs()
	{
		PlayerPrefsContainer container = new PlayerPrefsContainer();

		container.SaveDialogs();
		container.SaveTutorials();
		container.SaveRvs();

		return container;
	}

	/// <summary>
	/// Call this on a container deserialised from JSON to push its values into the live systems.
	/// Each Init step mirrors the Save step of the same name.
	/// </summary>
	public void InitPlayerPrefs()
	{
		this.InitDialogs();
		this.InitTutorials();
		this.InitRvs();
	}

	/// <summary>
	/// The info-dialog flags are read through one lookup keyed per dialog, while the rating-dialog
	/// values have their own getters.
	/// </summary>
	private void SaveDialogs()
	{
		this.RepInfoDialogShown = PlayerPrefsManager.GetIsInfoDialogShown(PlayerPrefsManager.RepInfoDialogShownKey);
		this.GiftInfoDialogShown = PlayerPrefsManager.GetIsInfoDialogShown(PlayerPrefsManager.GiftInfoDialogShownKey);
		this.AlertInfoDialogShown = PlayerPrefsManager.GetIsInfoDialogShown(PlayerPrefsManager.AlertInfoDialogShownKey);
		this.DecorPropsInfoDialogShown = PlayerPrefsManager.GetIsInfoDialogShown(PlayerPrefsManager.DecorPropsInfoDialogShownKey);
		this.BinPropsInfoDialogShown = PlayerPrefsManager.GetIsInfoDialogShown(PlayerPrefsManager.BinPropsInfoDialogShownKey);
		this.PaintShopInfoDialogShown = PlayerPrefsManager.GetIsInfoDialogShown(PlayerPrefsManager.PaintShopDialogShownKey);
		this.PlayerHidRatingDialog = PlayerPrefsManager.GetHasPlayerHidRatingDialog();
		this.PlayerRatedGame = PlayerPrefsManager.GetHasPlayerRatedGame();
		this.RatingDialogNextShowTime = PlayerPrefsManager.GetRatingDialogNextShowTime();
	}

	/// <summary>
	/// Mirrors SaveDialogs key for key. A flag added to one method needs the matching line in the
	/// other, or it will not survive a save and load.
	/// </summary>
	private void InitDialogs()
	{
		{
			PlayerPrefsManager.SetIsInfoDialogShown(PlayerPrefsManager.RepInfoDialogShownKey, this.RepInfoDialogShown);
			PlayerPrefsManager.SetIsInfoDialogShown(PlayerPrefsManager.GiftInfoDialogShownKey, this.GiftInfoDialogShown);
			PlayerPrefsManager.SetIsInfoDialogShown(PlayerPrefsManager.AlertInfoDialogShownKey, this.AlertInfoDialogShown);
			PlayerPrefsManager.SetIsInfoDialogShown(PlayerPrefsManager.DecorPropsInfoDialogShownKey,
													this.DecorPropsInfoDialogShown);
			PlayerPrefsManager.SetIsInfoDialogShown(PlayerPrefsManager.BinPropsInfoDialogShownKey,
													this.BinPropsInfoDialogShown);
			PlayerPrefsManager.SetIsInfoDialogShown(PlayerPrefsManager.PaintShopDialogShownKey,
													this.PaintShopInfoDialogShown);
			PlayerPrefsManager.SetHasPlayerHidRatingDialog(this.PlayerHidRatingDialog);
			PlayerPrefsManager.SetHasPlayerRatedGame(this.PlayerRatedGame);
			PlayerPrefsManager.SetRatingDialogNextShownTime(this.RatingDialogNextShowTime);
		}
	}

	/// <summary>
	/// Besides the two completion flags, records TutorialManager.Instance's current tutorial index,
	/// frame and active state, so TutorialManager.Instance must exist when this runs.
	/// </summary>
	private void SaveTutorials()
	{
		VipTutorialCompleted = PlayerPrefsManager.GetIsVipTutorialCompleted();
		BeautyTutorialCompleted = PlayerPrefsManager.GetIsBeautyTutorialCompleted();
		LastTutId = TutorialManager.Instance.CurrentTutorialIndex;
		LastTutFrame = TutorialManager.Instance.CurrentTutorialFrame;
		WasTutActive = TutorialManager.Instance.IsGuidedTutorialActive;
	}

	private void InitTutorials()
	{
		PlayerPrefsManager.SetIsVipTutorialCompleted(VipTutorialCompleted);
		PlayerPrefsManager.SetIsBeautyTutorialCompleted(BeautyTutorialCompleted);

		// When the id is -1, TutorialManager's static loaded fields are left as they are, and the
		// saved frame and active flag are ignored even if present.
		if (LastTutId != -1)
		{
			// Unlike SaveTutorials, which reads TutorialManager.Instance, this writes the loaded
			// values to static members of TutorialManager.
			TutorialManager.LoadedTutId = LastTutId;
			TutorialManager.LoadedTutFrame = LastTutFrame;
			TutorialManager.WasTutActive = WasTutActive;
		}
	}
	
	private void SaveRvs()
	{
		// Without an instance nothing is captured: RvStoredByType stays empty, and NextRVTime
		// stays 0, which is then omitted from the JSON.
		if (MobusiImplementation.Instance == null)
		{
			return;
		}

		RvStoredByType = MobusiImplementation.Instance.AvailableRvs;
		// The DateTime is converted to a long so it fits the serialised field; InitRvs reverses
		// the conversion.
		NextRVTime = TimeManager.DateTimeToUnixTimeStamp(MobusiImplementation.Instance.NextRvTime);
	}

	private void InitRvs()
	{
		// If no instance exists at load time, the saved values are not applied anywhere.
		if (MobusiImplementation.Instance == null)
		{
			return;
		}

		MobusiImplementation.Instance.AvailableRvs = RvStoredByType;
		MobusiImplementation.Instance.NextRvTime = TimeManager.UnixTimeStampToDateTime(NextRVTime);
	}
}

/// <summary>
/// The constructor copies the three cure counters from PlayerStats, SaveIllnessStats adds the
/// per-illness data separately, and InitStats restores both.
/// </summary>
public class PlayerStatsContainer : DataContainer
{
	[JsonProperty("total_patients_cured")]
	public int TotalPatientsCured;

	[JsonProperty("special_patients_cured")]
	public int SpecialPatientsCured;

	[JsonProperty("vip_patients_cured")]
	public int VipPatientsCured;

	[JsonProperty("illness_stats")]
	public List<IllnessStatsContainer> IllnessStats;

	[JsonConstructor]
	public PlayerStatsContainer()
	{
	}

	public PlayerStatsContainer(PlayerStats stats)
	{
		// On a null argument this logs an error and leaves the counters at 0, and IllnessStats
		// stays null until SaveIllnessStats is called.
		if (stats == null)
		{
			Debug.LogError("ERROR CREATING STATS CONTAINER");
			return;
		}

		this.TotalPatientsCured = stats.TotalPatientsCured;
		this.SpecialPatientsCured = stats.SpecialPatientsCured;
		this.VipPatientsCured = stats.VipPatientsCured;
	}

	/// <summary>
	/// Each call replaces IllnessStats with a fresh list that keeps only non-null entries whose
	/// ShouldBeSaved returns true. For example, three entries where one is null and one returns
	/// false give a one-element list. A null dictionary leaves the previous list untouched.
	/// </summary>
	public void SaveIllnessStats(Dictionary<IllnessType, IllnessStats> statsDict)
	{
		if (statsDict == null)
		{
			return;
		}

		this.IllnessStats = new List<IllnessStatsContainer>();
		foreach(IllnessType type in statsDict.Keys)
		{
			IllnessStats stats = statsDict[type];
			if (stats == null || stats.ShouldBeSaved() == false)
			{
				continue;
			}

			IllnessStatsContainer container = new IllnessStatsContainer(stats);
			this.IllnessStats.Add(container);
		}
	}

	/// <summary>
	/// Writes the counters back, then restores the per-illness data. A null argument logs an error
	/// and skips both steps.
	/// </summary>
	public void InitStats(PlayerStats stats)
	{
		if (stats == null)
		{
			Debug.LogError("ERROR LOADING STATS CONTAINER");
			return;
		}

		stats.TotalPatientsCured = this.TotalPatientsCured;
		stats.SpecialPatientsCured = this.SpecialPatientsCured;
		stats.VipPatientsCured = this.VipPatientsCured;

		this.LoadIllnessStats();
	}

	/// <summary>
	/// Looks up each saved illness's live IllnessStats in PlayerStatsManager through
	/// cont.GetIllness() and lets the container fill it. Illnesses missing from the list keep
	/// whatever they already hold.
	/// </summary>
	private void LoadIllnessStats()
	{
		if (this.IllnessStats != null)
		{
			for (int i = 0; i < this.IllnessStats.Count; i++)
			{
				IllnessStatsContainer cont = this.IllnessStats[i];
				IllnessStats stats = PlayerStatsManager.GetIllnessStats(cont.GetIllness());
				cont.InitStats(stats);
			}
		}
	}
}

/// <summary>
/// Holds a sale's bonus rewards as plain data. No field here uses Ignore, so null arrays and zero
/// amounts are written as they are.
/// </summary>
public class PremiumSaleBonusContainer : DataContainer
{
	[JsonProperty("bonus_diamonds")]
	public float BonusDiamonds;
	
	[JsonProperty("bonus_boxes")]
	public GiftBoxType[] BonusBoxes;
	
	[JsonProperty("bonus_blueprints")]
	public int BonusBlueprints;

	[JsonProperty("bonus_inner_walls")]
	public InnerWallPaintType[] BonusInnerWalls;

	[JsonProperty("bonus_outer_walls")]
	public OuterWallPaintType[] BonusOuterWalls;

	[JsonProperty("bonus_floors")]
	public FloorPaintType[] BonusFloors;
}

/// <summary>
/// Pure JSON field mapping for a premium sale, with no save or load logic of its own.
/// </summary>
public class PremiumSaleContainer
{
	[JsonProperty("end_date")]
	public long EndTime;

	[JsonProperty("target_packages")]
	public List<DiamondPackageType> TargetPackages;

	[JsonProperty("title")]
	public string SaleTitle;

	[JsonProperty("desc")]
	public string SaleDescription;

	[JsonProperty("sale_bonuses")]
	public PremiumSaleBonusContainer SaleBonuses;

	[JsonProperty("is_one_time")]
	public bool IsOneTimeSale;

	/// <summary>
	/// If the JSON has no sale_type key, the initializer's General value stays in place.
	/// </summary>
	[JsonProperty("sale_type")]
	public PremiumSaleType SaleType = PremiumSaleType.General;

	[JsonConstructor]
	public PremiumSaleContainer()
	{}
}

/// <summary>
/// Every concrete goal container follows the same pattern. The base constructor copies GoalType,
/// TargetGoal and Start, the derived constructor adds the container's own fields, and CreateGoal
/// builds a new goal of the matching class and fills it through InitGoal.
/// </summary>
public class CurePatientGoalContainer : QuestGoalContainer
{
	[JsonProperty("illness")]
	public IllnessType TargetIllness;

	[JsonProperty("allspec")]
	public bool SpecialPatients;
	
	[JsonConstructor]
	public CurePatientGoalContainer()
	{
	}
	
	public CurePatientGoalContainer(QuestGoal goal) : base(goal)
	{
		// The cast gives null for any other goal class. In that case only the base fields are
		// kept, and TargetIllness and SpecialPatients stay at their defaults.
		CurePatientQuestGoal curePatientGoal = goal as CurePatientQuestGoal;
		if (curePatientGoal == null)
		{
			return;
		}
		
		this.TargetIllness = curePatientGoal.TargetIllness;
		this.SpecialPatients = curePatientGoal.SpecialPatients;
	}
	
	public override QuestGoal CreateGoal()
	{
		CurePatientQuestGoal quest = new CurePatientQuestGoal();
		this.InitGoal(quest);
		return quest;
	}

	protected override void InitGoal(QuestGoal goal)
	{
		// Runs first so TargetGoal and Start are set before the derived fields.
		base.InitGoal(goal);

		CurePatientQuestGoal curePatientGoal = goal as CurePatientQuestGoal;
		if (curePatientGoal == null)
		{
			return;
		}
		
		curePatientGoal.TargetIllness = this.TargetIllness;
		curePatientGoal.SpecialPatients = this.SpecialPatients;
	}
}

public class EquipItemGoalContainer : QuestGoalContainer
{
	[JsonProperty("slot_type")]
	public EquipmentSlotType SlotType;

	[JsonProperty("items_equipped")]
	public int EquippedItemsCount;

	[JsonConstructor]
	public EquipItemGoalContainer()
	{
	}

	/// <summary>
	/// GoalToContainer passes the goal here through an as-cast chosen by its QuestGoalType.
	/// </summary>
	public EquipItemGoalContainer(EquipItemQuestGoal goal) : base(goal)
	{
		if (goal == null)
		{
			return;
		}
		
		// The container stores the goal's TargetSlotType under the name SlotType; InitGoal maps it
		// back.
		this.SlotType = goal.TargetSlotType;
		this.EquippedItemsCount = goal.EquippedItemsCount;
	}

	public override QuestGoal CreateGoal()
	{
		EquipItemQuestGoal quest = new EquipItemQuestGoal();
		this.InitGoal(quest);
		return quest;
	}
	
	protected override void InitGoal(QuestGoal goal)
	{
		base.InitGoal(goal);
		
		EquipItemQuestGoal equipItemGoal = goal as EquipItemQuestGoal;
		if (equipItemGoal == null)
		{
			return;
		}
		
		equipItemGoal.TargetSlotType = this.SlotType;
		equipItemGoal.EquippedItemsCount = this.EquippedItemsCount;
	}
}

/// <summary>
/// Copies one generated daily quest entry in both directions: the constructor reads a
/// GeneratedDailyQuestData, and InitDailyData writes into an existing one. QuestProgressContainer's
/// load path builds new data from TypeIndex and HasCraftedReward instead of calling InitDailyData.
/// </summary>
public class GeneratedDailyQuestDataContainer
{
	[JsonProperty("quest_type_index")]
	public int TypeIndex;

	[JsonProperty("has_crafted_reward")]
	public bool HasCraftedReward;

	[JsonConstructor]
	public GeneratedDailyQuestDataContainer()
	{}

	public GeneratedDailyQuestDataContainer(GeneratedDailyQuestData data)
	{
		this.TypeIndex = data.DailyQuestTypeIndex;
		this.HasCraftedReward = data.HasCraftedReward;
	}

	public void InitDailyData(GeneratedDailyQuestData data)
	{
		data.DailyQuestTypeIndex = this.TypeIndex;
		data.HasCraftedReward = this.HasCraftedReward;
	}
}

public class IncreaseCureRateGoalContainer : QuestGoalContainer
{
	[JsonProperty("illness")]
	public IllnessType TargetIllness;

	[JsonProperty("gain")]
	public float TargetGain;
	
	[JsonConstructor]
	public IncreaseCureRateGoalContainer()
	{
	}
	
	public IncreaseCureRateGoalContainer(QuestGoal goal) : base(goal)
	{
		// A goal of another class leaves TargetIllness and TargetGain at their defaults, and only
		// the base fields are kept.
		IncreaseCureRateQuestGoal cureGoal = goal as IncreaseCureRateQuestGoal;
		if (cureGoal == null)
		{
			return;
		}
		
		this.TargetIllness = cureGoal.TargetIllness;
		this.TargetGain = cureGoal.TargetGain;
	}
	
	public override QuestGoal CreateGoal()
	{
		IncreaseCureRateQuestGoal quest = new IncreaseCureRateQuestGoal();
		this.InitGoal(quest);
		return quest;
	}
	
	protected override void InitGoal(QuestGoal goal)
	{
		base.InitGoal(goal);
		
		IncreaseCureRateQuestGoal cureGoal = goal as IncreaseCureRateQuestGoal;
		if (cureGoal == null)
		{
			return;
		}
		
		cureGoal.TargetIllness = this.TargetIllness;
		cureGoal.TargetGain = this.TargetGain;
	}
}

public class PlacePropGoalContainer : QuestGoalContainer
{
	[JsonProperty("prop_type")]
	public PropType PropType;

	[JsonConstructor]
	public PlacePropGoalContainer()
	{
	}

	/// <summary>
	/// Like the other typed constructors, this receives the result of GoalToContainer's as-cast.
	/// </summary>
	public PlacePropGoalContainer(PlacePropQuestGoal quest) : base(quest)
	{
		if (quest == null)
		{
			return;
		}

		this.PropType = quest.PropType;
	}

	public override QuestGoal CreateGoal()
	{
		PlacePropQuestGoal quest = new PlacePropQuestGoal();
		this.InitGoal(quest);
		return quest;
	}

	protected override void InitGoal(QuestGoal goal)
	{
		base.InitGoal(goal);

		PlacePropQuestGoal placePropGoal = goal as PlacePropQuestGoal;
		if (placePropGoal == null)
		{
			return;
		}

		placePropGoal.PropType = this.PropType;
	}
}

public class PlaceRoomGoalContainer : QuestGoalContainer
{
	[JsonProperty("room_type")]
	public RoomType RoomType;
	
	[JsonConstructor]
	public PlaceRoomGoalContainer()
	{
	}
	
	/// <summary>
	/// Stores only the room type on top of the base fields.
	/// </summary>
	public PlaceRoomGoalContainer(PlaceRoomQuestGoal goal) : base(goal)
	{
		if (goal == null)
		{
			return;
		}
		
		this.RoomType = goal.RoomType;
	}
	
	public override QuestGoal CreateGoal()
	{
		PlaceRoomQuestGoal quest = new PlaceRoomQuestGoal();
		this.InitGoal(quest);
		return quest;
	}
	
	protected override void InitGoal(QuestGoal goal)
	{
		base.InitGoal(goal);
		
		PlaceRoomQuestGoal placeRoomGoal = goal as PlaceRoomQuestGoal;
		if (placeRoomGoal == null)
		{
			return;
		}
		
		placeRoomGoal.RoomType = this.RoomType;
	}
}

/// <summary>
/// Carries only the base fields. With no InitGoal override, CreateGoal sets TargetGoal and Start
/// through QuestGoalContainer.InitGoal.
/// </summary>
public class PurchaseBlockGoalContainer : QuestGoalContainer
{
	[JsonConstructor]
	public PurchaseBlockGoalContainer()
	{
	}

	public PurchaseBlockGoalContainer(PurchaseBlockQuestGoal goal) : base(goal)
	{
		if (goal == null)
		{
			return;
		}
	}

	public override QuestGoal CreateGoal()
	{
		PurchaseBlockQuestGoal quest = new PurchaseBlockQuestGoal();
		this.InitGoal(quest);
		return quest;
	}
}

/// <summary>
/// Container for quest data used to save the quest status on disk (non-creation time info!)
/// </summary>
public class QuestContainer : DataContainer
{
	[JsonProperty("name_id")]
	public QuestStrings.QuestStringId NameStringId;
	
	[JsonProperty("desc_id")]
	public QuestStrings.QuestStringId DescStringId;
	
	[JsonProperty("rewards")]
	public RewardItemContainer RewardContainer;

	[JsonProperty("has_gift_reward", DefaultValueHandling = DefaultValueHandling.Ignore)]
	public bool HasGiftBox;
	
	/// <summary>
	/// Runs parallel to QuestGoals: entry i names the subclass needed to deserialise goal i.
	/// </summary>
	[JsonProperty("goal_types")]
	public List<QuestGoalType> GoalTypes;
	
	/// <summary>
	/// Typed as object because the goal subclasses differ. After Newtonsoft deserialisation the
	/// entries are JSON objects (JObject) rather than QuestGoalContainer instances, and InitQuest
	/// handles both forms.
	/// </summary>
	[JsonProperty("goals")]
	public List<object> QuestGoals;
	
	[JsonConstructor]
	public QuestContainer()
	{
	}
	
	/// <summary>
	/// Converts each goal through GoalToContainer and records its GoalType at the same index, which
	/// keeps the two lists aligned.
	/// </summary>
	public QuestContainer(Quest quest)
	{
		if (quest == null)
		{
			return;
		}

		this.QuestGoals = new List<object>();
		this.GoalTypes = new List<QuestGoalType>();
        for (int i = 0; i < quest.QuestGoals.Count; i++) 
        {
			QuestGoalContainer cont = QuestGoalContainer.GoalToContainer(quest.QuestGoals[i]);
			this.QuestGoals.Add(cont);
			this.GoalTypes.Add(cont.GoalType);
        }

        this.RewardContainer = new RewardItemContainer(quest.Rewards);
		this.HasGiftBox = quest.HasGiftBox;
        this.NameStringId = quest.NameStringId;
        this.DescStringId = quest.DescStringId;
	}
	
	/// <summary>
	/// Transforms a single quest to a container
	/// </summary>
	/// <returns>The quest container</returns>
	/// <param name="quest">The quest to be transformed</param>
	public static QuestContainer QuestToContainer(Quest quest)
	{
		if (quest == null)
		{
			return null;
		}

		QuestContainer container = new QuestContainer(quest);
		return container;
	}
	
	/// <summary>
	/// Creates a quest instance from a container
	/// </summary>
	/// <returns>The quest instance</returns>
	/// <param name="container">The valid quest container</param>
	public static Quest CreateQuestFromContainer(QuestContainer container)
	{
		// Returns null only for a null container; otherwise it returns a new Quest filled by
		// InitQuest.
		if (container == null)
		{
			return null;
		}

		Quest quest = new Quest();
		if (quest != null)
		{
			container.InitQuest(quest);
		}
		return quest;
	}

	/// <summary>
	/// Rewards are replaced only when RewardContainer exists, and goals only when both lists exist.
	/// Otherwise the Quest keeps whatever its parameterless constructor set.
	/// </summary>
	protected virtual void InitQuest(Quest quest)
	{
		if (quest == null)
		{
			return;
		}

		quest.NameStringId = this.NameStringId;
		quest.DescStringId = this.DescStringId;

		if (this.RewardContainer != null)
		{
			quest.Rewards = this.RewardContainer.GetRewardItem();
		}

		quest.HasGiftBox = this.HasGiftBox;

		if (this.QuestGoals != null && this.GoalTypes != null)
		{
			quest.QuestGoals = new List<QuestGoal>();
			// The loop stops at the shorter list, so 3 goals with 2 types rebuild at most 2 goals.
			for (int i = 0; i < this.QuestGoals.Count && i < GoalTypes.Count; i++)
			{
				QuestGoal goal = null;

				// A container built in memory by the constructor, and not yet passed through JSON,
				// rebuilds its goal directly.
				if (this.QuestGoals[i] is QuestGoalContainer)
				{
					goal = (this.QuestGoals[i] as QuestGoalContainer).CreateGoal();
				}
				else
				{
					// A deserialised entry is a JSON object. ToString renders it back to JSON
					// text, which GetContainerFromData parses into the subclass named by
					// GoalTypes[i].
					QuestGoalContainer cont = QuestGoalContainer.GetContainerFromData(GoalTypes[i], this.QuestGoals[i].ToString());
					if (cont == null)
					{
						Debug.LogError("Couldn't cast quest goal to goal container!");
					}
					else
					{
						goal = cont.CreateGoal();
					}
				}

				// A goal that fails to rebuild is skipped, so the quest can end up with fewer
				// goals than were saved, and the later goals shift down an index.
				if (goal != null)
				{
					quest.QuestGoals.Add(goal);
				}
            }
		}
	}
}

/// <summary>
/// Its public fields have no JsonProperty attribute, so they serialise under their own names.
/// </summary>
public abstract class QuestGoalContainer
{
	public QuestGoalType GoalType;
	public int TargetGoal;
	public int Start;
	
	[JsonConstructor]
	public QuestGoalContainer()
	{
	}
	
	public QuestGoalContainer(QuestGoal goal)
	{
        this.GoalType = goal.GoalType;
		this.TargetGoal = goal.TargetGoal;
		this.Start = goal.Start;
	}
	
	public abstract QuestGoal CreateGoal();

	/// <summary>
	/// Maps a live goal to its container by QuestGoalType; an unlisted type logs an error and
	/// returns null. This switch must list the same ten types as GetContainerFromData for a goal to
	/// survive a save and load.
	/// </summary>
	public static QuestGoalContainer GoalToContainer(QuestGoal goal)
	{
		if (goal == null)
		{
			return null;
		}
		
		switch (goal.GoalType)
		{
			case QuestGoalType.PlaceRoom:
				return new PlaceRoomGoalContainer(goal as PlaceRoomQuestGoal);
			
			case QuestGoalType.PlaceProp:
    			return new PlacePropGoalContainer(goal as PlacePropQuestGoal);

			case QuestGoalType.CurePatient:
				return new CurePatientGoalContainer(goal as CurePatientQuestGoal);
			
			case QuestGoalType.Reputation:
				return new ReputationGoalContainer(goal as ReputationQuestGoal);
			
			case QuestGoalType.ReplaceDoctor:
				return new ReplaceDoctorGoalContainer(goal as ReplaceDoctorQuestGoal);

			case QuestGoalType.UpgradeRoom:
				return new UpgradeRoomGoalContainer(goal as UpgradeRoomQuestGoal);

			case QuestGoalType.PurchaseBlock:
				return new PurchaseBlockGoalContainer(goal as PurchaseBlockQuestGoal);

			case QuestGoalType.EquipItem:
				return new EquipItemGoalContainer(goal as EquipItemQuestGoal);

			case QuestGoalType.IncreaseCureRate:
				return new IncreaseCureRateGoalContainer(goal as IncreaseCureRateQuestGoal);

			case QuestGoalType.SendItemPackage:
				return new SendItemPackageGoalContainer(goal as SendItemPackageQuestGoal);
		}
		
		Debug.LogError("No quest container defined for goal " + goal.GoalType);
		return null;
	}
	
	/// <summary>
	/// Creates a goal container from json
	/// </summary>
	/// <returns>The container data.</returns>
	/// <param name="goalType">The goal type of the goal</param>
	/// <param name="savedData">The json serialized data of the goal</param>
	public static QuestGoalContainer GetContainerFromData(QuestGoalType goalType, string savedData)
	{
		// Null or empty text returns null without logging anything here; InitQuest logs the
		// failure instead.
		if (savedData == null || savedData.Length == 0)
		{
			return null;
		}
		
		QuestGoalContainer container = null;
		// An unknown type logs an error and returns null. A JSON parse exception is not caught
		// here and reaches the caller.
		switch (goalType)
		{
			case QuestGoalType.PlaceRoom:
				container = JsonConvert.DeserializeObject<PlaceRoomGoalContainer>(savedData);
				break;
			
			case QuestGoalType.PlaceProp:
				container = JsonConvert.DeserializeObject<PlacePropGoalContainer>(savedData);
				break;

			case QuestGoalType.CurePatient:
				container = JsonConvert.DeserializeObject<CurePatientGoalContainer>(savedData);
				break;
			
			case QuestGoalType.Reputation:
				container = JsonConvert.DeserializeObject<ReputationGoalContainer>(savedData);
				break;
			
			case QuestGoalType.ReplaceDoctor:
				container = JsonConvert.DeserializeObject<ReplaceDoctorGoalContainer>(savedData);
				break;

			case QuestGoalType.UpgradeRoom:
				container = JsonConvert.DeserializeObject<UpgradeRoomGoalContainer>(savedData);
				break;

			case QuestGoalType.PurchaseBlock:
				container = JsonConvert.DeserializeObject<PurchaseBlockGoalContainer>(savedData);
				break;

			case QuestGoalType.EquipItem:
				container = JsonConvert.DeserializeObject<EquipItemGoalContainer>(savedData);
				break;

			case QuestGoalType.IncreaseCureRate:
				container = JsonConvert.DeserializeObject<IncreaseCureRateGoalContainer>(savedData);
				break;

			case QuestGoalType.SendItemPackage:
				container = JsonConvert.DeserializeObject<SendItemPackageGoalContainer>(savedData);
				break;

			default:
				Debug.LogError("No container defined for container goal type " + goalType);
				break;
		}

		return container;
	}

	/// <summary>
	/// Copies only TargetGoal and Start; GoalType is not assigned to the goal here.
	/// </summary>
	protected virtual void InitGoal(QuestGoal goal)
	{
		if (goal == null)
		{
			return;
		}

		goal.TargetGoal = this.TargetGoal;
		goal.Start = this.Start;
	}
}

/// <summary>
/// SavePlayerQuests is the save side and InitPlayerQuests the load side; both work on
/// QuestManager's static state.
/// </summary>
public class QuestProgressContainer : HospitalItemContainer
{
	[JsonProperty("tutorial_quest_index")]
	public int TutorialQuestIndex;
	
	[JsonProperty("current_quest")]
	public QuestContainer CurrentQuest;

	[JsonProperty("daily_quest_timer")]
	public long DailyQuestTimer;

	[JsonProperty("generated_deck_daily_quests")]
	public List<GeneratedDailyQuestDataContainer> GeneratedDeckDailyQuests;
	
	[JsonConstructor]
	public QuestProgressContainer()
	{}
	
	public static QuestProgressContainer SavePlayerQuests()
	{
		QuestProgressContainer container = new QuestProgressContainer();
		
		// Saved every time, even when there is no current quest.
		container.TutorialQuestIndex = QuestManager.CurrentTutorialQuestIndex;	
		
		if (QuestManager.CurrentQuest != null)
		{
			container.CurrentQuest = QuestContainer.QuestToContainer(QuestManager.CurrentQuest);
			if (container.CurrentQuest == null)
			{
				Debug.LogError("Couldn't save the player's current quest to container!");
			}
		}

		// Save the current daily quest timer
		if (QuestManager.DailyQuestTimer != null)
		{
			// Stores the timer's end time as a Unix timestamp; the field stays 0 when there is no
			// timer.
			container.DailyQuestTimer = TimeManager.DateTimeToUnixTimeStamp(QuestManager.DailyQuestTimer.EndTime);
		}

		// Save daily quest deck
		if (QuestManager.GeneratedDailyQuests != null)
		{
			// Copies the deck into a list so it can be indexed in order. The container list keeps
			// the deck's enumeration order, which InitPlayerQuests enqueues again from front to
			// back.
			List<GeneratedDailyQuestData> deckQuests = new List<GeneratedDailyQuestData>(QuestManager.GeneratedDailyQuests);
			container.GeneratedDeckDailyQuests = new List<GeneratedDailyQuestDataContainer>();
			for (int i = 0; i < deckQuests.Count; i++)
			{
				container.GeneratedDeckDailyQuests.Add(new GeneratedDailyQuestDataContainer(deckQuests[i]));
			}
		}

		return container;
	}
	
	public void InitPlayerQuests()
	{
		// Patches old saves first, so the values copied below already reflect UpdateToVersion50
		// and UpdateToVersion52.
		this.UpdateLoadedContainer();

		QuestManager.CurrentTutorialQuestIndex = this.TutorialQuestIndex;

		if (this.CurrentQuest != null)
		{
			QuestManager.CurrentQuest = QuestContainer.CreateQuestFromContainer(this.CurrentQuest);
		}
		else
		{
			// With no saved quest, an index above 1 is raised to TutorialQuests.Count. For
			// example, index 5 becomes the tutorial count, while 0, 1 and the -1 set by
			// UpdateToVersion52 stay unchanged.
			if (this.TutorialQuestIndex > 1)
			{
				QuestManager.CurrentTutorialQuestIndex = QuestManager.TutorialQuests.Count;
			}
		}

		// Init daily timer
		QuestManager.DailyQuestTimer = new TimeObject(TimeManager.Now,
		                                              TimeManager.UnixTimeStampToDateTime(DailyQuestTimer));

		// Init daily quest deck
		if (this.GeneratedDeckDailyQuests != null)
		{
			// A saved deck replaces the whole queue; a null list leaves QuestManager's current
			// queue as it is.
			QuestManager.GeneratedDailyQuests = new Queue<GeneratedDailyQuestData>();
			for (int i = 0; i < this.GeneratedDeckDailyQuests.Count; i++)
			{		
				GeneratedDailyQuestData data = new GeneratedDailyQuestData(GeneratedDeckDailyQuests[i].TypeIndex, 
			                                                               GeneratedDeckDailyQuests[i].HasCraftedReward);
				QuestManager.GeneratedDailyQuests.Enqueue(data);
			}
		}
	}

	/// <summary>
	/// Each patch runs when HospitalContainer.CurrentSaveVersion is below its threshold, in
	/// ascending order. A save at 49 runs both patches, one at 51 runs only UpdateToVersion52, and
	/// one at 52 runs neither.
	/// </summary>
	public override void UpdateLoadedContainer()
	{
		base.UpdateLoadedContainer();

		int currentSaveVersion = HospitalContainer.CurrentSaveVersion;
		if (currentSaveVersion < 50)
		{
			this.UpdateToVersion50();
		}

		if (currentSaveVersion < 52)
		{
			this.UpdateToVersion52();
		}
	}

	private void UpdateToVersion50()
	{
		// Acts only when the tutorial index equals 16. It then rebuilds the current quest from the
		// tutorial definition at that same index, replacing any saved quest.
		int questIndex = 16;
		if (this.TutorialQuestIndex != questIndex)
		{
			// Can't patch now, this shouldn't occur unless some other fix
			// was skipped and the save is really old
			return;
		}

		QuestDefinitions.QuestDefinition definition = QuestDefinitions.GetTutorialQuestForIndex(16);
		Quest quest = new Quest(definition);
		this.CurrentQuest = QuestContainer.QuestToContainer(quest);
	}

	private void UpdateToVersion52()
	{
		int questIndex = 0;
		if (this.TutorialQuestIndex != questIndex)
		{
			// Shouldn't happen, but ok
			return;
		}

		// Only a player who is not newly registered has the quest, the daily timer and the
		// tutorial index cleared; a newly registered player keeps the saved values. The -1 index
		// set below is kept by InitPlayerQuests, because -1 is not above 1.
		if (!PlayerProfile.CurrentPlayer.IsNewlyRegistered)
		{
			// Clear the current quest
			this.CurrentQuest = null;

			// Deactivate any daily quest
			this.DailyQuestTimer = 0;

			// Deactivate any tutorial quests
			this.TutorialQuestIndex = -1;
		}
	}
}
