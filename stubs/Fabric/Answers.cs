// Stand-in for Fabric Answers (Fabric.Answers): analytics events go to the console.
using System.Collections.Generic;
using UnityEngine;

namespace Fabric.Answers
{
    public static class Answers
    {
        static void Write(string text, Dictionary<string, object> attributes)
        {
            if (attributes != null && attributes.Count > 0)
            {
                var parts = new List<string>();
                foreach (var p in attributes) parts.Add(p.Key + "=" + p.Value);
                text += " {" + string.Join(", ", parts) + "}";
            }
            Debug.Log("Answers: " + text);
        }
        public static void LogCustom(string eventName, Dictionary<string, object> customAttributes = null) { Write(eventName, customAttributes); }
        public static void LogSignUp(string method = null, bool? success = null, Dictionary<string, object> customAttributes = null)
        {
            Write("SignUp method=" + method + " success=" + success, customAttributes);
        }
        public static void LogLogin(string method = null, bool? success = null, Dictionary<string, object> customAttributes = null)
        {
            Write("Login method=" + method + " success=" + success, customAttributes);
        }
        public static void LogPurchase(decimal? price = null, string currency = null, bool? success = null, string itemName = null,
            string itemType = null, string itemId = null, Dictionary<string, object> customAttributes = null)
        {
            // itemType and itemId are left out of the written line, while Fabric Answers records
            // both with the purchase event.
            Write("Purchase " + itemName + " " + price + " " + currency + " success=" + success, customAttributes);
        }
    }
}
