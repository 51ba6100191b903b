/*
 * Once Init has run, Update writes every queued event as a JSON record to the Unity console;
 * SendEventWithPriority writes at once and skips the Init check. Each record flattens the event,
 * the app and device facts, and whatever the User, Location and Session singletons supply into
 * string pairs, with the event's custom dimensions laid over them last.
 */
using System.Collections.Generic;
using AlleTro.Analytics.DesignPatterns;
using Newtonsoft.Json;
using UnityEngine;

namespace AlleTro.Analytics
{
	/// <summary>
	/// Sends the analytics events: queued events go out on the next frame, priority ones at once.
	/// Each is written as one record (the event, the user, the device, the place and the session) to
	/// the console; no external endpoint is contacted.
	/// </summary>
	public class NetworkManager : Singleton<NetworkManager>
	{
		private readonly Queue<Event> queue = new Queue<Event> ();
		/// <summary>
		/// Until Init sets this, Update leaves the queue alone, so events queued earlier wait and
		/// all go out on the first frame after Init.
		/// </summary>
		private bool initialized;

		public void Init ()
		{
			this.initialized = true;
		}

		public void EnqueueEvent (Event e)
		{
			this.queue.Enqueue (e);
		}

		public void SendEventWithPriority (Event e)
		{
			this.send (e);
		}

		private void Update ()
		{
			if (!this.initialized) {
				return;
			}

			// Drains the whole queue within one frame, in the order the events were enqueued.
			while (this.queue.Count > 0) {
				this.send (this.queue.Dequeue ());
			}
		}

		private void send (Event e)
		{
			string record = JsonConvert.SerializeObject (this.createRecord (e));
			Debug.Log ("[" + Constants.EventsStreamKey + "] " + record);
		}

		private Dictionary<string, string> createRecord (Event e)
		{
			User user = User.Instance;
			Location location = Location.Instance;
			Session session = Session.Instance;

			// A missing singleton is skipped, so its keys are absent from the record, not empty.
			Dictionary<string, string> record = new Dictionary<string, string> ();
			record [Constants.CategoryKey] = e.Category;
			record [Constants.ActionKey] = e.Action;
			record [Constants.LabelKey] = e.Label;
			record [Constants.DateKey] = e.Date.ToString ("yyyy-MM-dd HH:mm:ss");
			record [Constants.AnalyticsClientVersionKey] = Constants.Version;
			record [Constants.DeviceModelKey] = SystemInfo.deviceModel;
			// Any platform other than iPhone, the editor and standalone players included, is
			// reported with the Android value.
			record [Constants.OperatingSystemKey] = Application.platform == RuntimePlatform.IPhonePlayer ? Constants.IOSOSValue : Constants.AndroidOSValue;
			record [Constants.OperatingSystemVersionKey] = SystemInfo.operatingSystem;
			record [Constants.BundleIdentifierKey] = Application.identifier;
			record [Constants.VersionKey] = Application.version;

			if (user != null) {
				record [Constants.AdvertisingIdentifierKey] = user.UserId;
				// Every record built takes one persisted sequence number, so numbers follow send
				// order rather than event time.
				record [Constants.SequenceKey] = user.NextSequence ().ToString ();
				// An event 90061 seconds after install gives 90061 here and 1 day below, as the
				// casts truncate.
				record [Constants.SecsFromInstallKey] = ((long)(e.Date - user.InstallDate).TotalSeconds).ToString ();
				record [Constants.DaysFromInstallKey] = ((int)(e.Date - user.InstallDate).TotalDays).ToString ();
				record [Constants.IsFirtstKey] = user.IsFirstLaunch.ToString ();
			}
			if (location != null) {
				record [Constants.CityKey] = location.City;
				record [Constants.CountryCodeKey] = location.CountryCode;
			}
			if (session != null) {
				record [Constants.SessionDateKey] = session.SessionDate.ToString ("yyyy-MM-dd HH:mm:ss");
			}

			// Written last, so a dimension sharing a built-in key replaces that value.
			if (e.CustomDimensions != null) {
				foreach (KeyValuePair<string, string> dimension in e.CustomDimensions) {
					record [dimension.Key] = dimension.Value;
				}
			}
			return record;
		}
	}
}
