/*
 * Holds a patient until a room of requiredRoomType can take them. CanUnblock reports whether any
 * placed room of that type is active, and Unblock tries to enqueue the patient at each placed room
 * in turn.
 */
using System;
using System.Collections.Generic;

public class PatientSpecificRoomBlocker : PatientBlocker
{
	public RoomType requiredRoomType;
	
	public PatientSpecificRoomBlocker(RoomType requiredRoomType)
	{
		this.requiredRoomType = requiredRoomType;
	}
	
	/// <summary>
	/// A null patient is reported as unblockable; otherwise at least one active placed room is
	/// required.
	/// </summary>
	public override bool CanUnblock(Patient patient)
	{
		if (patient == null)
		{
			return true;
		}
		
		List<Room> specificRooms = RoomManager.GetPlacedRoomsOfType(requiredRoomType);
		if (specificRooms != null)
		{
			for (int i = 0; i < specificRooms.Count; i++)
			{
				if (specificRooms[i].IsRoomActive)
				{
					return true;
				}
			}
		}

		return false;
	}

	public override BlockerType GetBlockerType()
	{
		return BlockerType.SpecificRoom;
	}

	public override string GetReason(Patient patient)
	{
		if (patient == null)
		{
			return string.Empty;
		}
		return String.Format(LocalizationManager.GetText("PATIENT_ROOM_BLOCKER_REASON_TEXT"), GetPatientRequiredRoomText(patient));
	}

	/// <summary>
	/// Same text as GetReason but with the room name coloured yellow. For a null patient the room
	/// name is empty rather than the whole string.
	/// </summary>
	public override string GetRichReason(Patient patient)
	{
		string roomText = UIUtil.GetColoredText(Constants.HexColorYellow, GetPatientRequiredRoomText(patient));
		return String.Format(LocalizationManager.GetText("PATIENT_ROOM_BLOCKER_REASON_TEXT"), roomText);
	}

	private string GetPatientRequiredRoomText(Patient patient)
	{
		if (patient == null)
		{
			return string.Empty;
		}
		string roomText = string.Empty;
		roomText = RoomDefinition.GetRoomName(requiredRoomType);

		return roomText;
	}

	public override bool Unblock(Patient patient)
	{
		if (patient == null)
		{
			return true;
		}

		List<Room> specificRooms = RoomManager.GetPlacedRoomsOfType(requiredRoomType);
		if (specificRooms != null)
		{
			for (int i = 0; i < specificRooms.Count; i++)
			{
				// Rooms are tried in list order without checking IsRoomActive, and the first room
				// that accepts the patient ends the search.
				if (patient.EnqueueAtRoom(specificRooms[i]))
				{
					return true;
				}
			}
		}

		return false;
	}
}
