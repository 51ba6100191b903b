/*
 * Keeps the list of blocked patients and puts them into the blocked state. Blocking sets the
 * patient's blocker and state, then appends the patient to BlockedPatients. UpdateStep asks listed
 * patients whether they can be unblocked, and drops each one once it is no longer blocked or
 * unblocks. CheckBlockPatient decides after a cure whether the patient is held for a random item
 * dialog, and when it is, it restarts the shared dialog cooldown on PatientGenerator. The instance
 * is created lazily, and the methods that touch the list make sure it exists first.
 */
using UnityEngine;
using System.Collections.Generic;

public class PatientBlockerManager
{
	private static PatientBlockerManager instance = null;
	
	/// <summary>
	/// Filled by the static constructor: SpecificRoom counts as regular, and RandomItemDialog and
	/// TutorialDialog as dialog types. SpecialIllness is in neither, so those patients count only
	/// toward BlockedPatientCount.
	/// </summary>
	public static List<BlockerType> RegularBlockerTypes;
	public static List<BlockerType> DialogBlockerTypes;
	
	public List<Patient> BlockedPatients;
	
	private bool initialized = false;
	
	public static PatientBlockerManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new PatientBlockerManager();
				instance.Init();
			}
			
			return instance;
		}
		set
		{
			instance = value;
		}
	}
	
	public int BlockedPatientCount
	{
		get
		{
			if (BlockedPatients == null)
			{
				return 0;
			}
			return BlockedPatients.Count;
		}
	}
	
	public int GetRegularBlockedPatientsCount()
	{
		return GetBlockerTypePatientCount(RegularBlockerTypes);
	}
	
	public int GetDialogBlockedPatientsCount()
	{
		return GetBlockerTypePatientCount(DialogBlockerTypes);
	}
	
	/// <summary>
	/// Patients whose blocker is null are not counted, even though they are still in the list.
	/// </summary>
	private int GetBlockerTypePatientCount(List<BlockerType> blockerTypes)
	{
		if (BlockedPatients == null || blockerTypes == null)
		{
			return 0;
		}
		
		int count = 0;
		for (int i = 0; i < BlockedPatients.Count; i++)
		{
			Patient patient = BlockedPatients[i];
			if (patient.CurrentBlocker != null && blockerTypes.Contains(patient.CurrentBlocker.GetBlockerType()))
			{
				++count;
			}
		}
		
		return count;
	}
	
	/// <summary>
	/// Returns null when either list is missing; otherwise returns a new list, which may be empty.
	/// </summary>
	public List<Patient> GetBlockedPatientsWithBlockerType(List<BlockerType> blockerTypes)
	{
		if (BlockedPatients == null || blockerTypes == null)
		{
			return null;
		}
		
		List<Patient> resultPatients = new List<Patient>();
		for (int i = 0; i < BlockedPatients.Count; i++)
		{
			Patient patient = BlockedPatients[i];
			if (patient.CurrentBlocker != null && blockerTypes.Contains(patient.CurrentBlocker.GetBlockerType()))
			{
				resultPatients.Add(patient);
			}
		}
		
		return resultPatients;
	}

	private void Init()
	{
		BlockedPatients = new List<Patient>();
		initialized = true;
	}
	
	public void ClearBlockers()
	{
		if (BlockedPatients != null)
		{
			BlockedPatients.Clear();
		}
	}
	
	public void BlockPatient(Patient patient, PatientBlocker blocker)
	{
		if (patient == null)
		{
			return;
		}
		
		if (!initialized)
		{
			Init();
		}
		
		patient.CurrentBlocker = blocker;
		patient.CurrentPatientState = Patient.PatientState.Blocked;
		BlockedPatients.Add(patient);
	}
	
	public void BlockPatientSpecificRoom(Patient patient, RoomType roomType)
	{
		PatientSpecificRoomBlocker blocker = new PatientSpecificRoomBlocker(roomType);
		BlockPatient(patient, blocker);
	}
	
	public void BlockPatientSpecial(Patient patient)
	{
		PatientSpecialIllnessBlocker blocker = new PatientSpecialIllnessBlocker();
		BlockPatient(patient, blocker);
	}
	
	public void BlockPatientDialog(Patient patient, BlockerType type)
	{
		PatientDialogBlocker blocker = PatientDialogBlocker.GetDialogForType(type);
		if (blocker == null)
		{
			Debug.LogError("Cannot block patient with type " + type + ": dialog not defined!");
			return;
		}
		BlockPatient(patient, blocker);
	}
	
	/// <summary>
	/// SpecificRoom is skipped because that blocker needs a RoomType, which a bare BlockerType
	/// doesn't carry. Types other than SpecialIllness go to the dialog lookup, which logs an error
	/// when no dialog is defined for the type.
	/// </summary>
	public void BlockPatientFromBlockerType(Patient patient, BlockerType type)
	{
		if (type == BlockerType.SpecificRoom)
		{
			return;
		}
		if (type == BlockerType.SpecialIllness)
		{
			BlockPatientSpecial(patient);
		}
		else
		{
			BlockPatientDialog(patient, type);
		}
	}
	
	public void BlockPatientWithRandomDialog(Patient patient)
	{
		PatientDialogBlocker blocker = PatientDialogBlocker.GetRandomDialog(patient);
		BlockPatient(patient, blocker);
	}
	
	/// <summary>
	/// Only patients with a special illness get this dialog; it uses the same seeded random dialog
	/// as BlockPatientWithRandomDialog.
	/// </summary>
	public void BlockPatientWithRandomManualCureDialog(Patient patient)
	{
        if (patient == null || !patient.IsIllnessSpecial)
        {
            return;
        }
        PatientDialogBlocker blocker = PatientDialogBlocker.GetRandomDialog(patient);
		BlockPatient(patient, blocker);
	}
	
	public void UpdateStep(float timeDelta)
	{
		if (!initialized)
		{
			Init();
		}
		
		for (int i = 0; i < BlockedPatients.Count; i++)
		{
			if (BlockedPatients[i] != null && BlockedPatients[i].CanUnblock())
			{
				TryToUnblockPatient(BlockedPatients[i]);
			}
		}
	}
	
	public void TryToUnblockPatient(Patient patient)
	{
		if (patient == null)
		{
			return;
		}
		if (!initialized)
		{
			Init();
		}
		// A patient whose state was changed elsewhere is just dropped from the list, without
		// calling TryToUnblock.
		if (patient.CurrentPatientState != Patient.PatientState.Blocked)
		{
			BlockedPatients.Remove(patient);
			return;
		}
		
		if (patient.TryToUnblock())
		{
			BlockedPatients.Remove(patient);
		}
	}
	
	public bool CheckBlockPatient(Patient patient)
	{
		if (patient == null)
		{
			return false;
		}
		
		if (ShouldBlockPatientWithDialog(patient))
		{
			BlockPatientWithRandomDialog(patient);
            // Restarting the cooldown here spaces out dialog patients; DialogCompleted restarts it
            // again when the dialog ends.
            PatientGenerator.Instance.NextDialogTime.InitTimer(TimeManager.Now, TimeManager.GetFutureDateTime(GalvoviaSettings.TimeBetweenDialogPatients));
			return true;
		}

		return false;
	}
	
	/// <summary>
	/// The first check that fails decides the result. A cured VIP skips both the active-dialog cap
	/// and the cooldown.
	/// </summary>
	private bool ShouldBlockPatientWithDialog(Patient patient)
	{
		if(GameStateManager.IsVisitingHospital)
		{
			return false;
		}
		
		if (patient == null || patient.VisitedRooms == null || patient.Illness == null)
		{
			return false;
		}

		if (!patient.IsCured())
		{
			return false;
		}
		
		if(PlayerProfile.CurrentPlayer.Level < GalvoviaSettings.RequiredLevelForFirstDialogPatient)
		{
			return false;
		}
		
		if(!TutorialActionManager.ArePatientDialogsEnabled())
		{
			return false;
		}
		
		if(patient.PatientClass == PatientClass.Vip)
		{
			return true;
		}
		
        // Check how many dialogs are currently active
		int dialogCount = 0;
		for (int i = 0; i < BlockedPatients.Count; i++)
		{
			Patient blockedPatient = BlockedPatients[i];
			if (blockedPatient == null)
			{
				continue;
			}
			// Item dialogs derive from PatientDialogBlocker, so they are counted here along with
			// tutorial dialogs.
			if (blockedPatient.CurrentBlocker != null && blockedPatient.CurrentBlocker is PatientDialogBlocker)
			{
				dialogCount++;
			}
		}

		int playerLevel = PlayerProfile.CurrentPlayer.Level;
		// Clamping turns the level into a valid index: with a five-entry table, level 12 reads
		// entry 4 and any negative level reads entry 0.
		playerLevel = Mathf.Clamp(playerLevel, 0, GalvoviaSettings.MaxNumberOfDialogsPerLevel.Length - 1);
		int maxNumberOfDialogs = GalvoviaSettings.MaxNumberOfDialogsPerLevel[playerLevel]; // Increased dialogs at higher levels
		if (dialogCount >= maxNumberOfDialogs)
		{
			return false;
		}
		
		if (!PatientGenerator.Instance.NextDialogTime.HasFinished)
		{
			return false;
		}
		
		return true;
	}
	
	static PatientBlockerManager()
	{
		RegularBlockerTypes = new List<BlockerType>() { BlockerType.SpecificRoom };
		DialogBlockerTypes = new List<BlockerType>() { BlockerType.RandomItemDialog, BlockerType.TutorialDialog };
	}
}
