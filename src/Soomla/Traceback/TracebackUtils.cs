using System;
using UnityEngine;

namespace Soomla.Traceback {
	public static class TracebackUtils {
		/// <summary>
		/// Log debug message only when it is a debug build.
		/// </summary>
		/// <param name="tag">a tag for this log message</param>
		/// <param name="message">message to be printed</param>
		//adding this to bypass this bug: https://forum.unity3d.com/threads/issue-with-accessing-isdebugbuild-from-monobehavier.183513/#post-1419600
		private static bool isDebugBuild = false;
		/// <summary>
		/// Debug.isDebugBuild is read only on the first call and cached. If reading it throws,
		/// debug logging is switched on for good and the exception message is logged under the tag.
		/// </summary>
		private static bool isDebugBuildSet = false;
		public static void LogDebug (string tag, string message) {
			if (!isDebugBuildSet) {
				try {
					isDebugBuild = Debug.isDebugBuild;
				} catch (Exception e) {
					isDebugBuild = true;
					Debug.Log(string.Format("{0} {1}", tag, e.Message));
				}

				isDebugBuildSet = true;
			}

			if (isDebugBuild) {
				Debug.Log(string.Format("{0} {1}", tag, message));
			}
		}

		/// <summary>
		/// Log an error message
		/// </summary>
		/// <param name="tag">a tag for this log message</param>
		/// <param name="message">message to be printed</param>
		public static void LogError (string tag, string message) {
			Debug.LogError(string.Format("{0} {1}", tag, message));
		}

		/// <summary>
		/// Log a warning message
		/// </summary>
		/// <param name="tag">a tag for this log message</param>
		/// <param name="message">message to be printed</param>
		public static void LogWarning (string tag, string message) {
			Debug.LogWarning(string.Format("{0} {1}", tag, message));
		}

		/// <summary>
		/// Gets the name of the class.
		/// </summary>
		/// <param name="target">the object to get its class' name.</param>
		/// <returns>the name of the class.</returns>
		public static string GetClassName(object target) {
			// target must not be null, because GetType on null throws.
			return target.GetType().Name;
		}
	}
}
