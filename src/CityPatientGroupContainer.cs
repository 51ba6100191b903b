/*
 * Saves a patient group's size and illness list and restores them. Restoring goes onto an existing
 * group, or into a new group when none is given. The illness list is assigned by reference in both
 * directions, not copied.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

public class CityPatientGroupContainer : DataContainer
{
    [JsonProperty("group_count")]
    public int GroupCount;

    [JsonProperty("group_illnesses")]
    public List<IllnessType> IllnessTypes;

    [JsonConstructor]
    public CityPatientGroupContainer()
    {
    }

    public CityPatientGroupContainer(CityPatientGroup group)
    {
        GroupCount = group.GroupCount;
        IllnessTypes = group.IllnessTypes;
    }

    public CityPatientGroup InitPatientGroup(CityPatientGroup group)
    {
        if (group == null)
        {
            return new CityPatientGroup(GroupCount, IllnessTypes);
        }
        group.GroupCount = GroupCount;
        group.IllnessTypes = IllnessTypes;
        return group;
    }
}
