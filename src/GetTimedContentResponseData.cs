/*
 * Reply holding an array of timed content entries under the content key.
 */
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

[System.Serializable]
public class GetTimedContentResponseData {
	[JsonProperty("content")]	public TimedContentContainer[] TimedContent;
}
