/*
 * Gathers all hospital people into one JSON record for saving and rebuilds them on load.
 * GetPeopleContainer walks the live staff manager, the person manager's patients and the hiring
 * manager's candidate lists, wrapping each in its container and calling PrepareContainerForSave.
 * LoadPeople reverses this: staff, then hiring candidates and the hiring refresh timer, then
 * patients sorted so queues refill in order.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

public class HospitalPeopleContainer
{
	[JsonProperty("patients")]
	public List<PatientContainer> Patients;
	[JsonProperty("doctors_nurses")]
	public List<DoctorContainer> Doctors;
	[JsonProperty("handymen")]
	public List<HandymanContainer> Handymen;

	[JsonProperty("hiring_list_doctors")]
	public List<DoctorContainer> HiringListDoctors;
	[JsonProperty("hiring_list_handymen")]
	public List<HandymanContainer> HiringListHandymen;
	[JsonProperty("hiring_list_refresh_time")]
	public long HiringListRefreshTime;

	public HospitalPeopleContainer()
	{

	}

	public static HospitalPeopleContainer GetPeopleContainer()
	{
		HospitalPeopleContainer container = new HospitalPeopleContainer();
		container.SaveHospitalStaff();
		container.SaveHospitalPatients();
		return container;
	}

	void SaveHospitalPatients()
	{
		List<PatientContainer> patients = new List<PatientContainer>();

		for (int i = 0; i < PersonManager.PatientsInHospital.Count; i++)
		{
			Patient patient = PersonManager.PatientsInHospital[i];
			if (patient == null) continue;

			PatientContainer patientContainer = new PatientContainer(patient);
			if (patientContainer == null) continue;

			patientContainer.PrepareContainerForSave();
			patients.Add(patientContainer);
		}

		Patients = patients;
	}

	void SaveHospitalStaff()
	{
		Doctors = new List<DoctorContainer>();
		Handymen = new List<HandymanContainer>();

		// Doctors and nurses both go into Doctors; a member whose object is not of the expected
		// class is skipped.
		PersonType[] staffTypes = { PersonType.Doctor, PersonType.Nurse, PersonType.Handyman };
		for (int i = 0; i < staffTypes.Length; i++)
		{
			List<Staff> staffMembers = StaffManager.Instance.GetStaffMembersOfType(staffTypes[i]);
			if (staffMembers == null) continue;

			for (int j = 0; j < staffMembers.Count; j++)
			{
				Staff member = staffMembers[j];

				if (staffTypes[i] == PersonType.Doctor || staffTypes[i] == PersonType.Nurse)
				{
					Doctor doc = member as Doctor;
					if (doc != null)
					{
						DoctorContainer docContainer = new DoctorContainer(doc);
						docContainer.PrepareContainerForSave();
						Doctors.Add(docContainer);
					}
				}
				else if (staffTypes[i] == PersonType.Handyman)
				{
					Handyman hand = member as Handyman;
					if (hand != null)
					{
						HandymanContainer handContainer = new HandymanContainer(hand);
						handContainer.PrepareContainerForSave();
						Handymen.Add(handContainer);
					}
				}
			}
		}

		HiringListDoctors = new List<DoctorContainer>();
		for (int i = 0; i < StaffHiringManager.DoctorSelection.Count; i++)
		{
			DoctorContainer doc = StaffHiringManager.DoctorSelection[i] as DoctorContainer;

			// Each candidate is cloned through a JSON round trip, so PrepareContainerForSave works
			// on the copy and the live hiring selection is left unchanged.
			DoctorContainer newDoc = Newtonsoft.Json.JsonConvert.DeserializeObject<DoctorContainer>(doc.ToJson());
			newDoc.PrepareContainerForSave();

			HiringListDoctors.Add(newDoc);
		}
		for (int i = 0; i < StaffHiringManager.NurseSelection.Count; i++)
		{
			DoctorContainer doc = StaffHiringManager.NurseSelection[i] as DoctorContainer;

			DoctorContainer newDoc = Newtonsoft.Json.JsonConvert.DeserializeObject<DoctorContainer>(doc.ToJson());
			newDoc.PrepareContainerForSave();

			HiringListDoctors.Add(newDoc);
		}

		HiringListHandymen = new List<HandymanContainer>();
		for (int i = 0; i < StaffHiringManager.HandymanSelection.Count; i++)
		{
			HandymanContainer hand = StaffHiringManager.HandymanSelection[i] as HandymanContainer;

			HandymanContainer newHand = Newtonsoft.Json.JsonConvert.DeserializeObject<HandymanContainer>(hand.ToJson());
			newHand.PrepareContainerForSave();

			HiringListHandymen.Add(newHand);
		}

		// Only the refresh timer's end is kept; the load rebuilds it from the current time to this
		// end.
		HiringListRefreshTime = TimeManager.DateTimeToUnixTimeStamp(StaffHiringManager.RefreshTimer.EndTime);
	}

	public void LoadPeople()
	{
		LoadStaff();
		LoadPatients();
	}

	void LoadPatients()
	{
		// Sorts by current room id, then by queue position within a room, with nulls counting as
		// 0: for example, room 4 at position 2 comes before room 4 at position 5, and both come
		// after room 3.
		Patients.Sort((PatientContainer c1, PatientContainer c2) =>
		{
			if (c1.CurrentRoomId == c2.CurrentRoomId)
				return (c1.QueuePosition.GetValueOrDefault()).CompareTo(c2.QueuePosition.GetValueOrDefault());
			else return (c1.CurrentRoomId.GetValueOrDefault()).CompareTo(c2.CurrentRoomId.GetValueOrDefault());
		});

		for (int i = 0; i < Patients.Count; i++)
		{
			PatientContainer patientContainer = Patients[i];
			if (patientContainer == null) continue;

			patientContainer.UpdateLoadedContainer();
			// Passing true restores each patient's saved state after it is added.
			Patient patient = patientContainer.CreatePatientFromContainer(true);
		}
	}

	void LoadStaff()
	{
		if (Doctors != null)
		{
			for (int i = 0; i < Doctors.Count; i++)
			{
				DoctorContainer doctorContainer = Doctors[i];
				if (doctorContainer == null) continue;

				doctorContainer.UpdateLoadedContainer();
				doctorContainer.CreateStaffFromContainer(true);
			}
		}

		if (Handymen != null)
		{
			for (int i = 0; i < Handymen.Count; i++)
			{
				HandymanContainer handymanContainer = Handymen[i];
				if (handymanContainer == null) return;

				handymanContainer.UpdateLoadedContainer();
				handymanContainer.CreateStaffFromContainer(true);
			}
		}

		if (HiringListDoctors != null)
		{
			for (int i = 0; i < HiringListDoctors.Count; i++)
			{
				// Candidates are updated and handed back to the hiring manager as records, not
				// created as staff.
				HiringListDoctors[i].UpdateLoadedContainer();
				StaffHiringManager.AddStaffToList(HiringListDoctors[i]);
			}
		}

		if (HiringListHandymen != null)
		{
			for (int i = 0; i < HiringListHandymen.Count; i++)
			{
				HiringListHandymen[i].UpdateLoadedContainer();
				StaffHiringManager.AddStaffToList(HiringListHandymen[i]);
			}
		}

		if (HiringListRefreshTime > 0)
		{
			StaffHiringManager.RefreshTimer = new TimeObject(TimeManager.Now, TimeManager.UnixTimeStampToDateTime(HiringListRefreshTime));
		}
		else
		{
			StaffHiringManager.InitRefreshTimer();
		}
	}
}
