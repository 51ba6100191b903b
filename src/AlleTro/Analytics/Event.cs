using System;
using System.Collections.Generic;

namespace AlleTro.Analytics
{
	/// <summary>
	/// One analytics event: what happened (category, action, label), when, and its custom
	/// dimensions. Events are pooled, so InitEvent clears what an earlier use left.
	/// </summary>
	public class Event
	{
		public string Action;
		public string Category;
		public string Label;
		public DateTime Date;
		public Dictionary<string, string> CustomDimensions;

		public void InitEvent (string action, string category, string label)
		{
			this.Action = action ?? Constants.EmptyString;
			this.Category = category ?? Constants.EmptyString;
			this.Label = label ?? Constants.EmptyString;
			this.Date = DateTime.UtcNow;
			this.CustomDimensions = null;
		}

		public void SetCustomDimensions (Dictionary<string, string> customDimensions)
		{
			this.CustomDimensions = new Dictionary<string, string> (customDimensions);
		}
	}
}
