/*
 * Wraps a native Android SDK class and forwards each call to it through Unity's AndroidJavaClass
 * JNI bridge. Both initialize paths first obtain the singleton instance, then set the native
 * LogUtils debug flag, then call the native initializer with Unity's current activity. Every
 * bridge call is bracketed by AndroidJNI.PushLocalFrame and PopLocalFrame, so JNI local references
 * created inside are released together. The consent, tag and purchase methods do not create the
 * singleton themselves.
 */
using Soomla.Traceback.Singletons;
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Soomla.Traceback
{
	/// <summary>
	/// This class is the central piece of the SOOMLA's cross platform(CP) C# SDK. 
	/// It is in charge of initializing and starting the SDK.
	/// </summary>
	public class SoomlaTraceback : CodeGeneratedSingleton<SoomlaTraceback>
	{
		
		/// Debugging ///
		private const string TAG = "SOOMLA Traceback"; // used for Log messages

		/// <summary>
		/// Written to the native LogUtils.logDebug static field on every initialize path.
		/// </summary>
		private const bool DEBUG = false;
		
		public SoomlaTraceback()
		{
		}
		
		/// <summary> 
		/// Don't destroy this singleton between loading scenes.
		/// </summary>
		protected override bool DontDestroySingleton
		{
			get {
				return true;
			}
		}

		protected override void InitAfterRegisteringAsSingleInstance() {
			base.InitAfterRegisteringAsSingleInstance ();
		}

		/// <summary> 
		/// Initializes the SOOMLA Traceback SDK. You must call this function before you start using the SDK.
		/// </summary>
		/// <param name="appKey">Your app's traceback key.</param>
		/// <param name="testMode">sends the event to a test queue</param>
		public static void Initialize(string appKey, string userId) {
			// Leaves test mode off by default.
			Initialize (appKey, userId, false);
		}
		public static void Initialize(string appKey, string userId, bool testMode) {
			// Obtains the singleton instance synchronously before any native call; the returned
			// instance is not kept.
			UnitySingleton.GetSynchronousCodeGeneratedInstance<SoomlaTraceback>();

			// Opens a JNI local frame with room for 100 local references;
			// PopLocalFrame(IntPtr.Zero) frees every local created since the push and returns no
			// object.
			AndroidJNI.PushLocalFrame(100);
			using (AndroidJavaClass logUtilsClass = new AndroidJavaClass ("com.soomla.traceback.LogUtils")) {
				logUtilsClass.SetStatic ("logDebug", DEBUG);
			}
			AndroidJNI.PopLocalFrame(IntPtr.Zero);

			TracebackUtils.LogDebug(TAG, "SOOMLA/UNITY Initializing Traceback");
			
			AndroidJNI.PushLocalFrame(100);
			using (AndroidJavaClass sdkClass = new AndroidJavaClass ("com.soomla.traceback.unity.SoomlaTraceback")) {
				AndroidJavaClass unityPlayerClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
				// Reads the static currentActivity field of UnityPlayer and passes it to the
				// native initializer as its first argument.
				AndroidJavaObject unityActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
				sdkClass.CallStatic("initialize", unityActivity, appKey, userId, testMode);
			}
			AndroidJNI.PopLocalFrame(IntPtr.Zero);
		}

		public static void InitializeWithAutoUserId(string appKey) {
			InitializeWithAutoUserId (appKey, false);
		}
		/// <summary>
		/// Follows the same sequence as Initialize, but passes no user id and calls the native
		/// initializeWithAutoUserId instead.
		/// </summary>
		public static void InitializeWithAutoUserId(string appKey, bool testMode) {
			UnitySingleton.GetSynchronousCodeGeneratedInstance<SoomlaTraceback>();

			AndroidJNI.PushLocalFrame(100);
			using (AndroidJavaClass logUtilsClass = new AndroidJavaClass ("com.soomla.traceback.LogUtils")) {
				logUtilsClass.SetStatic ("logDebug", DEBUG);
			}
			AndroidJNI.PopLocalFrame(IntPtr.Zero);

			TracebackUtils.LogDebug(TAG, "SOOMLA/UNITY Initializing Traceback with auto uid");

			AndroidJNI.PushLocalFrame(100);
			using (AndroidJavaClass sdkClass = new AndroidJavaClass ("com.soomla.traceback.unity.SoomlaTraceback")) {
				AndroidJavaClass unityPlayerClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
				AndroidJavaObject unityActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
				sdkClass.CallStatic("initializeWithAutoUserId", unityActivity, appKey, testMode);
			}
			AndroidJNI.PopLocalFrame(IntPtr.Zero);
		}

		/// <summary> 
		/// Sets user consent. Data is collected and sent only when userConsent == true
		/// </summary>
		public static void SetUserConsent(bool userConsent) {
			AndroidJNI.PushLocalFrame(100);
			using (AndroidJavaClass sdkClass = new AndroidJavaClass ("com.soomla.traceback.unity.SoomlaTraceback")) {
				sdkClass.CallStatic("setUserConsent", userConsent);
			}
			AndroidJNI.PopLocalFrame(IntPtr.Zero);
		}

		/// <summary>
		/// Sends the tags as a single JSON string; a null or empty list is sent as an empty string
		/// rather than as JSON.
		/// </summary>
		public static void AddTags(List<string> tags) {
			AndroidJNI.PushLocalFrame(100);
			using (AndroidJavaClass sdkClass = new AndroidJavaClass ("com.soomla.traceback.unity.SoomlaTraceback")) {
				sdkClass.CallStatic("addTags", jsonStringFromList(tags));
			}
			AndroidJNI.PopLocalFrame(IntPtr.Zero);
		}

		public static void RemoveTags(List<string> tags) {
			AndroidJNI.PushLocalFrame(100);
			using (AndroidJavaClass sdkClass = new AndroidJavaClass ("com.soomla.traceback.unity.SoomlaTraceback")) {
				sdkClass.CallStatic("removeTags", jsonStringFromList(tags));
			}
			AndroidJNI.PopLocalFrame(IntPtr.Zero);
		}

		/// <summary> 
		/// Sends an InAppPurchaseCompleted event.
		/// </summary>
		public static void OnInAppPurchaseCompleted(string itemId, double amount, string currency) {
			AndroidJNI.PushLocalFrame(100);
			using (AndroidJavaClass sdkClass = new AndroidJavaClass ("com.soomla.traceback.unity.SoomlaTraceback")) {
				sdkClass.CallStatic("onInAppPurchaseCompleted", itemId, amount, currency);
			}
			AndroidJNI.PopLocalFrame(IntPtr.Zero);
		}

		// private helpers
		private static string jsonStringFromList(List<string> list) {
			// A null or empty list gives string.Empty, so the native side receives no JSON array
			// in that case.
			if(list == null || list.Count == 0) return string.Empty;
			
			// Adds each tag in list order to a JSONObject and returns its string form.
			var jsonObj = new JSONObject();
			foreach(string i in list) {
				jsonObj.Add(i);
			}
			
			return jsonObj.ToString();
		}

		// native communication functions

		private static void SendEventToHw(String eventJson) {
			AndroidJNI.PushLocalFrame(100);
			using (AndroidJavaClass sdkClass = new AndroidJavaClass ("com.soomla.traceback.unity.SoomlaTraceback")) {
				sdkClass.CallStatic("sendEvent", eventJson);
			}
			AndroidJNI.PopLocalFrame(IntPtr.Zero);
		}

		private static void InitNativeLibs(String initJson) {
			AndroidJNI.PushLocalFrame(100);
			using (AndroidJavaClass sdkClass = new AndroidJavaClass ("com.soomla.traceback.unity.SoomlaTraceback")) {
				sdkClass.CallStatic("initNative", initJson);
			}
			AndroidJNI.PopLocalFrame(IntPtr.Zero);
		}

		private static string RunNative(String runJson) {
			return RunNativeWithObject (runJson, null);
		}
		
		/// <summary>
		/// Calls the native runNative with two arguments when param is non-null, otherwise with
		/// runJson alone, and returns its string result.
		/// </summary>
		private static string RunNativeWithObject(String runJson, object param) {
			AndroidJNI.PushLocalFrame(100);
			string res;
			using (AndroidJavaClass sdkClass = new AndroidJavaClass ("com.soomla.traceback.unity.SoomlaTraceback")) {
				if (param != null)
				res =  sdkClass.CallStatic<string> ("runNative", runJson, param);
				else
				res =  sdkClass.CallStatic<string> ("runNative", runJson);
			}
			AndroidJNI.PopLocalFrame(IntPtr.Zero);
			return res;
		}
	}
}
