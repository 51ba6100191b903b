/*
 * Records the type and level of a room held in storage, not placed.
 */
using Newtonsoft.Json;

public class StoredRoomContainer : DataContainer
{
	[JsonProperty ("type")]
	public RoomType RoomType;
	[JsonProperty ("level")]
	public int Level;

	public StoredRoomContainer (RoomType type, int level)
	{
		RoomType = type;
		Level = level;
	}
}
