/*
 * Converts an ambulance slot into a JSON-ready snapshot and back. The slot constructor copies the
 * slot's target container, patient group, tracked patient id, map index, return end time and
 * refuelling flag. InitAmbulanceSlot writes those values back onto a live slot. Absent values are
 * saved as null so the JSON omits them, and they are skipped when the slot is restored.
 */
using Newtonsoft.Json;
using UnityEngine;

public class AmbulanceSlotContainer : DataContainer
{
    [JsonProperty("container", NullValueHandling = NullValueHandling.Ignore)]
    public PatientContainer Container;

    [JsonProperty("group_container")]
    public CityPatientGroupContainer GroupContainer;

    [JsonProperty("patient_id", NullValueHandling = NullValueHandling.Ignore)]
    public long? TrackedPatientId;

    /// <summary>
    /// Unix timestamp of when the return ends. Zero, the default, is left out of the JSON.
    /// </summary>
    [JsonProperty("return_time", DefaultValueHandling = DefaultValueHandling.Ignore)]
    public long ReturnTime;

    [JsonProperty("map_pos", NullValueHandling = NullValueHandling.Ignore)]
    public int? PatientMapPos;
    [JsonProperty("is_refuelling")]
    public bool IsRefuelling;

    [JsonConstructor]
    public AmbulanceSlotContainer()
    {
    }

    /// <summary>
    /// A null slot leaves every field at its default.
    /// </summary>
    public AmbulanceSlotContainer(AmbulanceSlot slot)
    {
        if (slot == null)
        {
            return;
        }
        Container = slot.TargetContainer;
        if (slot.CityPatientGroup != null)
        {
            GroupContainer = new CityPatientGroupContainer(slot.CityPatientGroup);
        }
        if (slot.TrackedPatient != null)
        {
            TrackedPatientId = slot.TrackedPatient.PersonId;
        }
        else
        {
            TrackedPatientId = null;
        }

        // A negative map index means no position and is stored as null.
        if (slot.PatientMapIndex >= 0)
        {
            PatientMapPos = slot.PatientMapIndex;
        }
        else
        {
            PatientMapPos = null;
        }

        if (slot.ReturnTime != null)
        {
            ReturnTime = TimeManager.DateTimeToUnixTimeStamp(slot.ReturnTime.EndTime);
        }
        IsRefuelling = slot.IsRefuelling;
    }

    public void InitAmbulanceSlot(AmbulanceSlot slot)
    {
        if (slot == null)
        {
            return;
        }
        if (Container != null)
        {
            slot.TargetContainer = Container;
        }
        if (GroupContainer != null)
        {
            // InitPatientGroup updates the slot's existing group when it has one and otherwise
            // builds a new group.
            slot.CityPatientGroup = GroupContainer.InitPatientGroup(slot.CityPatientGroup);
        }
        slot.IsRefuelling = IsRefuelling;
        Patient person;
        if (TrackedPatientId != null)
        {
            person = PersonManager.GetPatientById((long)TrackedPatientId);
            // If the tracked patient can't be found, restoring stops here, so neither the map
            // index nor the return time is applied to the slot.
            if (person == null)
            {
                return;
            }

            slot.TrackedPatient = person;
        }

        if (PatientMapPos != null)
        {
            slot.PatientMapIndex = (int)PatientMapPos;
        }
        // The stored end time becomes the seconds remaining from now, and the slot restarts its
        // return timer with that duration.
        var returningTime = TimeManager.UnixTimeStampToDateTime(ReturnTime);
        var returnDuration = (float)TimeManager.GetSecondsUntil(returningTime);
        slot.InitReturnTime(returnDuration);
    }
}
