/*
 * Collects analytics events from the game and holds them back until location and an unbiased time
 * are both ready, then hands them to NetworkManager. Awake fills a pool of 100 Event objects, and
 * Start adds the subsystem components to the same GameObject before initializing them. The
 * location callback and each successful time callback set a flag and call
 * checkLocationAndTimeInitialized. When both flags are set, that method initializes User, Session
 * and NetworkManager once, then flushes the buffered system events first and the buffered regular
 * events after them.
 */
using System;
using System.Collections.Generic;
using AlleTro.Analytics.DesignPatterns;

namespace AlleTro.Analytics
{
	public class Analytics : Singleton<Analytics>
	{
		private int sizeEventsPool = 100;
        /// <summary>
        /// Checked before it is incremented, so the first 21 SendEvent calls are logged;
        /// SendSystemEvent reads it but never increments it.
        /// </summary>
        public static int LCAEventsLogged = 0; //only for debugging

		private EventsPool pool;
		/// <summary>
		/// Shared scratch reference that each send call overwrites, so it only holds the most
		/// recent event.
		/// </summary>
		private Event eventToSend;
		private List<Event> eventsToSend = new List<Event>();
        private List<Event>  systemEvents = new List<Event>();
        /// <summary>
        /// Multicast delegate that queues actions until time is up to date; it is cleared after one
        /// successful time receipt.
        /// </summary>
        private event Action scheduledActions;
        private bool unbiasedTimeInitialized;
        private bool locationInitialized;
        private bool initialized;

		public bool Initialized { get { return this.initialized; } }

		protected override void Awake ()
		{
            CrashManager.LogCrashlytics("LCA awake...");
			this.initPool ();

			base.Awake ();
		}

		void Start()
		{
            CrashManager.LogCrashlytics("LCA start...");
			this.addAllSubSystems ();
			this.initAllSubSystems ();
		}

		public void SendEvent ( string category, string action, string label, Dictionary<string, string> customDimensions = null)
		{
            if(LCAEventsLogged <= 20)
            {
                CrashManager.LogCrashlytics("Sending LCA event " + category + "," + action + "," + label);
            }
            LCAEventsLogged++;
            
            // The event comes from the pool and InitEvent overwrites its action, category and
            // label.
            this.eventToSend = this.pool.Get ();
			this.eventToSend.InitEvent (action, category, label);

            if(customDimensions != null && customDimensions.Count >0)
            {
                this.eventToSend.SetCustomDimensions(customDimensions);
            }

			// Both conditions are required. Before initialization, or while time is stale, the
			// event is buffered until the next successful time callback flushes it.
			if (this.initialized && UnbiasedTimeManager.Instance.IsUpToDate ()) {
				NetworkManager.Instance.EnqueueEvent (this.eventToSend);
                // Only the direct path records the last event date; flushed buffered events do
                // not.
                Session.Instance.SaveLastEventDate();
			} else {
				this.eventsToSend.Add (this.eventToSend);
			}
		}

		public void SendScreen(string screen)
		{
			// The first screen only opens a start event. Later screens send the end of the
			// previous screen before StartScreenName is called for the new one.
			if (Screen.FirstScreenEvent ()) {
				this.SendEvent (Constants.ScreenEventValue, Constants.StartEventValue, Screen.StartScreenName(screen),Screen.StartScreenTime());
			} else {
				this.SendEvent (Constants.ScreenEventValue, Constants.EndEventValue, Screen.EndScreenName(), Screen.EndScreenTime());
				this.SendEvent (Constants.ScreenEventValue, Constants.StartEventValue, Screen.StartScreenName(screen),Screen.StartScreenTime());
			}
		}

        public void SendSystemEvent(string category, string action, string label, Dictionary<string, string> customDimensions = null)
        {
            if (LCAEventsLogged <= 20)
            {
                CrashManager.LogCrashlytics("Sending LCA system event " + category + "," + action + "," + label);
            }

            this.eventToSend = this.pool.Get();
            this.eventToSend.InitEvent(action, category, label);

            if (customDimensions != null && customDimensions.Count > 0)
            {
                this.eventToSend.SetCustomDimensions(customDimensions);
            }

            if (this.initialized && UnbiasedTimeManager.Instance.IsUpToDate())
            {
                // A ready system event takes the priority path, but buffered ones are flushed
                // later with EnqueueEvent.
                NetworkManager.Instance.SendEventWithPriority (this.eventToSend);
            }
            else
            {
                this.systemEvents.Add(this.eventToSend);
            }
        }

		public void ScheduleActionForTimeUpdate(Action action)
		{
			// Runs the action at once when time is current; otherwise it waits for the first
			// successful time receipt.
			if (UnbiasedTimeManager.Instance.IsUpToDate ()) {
                CrashManager.LogCrashlytics("Skipping scheduling action for time update");
				action ();
			} else {
                CrashManager.LogCrashlytics("Scheduling action for time update");
                this.scheduledActions += action;
			}
		}

		private void addAllSubSystems()
		{
            CrashManager.LogCrashlytics("Adding all LCA subsystems");
			// The components must exist before initAllSubSystems uses their Instance properties;
			// Start calls this method first.
			this.addSubSystem<Location> (this.gameObject);
			this.addSubSystem<Session> (this.gameObject);
			this.addSubSystem<User> (this.gameObject);
			// Fully qualified so that this namespace's Screen component is added rather than
			// another type with the same name.
			this.addSubSystem<global::AlleTro.Analytics.Screen> (this.gameObject);
			this.addSubSystem<NetworkManager> (this.gameObject);
            CrashManager.LogCrashlytics("LCA subsystems added");
		}

		private void addSubSystem<T>(UnityEngine.GameObject go)where T: UnityEngine.MonoBehaviour
		{
			go.AddComponent<T> ();
		}

		private void initAllSubSystems()
		{
            CrashManager.LogCrashlytics("LCA subsystems init starting");
            Session.Instance.ScheduleStartEvents();
            CrashManager.LogCrashlytics("LCA session scheduled start events");
			UnbiasedTimeManager.Init ();
			UnbiasedTimeManager.Instance.onTimeReceive += this.onTimeReceiveCallback;
            CrashManager.LogCrashlytics("LCA Time manager initialized");

			Location.Instance.Init (() => {
                CrashManager.LogCrashlytics("LCA location initialized");
                this.locationInitialized = true;
				this.checkLocationAndTimeInitialized ();
			});
            CrashManager.LogCrashlytics("LCA subsystems init complete");
		}

		private void onTimeReceiveCallback(bool success, UInt64 value)
		{
            CrashManager.LogCrashlytics("On time receive callback: "+ success);

			// A failed receipt leaves the scheduled actions queued and the time flag unset, so a
			// later successful receipt can still complete setup.
			if (!success) {
				return;
			}

			if (null != this.scheduledActions) {
				this.scheduledActions ();
			} 

			// Cleared after invoking, so each scheduled action runs at most once.
			this.scheduledActions = null;

			if (!this.initialized) {
				this.unbiasedTimeInitialized = true;
                this.checkLocationAndTimeInitialized ();
			}

			// If the check above has just initialized, it has already flushed, and this call finds
			// empty lists. It matters for receipts that arrive after initialization.
			if (this.initialized) {
                this.SendAllScheduledEvents();
			}
		}

		/// <summary>
		/// Returns false while either flag is missing and true once initialized. The subsystem Init
		/// calls happen only once because `initialized` is set afterwards.
		/// </summary>
		private bool checkLocationAndTimeInitialized()
		{
			if (!this.initialized) {
                CrashManager.LogCrashlytics("Checking if time and location are initialized: "+this.locationInitialized + ", "+ this.unbiasedTimeInitialized);

				if (!this.locationInitialized) {
					return false;
				}

				if (!this.unbiasedTimeInitialized) {
					return false;
				}

                CrashManager.LogCrashlytics("Location and time initialized, initializing other subsystems!");
				User.Instance.Init ();
				Session.Instance.Init ();
				NetworkManager.Instance.Init ();
				this.initialized = true;
                this.SendAllScheduledEvents();
			}

			return true;
		}

        private void SendAllScheduledEvents()
        {
            CrashManager.LogCrashlytics("Sending all scheduled analytics events");
            SendScheduledSystemEvents();
            SendScheduledEvents();
        }

		private void initPool()
		{
			this.pool = new EventsPool ();

			// Pre-allocates sizeEventsPool events, so the first 100 sends reuse these objects.
			for (int i = 0; i < this.sizeEventsPool; i++) {
				this.pool.Put (new Event ());
			}

            CrashManager.LogCrashlytics("LCA pool initialized...");
        }

		private void SendScheduledEvents()
		{
            if (this.eventsToSend.Count > 0)
            {
				// Events are enqueued in the order they were buffered, and the list is cleared
				// afterwards. They are not returned to the pool here.
				foreach (Event e in this.eventsToSend) {
					NetworkManager.Instance.EnqueueEvent (e);
				}

				this.eventsToSend.Clear ();
			}
		}

        private void SendScheduledSystemEvents()
        {
            CrashManager.LogCrashlytics("Sending "+ this.systemEvents.Count + " scheduled system events...");
            if (this.systemEvents.Count > 0)
            {
                foreach (Event e in this.systemEvents)
                {
                    NetworkManager.Instance.EnqueueEvent(e);
                }

                this.systemEvents.Clear();
            }
        }
    }
}
