using System.Collections.Generic;

namespace AlleTro.Analytics
{
	/// <summary>
	/// Ready-made events to fill; when it runs dry a new event is made.
	/// </summary>
	public class EventsPool
	{
		private readonly Stack<Event> events = new Stack<Event> ();

		public void Put (Event e)
		{
			this.events.Push (e);
		}

		public Event Get ()
		{
			return this.events.Count > 0 ? this.events.Pop () : new Event ();
		}
	}
}
