using System;
using System.Collections.Generic;
using System.Globalization;
using AlleTro.Analytics.DesignPatterns;

namespace AlleTro.Analytics
{
	/// <summary>
	/// Tracks the screen being shown, for the screen start and end events: the end event carries the
	/// seconds spent on the screen that is left.
	/// </summary>
	public class Screen : Singleton<Screen>
	{
		private static string currentScreen;
		private static DateTime screenStartTime;

		public static bool FirstScreenEvent ()
		{
			return currentScreen == null;
		}

		public static string StartScreenName (string screen)
		{
			currentScreen = screen ?? Constants.UnknownValue;
			screenStartTime = DateTime.UtcNow;
			return currentScreen;
		}

		public static Dictionary<string, string> StartScreenTime ()
		{
			return new Dictionary<string, string> { { Constants.QuantityKey, Constants.StartTimeValue } };
		}

		public static string EndScreenName ()
		{
			return currentScreen;
		}

		public static Dictionary<string, string> EndScreenTime ()
		{
			double seconds = (DateTime.UtcNow - screenStartTime).TotalSeconds;
			return new Dictionary<string, string> { { Constants.QuantityKey, seconds.ToString ("0.0", CultureInfo.InvariantCulture) } };
		}
	}
}
