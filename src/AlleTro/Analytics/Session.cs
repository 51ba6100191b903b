using System;
using AlleTro.Analytics.DesignPatterns;
using UnityEngine;

namespace AlleTro.Analytics
{
	/// <summary>
	/// The play session: its start (and the install on the first launch) once the time is known,
	/// suspend and resume when the app loses and regains focus, and the date of the last event.
	/// </summary>
	public class Session : Singleton<Session>
	{
		private bool initialized;

		public DateTime SessionDate { get; private set; }

		public void ScheduleStartEvents ()
		{
			Analytics.Instance.ScheduleActionForTimeUpdate (this.sendStartEvents);
		}

		private void sendStartEvents ()
		{
			// User.Init writes the install date later, so its absence marks the first launch.
			if (!PlayerPrefs.HasKey (Constants.InstallDatePrefsKey)) {
				Analytics.Instance.SendSystemEvent (Constants.InstallEventValue, Constants.StartEventValue, Constants.EmptyString);
			}
			Analytics.Instance.SendSystemEvent (Constants.SessionEventValue, Constants.StartEventValue, Constants.EmptyString);
		}

		public void Init ()
		{
			this.SessionDate = DateTime.UtcNow;
			if (!PlayerPrefs.HasKey (Constants.SessionFirstDatePlayerPrefsKey)) {
				PlayerPrefs.SetString (Constants.SessionFirstDatePlayerPrefsKey, ToUnixTime (this.SessionDate).ToString ());
			}
			this.initialized = true;
		}

		public void SaveLastEventDate ()
		{
			PlayerPrefs.SetString (Constants.SessionTimePlayerPrefsKey, ToUnixTime (DateTime.UtcNow).ToString ());
		}

		private void OnApplicationFocus (bool hasFocus)
		{
			if (!this.initialized) {
				return;
			}

			if (hasFocus) {
				PlayerPrefs.SetInt (Constants.SessionInBGPlayerPrefsKey, 0);
				Analytics.Instance.SendSystemEvent (Constants.SessionEventValue, Constants.ResumeEventValue, Constants.EmptyString);
			} else {
				PlayerPrefs.SetInt (Constants.SessionInBGPlayerPrefsKey, 1);
				Analytics.Instance.SendSystemEvent (Constants.SessionEventValue, Constants.SuspendEventValue, Constants.EmptyString);
			}
		}

		internal static long ToUnixTime (DateTime date)
		{
			return (long)(date - DateTime.UnixEpoch).TotalSeconds;
		}

		internal static DateTime FromUnixTime (string seconds)
		{
			long value;
			return long.TryParse (seconds, out value) ? DateTime.UnixEpoch.AddSeconds (value) : DateTime.UtcNow;
		}
	}
}
