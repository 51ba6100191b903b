using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Static definitions of the quests: the ordered tutorial chain and the daily quest types. A
/// definition only describes a quest; Quest builds the live goals from it through
/// QuestGoal.CreateNewGoal, which picks the goal class from each goal definition's GoalType.
/// </summary>
public class QuestDefinitions
{
    #region Goal definitions
    /// <summary>
    /// What every goal carries: its type and the amount to reach. Most goals count TargetGoal on
    /// top of the Start snapshot taken when the quest is created; a reputation goal compares the
    /// absolute reputation with it, except in dailies where InitForDaily adds Start to it.
    /// </summary>
    public class QuestGoalDefinition
    {
        public QuestGoalType GoalType;
        public int TargetGoal;

        public QuestGoalDefinition(QuestGoalType goalType, int targetGoal)
        {
            GoalType = goalType;
            TargetGoal = targetGoal;
        }

        /// <summary>
        /// Called on the shared daily definitions before a daily quest is built from them, so the
        /// goal fits the player's level. Tutorial goals keep their defined values, which is what
        /// this base version does.
        /// </summary>
        public virtual void InitRandomGoal(int playerLevel)
        {
        }
    }

    public class PlaceRoomGoalDefinition : QuestGoalDefinition
    {
        public RoomType RoomType;

        public PlaceRoomGoalDefinition(RoomType roomType, int targetGoal = 1)
            : base(QuestGoalType.PlaceRoom, targetGoal)
        {
            RoomType = roomType;
        }
    }

    /// <summary>
    /// Only props of this type and variation count, so a goal for potted plants ignores the large
    /// ones.
    /// </summary>
    public class PlacePropGoalDefinition : QuestGoalDefinition
    {
        public PropType PropType;
        public int TargetVariation;

        public PlacePropGoalDefinition(PropType propType, int targetVariation, int targetGoal)
            : base(QuestGoalType.PlaceProp, targetGoal)
        {
            PropType = propType;
            TargetVariation = targetVariation;
        }
    }

    /// <summary>
    /// SpecialPatients wins over TargetIllness, and IllnessType.Unknown counts every cured patient.
    /// </summary>
    public class CurePatientGoalDefinition : QuestGoalDefinition
    {
        public IllnessType TargetIllness;
        public bool SpecialPatients;

        /// <summary>
        /// Daily cure goals grow by two patients a level from 5 and stop at 40: level 1 asks for 7
        /// cures, level 10 for 25.
        /// </summary>
        public const int DailyBaseCures = 5;
        public const int DailyCuresPerLevel = 2;
        public const int DailyMaxCures = 40;

        public CurePatientGoalDefinition(IllnessType targetIllness, bool specialPatients, int targetGoal)
            : base(QuestGoalType.CurePatient, targetGoal)
        {
            TargetIllness = targetIllness;
            SpecialPatients = specialPatients;
        }

        public override void InitRandomGoal(int playerLevel)
        {
            TargetGoal = Mathf.Min(DailyBaseCures + DailyCuresPerLevel * playerLevel, DailyMaxCures);
        }
    }

    /// <summary>
    /// In the tutorial TargetGoal is the reputation to reach; in a daily it is the reputation to
    /// gain, because the daily goal adds its start reputation to it.
    /// </summary>
    public class ReputationGoalDefinition : QuestGoalDefinition
    {
        /// <summary>
        /// Daily gain: 10 plus 5 a level, so 35 at level 5 and 110 at level 20.
        /// </summary>
        public const int DailyBaseReputation = 10;
        public const int DailyReputationPerLevel = 5;

        public ReputationGoalDefinition(int targetGoal)
            : base(QuestGoalType.Reputation, targetGoal)
        {
        }

        public override void InitRandomGoal(int playerLevel)
        {
            TargetGoal = DailyBaseReputation + DailyReputationPerLevel * playerLevel;
        }
    }

    /// <summary>
    /// Completes when the first placed room of the type gets a different doctor (or nurse) than
    /// the one it had when the goal started, so the goal is always one swap.
    /// </summary>
    public class ReplaceDoctorGoalDefinition : QuestGoalDefinition
    {
        public RoomType targetRoomType;

        public ReplaceDoctorGoalDefinition(RoomType roomType)
            : base(QuestGoalType.ReplaceDoctor, 1)
        {
            targetRoomType = roomType;
        }
    }

    /// <summary>
    /// The goal picks a random upgradeable room when it starts and counts the levels it gains.
    /// </summary>
    public class UpgradeRoomGoalDefinition : QuestGoalDefinition
    {
        public UpgradeRoomGoalDefinition(int targetGoal = 1)
            : base(QuestGoalType.UpgradeRoom, targetGoal)
        {
        }
    }

    /// <summary>
    /// Counts grid blocks opened after the goal starts.
    /// </summary>
    public class PurchaseBlockQuestDefinition : QuestGoalDefinition
    {
        public PurchaseBlockQuestDefinition(int targetGoal = 1)
            : base(QuestGoalType.PurchaseBlock, targetGoal)
        {
        }
    }

    public class EquipItemQuestGoalDefinition : QuestGoalDefinition
    {
        public EquipmentSlotType TargetSlotType;

        public EquipItemQuestGoalDefinition(EquipmentSlotType targetSlotType, int targetGoal = 1)
            : base(QuestGoalType.EquipItem, targetGoal)
        {
            TargetSlotType = targetSlotType;
        }
    }

    /// <summary>
    /// TargetGain is in percentage points, the unit of the goal's cure rates: with an overall rate
    /// of 40% and a gain of 10 the goal asks for 50%. For IllnessType.Unknown the goal computes
    /// TargetGoal itself when it starts; for a single illness TargetGoal is the rate to reach.
    /// </summary>
    public class IncreaseCureRateQuestDefinition : QuestGoalDefinition
    {
        public IllnessType TargetIllness;
        public float TargetGain;

        public IncreaseCureRateQuestDefinition(IllnessType targetIllness, float targetGain, int targetGoal = 0)
            : base(QuestGoalType.IncreaseCureRate, targetGoal)
        {
            TargetIllness = targetIllness;
            TargetGain = targetGain;
        }
    }

    /// <summary>
    /// The player sends TargetGoal units of TargetItem from the warehouse; they are removed when the
    /// quest completes.
    /// </summary>
    public class SendItemPackageGoalDefinition : QuestGoalDefinition
    {
        public WarehouseItemType TargetItem;

        /// <summary>
        /// Daily packages start at 3 units and grow by one for every 3 levels since the item could
        /// be produced, counting levels up to 15 only (the same cap the gift cures use).
        /// </summary>
        public const int DailyBaseItemCount = 3;
        public const int DailyLevelsPerExtraItem = 3;
        public const int DailyMaxCountedLevel = 15;

        public SendItemPackageGoalDefinition(WarehouseItemType targetItem, int targetGoal)
            : base(QuestGoalType.SendItemPackage, targetGoal)
        {
            TargetItem = targetItem;
        }

        /// <summary>
        /// Picks one producible item the player's level allows. If none qualifies, the defined item
        /// and count are kept.
        /// </summary>
        public override void InitRandomGoal(int playerLevel)
        {
            List<WarehouseItemType> producableItems = new List<WarehouseItemType>();
            for (int i = 0; i < WarehouseItemDefinition.ProducableItems.Count; i++)
            {
                WarehouseItemType itemType = WarehouseItemDefinition.ProducableItems[i];
                if (WarehouseItemDefinition.GetItemProductionLevel(itemType) <= playerLevel)
                {
                    producableItems.Add(itemType);
                }
            }

            if (producableItems.Count == 0)
            {
                return;
            }

            TargetItem = producableItems[Random.Range(0, producableItems.Count)];

            int productionLevel = WarehouseItemDefinition.GetItemProductionLevel(TargetItem);
            int levelsSinceProducable = Mathf.Max(Mathf.Min(playerLevel, DailyMaxCountedLevel) - productionLevel, 0);
            TargetGoal = DailyBaseItemCount + levelsSinceProducable / DailyLevelsPerExtraItem;
        }
    }
    #endregion

    #region Quest definition
    /// <summary>
    /// A quest: its text ids, its goals and the fixed rewards Quest grants on completion. Daily
    /// quests replace these rewards with ones computed from the goals, and pick their description
    /// among RandomDescStringIds.
    /// </summary>
    public class QuestDefinition
    {
        public QuestStrings.QuestStringId NameStringId;
        public QuestStrings.QuestStringId DescStringId;
        /// <summary>
        /// Position in the tutorial chain, or -1 for a daily quest.
        /// </summary>
        public int TutorialIndex;
        public int ExpReward;
        public int MoneyReward;
        public int PremiumMoneyReward;
        public int ReputationReward;
        public List<QuestGoalDefinition> QuestGoals;
        /// <summary>
        /// Description variants a daily quest picks from; null for tutorial quests.
        /// </summary>
        public List<QuestStrings.QuestStringId> RandomDescStringIds;

        public QuestDefinition(QuestStrings.QuestStringId nameStringId, QuestStrings.QuestStringId descStringId,
            List<QuestGoalDefinition> questGoals, int expReward = 0, int moneyReward = 0, int premiumMoneyReward = 0,
            int reputationReward = 0, List<QuestStrings.QuestStringId> randomDescStringIds = null)
        {
            NameStringId = nameStringId;
            DescStringId = descStringId;
            QuestGoals = questGoals;
            ExpReward = expReward;
            MoneyReward = moneyReward;
            PremiumMoneyReward = premiumMoneyReward;
            ReputationReward = reputationReward;
            RandomDescStringIds = randomDescStringIds;
            // The tutorial list sets the real index; anything else is a daily quest.
            TutorialIndex = -1;
        }

        /// <summary>
        /// Randomises this shared definition in place for the player's level: a description
        /// variant, then each goal's target.
        /// </summary>
        public void InitRandomQuest(int playerLevel)
        {
            if (RandomDescStringIds != null && RandomDescStringIds.Count > 0)
            {
                DescStringId = RandomDescStringIds[Random.Range(0, RandomDescStringIds.Count)];
            }

            for (int i = 0; i < QuestGoals.Count; i++)
            {
                QuestGoals[i].InitRandomGoal(playerLevel);
            }
        }
    }
    #endregion

    #region Tutorial quests
    /// <summary>
    /// The chain in order; the list position is the tutorial index. TutorialManager expects the
    /// hire-nurse quest at 0 (the first tutorial) and the cure quest at 1 (the tracked patient and
    /// the reward-claim tutorial); the handyman closet at 2 belongs to the handyman tutorial, and
    /// QuestManager shows new tutorial quests from the benches at 3 onward. The rest follows the
    /// unlock levels of the rooms and props it asks for, and rewards grow along the chain.
    /// </summary>
    private static List<QuestDefinition> tutorialQuests;

    private static List<QuestDefinition> CreateTutorialQuestDefinitions()
    {
        List<QuestDefinition> quests = new List<QuestDefinition>();

        // 0: hire a nurse for the pharmacy that the hospital starts with
        quests.Add(new QuestDefinition(QuestStrings.QuestStringId.HireNurseTutorialQuestName, QuestStrings.QuestStringId.HireNurseTutorialQuestDesc,
            new List<QuestGoalDefinition> { new ReplaceDoctorGoalDefinition(RoomType.Pharmacy) },
            100, 100, 0, 1));

        // 1: cure the first patient
        quests.Add(new QuestDefinition(QuestStrings.QuestStringId.TutorialCurePatientQuestName, QuestStrings.QuestStringId.TutorialCurePatientQuestDesc,
            new List<QuestGoalDefinition> { new CurePatientGoalDefinition(IllnessType.Unknown, false, 1) },
            150, 150, 0, 1));

        // 2: build a handyman closet
        quests.Add(new QuestDefinition(QuestStrings.QuestStringId.HandymanQuestName, QuestStrings.QuestStringId.HandymanQuestDesc,
            new List<QuestGoalDefinition> { new PlaceRoomGoalDefinition(RoomType.HandymanCloset) },
            200, 300, 0, 1));

        // 3: place 2 basic benches
        quests.Add(new QuestDefinition(QuestStrings.QuestStringId.BenchQuestName, QuestStrings.QuestStringId.BenchQuestDesc,
            new List<QuestGoalDefinition> { new PlacePropGoalDefinition(PropType.WaitingBench, 0, 2) },
            250, 300, 0, 1));

        // 4: reach 10 reputation
        quests.Add(new QuestDefinition(QuestStrings.QuestStringId.TutorialReputationQuestName, QuestStrings.QuestStringId.TutorialReputationQuestDesc,
            new List<QuestGoalDefinition> { new ReputationGoalDefinition(10) },
            300, 400, 1, 0));

        // 5: place 3 potted plants
        quests.Add(new QuestDefinition(QuestStrings.QuestStringId.PlantQuestName, QuestStrings.QuestStringId.PlantQuestDesc,
            new List<QuestGoalDefinition> { new PlacePropGoalDefinition(PropType.Plant, 0, 3) },
            300, 500, 0, 1));

        // 6: build the lab (level 2)
        quests.Add(new QuestDefinition(QuestStrings.QuestStringId.LabTutorialQuestName, QuestStrings.QuestStringId.LabTutorialQuestDesc,
            new List<QuestGoalDefinition> { new PlaceRoomGoalDefinition(RoomType.Lab) },
            400, 800, 0, 2));

        // 7: reach 15 reputation
        quests.Add(new QuestDefinition(QuestStrings.QuestStringId.Repo15QuestName, QuestStrings.QuestStringId.Repo15QuestDesc,
            new List<QuestGoalDefinition> { new ReputationGoalDefinition(15) },
            400, 600, 1, 0));

        // 8: build a second reception
        quests.Add(new QuestDefinition(QuestStrings.QuestStringId.DoubleReceptionName, QuestStrings.QuestStringId.DoubleReceptionDesc,
            new List<QuestGoalDefinition> { new PlaceRoomGoalDefinition(RoomType.Reception) },
            450, 500, 0, 2));

        // 9: build a toilet (level 3)
        quests.Add(new QuestDefinition(QuestStrings.QuestStringId.TutorialToiletQuestName, QuestStrings.QuestStringId.TutorialToiletQuestDesc,
            new List<QuestGoalDefinition> { new PlaceRoomGoalDefinition(RoomType.Toilet) },
            500, 800, 0, 2));

        // 10: build a second GP office (level 3)
        quests.Add(new QuestDefinition(QuestStrings.QuestStringId.DoubleGPQuestName, QuestStrings.QuestStringId.DoubleGPDesc,
            new List<QuestGoalDefinition> { new PlaceRoomGoalDefinition(RoomType.GP) },
            600, 1000, 0, 2));

        // 11: build a staff room (level 3)
        quests.Add(new QuestDefinition(QuestStrings.QuestStringId.StaffRoomQuestName, QuestStrings.QuestStringId.StaffRoomQuestDesc,
            new List<QuestGoalDefinition> { new PlaceRoomGoalDefinition(RoomType.StaffRoom) },
            700, 1500, 0, 2));

        // 12: put another doctor in the first GP office
        quests.Add(new QuestDefinition(QuestStrings.QuestStringId.ReplaceDoctorQuestName, QuestStrings.QuestStringId.ReplaceDoctorQuestDesc,
            new List<QuestGoalDefinition> { new ReplaceDoctorGoalDefinition(RoomType.GP) },
            700, 1000, 1, 2));

        // 13: upgrade a room (the first GP and pharmacy upgrades need level 4)
        quests.Add(new QuestDefinition(QuestStrings.QuestStringId.UpgradeRoomQuestName, QuestStrings.QuestStringId.UpgradeRoomQuestDesc,
            new List<QuestGoalDefinition> { new UpgradeRoomGoalDefinition(1) },
            800, 1500, 0, 3));

        // 14: open a new block of the hospital
        quests.Add(new QuestDefinition(QuestStrings.QuestStringId.PurchaseBlockQuestName, QuestStrings.QuestStringId.PurchaseBlockQuestDesc,
            new List<QuestGoalDefinition> { new PurchaseBlockQuestDefinition(1) },
            900, 2000, 1, 3));

        // 15: build a second pharmacy (level 4)
        quests.Add(new QuestDefinition(QuestStrings.QuestStringId.PharmacyQuestName, QuestStrings.QuestStringId.PharmacyQuestDesc,
            new List<QuestGoalDefinition> { new PlaceRoomGoalDefinition(RoomType.Pharmacy) },
            1000, 1500, 0, 3));

        // 16: place 2 large potted plants
        quests.Add(new QuestDefinition(QuestStrings.QuestStringId.Large2PlantsQuestName, QuestStrings.QuestStringId.Large2PlantsQuestDesc,
            new List<QuestGoalDefinition> { new PlacePropGoalDefinition(PropType.Plant, 1, 2) },
            1000, 1000, 0, 3));

        // 17: apply a booster to a patient
        quests.Add(new QuestDefinition(QuestStrings.QuestStringId.EquipBoosterQuestName, QuestStrings.QuestStringId.EquipBoosterQuestDesc,
            new List<QuestGoalDefinition> { new EquipItemQuestGoalDefinition(EquipmentSlotType.PatientBooster, 1) },
            1200, 1500, 1, 3));

        // 18: send 5 herbal teas
        quests.Add(new QuestDefinition(QuestStrings.QuestStringId.SendItemsTutorialQuestName, QuestStrings.QuestStringId.SendItemsTutorialQuestDesc,
            new List<QuestGoalDefinition> { new SendItemPackageGoalDefinition(WarehouseItemType.Booster_HerbalTea, 5) },
            1200, 2000, 0, 3));

        // 19: build a treatment room (level 6)
        quests.Add(new QuestDefinition(QuestStrings.QuestStringId.TreatTutorialQuestName, QuestStrings.QuestStringId.TreatTutorialQuestDesc,
            new List<QuestGoalDefinition> { new PlaceRoomGoalDefinition(RoomType.TreatmentRoom) },
            1500, 2500, 0, 4));

        // 20: cure 10 flu patients
        quests.Add(new QuestDefinition(QuestStrings.QuestStringId.Cure10FluTutorialQuestName, QuestStrings.QuestStringId.Cure10FluTutorialQuestDesc,
            new List<QuestGoalDefinition> { new CurePatientGoalDefinition(IllnessType.Flu, false, 10) },
            1800, 2500, 1, 4));

        // 21: cure 5 special patients (the ambulance opens at level 7)
        quests.Add(new QuestDefinition(QuestStrings.QuestStringId.Cure5SpecialTutorialQuestName, QuestStrings.QuestStringId.Cure5SpecialTutorialQuestDesc,
            new List<QuestGoalDefinition> { new CurePatientGoalDefinition(IllnessType.Unknown, true, 5) },
            2000, 3000, 2, 5));

        // 22: build the X-ray room (level 9)
        quests.Add(new QuestDefinition(QuestStrings.QuestStringId.XrayRoomQuestName, QuestStrings.QuestStringId.XrayRoomQuestDesc,
            new List<QuestGoalDefinition> { new PlaceRoomGoalDefinition(RoomType.XRay) },
            2500, 5000, 2, 5));

        for (int i = 0; i < quests.Count; i++)
        {
            quests[i].TutorialIndex = i;
        }

        return quests;
    }

    public static List<QuestDefinition> GetTutorialQuestDefinitions()
    {
        if (tutorialQuests == null)
        {
            tutorialQuests = CreateTutorialQuestDefinitions();
        }

        return tutorialQuests;
    }

    /// <summary>
    /// Returns null for an index outside the chain.
    /// </summary>
    public static QuestDefinition GetTutorialQuestForIndex(int index)
    {
        List<QuestDefinition> quests = GetTutorialQuestDefinitions();
        if (index < 0 || index >= quests.Count)
        {
            return null;
        }

        return quests[index];
    }
    #endregion

    #region Daily quests
    /// <summary>
    /// Daily quest types, indexed by GeneratedDailyQuestData.DailyQuestTypeIndex. QuestManager's
    /// deck of six days holds index 0 once, 1 twice and 2 three times, so reputation comes once,
    /// cures twice and item packages three times a cycle. The goal values here are only defaults:
    /// InitRandomQuest sets them for the player's level, and the rewards come from the goals.
    /// </summary>
    public static readonly List<QuestDefinition> DailyQuests = new List<QuestDefinition>()
    {
        new QuestDefinition(QuestStrings.QuestStringId.GenericReputationQuestName, QuestStrings.QuestStringId.GenericReputationQuestDesc,
            new List<QuestGoalDefinition> { new ReputationGoalDefinition(ReputationGoalDefinition.DailyBaseReputation) },
            randomDescStringIds: QuestStrings.IncreaseReputationGenericDescs),

        new QuestDefinition(QuestStrings.QuestStringId.GenericCurePatientQuestName, QuestStrings.QuestStringId.GenericCurePatientQuestDesc,
            new List<QuestGoalDefinition> { new CurePatientGoalDefinition(IllnessType.Unknown, false, CurePatientGoalDefinition.DailyBaseCures) },
            randomDescStringIds: QuestStrings.CurePatientGenericDescs),

        new QuestDefinition(QuestStrings.QuestStringId.GenericSendItemsQuestName, QuestStrings.QuestStringId.GenericSendItemsQuestDesc,
            new List<QuestGoalDefinition> { new SendItemPackageGoalDefinition(WarehouseItemType.Booster_HerbalTea, SendItemPackageGoalDefinition.DailyBaseItemCount) },
            randomDescStringIds: QuestStrings.SendItemsGenericDescs),
    };
    #endregion
}
