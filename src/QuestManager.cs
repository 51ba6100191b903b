/*
 * Drives quest progress from static state: a fixed list of tutorial quests walked by
 * CurrentTutorialQuestIndex, then a stream of daily quests once the tutorial is over.
 * QuestCompleted advances the tutorial and passes each finished quest to TutorialActionManager and
 * AnalyticsManager. UpdateStep checks DailyQuestTimer each tick and calls GenerateNewDailyQuest
 * when the timer has run out. Daily quests are dequeued from a shuffled deck of six entries, which
 * is rebuilt whenever the queue is empty. Init must run first, since IsTutorialCompleted reads
 * TutorialQuests.Count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class QuestManager
{
    public static List<Quest> TutorialQuests;
    /// <summary>
    /// Pending daily quest entries. The queue is refilled with six entries only when it is null or
    /// empty, and Clear empties it without rebuilding it.
    /// </summary>
    public static Queue<GeneratedDailyQuestData> GeneratedDailyQuests;
    private static Quest currentQuest;
    /// <summary>
    /// Position in TutorialQuests of the active tutorial quest. A value of -1, or any value at or
    /// past the list's count, means the tutorial is finished.
    /// </summary>
    private static int currentTutorialQuestIndex;
    /// <summary>
    /// QuestCompleted compares the tutorial index against this value, so UI announcements begin
    /// with the quest at index 3.
    /// </summary>
    public const int PlaceBenchesTutorialQuestId = 3;
    public static TimeObject DailyQuestTimer;

    public QuestManager()
    {
    }

    public static void Init()
    {
        CreateTutorialQuests();
        InitDailyQuestTimer();
    }

    public static void Clear()
    {
        // Setting the index to 0 restarts the tutorial from its first quest. TutorialQuests and
        // DailyQuestTimer are left unchanged.
        CurrentQuest = null;
        CurrentTutorialQuestIndex = 0;
        if (GeneratedDailyQuests != null)
        {
            GeneratedDailyQuests.Clear();
        }
    }

    public static Quest CurrentQuest
    {
        get { return currentQuest; }
        set { currentQuest = value; }
    }

    public static void QuestCompleted(Quest quest)
    {
        if (quest == null)
        {
            return;
        }

        // The current quest is cleared before advancing. Once the tutorial is over, finishing a
        // daily quest therefore leaves no current quest until the next one is generated.
        CurrentQuest = null;
        if (!IsTutorialCompleted)
        {
            currentTutorialQuestIndex++;

            CurrentQuest = GetNextTutorialQuest();
            if (CurrentQuest != null)
            {
                CurrentQuest.Init();

                // Example: finishing the quest at index 2 moves the index to 3, so the UI is told
                // about the new quest. Finishing index 0 moves it to 1, and nothing is shown.
                if (currentTutorialQuestIndex >= PlaceBenchesTutorialQuestId)
                {
                    UIController.Instance.TutorialUIController.NewTutorialQuest(CurrentQuest);
                }
            }
            else
            {
                // Setting -1 keeps IsTutorialCompleted true even if TutorialQuests is later
                // rebuilt with more entries.
                currentTutorialQuestIndex = -1;
                UIController.Instance.TutorialUIController.TutorialCompleted();
                CurrentQuest = null;
            }
        }

        // Runs for every completed quest, tutorial or daily, after the index has moved on. The
        // true flag marks a completion, unlike the false sent for a replaced daily quest.
        TutorialActionManager.QuestCompleted(quest);
        AnalyticsManager.QuestCompleted(quest, true);
    }

    public static void ItemEquipped(EquipmentSlotType slotType)
    {
        if (CurrentQuest == null)
        {
            return;
        }

        for (int i = 0; i < CurrentQuest.QuestGoals.Count; i++)
        {
            // Only equip goals receive the slot; other goal types in the same quest are skipped.
            EquipItemQuestGoal goal = CurrentQuest.QuestGoals[i] as EquipItemQuestGoal;
            if (goal != null)
            {
                goal.ItemEquipped(slotType);
            }
        }
    }

    public static int CurrentTutorialQuestIndex
    {
        get { return currentTutorialQuestIndex; }
        set { currentTutorialQuestIndex = value; }
    }

    public static bool IsTutorialCompleted
    {
        get { return currentTutorialQuestIndex < 0 || currentTutorialQuestIndex >= TutorialQuests.Count; }
    }

    /// <summary>
    /// Returns the quest at the current index, not the one after it. QuestCompleted increments the
    /// index before calling this.
    /// </summary>
    public static Quest GetNextTutorialQuest()
    {
        if (IsTutorialCompleted)
        {
            return null;
        }

        if (currentTutorialQuestIndex >= TutorialQuests.Count)
        {
            return null;
        }

        return TutorialQuests[currentTutorialQuestIndex];
    }

    public static void InitStartingQuest()
    {
        // Uses whatever index is already set, so a nonzero CurrentTutorialQuestIndex starts
        // mid-tutorial. The UI is not notified here.
        CurrentQuest = GetNextTutorialQuest();
        if (CurrentQuest != null)
        {
            CurrentQuest.Init();
        }
    }

    public static void CreateTutorialQuests()
    {
        TutorialQuests = new List<Quest>();

        // A quest's position in this list becomes its tutorial index, so definition order sets
        // quest order.
        List<QuestDefinitions.QuestDefinition> questDefinitions = QuestDefinitions.GetTutorialQuestDefinitions();
        for (int i = 0; i < questDefinitions.Count; i++)
        {
            Quest quest = new Quest(questDefinitions[i]);
            TutorialQuests.Add(quest);
        }
    }

    public static void SkipTutorial(bool grantRewards = true)
    {
        if (IsTutorialCompleted || CurrentQuest == null || CurrentQuest.TutorialIndex < 0)
        {
            return;
        }

        // The loop ends only when the index leaves range. The else branch advances it through
        // QuestCompleted, while the reward branch depends on Quest.CompleteQuest doing so.
        while (!IsTutorialCompleted)
        {
            if (grantRewards)
            {
                CurrentQuest.CompleteQuest();
            }
            else
            {
                CurrentQuest.IsCompleted = true;
                QuestCompleted(CurrentQuest);
            }
        }
    }

    public static void UpdateStep()
    {
        if (!GameLoopController.ShouldRunUpdate())
        {
            return;
        }

        if (ShouldGenerateNewDailyQuest())
        {
            GenerateNewDailyQuest();

            if (!GalvoviaSettings.IsTesting)
            {
                UIController.Instance.QuestUIController.NewDailyQuest();
            }
        }
    }

    public static void GenerateNewDailyQuest()
    {
        if (CurrentQuest != null)
        {
            // The quest being replaced is reported with false, meaning not completed.
            AnalyticsManager.QuestCompleted(CurrentQuest, false);
        }

        // The timer is reset before any early return below, so even a failed generation waits for
        // the next reset.
        InitDailyQuestTimer();

        if (GeneratedDailyQuests == null || GeneratedDailyQuests.Count == 0)
        {
            GenerateNewDeckOfDailyQuests();
        }

        GeneratedDailyQuestData generatedQuestData = GeneratedDailyQuests.Dequeue();
        int randomQuestIndex = generatedQuestData.DailyQuestTypeIndex;
        // A type index outside the definitions list falls back to the first daily definition.
        if (randomQuestIndex < 0 || randomQuestIndex >= QuestDefinitions.DailyQuests.Count)
        {
            randomQuestIndex = 0;
        }

        QuestDefinitions.QuestDefinition questDefinition = QuestDefinitions.DailyQuests[randomQuestIndex];
        if (questDefinition == null)
        {
            // At this point the dequeued entry has been consumed, and CurrentQuest keeps its old
            // value.
            return;
        }

        int playerLevel = PlayerProfile.CurrentPlayer.Level;
        // The shared definition is randomised for the player's level before a Quest is built from
        // it. OnCreate, Init and InitForDaily then run in that order.
        questDefinition.InitRandomQuest(playerLevel);
        Quest newQuest = new Quest(questDefinition);
        newQuest.GenerateRandomRewards(playerLevel, generatedQuestData.HasCraftedReward);
        CurrentQuest = newQuest;

        CurrentQuest.OnCreate();

        CurrentQuest.Init();
        CurrentQuest.InitForDaily();
    }

    public static bool ShouldGenerateNewDailyQuest()
    {
        if (!IsTutorialCompleted)
        {
            return false;
        }

        if (DailyQuestTimer == null || !DailyQuestTimer.HasFinished)
        {
            return false;
        }

        return true;
    }

    //Resets at 8am every day
    private static void InitDailyQuestTimer()
    {
        DateTime todayDate = TimeManager.Today;
        int resetHour = 8;
        // Example: if Now is 07:30, the quest ends at 08:00 today, half an hour away. At 09:00 it
        // ends at 08:00 tomorrow, 23 hours away.
        DateTime thisQuestStart = todayDate.AddHours(resetHour);
        DateTime thisQuestEnd = thisQuestStart;

        if (TimeManager.Now >= thisQuestStart)
        {
            thisQuestEnd = thisQuestEnd.AddHours(24);
        }

        DailyQuestTimer = new TimeObject(TimeManager.Now, thisQuestEnd);
    }

    private static void GenerateNewDeckOfDailyQuests()
    {
        if (GeneratedDailyQuests == null)
        {
            GeneratedDailyQuests = new Queue<GeneratedDailyQuestData>();
        }

        //Create a list of all daily quests hardCoded by indexes all quests have @ least 1 time
        List<GeneratedDailyQuestData> completelyGeneratedDeckOfDailies = new List<GeneratedDailyQuestData>();
        // Type 0 appears once, type 1 twice and type 2 three times, so type 2 comes up most within
        // each deck of six.
        completelyGeneratedDeckOfDailies.Add(new GeneratedDailyQuestData(0));
        completelyGeneratedDeckOfDailies.Add(new GeneratedDailyQuestData(1));
        completelyGeneratedDeckOfDailies.Add(new GeneratedDailyQuestData(1));
        completelyGeneratedDeckOfDailies.Add(new GeneratedDailyQuestData(2));
        completelyGeneratedDeckOfDailies.Add(new GeneratedDailyQuestData(2));
        completelyGeneratedDeckOfDailies.Add(new GeneratedDailyQuestData(2));

        //Randomly pick 3 of the quests in the deck and have them exchange a crafted item
        int craftedRewardsGenerated = 0;
        int tries = 0;
        do
        {
            // Range with int arguments excludes the maximum, so index runs from 0 to 5.
            int index = UnityEngine.Random.Range(0, completelyGeneratedDeckOfDailies.Count);
            if (!completelyGeneratedDeckOfDailies[index].HasCraftedReward)
            {
                completelyGeneratedDeckOfDailies[index].HasCraftedReward = true;
                craftedRewardsGenerated++;
            }

            // At most three entries get a crafted reward. If 100 draws keep landing on already
            // marked entries, fewer than three do.
            tries++;
        } while (craftedRewardsGenerated < 3 && tries < 100);

        //Shuffle the deck
        completelyGeneratedDeckOfDailies.Shuffle();

        //Put items in the queue
        for (int i = 0; i < completelyGeneratedDeckOfDailies.Count; i++)
        {
            GeneratedDailyQuests.Enqueue(completelyGeneratedDeckOfDailies[i]);
        }
    }
}
