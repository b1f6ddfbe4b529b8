// Stand-in for the analytics service: writes the events and screens it is given to the log.
using UnityEngine;

public class AnalyticsController
{
	static private AnalyticsController g_instance = null;

	static public AnalyticsController instance
	{
		get
		{
			if (g_instance == null)
				g_instance = new AnalyticsController();

			return g_instance;
		}
	}

	public void SaveEvent(string category, string action, string label, long value)
	{
		Debug.Log("Analytics event: " + category + "/" + action + "/" + label + "/" + value);
	}

	public void SendScreen(string name)
	{
		Debug.Log("Analytics screen: " + name);
	}
}
