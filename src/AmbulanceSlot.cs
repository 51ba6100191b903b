/*
 * Tracks one ambulance through a round trip. A Send method stores the destination, either one
 * patient container or a city patient group, and starts ReturnTime. UpdateStep then polls that
 * timer, and when it finishes the slot admits what it carried. A group trip reuses the same timer
 * for a refuelling delay. The slot counts as available only when TargetContainer, TrackedPatient
 * and CityPatientGroup are all null, and once a patient is tracked only Reset gets it there.
 */
using UnityEngine;
using System;

public class AmbulanceSlot
{
	public TimeObject ReturnTime;
	public PatientContainer TargetContainer;
	public CityPatientGroup CityPatientGroup;
	public int PatientMapIndex;
	public Patient TrackedPatient;
	
	public PatientClass SlotType;
	
	/// <summary>
	/// Set by ReturnWithGroup; while true, the next finished timer runs Refuell instead of another
	/// admission.
	/// </summary>
	public bool IsRefuelling;

	public AmbulanceSlot(PatientClass slotType)
	{
		this.SlotType = slotType;
		TrackedPatient = null;
		TargetContainer = null;
		ReturnTime = null;
		CityPatientGroup = null;
		PatientMapIndex = -1;
	}
	
	/// <summary>
	/// CityPatientGroup stays set during refuelling, which keeps the slot unavailable until Refuell
	/// clears it.
	/// </summary>
	public bool IsAvailable
	{
		get
		{
			return TargetContainer == null && TrackedPatient == null && CityPatientGroup == null;
		}
	}
	
	public bool IsTrackingPatient
	{
		get
		{
			return TrackedPatient != null;
		}
	}

	/// <summary>
	/// Reuses an existing TimeObject rather than allocating a new one per trip.
	/// </summary>
	public void InitReturnTime(float missionDuration)
	{
		DateTime returnDate = TimeManager.GetFutureDateTime(missionDuration);
		if (ReturnTime == null)
		{
			ReturnTime = new TimeObject(TimeManager.Now, returnDate);
		}
		else
		{
			ReturnTime.InitTimer(TimeManager.Now, returnDate);
		}
	}
	
	public void UpdateStep()
	{
		if (CanReturn())
		{
			if (IsRefuelling)
			{
				Refuell();
			}
			else
			{
				if (TargetContainer != null)
				{
					ReturnWithPatient();
				}
				else if (CityPatientGroup != null)
				{
					ReturnWithGroup();
				}
			}
		}
	}
	
	/// <summary>
	/// An available slot, or one with no timer, never returns.
	/// </summary>
	private bool CanReturn()
	{
		if (IsAvailable)
		{
			return false;
		}
		else if (ReturnTime == null)
		{
			return false;
		}
		else
		{
			return ReturnTime.HasFinished;
		}
	}
	
	public void Refuell()
	{
		CityPatientGroup = null;
		IsRefuelling = false;
	}
	
	public Patient ReturnWithPatient()
	{
		Patient patient = null;
		if (TargetContainer != null)
		{
			TargetContainer.Init();
			patient = TargetContainer.CreatePatientFromContainer(false);
			patient.EnterHospital();
			PersonManager.AddPatient(patient);
			// Keeping the patient here leaves the slot unavailable after the trip.
			TrackedPatient = patient;
			PatientMapIndex = -1;
		}

		TargetContainer = null;
		
		HospitalAlertManager.Instance.CheckAmbulanceAlert();
		
		return patient;
	}
	
	public void SendForPatient(PatientContainer container, int mapIndex)
	{
		if (container == null)
		{
			return;
		}
		
		// Assigned before the collection time is looked up, since that lookup reads
		// TargetContainer.
		TargetContainer = container;
		int secondsElapsed = SpecialPatientGenerator.GetPatientCollectionTime(TargetContainer);
		PatientMapIndex = mapIndex;
		InitReturnTime(secondsElapsed);
        HospitalAlertManager.Instance.CheckAmbulanceAlert();
    }
	
	public void SendForGroup(CityPatientGroup group)
	{
		CityPatientGroup = group;
		InitReturnTime(group.ReturnTime);
	}
	
	public void ReturnWithGroup()
	{
		PatientGenerator.Instance.AdmitPatientGroup(CityPatientGroup);
		InitReturnTime(CityPatientGroup.AmbulanceRecoverTime);
		IsRefuelling = true;
	}
	
	/// <summary>
	/// Clears every assignment and drops the timer, so the next trip allocates a new TimeObject;
	/// IsRefuelling is left as it is.
	/// </summary>
	public void Reset()
	{
		TrackedPatient = null;
		TargetContainer = null;
		ReturnTime = null;
		CityPatientGroup = null;
		PatientMapIndex = -1;
	}
}
