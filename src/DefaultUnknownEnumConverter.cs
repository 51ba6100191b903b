using System;
using System.Collections;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

/// <summary>
/// Expected to ONLY be used with dictionaries that contain enums for
/// keys. This converter will assume that the JSON contains a dictionary
/// in the format of {"enumName": value}, like the following:
/// {"2": "Location6Index", "4": "Location5Index", "5": "Location4Index"}
/// </summary>
public class DefaultUnknownEnumConverter : JsonConverter
{
    private readonly int defaultValue;

	public DefaultUnknownEnumConverter(int defaultValue)
	{
        this.defaultValue = defaultValue;
	}

	/// <summary>
	/// Read-only; writing must go through the serializer's normal dictionary handling.
	/// </summary>
	public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
		throw new NotSupportedException();
	}

	public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
		if (reader.TokenType == JsonToken.Null)
        {
			return null;
		}

		// objectType has to be generic with at least two type arguments, key first and value
		// second.
		var keyType = objectType.GetGenericArguments()[0];
		var valueType = objectType.GetGenericArguments()[1];
		//InvalidCastException thrown here if objectType is not IDictionary<,>
		var dictionary = (IDictionary)Activator.CreateInstance(objectType);

		//move past the {
		reader.Read();
		while (reader.TokenType != JsonToken.EndObject)
        {
			//should be the key/property name - def assuming strings here
            if(reader.TokenType != JsonToken.PropertyName)
            {
                throw new JsonSerializationException("Unexpected token!");
            }

			// Key names that are not enum members map to defaultValue, so several unknown keys can
			// fall onto the same key.
			var key = Convert.ChangeType(ToEnum(keyType, reader.Value.ToString()), keyType);

			//move to the value token
			reader.Read();
			// Only primitive values work here; an object or array value token leaves the reader
			// out of step.
			var value = Convert.ChangeType(reader.Value, valueType);

            try
            {
                // The first value for a key wins and later duplicates are dropped, including
                // unknown keys mapped to the default.
                if(!dictionary.Contains(key))
                {
                    dictionary.Add(key, value);
                }
            }
            catch(Exception)
            {

            }

			//move to the next key
			reader.Read();
		}

		return dictionary;
	}

    /// <summary>
    /// Converts the string to the given Enum type. If it is unable to parse,
    /// it will use the provided defaultValue as its Enum value
    /// </summary>
    private object ToEnum(Type type, string value)
    {
        try
        {
            return Enum.Parse(type, value);
        }
        catch(Exception)
        {
            // An int out of the defined range also parses without throwing, so only names and text
            // that is not numeric reach this point.
            return Enum.ToObject(type, defaultValue);
        }
    }

	public override bool CanConvert(Type objectType)
    {
		// Takes every type, so it must be attached only to enum-keyed dictionary members.
		return true;
	}
}
