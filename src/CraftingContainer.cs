/*
 * Captures a ResearchCraftManager's crafting queues, research progress and energy as JSON fields,
 * and restores them onto a manager. The manager constructor saves the crafting half (two
 * production containers) and then the research half; InitCraftingManager restores both halves in
 * the same order. Times are stored as Unix timestamps and turned back into DateTimes on restore.
 * Null fields mean there is nothing to restore and are left out of the JSON.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

public class CraftingContainer
{
    [JsonProperty("discovered_recipes")]
    public List<ResearchCraftType> DiscoveredRecipes;
    [JsonProperty("crafting_instant_production")]
    public WarehouseProductionContainer CraftingInstantProduction;
    [JsonProperty("crafting_timed_production")]
    public WarehouseProductionContainer CraftingTimedProduction;
    [JsonProperty("research_time", NullValueHandling = NullValueHandling.Ignore)]
    public long? CurrentResearchTime;
    [JsonProperty("research_type", NullValueHandling = NullValueHandling.Ignore)]
    public ResearchCraftType? CurrentResearchType;
    [JsonProperty("research_guess", NullValueHandling = NullValueHandling.Ignore)]
    public List<WarehouseItemType> CurrentResearchGuess;
    [JsonProperty("prev_guesses", NullValueHandling = NullValueHandling.Ignore)]
    public List<List<WarehouseItemType>> PreviousGuesses;
    [JsonProperty("energy")]
    public int Energy;
    [JsonProperty("energy_timer", NullValueHandling = NullValueHandling.Ignore)]
    public long? EnergyRechargeTime;

    /// <summary>
    /// Newtonsoft needs this empty constructor because the other constructor takes a manager, not
    /// JSON values.
    /// </summary>
    [JsonConstructor]
    public CraftingContainer() {}

    public CraftingContainer(ResearchCraftManager instance)
    {
        if (instance == null)
        {
            return;
        }

        SaveCrafting(instance);
        SaveResearch(instance);
    }

    private void SaveCrafting(ResearchCraftManager instance)
    {
        CraftingInstantProduction = new WarehouseProductionContainer(instance.InstantProduction);
        CraftingTimedProduction = new WarehouseProductionContainer(instance.TimedProduction);
    }

    private void SaveResearch(ResearchCraftManager instance)
    {
        // Save Researching
        DiscoveredRecipes = new List<ResearchCraftType>();
        foreach (ResearchCraftType researchType in instance.DiscoveredRecipes)
        {
            DiscoveredRecipes.Add(researchType);
        }

        if (instance.IsResearchUnderway())
        {
            CurrentResearchType = instance.ItemBeingResearched;
            // A research slot that is already available keeps its type and guesses but saves no
            // end time, so restoring will not begin research in the slot.
            if (instance.ResearchSlot.IsAvailable)
            {
                CurrentResearchTime = null;
            }
            else
            {
                CurrentResearchTime = TimeManager.DateTimeToUnixTimeStamp(instance.ResearchSlot.GetEndTime());
            }
            CurrentResearchGuess = new List<WarehouseItemType>();
            for (int i = 0; i < instance.GetCurrentGuessCount(); i++)
            {
                CurrentResearchGuess.Add(instance.GetItemGuess(i));
            }

            PreviousGuesses = new List<List<WarehouseItemType>>();
            for (int i = 0; i < instance.PreviousGuesses.Count; i++)
            {
                // Each inner list is added by reference, not copied, so it shares its contents
                // with the manager's list until serialized.
                PreviousGuesses.Add(instance.PreviousGuesses[i]);
            }
        }
        else
        {
            CurrentResearchGuess = null;
            PreviousGuesses = null;
            CurrentResearchType = null;
            CurrentResearchTime = null;
        }

        Energy = instance.Energy;
        // Five energy is treated as full, so no recharge time is saved. Below five with no timer,
        // EnergyRechargeTime keeps whatever it held, which is null for a new container.
        if (instance.Energy == 5)
        {
            EnergyRechargeTime = null;
        }
        else if (instance.NextEnergyTimer != null)
        {
            EnergyRechargeTime = TimeManager.DateTimeToUnixTimeStamp(instance.NextEnergyTimer.EndTime);
        }
    }

    public void InitCraftingManager(ResearchCraftManager instance)
    {
        if (instance == null)
        {
            return;
        }

        InitCrafting(instance);
        InitResearch(instance);
    }

    private void InitCrafting(ResearchCraftManager instance)
    {
        if (CraftingInstantProduction != null)
        {
            CraftingInstantProduction.InitCrafting(instance.InstantProduction);
        }

        if (CraftingTimedProduction != null)
        {
            CraftingTimedProduction.InitCrafting(instance.TimedProduction);
        }
    }

    private void InitResearch(ResearchCraftManager instance)
    {
        // Saved recipes are appended to the manager's existing collection, not swapped in for it.
        if (DiscoveredRecipes != null)
        {
            foreach (ResearchCraftType researchType in DiscoveredRecipes)
            {
                instance.DiscoveredRecipes.Add(researchType);
            }
        }

        // With no saved research, the enum's default is written, so ItemBeingResearched is reset
        // either way.
        instance.ItemBeingResearched = CurrentResearchType ?? default(ResearchCraftType);
        // Only running research has a time, so only then is the slot begun and given its saved
        // end; the ?? 0 never applies because the value was just checked.
        if (CurrentResearchTime != null)
        {
            instance.ResearchSlot.BeginResearch(CurrentResearchType ?? default(ResearchCraftType));
            instance.ResearchSlot.InitTimer(TimeManager.UnixTimeStampToDateTime(CurrentResearchTime ?? 0));
        }
        if (CurrentResearchGuess != null)
        {
            for (int i = 0; i < CurrentResearchGuess.Count; i++)
            {
                // Guesses go back to their saved positions; a saved list of three fills guess
                // slots 0, 1 and 2.
                instance.SetItemGuess(i, CurrentResearchGuess[i]);
            }
        }
        if (PreviousGuesses != null)
        {
            for (int i = 0; i < PreviousGuesses.Count; i++)
            {
                instance.AddPreviousGuess(PreviousGuesses[i]);
            }
        }

        instance.Energy = Energy;
        if (EnergyRechargeTime != null)
        {
            // The saved end is absolute, so the timer runs from now to that moment rather than for
            // a stored duration.
            instance.NextEnergyTimer = new TimeObject(TimeManager.Now, TimeManager.UnixTimeStampToDateTime(EnergyRechargeTime ?? 0));
        }
    }
}
