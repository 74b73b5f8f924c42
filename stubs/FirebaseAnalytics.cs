// Stand-in for the analytics service (Firebase.Analytics): each call is written to the log with
// its values; nothing is sent anywhere.
using System.Linq;
using UnityEngine;

namespace Firebase.Analytics
{
    public class Parameter
    {
        internal readonly string name, value;
        public Parameter(string parameterName, string parameterValue) { name = parameterName; value = parameterValue; }
    }

    public static class FirebaseAnalytics
    {
        public static void SetCurrentScreen(string screenName, string screenClass)
        {
            Debug.Log("Analytics SetCurrentScreen " + screenName + " " + screenClass);
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Debug.Log("Analytics LogEvent " + name + " " + string.Join(" ", parameters.Select(p => p.name + "=" + p.value)));
        }
    }
}
