/*
 * Keeps up to four waiting city patient groups in fixed slots. A random group is added each time
 * the generation timer expires during an active event the player takes part in. Init must run
 * before the slot methods, because it creates the slot array and starts the timer. Callers poll
 * UpdateStep, and groups leave through GetPatientGroup with removeGroup set, which frees their
 * slot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CityPatientGroupManager
{
	private static CityPatientGroupManager instance;
	/// <summary>
	/// Created lazily as a plain object, with no link to any scene.
	/// </summary>
	public static CityPatientGroupManager Instance
	{
		get 
		{
			if (instance == null)
			{
				instance = new CityPatientGroupManager();
			}
			return instance; 
		}
	}

	public const int CityGroupsCount = 4;
	public const float GroupGenerationInterval = 10;

	private CityPatientGroup[] patientGroups;
	public TimeObject GroupGenerationTimer;

	public void Init()
	{
		patientGroups = new CityPatientGroup[CityGroupsCount];
		InitNewPatientGroupTimer();
	}

	/// <summary>
	/// An out-of-range index returns null. An empty slot also returns null, and removing it changes
	/// nothing.
	/// </summary>
	public CityPatientGroup GetPatientGroup(int index, bool removeGroup = false)
	{
		if (index >= 0
		    && index < patientGroups.Length)
		{
			var group = patientGroups[index];
			if (removeGroup)
			{
				patientGroups[index] = null;
			}

			return group;
		}

		return null;
	}

	/// <summary>
	/// Fills the first empty slot. When all four are full, the group is dropped without notice.
	/// </summary>
	public void AddPatientGroup(CityPatientGroup group)
	{
		for (int i = 0; i < patientGroups.Length; ++i)
		{
			// empty spot found, add
			if (patientGroups[i] == null)
			{
				patientGroups[i] = group;
				return;
			}
		}
	}

	public void UpdateStep()
	{
		if (ShouldGenerateNewPatientGroup())
		{
			GenerateNewPatientGroup();
		}
	}

	/// <summary>
	/// Restarts the timer even when the new group was dropped because every slot was full.
	/// </summary>
	public void GenerateNewPatientGroup()
	{
		var group = CreateRandomPatientGroup();
		AddPatientGroup(group);
		InitNewPatientGroupTimer();
	}

	private bool ShouldGenerateNewPatientGroup()
	{
		if (CityEventManager.CurrentEvent == null)
		{
			return false;
		}

		if (!CityEventManager.CurrentEvent.IsActive
		    || !CityEventManager.IsParticipatingInEvent)
		{
			return false;
		}

		return GroupGenerationTimer != null && GroupGenerationTimer.HasFinished;
	}

	public void InitNewPatientGroupTimer()
	{
		if (GroupGenerationTimer == null)
		{
			GroupGenerationTimer = new TimeObject(TimeManager.Now, TimeManager.GetFutureDateTime(GroupGenerationInterval));
		}
		else
		{
			GroupGenerationTimer.InitTimer(TimeManager.Now, TimeManager.GetFutureDateTime(GroupGenerationInterval));
		}
	}

	/// <summary>
	/// Builds a group from the current event's goal illnesses, skipping None. Duplicates are kept,
	/// so an illness targeted by several goals is more likely to be picked. With no event, or no
	/// qualifying goals, the illness list stays empty and the illness part of GetPrice is 0.
	/// </summary>
	public static CityPatientGroup CreateRandomPatientGroup()
	{
		var illnessTypes = new List<IllnessType>();
		var currentEvent = CityEventManager.CurrentEvent;
		if (currentEvent != null)
		{
			var allTheCityIllnessTypes = new List<IllnessType>();
			for (int i = 0; i < currentEvent.Goals.Count; i++)
			{
				if (currentEvent.Goals[i].TargetIllness != IllnessType.None)
				{
					allTheCityIllnessTypes.Add(currentEvent.Goals[i].TargetIllness);
				}
			}
			allTheCityIllnessTypes.Shuffle();

			int illnessTypesCount = 1;
			// The counter starts at 1, so the loop adds at most one illness.
			while (illnessTypesCount-- > 0 && allTheCityIllnessTypes.Count > 0)
			{
				var index = UnityEngine.Random.Range(0, allTheCityIllnessTypes.Count);
				illnessTypes.Add(allTheCityIllnessTypes[index]);
			}
		}

		// Integer Random.Range excludes its maximum, so groups have 3 to 5 patients.
		var count = UnityEngine.Random.Range(3, 6);

		var group = new CityPatientGroup(count, illnessTypes);
		return group;
	}
}
