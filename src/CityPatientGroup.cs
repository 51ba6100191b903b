/*
 * Holds a city patient group's size and illnesses, and prices the group from those illnesses and
 * the player's display level.
 */
using System.Collections.Generic;
using UnityEngine;

public class CityPatientGroup
{
	public int ReturnTime = 20;
	public int AmbulanceRecoverTime = 40;

	public int GroupCount;
	public List<IllnessType> IllnessTypes;

	public CityPatientGroup(int groupCount, List<IllnessType> illnessTypes)
	{
		GroupCount = groupCount;
		IllnessTypes = illnessTypes;
	}

	/// <summary>
	/// Adds the truncated log base 1.3 of each illness's enum value, plus the truncated log base
	/// 1.2 of the display level, each times 10. For example, illness value 10 gives 8 and level 5
	/// gives 8, so the price is 160.
	/// </summary>
	public int GetPrice()
	{
		var illnessesSum = 0;

		for (int i = 0; i < IllnessTypes.Count; i++)
		{
			illnessesSum += (int)Mathf.Log((int)IllnessTypes[i], 1.3f);
		}

		var userDisplayLvl = PlayerProfile.GetUserDisplayLevel(PlayerProfile.CurrentPlayer.Level);
		float levelSum = (int)Mathf.Log(userDisplayLvl, 1.2f);
		return illnessesSum * 10 + (int)levelSum * 10;
	}
}
