using UnityEngine;
using System;

/// <summary>
/// The IAP offer a push notification left in PlayerPrefs ("IAPOffer", expiring at
/// "IAPOfferExpirationDate").
/// </summary>
public class PushesManager
{
	static private PushesManager g_instance = null;

	static public PushesManager Instance
	{
		get
		{
			if (g_instance == null)
				g_instance = new PushesManager();

			return g_instance;
		}
	}

	/// <summary>
	/// Empty when no offer was pushed, it was bought or it has expired.
	/// </summary>
	public string currentIAPOffer
	{
		get
		{
			string offer = PlayerPrefs.GetString("IAPOffer", string.Empty);
			string expiration = PlayerPrefs.GetString("IAPOfferExpirationDate", string.Empty);

			if (expiration != string.Empty && DateTime.FromBinary(Convert.ToInt64(expiration)) < DateTime.Now)
				return string.Empty;

			return offer;
		}
	}

	public void BuyIAPOffer(string offerID)
	{
		PlayerPrefs.SetString("IAPOffer", string.Empty);
	}
}
