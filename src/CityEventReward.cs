/*
 * Holds a list of quality-tagged reward items for a city event.
 */
using System.Collections.Generic;

public class CityEventReward {
    public List<RewardItemWithQuality> Rewards;
    
}
