// Stand-in for the Firebase Unity SDK, Analytics (Firebase.Analytics.FirebaseAnalytics, Parameter):
// events and settings are printed (Debug.Log) and sent nowhere. Not Firebase.
using System;
using System.Linq;
using UnityEngine;

namespace Firebase.Analytics
{
	/// <summary>
	/// Only a string value is taken here; the Firebase SDK's Parameter also has constructors for
	/// long and double values.
	/// </summary>
	public class Parameter
	{
		readonly string name;
		readonly object value;
		public Parameter(string parameterName, string parameterValue) { name = parameterName; value = parameterValue; }
		public override string ToString() { return name + "=" + value; }
	}

	public static class FirebaseAnalytics
	{
		public static void LogEvent(string name) { Debug.Log("Firebase Analytics: " + name); }
		public static void LogEvent(string name, string parameterName, string parameterValue) { LogEvent(name, new Parameter(parameterName, parameterValue)); }
		public static void LogEvent(string name, params Parameter[] parameters)
		{
			Debug.Log("Firebase Analytics: " + name + " " + string.Join(", ", (parameters ?? new Parameter[0]).Select(p => p.ToString())));
		}
		public static void SetAnalyticsCollectionEnabled(bool enabled) { Debug.Log("Firebase Analytics: collection " + (enabled ? "on" : "off")); }
		public static void SetMinimumSessionDuration(TimeSpan timeSpan) { Debug.Log("Firebase Analytics: minimum session " + timeSpan); }
		public static void SetSessionTimeoutDuration(TimeSpan timeSpan) { Debug.Log("Firebase Analytics: session timeout " + timeSpan); }
	}
}
