// Stand-in for the ad service: rewarded ads that play and close at once, no remote values, a small English text table.
using System.Collections.Generic;
using UnityEngine;

public class BxAds
{
	static private BxAds g_instance = null;

	// The host may set this to say no rewarded ad is ready.
	public bool rewardedAdAvailable = true;

	// Set once a purchase turned the ads off.
	public bool adsRemoved = false;

	private int adReward = 0;
	private List<IBXListener> listeners = new List<IBXListener>();
	private Dictionary<string, string> language = new Dictionary<string, string>();

	private BxAds()
	{
		language["lblDays"] = "d";
		language["lblHours"] = "h";
		language["lblMinutes"] = "m";
		language["lblSeconds"] = "s";
		language["lblCashPack1"] = "120,000";
		language["lblCashPack2"] = "200,000";
		language["lblCashPack3"] = "375,000";
		language["lblCashPack4"] = "850,000";
		language["lblCashPack5"] = "2,000,000";
		language["lblCashPack6"] = "4,750,000";
		language["lblConfirm"] = "Buy for # $?";
		language["lblVideoCash"] = "Watch a video for {0} cash";
		language["popupDailyGift"] = "Daily gift!";
		language["popupNoConnection"] = "No connection.";
		language["popupExit"] = "Exit the game?";
	}

	static public BxAds GetInstance()
	{
		if (g_instance == null)
			g_instance = new BxAds();

		return g_instance;
	}

	public void AddListener(IBXListener listener)
	{
		listeners.Add(listener);
	}

	public void RemoveListener(IBXListener listener)
	{
		listeners.Remove(listener);
	}

	public bool IsRewardedAdAvailableToShow()
	{
		return rewardedAdAvailable;
	}

	public int GetIntProperty(string key, int defaultValue)
	{
		return defaultValue;
	}

	public void SetAdReward(int reward)
	{
		adReward = reward;
	}

	public void ShowRewardedAd(string placement)
	{
		Debug.Log("Ads: rewarded ad shown (placement '" + placement + "', reward " + adReward + ")");

		List<IBXListener> current = new List<IBXListener>(listeners);
		foreach (IBXListener listener in current)
		{
			listener.onAdRewardedClosed(true);
		}
	}

	public void OnPurchaseCompleted()
	{
		adsRemoved = true;
		Debug.Log("Ads: removed after a purchase");
	}

	public string GetLanguageValue(string key)
	{
		string value;
		if (language.TryGetValue(key, out value))
			return value;
		return key;
	}
}
