/*
 * Describes content offered from StartDate until just before EndDate. Its payload arrives as a
 * JSON string and is parsed into a TimedContentDataContainer when ContentData is read.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

public class TimedContentContainer : DataContainer
{
    [JsonProperty("start_date")]
    public DateTime StartDate;

    [JsonProperty("end_date")]
    public DateTime EndDate;

    [JsonIgnore]
    private TimedContentDataContainer contentData;

    [JsonProperty("content_data")]
    public string contentDataString;

    public TimedContentContainer() {}

    [JsonIgnore]
    public TimedContentDataContainer ContentData
    {
        get
        {
            // Each get re-parses a non-empty string, so each call returns a new object. With a
            // null or empty string, the field keeps its previous value, which is null if nothing
            // was ever parsed.
            if (!string.IsNullOrEmpty(contentDataString))
            {
                contentData = JsonConvert.DeserializeObject<TimedContentDataContainer>(contentDataString);
            }

            return contentData;
        }
    }

    public bool IsAvailable()
    {
        // Available from the start date until the end date.
        return StartDate <= TimeManager.Now && EndDate > TimeManager.Now;
    }
}
