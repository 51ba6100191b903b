using System;
using AlleTro.Analytics.DesignPatterns;
using UnityEngine;

namespace AlleTro.Analytics
{
	/// <summary>
	/// The analytics user: an id kept in PlayerPrefs (the advertising id when there is one), the
	/// install date and the running number of the events sent.
	/// </summary>
	public class User : Singleton<User>
	{
		public string UserId { get; private set; }

		public DateTime InstallDate { get; private set; }

		public bool IsFirstLaunch { get; private set; }

		public void Init ()
		{
			if (!PlayerPrefs.HasKey (Constants.UserIDPlayerPrefsKey)) {
				string id = AppUtil.GetAppAdvertisingId ();
				if (string.IsNullOrEmpty (id) || id == Constants.InvalidAdverstisingIdentifier) {
					id = Guid.NewGuid ().ToString ();
				}
				PlayerPrefs.SetString (Constants.UserIDPlayerPrefsKey, id + Constants.CustomUserIDSuffix);
			}
			this.UserId = PlayerPrefs.GetString (Constants.UserIDPlayerPrefsKey);

			this.IsFirstLaunch = !PlayerPrefs.HasKey (Constants.InstallDatePrefsKey);
			if (this.IsFirstLaunch) {
				PlayerPrefs.SetString (Constants.InstallDatePrefsKey, Session.ToUnixTime (DateTime.UtcNow).ToString ());
			}
			this.InstallDate = Session.FromUnixTime (PlayerPrefs.GetString (Constants.InstallDatePrefsKey));
		}

		public int NextSequence ()
		{
			int sequence = PlayerPrefs.GetInt (Constants.SequencePlayerPrefsKey, 0) + 1;
			PlayerPrefs.SetInt (Constants.SequencePlayerPrefsKey, sequence);
			return sequence;
		}
	}
}
