// Stand-in for the local notification service: writes what it is asked to the log.
using UnityEngine;

public class NotificationSchedduler
{
	static private NotificationSchedduler g_instance = null;

	static public NotificationSchedduler instance
	{
		get
		{
			if (g_instance == null)
				g_instance = new NotificationSchedduler();

			return g_instance;
		}
	}

	public void RemoveStarterPackNotification()
	{
		Debug.Log("Notification removed: starter pack");
	}
}
