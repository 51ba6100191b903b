// Stand-in for Fabric Crashlytics (Fabric.Crashlytics): crash logs, keys and custom exceptions go to the console.
using UnityEngine;

namespace Fabric.Crashlytics
{
    public static class Crashlytics
    {
        public static void Log(string message) { Debug.Log("Crashlytics: " + message); }
        public static void SetUserIdentifier(string identifier) { Debug.Log("Crashlytics user: " + identifier); }
        public static void SetKeyValue(string key, string value) { Debug.Log("Crashlytics key " + key + " = " + value); }
        public static void RecordCustomException(string name, string reason, string stackTraceString)
        {
            Debug.Log("Crashlytics exception " + name + ": " + reason + "\n" + stackTraceString);
        }
    }
}
