/*
 * Serializes a doctor or nurse for saving and rebuilds one from saved data. The constructor taking
 * a Doctor copies its nurse flag and current state. CreateStaffFromContainer asks PersonManager
 * for a new body, runs InitPerson and registers the result with StaffManager. For server-loaded
 * data only, it then runs InitDoctorState to restore saved energy, resting, destinations and room
 * slots. The static factories build random recruits whose gender, model variation and nurse flag
 * feed GetPortraitIndex, which maps them to a portrait number.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

public class DoctorContainer : StaffContainer
{
	[JsonProperty ("is_nurse")]
	public bool IsNurse;
	[JsonProperty ("state")]
	public Doctor.DoctorState DoctorState = Doctor.DoctorState.GoingToAssignedRoom;

	[JsonConstructor]
	public DoctorContainer ()
	{
	}

	public DoctorContainer(Doctor doctor) : base(doctor)
	{
		// With a null doctor the nurse flag stays false and the state keeps its default.
		if (doctor == null) {
			return;
		}
		DoctorState = doctor.CurrentDoctorState;
		IsNurse = doctor.IsNurse;
	}

	public override string GetName ()
	{
		if (IsNurse) {
			return string.Format (LocalizationManager.GetText ("STAFF_TITLES_NURSE"), Name);
		} else {
			return string.Format (LocalizationManager.GetText ("STAFF_TITLES_DR"), Name);
		}
	}

	[JsonIgnore]
	public override PersonType PersonType
	{
		get
		{
			if (IsNurse) {
				return global::PersonType.Nurse;
			} else {
				return global::PersonType.Doctor;
			}
		}
	}

	public override int GetPortraitIndex ()
	{
		return GetPortraitIndex (this.Gender, IsNurse, ModelVariation, Name);
	}

	/// <summary>
	/// Portraits are numbered by group. Female nurses use their model variation as is, female
	/// doctors get two portraits per variation starting at 4, and males get three per variation.
	/// Example: a male with variation 2 and hash % 3 = 1 gives 2*3+1 = 7; a female doctor with
	/// variation 5 and hash % 2 = 1 gives 4+(5-4)*2+1 = 7; a nurse with variation 3 gives 3. The
	/// pick within a group depends only on the first character of the name, so it repeats across
	/// loads.
	/// </summary>
	public static int GetPortraitIndex (PersonGender gender, bool isNurse, int modelVariation, string name)
	{
		int result = modelVariation;
		// The sign bit of the char hash is cleared, so the % steps below stay non-negative.
		int portrait = name [0].GetHashCode () & 0x7FFFFFFF;
		if (gender == PersonGender.Female) {
			if (isNurse) {
				portrait = 0;
				result = modelVariation + portrait;
			} else {
				portrait = portrait % 2;
				int firstFemaleDrVariation = 4;
				result = firstFemaleDrVariation + (modelVariation - firstFemaleDrVariation) * 2 + portrait;
			}
		} else {
			portrait = portrait % 3;
			result = result * 3 + portrait;
		}
		return result;
	}

	public static DoctorContainer NewRandomDoctor()
	{
		DoctorContainer container = NewRandomContainer ();
		if (UnityEngine.Random.value > 0.5) {
			container.Gender = PersonGender.Male;
		} else {
			container.Gender = PersonGender.Female;
			// Female doctors draw variation 4 to 6, because the upper bound of the int Range is
			// exclusive; this matches the offset of 4 in GetPortraitIndex. Males keep whatever
			// variation NewRandomContainer left.
			container.ModelVariation = UnityEngine.Random.Range (4, 7);
		}
		container.Info = PersonContainer.GenerateRandomInfo (container.Gender);
		container.Name = PersonContainer.FormName (container.Info);
		container.IsNurse = false;

		return container;
	}

	public static DoctorContainer NewRandomNurse()
	{
		DoctorContainer container = NewRandomContainer ();
		container.Gender = PersonGender.Female;
		container.Info = PersonContainer.GenerateRandomInfo (container.Gender);
		container.Name = PersonContainer.FormName (container.Info);
		// Nurses draw variation 0 to 3, which GetPortraitIndex uses directly as the portrait.
		container.ModelVariation = UnityEngine.Random.Range (0, 4);
		container.IsNurse = true;
		return container;
	}

	private static DoctorContainer NewRandomContainer()
	{
		DoctorContainer container = new DoctorContainer ();
		int level = PlayerProfile.CurrentPlayer.Level;
		AssignRandomStaffStats (container, level);
		container.UpdateLoadedContainer ();
		container.ItemId = -1;

		return container;
	}

	public override Staff CreateStaffFromContainer (bool loadedFromServer = false)
	{
		// A null from PersonManager returns before anything is registered with StaffManager.
		Doctor doctor = PersonManager.NewDoctorOrNurse (this);
		if (doctor == null) {
			return null;
		}
		InitPerson (doctor);
		StaffManager.Instance.AddStaffMember (doctor);
		// Only server-loaded staff get their saved energy and in-progress state restored; new
		// recruits keep the full energy set in InitPerson.
		if (loadedFromServer)
		{
			InitDoctorState (doctor);
		}
		return doctor;
	}

	public override void InitPerson (Person person)
	{
		base.InitPerson (person);
		if (person == null) {
			return;
		}
		Doctor doctor = person as Doctor;
		if (doctor == null) {
			return;
		}
		doctor.IsNurse = IsNurse;
		// Energy starts full; InitDoctorState later overwrites it with the saved value for loaded
		// staff.
		doctor.CurrentEnergy = doctor.Stamina;
		doctor.CurrentDoctorState = DoctorState;
		// Both null and -1 mean no assigned room.
		if (AssignedRoomId != null && AssignedRoomId != -1) {
			Room room = RoomManager.GetRoomById ((long)AssignedRoomId, false);
			if (room != null) {
				doctor.AssignedRoom = room;
				room.StaffAssigned (doctor, null);
			} else {
				// If the room cannot be found, the doctor is removed from any room and made
				// inactive.
				Debug.LogError ("Couldn't find room " + AssignedRoomId + " to assign " + GetName() + " to!");
				doctor.RemoveFromRoom ();
				doctor.BecomeInactive ();
			}
		}
		// Doctors in treatment or resting in the staff room are inside a room, so they start
		// interacting with it; every other state starts walking.
		if (doctor.CurrentDoctorState != Doctor.DoctorState.InTreatment && doctor.CurrentDoctorState != Doctor.DoctorState.RestingInStaffRoom) {
			doctor.CurrentPersonState = Person.PersonState.Walking;
		} else {
			doctor.CurrentPersonState = Person.PersonState.RoomInteracting;
		}
	}

	protected override void InitStaffEquipment (Staff staff)
	{
		if (staff == null) {
			return;
		}
		// The slot type follows the nurse flag. Saved equipment is then equipped in list order, so
		// item i goes into slot i.
		staff.EquipmentSlots = new List<IEquipmentSlot> (GalvoviaSettings.StaffEquipmentSlots);
		for (int i = 0; i < GalvoviaSettings.StaffEquipmentSlots; ++i) {
			EquipmentSlot slot = new EquipmentSlot ();
			if (IsNurse) {
				slot.Init (EquipmentSlotType.Nurse);
			} else {
				slot.Init (EquipmentSlotType.Doctor);
			}
			staff.EquipmentSlots.Add (slot);
		}
		if (Equipment != null) {
			for (int i = 0; i < Equipment.Count; ++i) {
				staff.EquipmentSlots [i].EquipItem (Equipment [i].ItemType);
			}
		}
	}

	public void InitDoctorState (Doctor doctor)
	{
		if (doctor == null) {
			return;
		}
		doctor.CurrentEnergy = this.CurrentEnergy;
		var restEnd = TimeManager.UnixTimeStampToDateTime (RestEndTime);
		// All three rest-related states mark the doctor as resting. Only walking rest gets a timer
		// running from now to the saved rest end; staff-room rest uses the slot timer set below.
		if (doctor.CurrentDoctorState == Doctor.DoctorState.RestingByWalking ||
			doctor.CurrentDoctorState == Doctor.DoctorState.RestingInStaffRoom ||
			doctor.CurrentDoctorState == Doctor.DoctorState.GoingToStaffRoom) {
			doctor.IsResting = true;
			doctor.ShouldRest = true;
			if (doctor.CurrentDoctorState == Doctor.DoctorState.RestingByWalking) {
				doctor.WalkingRestTimer = (new TimeObject (TimeManager.Now, restEnd));
			}
		}
		switch (doctor.CurrentDoctorState) {
		case Doctor.DoctorState.GoingToStaffRoom:
			// Heading to the staff room reserves the next free slot there.
			if (doctor.CurrentTargetRoom != null) {
				doctor.CurrentDestination = doctor.CurrentTargetRoom.RoomExit;
				var slot = doctor.CurrentTargetRoom.NextAvailableSlot ();
				if (slot != null) {
					slot.InitSlot (doctor);
				}
			}
			break;
		case Doctor.DoctorState.GoingToAssignedRoom:
			if (doctor.CurrentTargetRoom != null) {
				doctor.CurrentDestination = doctor.CurrentTargetRoom.RoomExit;
			}
			break;
		case Doctor.DoctorState.RestingByWalking:
			if (doctor.CurrentTargetRoom != null) {
				doctor.CurrentDestination = doctor.NewRandomDestination ();
			}
			break;
		// Staff-room rest restarts the slot's treatment with its timer ending at the saved rest
		// end, then places the model at the room's doctor cell.
		case Doctor.DoctorState.RestingInStaffRoom:
			if (doctor.CurrentTargetRoom != null) {
				var slot = doctor.CurrentTargetRoom.NextAvailableSlot ();
				if (slot != null) {
					slot.InitSlot (doctor);
					slot.BeginTreatment ();
					var restEndTime = TimeManager.UnixTimeStampToDateTime (RestEndTime);
					slot.InitSlotTimer (restEndTime);
				}
				doctor.PositionModelForRoomInteraction ();
				doctor.CurrentCell = doctor.CurrentTargetRoom.DoctorTargetCell;
			}
			break;
		case Doctor.DoctorState.InTreatment:
			if (doctor.CurrentTargetRoom != null) {
				doctor.CurrentCell = doctor.CurrentTargetRoom.DoctorTargetCell;
			}
			doctor.PositionModelForRoomInteraction ();
			break;
		case Doctor.DoctorState.Leaving:
			// A doctor saved while leaving finishes leaving at once.
			doctor.LeftTheHospital ();
			break;
		}
	}
}
