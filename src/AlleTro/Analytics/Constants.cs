/*
 * Holds the shared strings for the analytics client. These cover the Firehose endpoint, host and
 * request header names and values, along with the service, region and HTTP method names. They also
 * cover the PlayerPrefs keys for stored user, location and session data, the key strings for event
 * and device fields, and the category and action values that Analytics passes to its events. All
 * members are static readonly strings, so they are set once and cannot be reassigned.
 */
using System;
namespace AlleTro.Analytics
{
	public static class Constants
	{
        public static readonly string EndpointTest = "http://analytics-test.example/event";
        
		/// <summary>
		/// The endpoint, HostAmazon and AmazonRegion all name the same region, so changing one
		/// means changing the others to match.
		/// </summary>
		public static readonly string EndPointAmazon = "https://firehose.eu-west-1.amazonaws.com/";
		public static readonly string HostAmazon = "firehose.eu-west-1.amazonaws.com";

		public static readonly string ContentTypeHeaderKey = "Content-Type";
		public static readonly string ContentLengthHeaderKey = "Content-Length";
		public static readonly string HostHeaderKey = "Host";
		public static readonly string AuthorizationHeaderKey = "Authorization";
		public static readonly string AmazonTargetHeaderKey = "X-Amz-Target";
        public static readonly string AmazonDateHeaderKey = "X-Amz-Date";

		/// <summary>
		/// Value sent under ContentTypeHeaderKey.
		/// </summary>
		public static readonly string ContentTypeAmazon = "application/x-amz-json-1.1";
		/// <summary>
		/// Values for the AmazonTargetHeaderKey header, which select the service operation to call.
		/// </summary>
		public static readonly string ListStreamTargetAmazon = "Firehose_20150804.ListDeliveryStreams";
		public static readonly string PutRecordTargetAmazon = "Firehose_20150804.PutRecord";

		public static readonly string AWSSecretKey = "YOUR_AWS_SECRET_KEY";
		public static readonly string AWSAccesKey = "YOUR_AWS_ACCESS_KEY";

		public static readonly string AmazonService = "firehose";
		public static readonly string AmazonRegion = "eu-west-1";
		/// <summary>
		/// The POST method and the "/" path go with the endpoint above.
		/// </summary>
		public static readonly string HTTPMethodPost = "POST";
		public static readonly string HTTPQueryParam = "/";

        /// <summary>
        /// A bare suffix, shown next to the complete stream name "events-stream".
        /// </summary>
        public static readonly string StreamDefaultKey = "-stream";
        public static readonly string EventsStreamKey = "events-stream";

		/// <summary>
		/// These PlayerPrefs keys share one prefix. Renaming any of them makes values already
		/// stored on a device unreachable.
		/// </summary>
		public static readonly string UserIDPlayerPrefsKey = "ALLETRO_ANALYTICS_USER_ID";
        public static readonly string InstallDatePrefsKey = "ALLETRO_ANALYTICS_INSTALL_DATE";
		public static readonly string SequencePlayerPrefsKey = "ALLETRO_ANALYTICS_SEQUENCE";

		public static readonly string CityPlayerPrefsKey = "ALLETRO_ANALYTICS_CITY";
		public static readonly string CountryCodePlayerPrefsKey = "ALLETRO_ANALYTICS_COUNTRY_CODE";

		public static readonly string SessionTimePlayerPrefsKey = "ALLETRO_ANALYTICS_SESSION_TIME";
		public static readonly string SessionInBGPlayerPrefsKey = "ALLETRO_ANALYTICS_SESSION_IN_BG";
		public static readonly string SessionFirstDatePlayerPrefsKey = "ALLETRO_ANALYTICS_SESSION_FIRST_DATE";

		/// <summary>
		/// The category, action and label keys match the three strings that SendEvent passes to
		/// InitEvent.
		/// </summary>
		public static readonly string ActionKey = "action";
		public static readonly string CategoryKey = "category";
		public static readonly string LabelKey = "label";
		public static readonly string DateKey = "date";
        /// <summary>
        /// Despite the member name, the string used is "user_id".
        /// </summary>
        public static readonly string AdvertisingIdentifierKey = "user_id"; 
        public static readonly string QuantityKey = "quantity";
		public static readonly string AnalyticsClientVersionKey = "analytics_version";

        public static readonly string DeviceModelKey = "device";
		public static readonly string OperatingSystemKey = "os";
		public static readonly string OperatingSystemVersionKey = "os_version";
		public static readonly string BundleIdentifierKey = "bundle_id";
		public static readonly string VersionKey = "version";
		public static readonly string CityKey = "city";
		public static readonly string CountryCodeKey = "country_code";
		public static readonly string SessionDateKey = "session_date";
		public static readonly string SequenceKey = "sequence";

        public static readonly string SecsFromInstallKey = "secs_since_install";
        public static readonly string DaysFromInstallKey = "days_since_install";

        /// <summary>
        /// The member name is spelled IsFirtstKey; any code that references it must use that
        /// spelling.
        /// </summary>
        public static readonly string IsFirtstKey = "is_first";

		public static readonly string SuspendEventValue = "suspend";
		public static readonly string ResumeEventValue = "resume";
		/// <summary>
		/// SendScreen uses this as the category, with StartEventValue or EndEventValue as the
		/// action.
		/// </summary>
		public static readonly string ScreenEventValue = "Screen";
        public static readonly string InstallEventValue = "Install";
		public static readonly string SessionEventValue = "Session";
		/// <summary>
		/// A start time kept as the string "0.0", not as a number.
		/// </summary>
		public static readonly string StartTimeValue = "0.0";
		public static readonly string UnknownValue = "unknown";
		public static readonly string StartEventValue = "start";
		public static readonly string EndEventValue = "end";
		public static readonly string AndroidOSValue = "android";
		public static readonly string IOSOSValue = "ios";
		public static readonly string Version = "1.1.0";

        public static readonly string CustomUserIDSuffix = "-LC";

		/// <summary>
		/// An alias for string.Empty.
		/// </summary>
		public static readonly string EmptyString = string.Empty;
		public static readonly string InvalidAdverstisingIdentifier = "00000000-0000-0000-0000-000000000000";
	}
}
