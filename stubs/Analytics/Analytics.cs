// Stand-in for Unity Analytics (UnityEngine.Analytics): each call prints one line.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum Gender { Male, Female, Unknown }

    public static class Analytics
    {
        /// <summary>
        /// Returns nothing and only logs, while Unity's Analytics.CustomEvent returns an
        /// AnalyticsResult and sends the event.
        /// </summary>
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            string data = eventData == null ? "" : string.Join(", ", eventData.Select(kv => kv.Key + "=" + kv.Value));
            Debug.Log("[analytics] custom event: " + customEventName + " {" + data + "}");
        }

        public static void Transaction(string productId, decimal amount, string currency)
        {
            Debug.Log("[analytics] transaction: " + productId + " " + amount + " " + currency);
        }

        public static void SetUserGender(Gender gender)
        {
            Debug.Log("[analytics] user gender: " + gender);
        }

        public static void SetUserBirthYear(int birthYear)
        {
            Debug.Log("[analytics] user birth year: " + birthYear);
        }
    }
}
