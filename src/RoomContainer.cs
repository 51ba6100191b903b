/*
 * Saves a room or construction site and rebuilds it on the grid. Type, level and stored money are
 * packed into the RoomData array. Timers are stored as Unix seconds, with 0 meaning none, and an
 * empty equipment list becomes null so it is left out. CreateRoomFromContainer unpacks RoomData
 * and places either a construction site or a finished room. It then restores an in-progress
 * upgrade, the condition, the fixing handyman and permanent equipment. Failures are reported to
 * CrashManager under RoomPlacement and return null.
 */
using UnityEngine;
using Newtonsoft.Json;
using System.Collections.Generic;

public class RoomContainer : GridItemContainer
{
	[JsonProperty ("room_type", NullValueHandling = NullValueHandling.Ignore)]
	public int? RoomType;
	[JsonProperty ("level", NullValueHandling = NullValueHandling.Ignore)]
	public int? Level;
	[JsonProperty ("stored_money", NullValueHandling = NullValueHandling.Ignore)]
	public int? StoredMoney;
	[JsonProperty ("rum")]
	public int[] RoomData;
	[JsonProperty ("construction_time_end", DefaultValueHandling = DefaultValueHandling.Ignore)]
	public long ConstructionEndTime;
	[JsonProperty ("construction_time_start", DefaultValueHandling = DefaultValueHandling.Ignore)]
	public long ConstructionStartTime;
	[JsonProperty ("upgrade_time_end", DefaultValueHandling = DefaultValueHandling.Ignore)]
	public long UpgradeEndTime;
	[JsonProperty ("permanent_equipment", NullValueHandling = NullValueHandling.Ignore)]
	public List<EquipmentContainer> PermanentEquipment;
	[JsonProperty ("FixingHandymanId", NullValueHandling = NullValueHandling.Ignore)]
	public long? FixingHandymanId;

	[JsonIgnore]
	public int RoomCondition = GalvoviaSettings.MaxRoomCondition;

	public RoomContainer ()
	{
	}

	public RoomContainer (Room room) : base(room)
	{
		if (room == null) {
			return;
		}
		ItemId = room.ItemId;
		RoomData = new int[3];
		RoomData [0] = (int)room.RoomType;
		RoomData [1] = room.Level;
		RoomData [2] = room.StoredMoney;
		// Construction times are written whenever a timer exists, and a nonzero start later
		// selects the construction-site path.
		if (room.ConstructionTimer != null) {
			ConstructionStartTime = TimeManager.DateTimeToUnixTimeStamp (room.ConstructionTimer.StartTime);
			ConstructionEndTime = TimeManager.DateTimeToUnixTimeStamp (room.ConstructionTimer.EndTime);
		}
		if (room.IsBeingUpgraded && room.UpgradeTimer != null)
		{
			UpgradeEndTime = TimeManager.DateTimeToUnixTimeStamp (room.UpgradeTimer.EndTime);
		}
		RoomCondition = room.RoomCondition;
		if (room.FixingHandyman != null)
		{
			FixingHandymanId = room.FixingHandyman.PersonId;
		}
		else
		{
			FixingHandymanId = null;
		}
		PermanentEquipment = new List<EquipmentContainer> ();
		for (int i = 0; i < room.PermanentEquipment.Count; i++) {
			if (room.PermanentEquipment [i] != null && room.PermanentEquipment [i].HasEquipment ()) {
				PermanentEquipment.Add (new EquipmentContainer (room.PermanentEquipment [i].GetCurrentEquipment ()));
			}
		}
		// An empty list is replaced by null so the null-ignoring property is left out of the save.
		if (PermanentEquipment.Count == 0) {
			PermanentEquipment = null;
		}
	}

	public Room CreateRoomFromContainer()
	{
		UpdateLoadedContainer ();
		GridCell cell = GridManager.Instance.GetGridCell (GridX ?? 0, GridY ?? 0);
		Room room = null;
		if (cell != null) {
			// Example: a ConstructionStartTime of 0 creates a finished room at the saved Level,
			// while any positive start creates a construction site spanning the saved start and
			// end times.
			if (ConstructionStartTime > 0) {
				room = Hospital.CreateConstructionSite ((RoomType)(RoomType ?? 0), new Vector2 (GridX ?? 0, GridY ?? 0), (ItemRotation)Rotation.GetValueOrDefault (), ConstructionStartTime, ConstructionEndTime, ItemId);
			} else {
				room = Hospital.CreateRoom ((RoomType)(RoomType ?? 0), new Vector2 (GridX ?? 0, GridY ?? 0), (ItemRotation)Rotation.GetValueOrDefault (), ItemId, Level ?? 0);
			}
			if (room == null) {
				string message = "Error creating room from container! RoomType: " + RoomType + ", position:" + GridX + "," + GridY;
				LogRoomPlacementException (message);
				return null;
			}
			if (UpgradeEndTime > 0) {
				// The upgrade restarts toward the next level, and its end time is then overwritten
				// with the saved one so progress carries over.
				room.StartUpgrade (RoomDefinition.GetNextRoomLevel(room.RoomType, room.Level));
				if (room.UpgradeTimer != null) {
					room.UpgradeTimer.EndTime = TimeManager.UnixTimeStampToDateTime (UpgradeEndTime);
				}
			}
			room.RoomCondition = RoomCondition;
			if (FixingHandymanId != null) {
				// The handyman is looked up by person id among staff already registered with
				// StaffManager; if none matches, the field becomes null.
				room.FixingHandyman = StaffManager.Instance.GetStaffMembersOfType (PersonType.Handyman).Find (handy => handy.PersonId == FixingHandymanId) as Handyman;
			}
			room.StoredMoney = StoredMoney ?? 0;
			if (PermanentEquipment != null) {
				for (int i = 0; i < PermanentEquipment.Count; i++) {
					// Saved equipment is matched to room slots by position.
					if (room.PermanentEquipment [i] != null) {
						room.PermanentEquipment [i].EquipItem (PermanentEquipment[i].ItemType);
					}
				}
			}
		} else {
			string message = "Couldn't create room: couldn't find cell " + (GridX ?? 0) + ", " + (GridY ?? 0);
			LogRoomPlacementException (message);
			return null;
		}

		return room;
	}

	private void LogRoomPlacementException (string reason)
	{
		string exceptionName = "RoomPlacement";
		CrashManager.LogException (exceptionName, reason);
	}

	public override void UpdateLoadedContainer ()
	{
		base.UpdateLoadedContainer ();
		if (RoomData == null) {
			RoomData = new int[3];
			// Without RoomData, any missing named value is packed as 0.
			RoomData[0] = RoomType ?? 0;
			RoomData[1] = Level ?? 0;
			RoomData[2] = StoredMoney ?? 0;
		} else {
			RoomType = RoomData[0];
			Level = RoomData [1];
			StoredMoney = RoomData [2];
		}
	}

	public override void PrepareContainerForSave ()
	{
		base.PrepareContainerForSave ();
		// Clearing these fields after packing leaves only RoomData in the save.
		RoomType = null;
		Level = null;
		StoredMoney = null;
	}
}
