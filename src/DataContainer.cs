/*
 * Base for the save containers: it serializes itself with default Json.NET settings and
 * deserializes any type from JSON. It also offers empty hooks that subclasses override to adjust
 * data after loading and before saving.
 */
using Newtonsoft.Json;
using UnityEngine;

public abstract class DataContainer
{
    [JsonConstructor]
    public DataContainer()
    {
    }

    public string ToJson()
    {
        return JsonConvert.SerializeObject(this);
    }

    public static T ContainerFromJson<T>(string json)
    {
        return JsonConvert.DeserializeObject<T>(json);
    }

    public virtual void UpdateLoadedContainer()
    {

    }

    public virtual void PrepareContainerForSave()
    {
        
    }
}
