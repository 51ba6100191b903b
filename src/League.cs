/*
 * Holds league data: LeagueContainer and LeagueBonusesContainer map the JSON fields, and League
 * copies a container into its own fields or builds a default league from null. League then answers
 * which gift box a zero-based group standing earns.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

public class LeagueBonusesContainer : DataContainer
{
    [JsonProperty("income_bonus")]
    public float IncomeBonus;

    [JsonProperty("giftbox_bonus")]
    public float GiftBoxBonus;

    [JsonProperty("production_bonus")]
    public float ProductionTimeBonus;

    /// <summary>
    /// Parameterless constructor for JSON deserialization; the fields stay 0 until the serializer
    /// fills them.
    /// </summary>
    [JsonConstructor]
    public LeagueBonusesContainer()
    {

    }

    /// <summary>
    /// Used for the zero-bonus default of a league built without data.
    /// </summary>
    public LeagueBonusesContainer(float incomeBonus, float giftBoxBonus, float productionTimeBonus)
    {
        IncomeBonus = incomeBonus;
        GiftBoxBonus = giftBoxBonus;
        ProductionTimeBonus = productionTimeBonus;
    }
}

public class LeagueContainer : DataContainer
{
    [JsonProperty("name")]
    public string Name;

    [JsonProperty("id")]
    public int LeagueId;

    [JsonProperty("promoted_players")]
    public int PromotedPlayers;

    [JsonProperty("relegated_players")]
    public int RelegatedPlayers;

    [JsonProperty("bonuses")]
    public LeagueBonusesContainer LeagueBonuses;

    [JsonProperty("rewards")]
    public List<GiftBoxType> GroupStandingRewards;
}

public class League
{
    public string Name;
    public int Id;

    public int PromotedPlayers;
    public int RelegatedPlayers;

    public List<GiftBoxType> GroupStandingRewards;

    public LeagueBonusesContainer LeagueBonuses;

    /// <summary>
    /// The non-null path copies references, so the reward list and bonuses object are shared with
    /// the container, and changes through either are seen by both.
    /// </summary>
    public League(LeagueContainer dataContainer)
    {
        if (dataContainer == null)
        {
            // Fallback league when no data is given: one promoted, four relegated, no rewards and
            // zero bonuses.
            Name = "New league";
            PromotedPlayers = 1;
            RelegatedPlayers = 4;
            GroupStandingRewards = new List<GiftBoxType>();
            LeagueBonuses = new LeagueBonusesContainer(0, 0, 0);

            // Integer Random.Range excludes the upper bound, so Id is 0, 1 or 2.
            Id = Random.Range(0, 3);
            return;
        }

        this.Name = dataContainer.Name;
        this.Id = dataContainer.LeagueId;
        this.PromotedPlayers = dataContainer.PromotedPlayers;
        this.RelegatedPlayers = dataContainer.RelegatedPlayers;

        this.GroupStandingRewards = dataContainer.GroupStandingRewards;

        this.LeagueBonuses = dataContainer.LeagueBonuses;
    }

    /// <summary>
    /// standing is a zero-based index into the rewards list. With three rewards, standings 0 to 2
    /// return them, while 3 or -1 returns NONE, as does a null list.
    /// </summary>
    public GiftBoxType GetGiftRewardForStanding(int standing)
    {
        if (GroupStandingRewards == null || standing < 0 || standing > GroupStandingRewards.Count - 1)
            return GiftBoxType.NONE;

        return GroupStandingRewards[standing];
    }
}
