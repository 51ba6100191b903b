/*
 * Maps a city event read from JSON and turns it into a CityEvent. The details arrive as a nested
 * JSON string that is parsed on first access and then cached. CreateEvent copies the dates, texts,
 * id, goals and art type into the new event. Each goal container builds one goal, and tier
 * containers hold a target with a value multiplier.
 */
using System;

using Newtonsoft.Json;

public class CityEventContainer : DataContainer
{
    [JsonProperty("start_date")]
    public DateTime StartDate;

    [JsonProperty("end_date")]
    public DateTime EndDate;

    [JsonProperty("name")]
    public string Name;

    [JsonProperty("desc")]
    public string Description;

    [JsonProperty("id")]
    public int Id;

    /// <summary>
    /// Raw JSON text of the details. It is parsed lazily by EventDetails, not as part of the outer
    /// object.
    /// </summary>
    [JsonProperty("details")]
    private string eventDetailsString;

    [JsonIgnore]
    private CityEventDetailsContainer eventDetails;

    public CityEventDetailsContainer EventDetails
    {
        get
        {
            // The details are parsed once and cached. When no details string was sent, a default
            // with Epidemic art and null Goals is created instead.
            if (eventDetails == null)
            {
                if (eventDetailsString != null)
                {
                    eventDetails = JsonConvert.DeserializeObject<CityEventDetailsContainer>(eventDetailsString);
                }
                else
                {
                    eventDetails = new CityEventDetailsContainer();
                    eventDetails.EventArtType = CityEventArtType.Epidemic;
                }
            }
            return eventDetails;
        }
    }

    [JsonIgnore]
    public CityEventArtType EventArtType
    {
        get
        {
            if (EventDetails != null)
            {
                return EventDetails.EventArtType;
            }
            // Reached only if deserializing the details string yielded null.
            return CityEventArtType.None;
        }
    }

    // Constructors
    public CityEventContainer()
    {
    }

    // Methods
    public CityEvent CreateEvent()
    {
        var theEvent = new CityEvent();
        theEvent.EventTimer = new TimeObject(StartDate, EndDate);
        theEvent.Title = Name;
        theEvent.Description = Description;
        theEvent.Id = Id;
        if (EventDetails != null)
        {
            // Because Goals is null-checked in the loop condition, an event without goals gets
            // none added.
            for (int i = 0; EventDetails.Goals != null && i < EventDetails.Goals.Length; i++)
            {
                var goalContainer = EventDetails.Goals[i];
                theEvent.Goals.Add(goalContainer.CreateGoal());
            }
            theEvent.EventArtType = EventDetails.EventArtType;
        }
            
        return theEvent;
    }
}

public class CityEventDetailsContainer
{
    // Fields
    [JsonProperty("goals")]
    public CityEventGoalContainer[] Goals;

    [JsonProperty("art_type")]
    public CityEventArtType EventArtType;

    public CityEventDetailsContainer()
    {
    }
}

public class CityEventGoalContainer
{
    // Fields
    [JsonProperty("value")]
    public int Value;

    [JsonProperty("illness")]
    public IllnessType TargetIllness;

    [JsonProperty("item")]
    public WarehouseItemType TargetItem;

    public CityEventGoalContainer()
    {
    }

    public CityEventGoal CreateGoal()
    {
        var goal = new CityEventGoal(Value, TargetIllness, TargetItem);
        return goal;
    }
}

public class CityEventGoalTierContainer
{
    [JsonProperty("target")]
    public int Target;

    [JsonProperty("value_multiplier")]
    public int ValueMultiplier;

    [JsonConstructor]
    public CityEventGoalTierContainer()
    {
    }

    public CityEventGoalTierContainer(int target, int valueMultiplier)
    {
        Target = target;
        ValueMultiplier = valueMultiplier;
    }
}
