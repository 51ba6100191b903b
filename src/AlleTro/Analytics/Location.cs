using System;
using System.Globalization;
using AlleTro.Analytics.DesignPatterns;
using UnityEngine;

namespace AlleTro.Analytics
{
	/// <summary>
	/// Where the player is: the city and country kept in PlayerPrefs, else the device's region
	/// settings (no location service is asked).
	/// </summary>
	public class Location : Singleton<Location>
	{
		public string City { get; private set; }

		public string CountryCode { get; private set; }

		public void Init (Action onInitialized)
		{
			this.City = PlayerPrefs.GetString (Constants.CityPlayerPrefsKey, Constants.UnknownValue);
			this.CountryCode = PlayerPrefs.GetString (Constants.CountryCodePlayerPrefsKey, deviceCountryCode ());

			if (onInitialized != null) {
				onInitialized ();
			}
		}

		private static string deviceCountryCode ()
		{
			string culture = CultureInfo.CurrentCulture.Name;
			if (string.IsNullOrEmpty (culture) || !culture.Contains ("-")) {
				return Constants.UnknownValue;
			}

			try {
				return new RegionInfo (culture).TwoLetterISORegionName;
			} catch (ArgumentException) {
				return Constants.UnknownValue;
			}
		}
	}
}
