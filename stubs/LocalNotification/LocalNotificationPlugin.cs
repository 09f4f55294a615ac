// Stand-in for the native local-notification plug-in: records the notifications set.
// No device here, so nothing is shown and the app is never started from a notification.
using System.Collections.Generic;

public class LocalNotificationPlugin
{
	// One entry per setNotification call: minutes from now, title, message, tag and two extra values.
	public static readonly List<string[]> notifications = new List<string[]>();

	public static void setNotification(int minutes, string title, string message, string tag, string data1, string data2)
	{
		notifications.Add(new string[] { minutes.ToString(), title, message, tag, data1, data2 });
	}

	public static bool checkStartedFromNotification() { return false; }

	// The plug-in hands over the reward of the notification the app was started from; there is none.
	public static void getRewardData() { }
}
