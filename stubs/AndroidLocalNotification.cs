// Stands in for the Android local notification plug-in, not its code: scheduled notifications are
// kept and printed, as the phone would hold them.
using System.Collections.Generic;
using UnityEngine;

public static class AndroidLocalNotification
{
	private static Dictionary<int, string> scheduled = new Dictionary<int, string>();

	public static void SendNotification(int id, long delay, string title, string message, bool sound, bool vibrate, bool lights)
	{
		scheduled[id] = title + ": " + message;
		Debug.Log("notification " + id + " in " + delay + " s: " + scheduled[id]);
	}

	public static void CancelNotification(int id)
	{
		scheduled.Remove(id);
	}
}
