/*
 * Drives a popup that sells two starter packs, a bundle and one timed offer. ShowPopup picks which
 * panel is visible, SetRemainingTime formats the time left from a stored expiration, and Update
 * keeps a live countdown that closes the popup once it runs out. Prices load asynchronously from
 * the store once billing is initialized and are written to the price labels. Purchases go through
 * the store with OnPurchaseSuccess as the callback, which grants items, records PlayerPrefs flags
 * and switches to the confirmation panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Market;

public class StarterPack : GuiBehaviour
{
	[SerializeField]
	private GameObject Starter1;
	[SerializeField]
	private GameObject Starter2;
	[SerializeField]
	private GameObject Bundle;
	[SerializeField]
	private GameObject Offer;
	[SerializeField]
	private GameObject Starters;
	[SerializeField]
	private GameObject confirm;
	[SerializeField]
	private TextMesh Starter1Text;
	[SerializeField]
	private TextMesh Starter2Text;
	[SerializeField]
	private TextMesh OfferText;

	[SerializeField]
	private TextMesh starter1price;
	[SerializeField]
	private TextMesh starter2price;
	[SerializeField]
	private TextMesh bundlePrice;
	[SerializeField]
	private TextMesh offerPrice;
	[SerializeField]
	private TextMesh offerValue;

	/// <summary>
	/// Set only once the time left is under 24 hours. While it is true, Update reformats the
	/// countdown every frame.
	/// </summary>
	bool updateOfferTime = false;
	System.DateTime expirationDT;
	System.TimeSpan availableTS;

	string days;
	string hours;
	string minutes;
	string seconds;

	/// <summary>
	/// Prices of offer1 to offer6 at indices 0 to 5, filled by ShowProductDetailsAsync and read
	/// when the current offer is shown.
	/// </summary>
	string[] offersPrices;

	/// <summary>
	/// Product id of the current offer, taken from PushesManager after prices load. It is used both
	/// to buy the offer and to recognize that offer's purchase.
	/// </summary>
	string offerID;

	private void Start()
	{
		// Sized for the six offer ids, and must exist before the price callback writes into it.
		offersPrices = new string[6];
		
		StartCoroutine(ShowProductDetailsAsync());

		Starters.SetActive(true);
		confirm.SetActive(false);
	}

	private void SetStarterPack(int starterPack)
	{
		// Shows exactly one of the four panels. Packs 1 and 2 read the same stored expiration, the
		// bundle has no timer, and the offer reads its own date and reloads prices to pick up the
		// current offer.
		switch (starterPack)
		{
		    case 1:
				Starter1.SetActive(true);
				Starter2.SetActive(false);
				Bundle.SetActive(false);
				Offer.SetActive(false);
				
				expirationDT = System.DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("StarterPackExpirationDayTime")));
				SetRemainingTime();
			    break;
		    case 2:
				Starter1.SetActive(false);
				Starter2.SetActive(true);
				Bundle.SetActive(false);
				Offer.SetActive(false);

				expirationDT = System.DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("StarterPackExpirationDayTime")));
				SetRemainingTime();
			    break;
			case 3:
				Starter1.SetActive(false);
				Starter2.SetActive(false);
				Bundle.SetActive(true);
				Offer.SetActive(false);
				break;
			case 4:
				Starter1.SetActive(false);
				Starter2.SetActive(false);
				Bundle.SetActive(false);
				Offer.SetActive(true);
				// Empty when no date was stored, in which case expirationDT keeps whatever value
				// it already had.
				string strExpirationDate = PlayerPrefs.GetString("IAPOfferExpirationDate", string.Empty);
				if (strExpirationDate != string.Empty)
					expirationDT = System.DateTime.FromBinary(Convert.ToInt64(strExpirationDate));
				SetRemainingTime();
				StartCoroutine(ShowProductDetailsAsync());
				break;
		}
	}

	private void SetRemainingTime()
	{
		// Negative once the expiration has passed, which falls through to the minutes-and-seconds
		// branch.
		availableTS = expirationDT - System.DateTime.Now;
		days = BxAds.GetInstance().GetLanguageValue("lblDays");
		hours = BxAds.GetInstance().GetLanguageValue("lblHours");
		minutes = BxAds.GetInstance().GetLanguageValue("lblMinutes");	
		seconds = BxAds.GetInstance().GetLanguageValue("lblSeconds");

		// Shows the two largest units. For example, 1 day 3 hours left shows days and hours, 90
		// minutes shows 1 hour 30 minutes, and 45 seconds shows 0 minutes 45 seconds. All three
		// labels get the same text whichever panel is visible.
		if (availableTS.TotalHours >= 24)
		{	
			Starter1Text.text = availableTS.Days.ToString() + days + " " + availableTS.Hours.ToString() + hours + " ";
			Starter2Text.text = availableTS.Days.ToString() + days + " " + availableTS.Hours.ToString() + hours + " ";
			OfferText.text = availableTS.Days.ToString() + days + " " + availableTS.Hours.ToString() + hours + " ";
		}
		else if (availableTS.TotalMinutes >= 60)
		{
			Starter1Text.text = availableTS.Hours.ToString() + hours + " " + availableTS.Minutes.ToString() + minutes + " ";
			Starter2Text.text = availableTS.Hours.ToString() + hours + " " + availableTS.Minutes.ToString() + minutes + " ";
			OfferText.text = availableTS.Hours.ToString() + hours + " " + availableTS.Minutes.ToString() + minutes + " ";
			updateOfferTime = true;
		}
		else
		{
			Starter1Text.text = availableTS.Minutes.ToString() + minutes + " " + availableTS.Seconds.ToString() + seconds + " ";
			Starter2Text.text = availableTS.Minutes.ToString() + minutes + " " + availableTS.Seconds.ToString() + seconds + " ";
			OfferText.text = availableTS.Minutes.ToString() + minutes + " " + availableTS.Seconds.ToString() + seconds + " ";
			updateOfferTime = true;
		}
	}
	
	void Update()
	{
		if (inputActive && Input.GetKeyDown(KeyCode.Escape))
		{
			AudioController.instance.PlayButtonSound();
			inputActive = false;
			SetGuiActive(false);
		}

		// Above an hour it shows hours and minutes, and above zero it shows minutes and seconds.
		// At zero or below it stops ticking, marks the starter pack expired if one of its panels
		// is showing, and closes the popup.
		if (updateOfferTime)
		{
			availableTS = expirationDT - System.DateTime.Now;
			if (availableTS.TotalMinutes >= 60)
			{
				Starter1Text.text = availableTS.Hours.ToString() + hours + " " + availableTS.Minutes.ToString() + minutes + " ";
				Starter2Text.text = availableTS.Hours.ToString() + hours + " " + availableTS.Minutes.ToString() + minutes + " ";
				OfferText.text = availableTS.Hours.ToString() + hours + " " + availableTS.Minutes.ToString() + minutes + " ";
			}
			else if (availableTS.TotalSeconds > 0)
			{
				Starter1Text.text = availableTS.Minutes.ToString() + minutes + " " + availableTS.Seconds.ToString() + seconds + " ";
				Starter2Text.text = availableTS.Minutes.ToString() + minutes + " " + availableTS.Seconds.ToString() + seconds + " ";
				OfferText.text = availableTS.Minutes.ToString() + minutes + " " + availableTS.Seconds.ToString() + seconds + " ";
				updateOfferTime = true;
			}
			else
			{
				updateOfferTime = false;
				if (Starter1.activeSelf || Starter2.activeSelf)
				{
					PlayerPrefs.SetInt("SPExpired", 1);
				}

				btn_backOnClick();
			}
		}
	}

	public override void SetGuiActive(bool active)
	{
		base.SetGuiActive(active);
		// Hides the confirmation panel on every open and close, so it is not left visible the next
		// time the popup is shown.
		confirm.SetActive(false);
	}

	void btn_backOnClick()
	{
		AudioController.instance.PlayButtonSound();
		inputActive = false;
		SetGuiActive(false);
	}

	public void ShowPopup(int starterPack)
	{
		SetGuiActive(true);
		// Zero keeps whichever panel and timer were last set.
		if (starterPack != 0)
			SetStarterPack(starterPack);
		inputActive = true;
	}

	public void HidePopup()
	{
		SetGuiActive(false);
		inputActive = false;
	}

	void btn_starter1OnClick()
	{
		AudioController.instance.PlayButtonSound();
		ZombieStore.instance.BuyInapp("starterPack1", OnPurchaseSuccess);
	}

	void btn_starter2OnClick()
	{
		AudioController.instance.PlayButtonSound();
		ZombieStore.instance.BuyInapp("starterPack2", OnPurchaseSuccess);
	}

	void btn_buy_offerOnClick()
	{
		AudioController.instance.PlayButtonSound();
		ZombieStore.instance.BuyInapp(offerID, OnPurchaseSuccess);
	}
	void btn_buy_bundleOnClick()
	{
		AudioController.instance.PlayButtonSound();
		ZombieStore.instance.BuyInapp("bundlePack", OnPurchaseSuccess);
	}

	void AcceptConfirmOnClick()
	{
		btn_backOnClick();
	}
	
	/// <summary>
	/// Store callback for every purchase started here. It switches to the confirmation panel and
	/// then grants items by product id, setting PlayerPrefs flags the rest of the game can read.
	/// Each id is tested with a separate check rather than an else chain.
	/// </summary>
	public void OnPurchaseSuccess(ITransaction transaction)
	{
		AnalyticsController.instance.SaveEvent("IAP", "Purchase", transaction.Product.Id, 1);
		confirm.SetActive(true);
		Starters.SetActive(false);

		if (transaction.Product.Id == "starterPack1")
		{
			NotificationSchedduler.instance.RemoveStarterPackNotification();
			ZombieStore.instance.GiveStarterPack1Products();
			PlayerPrefs.SetInt("starterPack1Bought", 1);
			PlayerPrefs.SetInt("starterPackBought", 1);
		}
		if (transaction.Product.Id == "starterPack2")
		{
			NotificationSchedduler.instance.RemoveStarterPackNotification();
			ZombieStore.instance.GiveStarterPack2Products();
			PlayerPrefs.SetInt("starterPack2Bought", 1);
			PlayerPrefs.SetInt("starterPackBought", 1);
		}
		if (transaction.Product.Id == "bundlePack")
		{
			ZombieStore.instance.GiveBundlePackProducts();
			PlayerPrefs.SetInt("bundleBought", 1);
		}
		if (transaction.Product.Id == offerID)
		{
			PushesManager.Instance.BuyIAPOffer(offerID);
		}
	}

	private IEnumerator ShowProductDetailsAsync()
	{
		// Polls once a second because prices can only be queried after the store component reports
		// it is initialized.
		var billing = ZombieStore.instance.GetComponent<StoreOpenIAB>();

		//wait until initialized
		while (!billing.initialized)
		{
			yield return new WaitForSeconds(1);
		}

		string[] pids = { "starterPack1", "starterPack2", "bundlePack", "offer1", "offer2", "offer3", "offer4", "offer5", "offer6" };

		//get all product details at once
		ZombieStore.instance.QueryProductPrices(pids, (products, prices) =>
		{
			// An empty price list restarts the whole query, and the loop below still runs with
			// whatever was returned.
			if (prices.Length == 0)
			{
				StartCoroutine(ShowProductDetailsAsync());
			}

			// Prices are matched to products by position, so prices[i] belongs to products[i].
			for (int i = 0; i < products.Length; i++)
			{
				if (products[i].Id == "starterPack1")
				{
					starter1price.text = prices[i];
				}
				else if (products[i].Id == "starterPack2")
				{
					starter2price.text = prices[i];
				}
				else if (products[i].Id == "bundlePack")
				{
					bundlePrice.text = prices[i];
				}
				else if (products[i].Id == "offer1")
				{
					offersPrices[0] = prices[i];
				}
				else if (products[i].Id == "offer2")
				{
					offersPrices[1] = prices[i];
				}
				else if (products[i].Id == "offer3")
				{
					offersPrices[2] = prices[i];
				}
				else if (products[i].Id == "offer4")
				{
					offersPrices[3] = prices[i];
				}
				else if (products[i].Id == "offer5")
				{
					offersPrices[4] = prices[i];
				}
				else if (products[i].Id == "offer6")
				{
					offersPrices[5] = prices[i];
				}
			}

			// Read after prices arrive so the offer label uses a loaded price. An unknown id
			// leaves the offer labels unchanged.
			offerID = PushesManager.Instance.currentIAPOffer;

			if (offerID != string.Empty)
			{
				switch (offerID)
				{
					case "offer1":
						offerPrice.text = offersPrices[0];
						offerValue.text = BxAds.GetInstance().GetLanguageValue("lblCashPack1");
						break;
					case "offer2":
						offerPrice.text = offersPrices[1];
						offerValue.text = BxAds.GetInstance().GetLanguageValue("lblCashPack2");
						break;
					case "offer3":
						offerPrice.text = offersPrices[2];
						offerValue.text = BxAds.GetInstance().GetLanguageValue("lblCashPack3");
						break;
					case "offer4":
						offerPrice.text = offersPrices[3];
						offerValue.text = BxAds.GetInstance().GetLanguageValue("lblCashPack4");
						break;
					case "offer5":
						offerPrice.text = offersPrices[4];
						offerValue.text = BxAds.GetInstance().GetLanguageValue("lblCashPack5");
						break;
					case "offer6":
						offerPrice.text = offersPrices[5];
						offerValue.text = BxAds.GetInstance().GetLanguageValue("lblCashPack6");
						break;
					default:
						break;
				}
			}
		});
	}
}
