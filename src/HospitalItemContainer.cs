/*
 * Base for saved hospital items that carry an item id, with a helper that picks the container type
 * matching a person's runtime class.
 */
using Newtonsoft.Json;

public abstract class HospitalItemContainer : DataContainer
{
	[JsonProperty ("id")]
	public long ItemId;

	public HospitalItemContainer ()
	{
	}

	[JsonIgnore]
	public string HospitalId
	{
		get
		{
			return PlayerProfile.CurrentPlayer.HospitalID;
		}
	}

	public static PersonContainer PersonToContainer(Person person)
	{
		if (person == null) {
			return null;
		}
		// Any person that is neither a Patient nor a Doctor is passed to HandymanContainer.
		if (person is Patient) {
			return new PatientContainer (person as Patient);
		} else if (person is Doctor) {
			return new DoctorContainer (person as Doctor);
		} else {
			return new HandymanContainer (person as Handyman);
		}
	}
}
