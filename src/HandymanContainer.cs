/*
 * Converts a handyman between its live game object and a JSON-serialisable record, storing its
 * state and an optional timer end as a Unix timestamp. A save builds the record from a Handyman,
 * and a load creates the Handyman, registers it with the staff manager and, for server data,
 * restores what it was doing. The parameterless constructor serves both Json.NET and
 * NewRandomHandyman, which fills a fresh hiring candidate with random stats, a male identity and a
 * name.
 */
using UnityEngine;
using System;
using Newtonsoft.Json;

public class HandymanContainer : StaffContainer
{
	/// <summary>
	/// Unix timestamp for the end of the handyman's timer; 0 means no timer and is left out of the
	/// JSON.
	/// </summary>
	[JsonProperty("timer", DefaultValueHandling = DefaultValueHandling.Ignore)]
	public long HandymanTimerEnd;
	[JsonProperty("state")]
	public Handyman.HandymanState HandymanState = Handyman.HandymanState.ReturningToCloset;

	[JsonConstructor]
	public HandymanContainer() : base()
	{
		// Picks one of eight model variations, 0 to 7.
		ModelVariation = UnityEngine.Random.Range(0, 8);
	}

	public HandymanContainer(Handyman handy) : base(handy)
	{
		if (handy == null) return;

		HandymanState = handy.CurrentHandymanState;

		// The timer is stored by its end time only, so on load it restarts from the current time
		// and runs to that same end.
		if (handy.HandymanTimer != null) HandymanTimerEnd = TimeManager.DateTimeToUnixTimeStamp(handy.HandymanTimer.EndTime);
		else HandymanTimerEnd = 0;
	}

	public static HandymanContainer NewRandomHandyman()
	{
		HandymanContainer handyman = new HandymanContainer();

		int playerLevel = PlayerProfile.CurrentPlayer.Level;
		AssignRandomStaffStats(handyman, playerLevel);

		handyman.Gender = PersonGender.Male;
		handyman.Info = PersonContainer.GenerateRandomInfo(handyman.Gender);
		handyman.Name = PersonContainer.FormName(handyman.Info);

		//to init some things from the container, like equipment
		handyman.UpdateLoadedContainer();

		// -1 marks a record that is not yet tied to an item.
		handyman.ItemId = -1;
		return handyman;
	}

	[JsonIgnore]
	public override PersonType PersonType
	{
		get
		{
			return PersonType.Handyman;
		}
	}

	public override int GetPortraitIndex()
	{
		return GetPortraitIndex(Gender, ModelVariation, Name);
	}

	/// <summary>
	/// Combines the model variation mod 4 with the parity of the first character's hash code: for
	/// example, variation 5 gives 1, doubled to 2, plus 0 or 1. The name must be non-empty, since
	/// name[0] is read.
	/// </summary>
	public static int GetPortraitIndex(PersonGender gender, int modelVariation, string name)
	{
		int portraitIndex = modelVariation % 4;

		char startChar = name[0];
		int characterVal = startChar.GetHashCode();

		characterVal %= 2;

		portraitIndex = (portraitIndex * 2) + characterVal;

		return portraitIndex;
	}

	public override Staff CreateStaffFromContainer(bool loadedFromServer = false)
	{
		// If the person manager gives back no handyman, nothing is initialised or registered.
		Handyman handyman = PersonManager.NewHandyman(this);
		if (handyman == null) return null;

		InitPerson(handyman);

		StaffManager.Instance.AddStaffMember(handyman);

		// State restoration runs only for server data and after the handyman is registered with
		// the staff manager.
		if (loadedFromServer)
			InitHandymanState(handyman);

		return handyman;
	}

	public override void InitPerson(Person person)
	{
		base.InitPerson(person);

		if (person == null) return;
		Handyman handy = person as Handyman;
		if (handy == null) return;

		handy.CurrentHandymanState = HandymanState;

		// Null and -1 both mean no assigned room; a room id that no longer resolves is skipped.
		if (AssignedRoomId != null && AssignedRoomId != -1)
		{
			Room assignedRoom = RoomManager.GetRoomById(AssignedRoomId.GetValueOrDefault(), false);
			if (assignedRoom != null)
			{
				handy.AssignedRoom = assignedRoom;
				assignedRoom.StaffAssigned(handy);
			}
		}

		handy.CurrentHandymanState = HandymanState;

		// A zero end time leaves the handyman's timer untouched.
		if (HandymanTimerEnd > 0)
		{
			DateTime handymanTimerEnd = TimeManager.UnixTimeStampToDateTime(HandymanTimerEnd);
			handy.HandymanTimer = new TimeObject(TimeManager.Now, handymanTimerEnd);
		}
	}

	protected override void InitStaffEquipment(Staff staff)
	{
		if (staff == null) return;

		staff.EquipmentSlots = new System.Collections.Generic.List<IEquipmentSlot>(GalvoviaSettings.StaffEquipmentSlots);
		// Every slot is built with the Handyman slot type before saved equipment is equipped;
		// saved item i goes into slot i.
		for (int i = 0; i < GalvoviaSettings.StaffEquipmentSlots; i++)
		{
			EquipmentSlot newSlot = new EquipmentSlot();
			newSlot.Init(EquipmentSlotType.Handyman);
			staff.EquipmentSlots.Add(newSlot);
		}

		if (Equipment != null)
		{
			for (int i = 0; i < Equipment.Count; i++)
			{
				staff.EquipmentSlots[i].EquipItem(Equipment[i].ItemType);
			}
		}
	}

	public void InitHandymanState(Handyman handy)
	{
		if (handy == null) return;

		// Restores motion for the saved state: in-room work resumes at once, walking states head
		// for the target room's exit, wandering and cleaning get a random supply count and either
		// resume a bin being cleaned or pick a new random destination, and leaving handymen are
		// deleted.
		switch (handy.CurrentHandymanState)
		{
			case Handyman.HandymanState.Resupplying:
			case Handyman.HandymanState.Fixing:
			case Handyman.HandymanState.RestingInStaffRoom:
				handy.CurrentPersonState = Person.PersonState.RoomInteracting;
				handy.PositionModelForRoomInteraction();
				break;
			case Handyman.HandymanState.ReturningToCloset:
			case Handyman.HandymanState.WalkingToFix:
			case Handyman.HandymanState.GoingToStaffRoom:
				if (handy.CurrentTargetRoom != null)
					handy.CurrentDestination = handy.CurrentTargetRoom.RoomExit;
				break;
			case Handyman.HandymanState.Wandering:
			case Handyman.HandymanState.CleaningCell:
				handy.Supplies = UnityEngine.Random.Range(0, GalvoviaSettings.BaseHandymanSupplies);
				if (handy.CurrentTargetProp != null && handy.CurrentTargetProp.PropType == PropType.Bin)
				{
					bool binIsBeingCleaned = FilthManager.BinIsBeingCleaned(handy.CurrentTargetProp);
					// A bin that is no longer being cleaned is dropped as a target.
					if (binIsBeingCleaned) handy.GoToProp(handy.CurrentTargetProp);
					else handy.CurrentTargetProp = null;
				}
				else
				{
					handy.CurrentDestination = handy.NewRandomDestination();
				}
				break;
			case Handyman.HandymanState.Leaving:
				handy.DeletePerson();
				break;
		}
	}
}
