/*
 * Drives a shop screen with three scrolling sections: power-ups bought with an in-game currency,
 * real-money cash packs, and limited offers, plus popups for confirm, not-enough-funds and
 * no-video. Real-money prices are fetched asynchronously once billing is ready and written into
 * text meshes, and each section button re-lays out its items and resets the scroll anchor. A
 * virtual purchase takes two steps: a button builds a transaction into currentTransaction,
 * ShowGUIConfirm shows its total, and AcceptProductTransactionOnClick spends it. Offer visibility
 * depends on PlayerPrefs flags and on a seven-day starter-pack window, whose countdown Update
 * refreshes while under a day remains. Drags and arrow buttons move the active section's anchor
 * between a negative limit and 0, and on release a short coroutine snaps it to a step.
 */
using UnityEngine;
using System.Collections;
using Market;
using System.Collections.Generic;
using System;


/// <summary>
/// Implements IBXListener so it learns when a rewarded video closes; it registers in Start and
/// unregisters in OnDestroy.
/// </summary>
public class GuiStoreController : GuiBehaviour, IBXListener
{

	/// <summary>
	/// Scroll limits are negative x values: an anchor moves between its limit and 0, so a more
	/// negative limit lets the section scroll further left.
	/// </summary>
	[HeaderAttribute("Sections Scroll Limits")]
	[SerializeField] private float PowerUpsLimit = -6f;
	/// <summary>
	/// Width of one store step in scroll units; OrderStoreProducts builds StoreLimit from it, and
	/// its absolute value is the snap step in ScrollAreaOnPointerUp.
	/// </summary>
	[SerializeField] private float StoreLimitMultiplier = -2f;
	/// <summary>
	/// Same role for offers: with -6 and three offer cards, OffersLimit becomes (3 - 1) * -6 = -12.
	/// </summary>
	[SerializeField] private float OffersLimitMultiplier = -6f;
	/// <summary>
	/// Horizontal gap between store items as laid out by OrderStoreProducts; at the default 2 it
	/// equals the absolute store step, so each snap lands on one item.
	/// </summary>
	[SerializeField] private float productsSeparation = 2f;
	/// <summary>
	/// Gap between offer cards as laid out by OrderOfferProducts.
	/// </summary>
	[SerializeField] private float offersSeparation = 6f;
    [SerializeField] private int CashRewardRepair = 1;
	[SerializeField] private int CashRewardPulse = 5;

	[SerializeField] private GameObject loadingpopup;
	[SerializeField] private GameObject loadingWeel;
	[SerializeField] private GameObject removeAdsButton;
	[SerializeField] private GameObject removeAdsText;
	[SerializeField] private GameObject moneyBar;
	[SerializeField] private GameObject confirm;

	[SerializeField][HeaderAttribute("Sections")]	private GameObject PowerUps;
	[SerializeField] private GameObject Store;
	[SerializeField] private GameObject Offers;

	[SerializeField][HeaderAttribute("Sections Anchor Points")]	private GameObject PowerUpsAnchor;
	[SerializeField] private GameObject StoreAnchor;
	[SerializeField] private GameObject OffersAnchor;

	/// <summary>
	/// Recomputed whenever the store or offers are laid out again, because the number of visible
	/// items changes.
	/// </summary>
	private float StoreLimit;
	private float OffersLimit;

	[SerializeField][HeaderAttribute("Sections Buttons")] private GameObject PowerUpButton; 
	[SerializeField] private GameObject StoreButton;
	[SerializeField] private GameObject OffersButton;
	[SerializeField] private GameObject RewardedButton;

	[SerializeField][HeaderAttribute("TextMeshes Prices")] private TextMesh btn_buy_pack1_text;
	[SerializeField] private TextMesh btn_buy_pack2_text;
	[SerializeField] private TextMesh btn_buy_pack3_text;
	[SerializeField] private TextMesh btn_buy_pack4_text;
	[SerializeField] private TextMesh btn_buy_pack5_text;
	[SerializeField] private TextMesh btn_buy_pack6_text;
	[SerializeField] private TextMesh offerPriceText;
	[SerializeField] private TextMesh offerValueText;
	[SerializeField] private TextMesh offerPriceTextBig;
	[SerializeField] private TextMesh offerValueTextBig;
	[SerializeField] private TextMesh btn_buy_starter1;
	[SerializeField] private TextMesh btn_buy_starter2;
	[SerializeField] private TextMesh bundlePriceText;
	/// <summary>
	/// Localized prices for offer1 to offer6, where the index is the offer number minus one; filled
	/// by ShowProductDetailsAsync.
	/// </summary>
	private string[] offersPrices;
	/// <summary>
	/// Id of the current push-driven in-app offer, re-read from PushesManager before most uses;
	/// OnPurchaseSuccess compares purchases against it.
	/// </summary>
	private string offerID;

	[SerializeField][HeaderAttribute("Store Items")] private GameObject[] storeProducts;
	[SerializeField] private GameObject videoReward;
	[SerializeField] private GameObject storeOffer;
	[SerializeField] private GameObject starterPack1;
	[SerializeField] private GameObject starterPack2;
	[SerializeField] private GameObject offersBundle;
	[SerializeField] private GameObject offersOffer;
	/// <summary>
	/// Number of offer cards placed by the last OrderOfferProducts run.
	/// </summary>
	private int _offersCount = 0;
	[SerializeField] private GameObject _btnLeft;
	[SerializeField] private GameObject _btnRight;

	[SerializeField] private GameObject noVideoAvailable;
	[SerializeField] private GameObject _guiStore;
	[SerializeField] private GameObject _guiConfirmProduct;
	[SerializeField] private GameObject _guiNoEnought;
	[SerializeField] private MultilanguageTextMesh _guiConfirmText;
	[SerializeField] private TextMesh medkits;
	[SerializeField] private TextMesh pulses;
	[SerializeField] private TextMesh Starter1Text;
	[SerializeField] private TextMesh Starter2Text;

	/// <summary>
	/// Pending virtual purchase from the moment the confirm popup opens until it is accepted or
	/// cancelled; null otherwise.
	/// </summary>
	private Market.TransactionVirtual currentTransaction = null;

	/// <summary>
	/// Set only when the rewarded video was started from this store, so onAdRewardedClosed ignores
	/// videos started elsewhere.
	/// </summary>
	private bool _videoCash = false;
	private int _availablePulses;
	private int _availableMedkit;

	/// <summary>
	/// Analytics labels for the pending virtual purchase; sent only when it completes and cleared
	/// on every exit path.
	/// </summary>
	private string _EventCategory = string.Empty;
	private string _EventAction = string.Empty;
	private string _EventLabel = string.Empty;

	/// <summary>
	/// Gates the arrow buttons: every arrow click clears it, and a finished tween or a drag sets it
	/// again, so clicks during a tween are dropped.
	/// </summary>
	private bool touchEnabled = true;
	/// <summary>
	/// Handle of the running scroll tween, kept so that a new tween can stop it.
	/// </summary>
	private Coroutine moveRoutine = null;

	/// <summary>
	/// True once less than 24 hours remain, so Update keeps the starter-pack countdown live;
	/// cleared when it reaches zero.
	/// </summary>
	private Boolean updateSPOfferTime = false;
	/// <summary>
	/// Expiry of the starter-pack window and the time left until it, both refreshed from
	/// PlayerPrefs by InitializeOffersTimer.
	/// </summary>
	private DateTime expirationDTSP;
	private TimeSpan availableTSSP;
	/// <summary>
	/// Localized unit suffixes, read once in InitializeOffersTimer.
	/// </summary>
	private string days;
	private string hours;
	private string minutes;
	private string seconds;
	public bool comesFromStarterButton = false;

	/// <summary>
	/// offersPrices must exist before the price query can call back, and InitializeOffersTimer
	/// writes the starter-pack PlayerPrefs keys that SetGuiActive later parses.
	/// </summary>
	void Start()
	{
		offersPrices = new string[6];
		StartCoroutine(ShowProductDetailsAsync());
		BxAds.GetInstance().AddListener (this);
		noVideoAvailable.SetActive (false);
		_guiConfirmProduct.SetActive (false);

		PowerUpButton.SetActive(true);
		_videoCash = false;

		_btnLeft.SetActive (false);
		_btnRight.SetActive (true);
		// The rewarded button shows only if an ad is ready and the 'adStoreEnabled' property is 1,
		// with 1 passed as the fallback value.
		RewardedButton.SetActive (BxAds.GetInstance().IsRewardedAdAvailableToShow () && BxAds.GetInstance ().GetIntProperty ("adStoreEnabled", 1) == 1);

		_EventCategory = string.Empty;
		_EventAction = string.Empty;
		_EventLabel = string.Empty;

		// When a CarSelectionController object is in the scene, the store opens on the cash
		// section and the power-ups tab is hidden.
		if (GameObject.Find ("CarSelectionController")) 
		{
			btn_storeOnClick ();
			PowerUpButton.SetActive(false);
		}

		// The offers tab is shown only if at least one offer card would be placed.
		if (CheckForOfferProducts ())
		{
			OffersButton.SetActive (true);
		} 
		else 
		{
			OffersButton.SetActive (false);
		}

		InitializeOffersTimer ();
	}

	/// <summary>
	/// Unregisters so the ad system stops calling back into a destroyed object.
	/// </summary>
	void OnDestroy()
	{
		BxAds.GetInstance().RemoveListener (this);
	}

	/// <summary>
	/// On each opening it refreshes remove-ads visibility, counts and item order, then picks the
	/// starting section from the starter-pack state before the flag is passed to the base class.
	/// </summary>
	public override void SetGuiActive(bool active)
	{
		if(active)
		{
			removeAdsButton.SetActive(!ZombieStore.instance.FindProduct("removeAds").IsBought());	
			removeAdsText.SetActive(!ZombieStore.instance.FindProduct("removeAds").IsBought());	
			confirm.SetActive (false);
			// The screen's own money bar is shown only when no UpdateLabelMoney exists in the
			// scene.
			moneyBar.SetActive(FindObjectOfType<UpdateLabelMoney>() == null);

			// OrderStoreProducts runs as a callback that receives the player's spender type.
			GooglePlayServicesHandler.Instance.PlayerStats.GetPlayerStatType (OrderStoreProducts);

			touchEnabled = true;

			_availableMedkit = (int)Market.Store.Current.FindProduct ("repairKit").Quantity;
			_availablePulses = (int)Market.Store.Current.FindProduct ("pulse").Quantity;
			medkits.text = _availableMedkit.ToString ();
			pulses.text = _availablePulses.ToString ();

			PowerUpButton.SetActive(true);

            // The first-day timestamp is a DateTime.ToBinary value that InitializeOffersTimer
            // stored as a string. Once more than 7 days have passed, SPExpired is set for good;
            // for example, opening 7.5 days after the first run gives TotalDays 7.5 > 7.
            if(PlayerPrefs.GetInt("StarterPackInitialized", 0) == 1)
            {
                long temp = Convert.ToInt64(PlayerPrefs.GetString("StarterPackFirstDayTime"));
                DateTime initializationTime = DateTime.FromBinary(temp);
                DateTime now = DateTime.Now;

                if ((now - initializationTime).TotalDays > 7)
                {
                    PlayerPrefs.SetInt("SPExpired", 1);
                }
            }

            // If the starter packs have expired or both were bought, the offers tab is hidden and
            // the screen opens on cash packs (coming from car selection) or on power-ups.
            if (PlayerPrefs.GetInt("SPExpired", 0) == 1 || (PlayerPrefs.GetInt("starterPack1Bought", 0) == 1 && PlayerPrefs.GetInt("starterPack2Bought", 0) == 1))
            {
                OffersButton.SetActive(false);

                if (GameObject.Find("CarSelectionController"))
                {
                    btn_storeOnClick();
                    PowerUpButton.SetActive(false);
                }
                else
                {
                    btn_powerupsOnClick();
                    PowerUpButton.SetActive(true);
                }
            }
            else
            {
                if (GameObject.Find("CarSelectionController"))
                {
                    btn_storeOnClick();
                    PowerUpButton.SetActive(false);
                }
                else
                {
                    OffersButton.SetActive(true);
                    // Called through Invoke by method name after 0.1 s, so renaming
                    // btn_OffersOnClick would silently stop this call without any compile error.
                    Invoke("btn_OffersOnClick", 0.1f);
                    PowerUpButton.SetActive(true);
                }
            }
			RewardedButton.SetActive (BxAds.GetInstance().IsRewardedAdAvailableToShow () && BxAds.GetInstance ().GetIntProperty ("adStoreEnabled", 1) == 1);
		}
		base.SetGuiActive(active);
	}
		
	/// <summary>
	/// Polls once a second until billing reports initialized, then asks for localized prices of all
	/// fifteen real-money ids.
	/// </summary>
	IEnumerator ShowProductDetailsAsync()
	{
		StoreOpenIAB billing = ZombieStore.instance.GetComponent<StoreOpenIAB>();
		while (!billing.initialized) 
		{
			yield return new WaitForSeconds(1f);
		}
		string[] pids = new string[]{"cashPack1", "cashPack2", "cashPack3", "cashPack4", "cashPack5", "cashPack6", "starterPack1", "starterPack2", "bundlePack", "offer1", "offer2", "offer3", "offer4", "offer5", "offer6"};
		ZombieStore.instance.QueryProductPrices(pids, (products, prices) => {

			// An empty price list restarts the whole coroutine, so the loading popup stays up and
			// the query repeats until prices arrive.
			if(prices.Length == 0)
			{
				StartCoroutine(ShowProductDetailsAsync());
			}
			else
			{
				loadingpopup.SetActive(false);
			}
			// products and prices are parallel arrays; matching by Id keeps each label correct
			// whatever order the store returns them in.
			for(int i = 0; i < products.Length; ++i)
			{
				if (products[i].Id == "cashPack1")
				{
					btn_buy_pack1_text.text = prices[i];
				} 
				else if (products[i].Id == "cashPack2")
				{
					btn_buy_pack2_text.text = prices[i];
				} 
				else if (products[i].Id == "cashPack3")
				{
					btn_buy_pack3_text.text = prices[i];
				} 
				else if (products[i].Id == "cashPack4")
				{
					btn_buy_pack4_text.text = prices[i];
				} 
				else if (products[i].Id == "cashPack5")
				{
					btn_buy_pack5_text.text = prices[i];
				} 
				else if (products[i].Id == "cashPack6")
				{
					btn_buy_pack6_text.text = prices[i];
				} 
				else if (products[i].Id == "starterPack1")
				{
					btn_buy_starter1.text = prices[i];
				} 
				else if (products[i].Id == "starterPack2")
				{
					btn_buy_starter2.text = prices[i];
				} 
				else if (products[i].Id == "bundlePack")
				{
					bundlePriceText.text = prices[i];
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
				} else if (products[i].Id == "offer5")
				{
					offersPrices[4] = prices[i];
				} else if (products[i].Id == "offer6")
				{
					offersPrices[5] = prices[i];
				} 
			}

			// Both offer layouts get the cash-pack label that matches the offer number and its
			// price; for example, offer3 uses lblCashPack3 and offersPrices[2]. A null or unknown
			// id matches no case and leaves the texts unchanged.
			offerID = PushesManager.Instance.currentIAPOffer;
			if (offerID != string.Empty)
			{
				switch (offerID)
				{
				case "offer1":
					offerValueText.text = BxAds.GetInstance ().GetLanguageValue ("lblCashPack1");
					offerPriceText.text = offersPrices[0];
					offerValueTextBig.text = BxAds.GetInstance ().GetLanguageValue ("lblCashPack1");
					offerPriceTextBig.text = offersPrices[0];
					break;
				case "offer2":
					offerValueText.text = BxAds.GetInstance ().GetLanguageValue ("lblCashPack2");
					offerPriceText.text = offersPrices[1];
					offerValueTextBig.text = BxAds.GetInstance ().GetLanguageValue ("lblCashPack2");
					offerPriceTextBig.text = offersPrices[1];
					break;
				case "offer3":
					offerValueText.text = BxAds.GetInstance ().GetLanguageValue ("lblCashPack3");
					offerPriceText.text = offersPrices[2];
					offerValueTextBig.text = BxAds.GetInstance ().GetLanguageValue ("lblCashPack3");
					offerPriceTextBig.text = offersPrices[2];
					break;
				case "offer4":
					offerValueText.text = BxAds.GetInstance ().GetLanguageValue ("lblCashPack4");
					offerPriceText.text = offersPrices[3];
					offerValueTextBig.text = BxAds.GetInstance ().GetLanguageValue ("lblCashPack4");
					offerPriceTextBig.text = offersPrices[3];
					break;
				case "offer5":
					offerValueText.text = BxAds.GetInstance ().GetLanguageValue ("lblCashPack5");
					offerPriceText.text = offersPrices[4];
					offerValueTextBig.text = BxAds.GetInstance ().GetLanguageValue ("lblCashPack5");
					offerPriceTextBig.text = offersPrices[4];
					break;
				case "offer6":
					offerValueText.text = BxAds.GetInstance ().GetLanguageValue ("lblCashPack6");
					offerPriceText.text = offersPrices[5];
					offerValueTextBig.text = BxAds.GetInstance ().GetLanguageValue ("lblCashPack6");
					offerPriceTextBig.text = offersPrices[5];
					break;
				}
			}

		});
	}

	/// <summary>
	/// Lays out store items from x = -productsSeparation in an order chosen by spender type, and
	/// recomputes StoreLimit. With 6 items and the defaults, the limit is (6 - 2) * -2 = -8, or -10
	/// when an offer card comes first.
	/// </summary>
	void OrderStoreProducts (ePlayerStatType _playerStatType)
	{
		Vector3 productPosition = videoReward.transform.localPosition;
		productPosition.x = -productsSeparation;

		offerID = PushesManager.Instance.currentIAPOffer;
		StoreLimit = (storeProducts.Length - 2) * StoreLimitMultiplier;

		if (offerID != null && offerID != string.Empty) 
		{
			storeOffer.SetActive (true);
			storeOffer.transform.localPosition = productPosition;
			productPosition.x += productsSeparation;
			StoreLimit += StoreLimitMultiplier;
		} 
		else 
		{
			storeOffer.SetActive (false);
		}

		// Low spenders see items in reverse with the video reward last. High spenders see item 2
		// onward, then 1, then 0, then the video, which needs at least two items. Any other type
		// gets the video first, followed by item 0 onward.
		switch (_playerStatType) 
		{
		case ePlayerStatType.lowNPSpenders:
			for (int i = storeProducts.Length - 1; i >= 0; --i) 
			{
				storeProducts [i].transform.localPosition = productPosition;
				productPosition.x += productsSeparation;
			}
			videoReward.transform.localPosition = productPosition;
			break;
		case ePlayerStatType.highNPSpenders:
			for (int i = 2; i < storeProducts.Length;++i) 
			{
				storeProducts [i].transform.localPosition = productPosition;
				productPosition.x += productsSeparation;
			}
			storeProducts [1].transform.localPosition = productPosition;
			productPosition.x += productsSeparation;
			storeProducts [0].transform.localPosition = productPosition;
			productPosition.x += productsSeparation;
			videoReward.transform.localPosition = productPosition;
			break;
		default:
			videoReward.transform.localPosition = productPosition;
			for (int i = 0; i < storeProducts.Length;++i) 
			{
				productPosition.x += productsSeparation;
				storeProducts [i].transform.localPosition = productPosition;
			}
			break;
		}

		// The anchor's world x is reset to 0, so the reordered section is shown from its start.
		productPosition = StoreAnchor.transform.position;
		productPosition.x = 0;
		StoreAnchor.transform.position = productPosition;
	}

	/// <summary>
	/// Hides all four cards, then places each eligible one offersSeparation apart from x =
	/// -offersSeparation + 4 (-2 with the defaults) and counts them for OffersLimit.
	/// </summary>
	void OrderOfferProducts ()
	{
		Vector3 productPosition = videoReward.transform.localPosition;
		productPosition.x = -offersSeparation + 4f;
		_offersCount = 0;

		starterPack1.SetActive (false);
		starterPack2.SetActive (false);
		offersBundle.SetActive (false);
		offersOffer.SetActive (false);

		offerID = PushesManager.Instance.currentIAPOffer;

		// Starter packs need both "not bought" and "not expired", the bundle only "not bought",
		// and the push offer only a non-empty id.
		if (PlayerPrefs.GetInt ("starterPack1Bought", 0) == 0 && PlayerPrefs.GetInt ("SPExpired", 0) == 0) 
		{
			starterPack1.SetActive (true);
			starterPack1.transform.localPosition = productPosition;
			productPosition.x += offersSeparation;
			_offersCount += 1;
		} 

		if (PlayerPrefs.GetInt ("starterPack2Bought", 0) == 0 && PlayerPrefs.GetInt ("SPExpired", 0) == 0)
		{
			starterPack2.SetActive (true);
			starterPack2.transform.localPosition = productPosition;
			productPosition.x += offersSeparation;
			_offersCount += 1;
		}

		if (PlayerPrefs.GetInt ("bundleBought", 0) == 0) 
		{
			offersBundle.SetActive (true);
			offersBundle.transform.localPosition = productPosition;
			productPosition.x += offersSeparation;
			_offersCount += 1;
		}

		if (offerID != null && offerID != string.Empty) 
		{
			offersOffer.SetActive (true);
			offersOffer.transform.localPosition = productPosition;
			productPosition.x += offersSeparation;
			_offersCount += 1;
		}

		// For example, two cards give (2 - 1) * -6 = -6, which lets the anchor scroll one card to
		// the left.
		OffersLimit = (_offersCount - 1) * OffersLimitMultiplier;

		productPosition = OffersAnchor.transform.position;
		productPosition.x = 0;
		OffersAnchor.transform.position = productPosition;
	}

	/// <summary>
	/// Returns true when any of the four conditions used by OrderOfferProducts holds, that is, when
	/// the offers tab would have at least one card; it also refreshes offerID.
	/// </summary>
	bool CheckForOfferProducts()
	{
		bool returnValue = false;
		offerID = PushesManager.Instance.currentIAPOffer;

		if (PlayerPrefs.GetInt ("starterPack1Bought", 0) == 0 && PlayerPrefs.GetInt ("SPExpired", 0) == 0)
		{
			returnValue = true;
		}
		if (PlayerPrefs.GetInt ("starterPack2Bought", 0) == 0 && PlayerPrefs.GetInt ("SPExpired", 0) == 0)
		{
			returnValue = true;
		}
		if (PlayerPrefs.GetInt ("bundleBought", 0) == 0) 
		{
			returnValue = true;
		}
		if (offerID != null && offerID != string.Empty) 
		{
			returnValue = true;
		} 

		return returnValue;
	}

	/// <summary>
	/// On the first call ever it stores now and now + 7 days as ToBinary strings; later calls reuse
	/// them, so the window counts from the first run of this screen, not from each launch.
	/// </summary>
	void InitializeOffersTimer()
	{
		if (PlayerPrefs.GetInt ("StarterPackInitialized", 0) == 0) 
		{
			PlayerPrefs.SetInt ("StarterPackInitialized", 1);
			PlayerPrefs.SetString ("StarterPackFirstDayTime", DateTime.Now.ToBinary ().ToString ());
			PlayerPrefs.SetString ("StarterPackExpirationDayTime", DateTime.Now.AddDays (7).ToBinary ().ToString ());

			// Also records an offer start time if offers are enabled and Game.CheckForOffer
			// agrees.
			if (PlayerPrefs.GetInt ("OfferEnabled", 0) == 1 && Game.instance.CheckForOffer()) 
			{
				PlayerPrefs.SetString ("OfferDayTime", DateTime.Now.ToBinary ().ToString ());
			}
		} 

		// The label format depends on the time left. From 24 h up it shows days and hours and is
		// never refreshed; below that it shows hours and minutes, or minutes and seconds, and
		// Update keeps it current. For example, 30 h left shows 1 day 6 hours. An expiry already
		// in the past lands in the last branch, and the next Update marks it expired.
		long tempSP = Convert.ToInt64(PlayerPrefs.GetString ("StarterPackExpirationDayTime"));
		expirationDTSP = DateTime.FromBinary (tempSP);
		availableTSSP = expirationDTSP - DateTime.Now;

		days = BxAds.GetInstance().GetLanguageValue ("lblDays");
		hours = BxAds.GetInstance().GetLanguageValue ("lblHours");
		minutes = BxAds.GetInstance().GetLanguageValue ("lblMinutes");
		seconds = BxAds.GetInstance().GetLanguageValue ("lblSeconds");

		if(availableTSSP.TotalHours >= 24)
		{
			Starter1Text.text = availableTSSP.Days.ToString () + days + " " + availableTSSP.Hours.ToString () + hours + " ";
			Starter2Text.text = availableTSSP.Days.ToString () + days + " " + availableTSSP.Hours.ToString () + hours + " ";
		}
		else if(availableTSSP.TotalMinutes >= 60)
		{
			Starter1Text.text = availableTSSP.Hours.ToString () + hours + " " + availableTSSP.Minutes.ToString () + minutes + " ";
			Starter2Text.text = availableTSSP.Hours.ToString () + hours + " " + availableTSSP.Minutes.ToString () + minutes + " ";
			updateSPOfferTime = true;
		}
		else
		{
			Starter1Text.text = availableTSSP.Minutes.ToString () + minutes + " " + availableTSSP.Seconds.ToString () + seconds + " ";
			Starter2Text.text = availableTSSP.Minutes.ToString () + minutes + " " + availableTSSP.Seconds.ToString () + seconds + " ";
			updateSPOfferTime = true;
		}
	}

	/// <summary>
	/// Escape closes the topmost popup in a fixed priority order and leaves the store only when no
	/// popup is open.
	/// </summary>
	void Update()
	{
		if(inputActive && Input.GetKeyDown(KeyCode.Escape))
		{
			if(confirm.activeSelf)
			{
				AcceptConfirmOnClick();
			}
			else if (_guiNoEnought.activeSelf) 
			{
				_guiNoEnought.SetActive (false);
				_guiStore.SetActive (true);
			} 
			else if (_guiConfirmProduct.activeSelf) 
			{
				_guiConfirmProduct.SetActive (false);
				_guiStore.SetActive (true);
			} 
			else if (noVideoAvailable.activeSelf) 
			{
				noVideoAvailable.SetActive (false);
				_guiStore.SetActive (true);
				RewardedButton.SetActive (true);
			} 
			else
			{
				btn_backOnClick();
			}
		}

		if(loadingpopup.activeSelf)
		{
			// Spins the loading wheel at 180 degrees per second while the price popup is up.
			loadingWeel.transform.Rotate(Vector3.back * 180 * Time.deltaTime);
		}

		// No 24-hour branch is needed here, because this flag is set only once less than 24 hours
		// remain.
		if (updateSPOfferTime) 
		{
			availableTSSP = expirationDTSP - DateTime.Now;

			if (availableTSSP.TotalMinutes >= 60) 
			{
				Starter1Text.text = availableTSSP.Hours.ToString () + hours + " " + availableTSSP.Minutes.ToString () + minutes + " ";
				Starter2Text.text = availableTSSP.Hours.ToString () + hours + " " + availableTSSP.Minutes.ToString () + minutes + " ";
			
			}
			else if (availableTSSP.TotalSeconds > 0)
			{
				Starter1Text.text = availableTSSP.Minutes.ToString () + minutes + " " + availableTSSP.Seconds.ToString () + seconds + " ";
				Starter2Text.text = availableTSSP.Minutes.ToString () + minutes + " " + availableTSSP.Seconds.ToString () + seconds + " ";
				updateSPOfferTime = true;
			}
			else
			{
				// At zero the expiry is saved, the view switches to power-ups, and
				// SetGuiActive(true) runs again so that the offers tab is hidden.
				updateSPOfferTime = false;
				PlayerPrefs.SetInt ("SPExpired", 1);
				btn_powerupsOnClick ();
				SetGuiActive (true);
			}
		}
	}

	/// <summary>
	/// On resume, the click handler of the visible section runs again to re-lay out and refresh its
	/// contents.
	/// </summary>
	void OnApplicationPause(bool pauseStatus) 
	{
		if (pauseStatus == false)
		{
			if(Offers.activeSelf)
			{
				btn_OffersOnClick();
			}
			else if(Store.activeSelf)
			{
				btn_storeOnClick();
			}
			else
			{
				btn_powerupsOnClick();
			}
		}
	}

#region Button methods


	void btn_moneyOnClick()
	{
		AudioController.instance.PlayButtonSound();
		ZombieStore.instance.TestGiveMoney();
	}

	/// <summary>
	/// Cash packs are bought for real money, and OnPurchaseSuccess handles the result for every
	/// in-app product.
	/// </summary>
	void btn_buy_pack1OnClick()
	{
		AudioController.instance.PlayButtonSound();
		ZombieStore.instance.BuyInapp("cashPack1", OnPurchaseSuccess);
	}

	void btn_buy_pack2OnClick()
	{
		AudioController.instance.PlayButtonSound();
		ZombieStore.instance.BuyInapp("cashPack2", OnPurchaseSuccess);
	}

	void btn_buy_pack3OnClick()
	{
		AudioController.instance.PlayButtonSound();
		ZombieStore.instance.BuyInapp("cashPack3", OnPurchaseSuccess);
	}

	void btn_buy_pack4OnClick()
	{
		AudioController.instance.PlayButtonSound();
		ZombieStore.instance.BuyInapp("cashPack4", OnPurchaseSuccess);
	}

	void btn_buy_pack5OnClick()
	{
		AudioController.instance.PlayButtonSound();
		ZombieStore.instance.BuyInapp("cashPack5", OnPurchaseSuccess);
	}

	void btn_buy_pack6OnClick()
	{
		AudioController.instance.PlayButtonSound();
		ZombieStore.instance.BuyInapp("cashPack6", OnPurchaseSuccess);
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

	/// <summary>
	/// Buys whatever id offerID held when the button was clicked.
	/// </summary>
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

	/// <summary>
	/// Sets the unit price before building the transaction, so the quantity tier decides the price
	/// per unit; the confirm popup then shows price times quantity, here 3000 * 1 = 3000.
	/// </summary>
	void btn_repair1OnClick()
	{
		AudioController.instance.PlayButtonSound();
		ZombieStore.instance.FindZombieProduct("repairKit").Price = 3000;
		Market.TransactionVirtual transaction = ZombieStore.instance.BuyZombieProduct("repairKit", 1, false);
		// A null transaction skips the popup and leaves currentTransaction as it was.
		if(transaction != null)
		{
			currentTransaction = transaction;
			_EventCategory = "Power-Ups";
			_EventAction = "Purchased";
			_EventLabel = "Repair Kit 1";
			ShowGUIConfirm(true);
		}
	}
	
	/// <summary>
	/// Five kits at 2700 each: the confirm popup shows 13500.
	/// </summary>
	void btn_repair5OnClick()
	{
		AudioController.instance.PlayButtonSound();
		ZombieStore.instance.FindZombieProduct("repairKit").Price = 2700;
		Market.TransactionVirtual transaction = ZombieStore.instance.BuyZombieProduct("repairKit", 5, false);
		if(transaction != null)
		{
			currentTransaction = transaction;
			_EventCategory = "Power-Ups";
			_EventAction = "Purchased";
			_EventLabel = "Repair Kit 5";
			ShowGUIConfirm(true);
		}		
	}
	
	/// <summary>
	/// Fifteen kits at 2550 each: 38250.
	/// </summary>
	void btn_repair15OnClick()
	{
		AudioController.instance.PlayButtonSound();
		ZombieStore.instance.FindZombieProduct("repairKit").Price = 2550;
		Market.TransactionVirtual transaction = ZombieStore.instance.BuyZombieProduct("repairKit", 15, false);
		if(transaction != null)
		{
			currentTransaction = transaction;
			_EventCategory = "Power-Ups";
			_EventAction = "Purchased";
			_EventLabel = "Repair Kit 15";
			ShowGUIConfirm(true);
		}
	}

	/// <summary>
	/// The rewarded button is hidden first. Input is blocked and _videoCash is set, so
	/// onAdRewardedClosed restores input and pays out. With no ad available or the property
	/// switched off, the no-video popup replaces the store.
	/// </summary>
	void btn_moneyVideoOnClick ()
	{
		AudioController.instance.PlayButtonSound();
		RewardedButton.SetActive (false);
		if (BxAds.GetInstance().IsRewardedAdAvailableToShow () && BxAds.GetInstance().GetIntProperty("adStoreEnabled", 1) == 1) 
		{
			inputActive = false;
			_videoCash = true;
			BxAds.GetInstance().SetAdReward(5000);
			BxAds.GetInstance().ShowRewardedAd ("");
		} 
		else 
		{			
			_guiStore.SetActive (false);
			noVideoAvailable.SetActive (true);
		}
	}

	/// <summary>
	/// Same two-step flow for pulses: one at 2000.
	/// </summary>
	void btn_tesla1OnClick()
	{
		AudioController.instance.PlayButtonSound();
		ZombieStore.instance.FindZombieProduct("pulse").Price = 2000;
		Market.TransactionVirtual transaction = ZombieStore.instance.BuyZombieProduct("pulse", 1, false);
		if(transaction != null)
		{
			currentTransaction = transaction;
			_EventCategory = "Power-Ups";
			_EventAction = "Purchased";
			_EventLabel = "Tesla Pulse 1";
			ShowGUIConfirm(true);
		}
	}
	
	/// <summary>
	/// Ten pulses at 1800 each: 18000.
	/// </summary>
	void btn_tesla10OnClick()
	{
		AudioController.instance.PlayButtonSound();
		ZombieStore.instance.FindZombieProduct("pulse").Price = 1800;
		Market.TransactionVirtual transaction = ZombieStore.instance.BuyZombieProduct("pulse", 10, false);
		if(transaction != null)
		{
			currentTransaction = transaction;
			_EventCategory = "Power-Ups";
			_EventAction = "Purchased";
			_EventLabel = "Tesla Pulse 10";
			ShowGUIConfirm(true);
		}
	}
	
	/// <summary>
	/// Twenty pulses at 1700 each: 34000.
	/// </summary>
	void btn_tesla20OnClick()
	{
		AudioController.instance.PlayButtonSound();
		ZombieStore.instance.FindZombieProduct("pulse").Price = 1700;
		Market.TransactionVirtual transaction = ZombieStore.instance.BuyZombieProduct("pulse", 20, false);
		if(transaction != null)
		{
			currentTransaction = transaction;
			_EventCategory = "Power-Ups";
			_EventAction = "Purchased";
			_EventLabel = "Tesla Pulse 20";
			ShowGUIConfirm(true);
		}
	}

	void btn_remove_adsOnClick()
	{
		AudioController.instance.PlayButtonSound();
		ZombieStore.instance.BuyInapp("removeAds", OnPurchaseSuccess);
	}

	/// <summary>
	/// Closes the no-video popup and shows the rewarded button again, as Escape does in Update.
	/// </summary>
	void AcceptRewardFailedOnClick()
	{
		AudioController.instance.PlayButtonSound();
		noVideoAvailable.SetActive (false);
		_guiStore.SetActive (true);
		RewardedButton.SetActive (true);
	}

	/// <summary>
	/// Turning PowerUps off and on makes Unity run its disable and enable callbacks again, even
	/// when it was already active.
	/// </summary>
	void btn_powerupsOnClick()
	{
        PowerUps.SetActive (false);
        PowerUps.SetActive (true);
        // The selected tab button goes to z -0.5 and the other two to 0.5.
        Vector3 tempPosition = PowerUpButton.transform.localPosition;
		tempPosition.z = -0.5f;
		PowerUpButton.transform.localPosition = tempPosition;

		Store.SetActive (false);
		Offers.SetActive (false);

		tempPosition = StoreButton.transform.localPosition;
		tempPosition.z = 0.5f;
		StoreButton.transform.localPosition = tempPosition;

		tempPosition = OffersButton.transform.localPosition;
		tempPosition.z = 0.5f;
		OffersButton.transform.localPosition = tempPosition;

		if (CheckForOfferProducts ())
		{
			OffersButton.SetActive (true);
		} 
		else 
		{
			OffersButton.SetActive (false);
		}

		// Snaps the anchor of the section now shown and updates the arrow buttons.
		ScrollAreaOnPointerUp ();

		_availableMedkit = (int)Market.Store.Current.FindProduct ("repairKit").Quantity;
		_availablePulses = (int)Market.Store.Current.FindProduct ("pulse").Quantity;
		medkits.text = _availableMedkit.ToString ();
		pulses.text = _availablePulses.ToString ();
		AnalyticsController.instance.SendScreen("PowerUps");
	}

	/// <summary>
	/// Offers stays inactive while prices are queried again and the cards are re-laid out, then it
	/// is shown again.
	/// </summary>
	void btn_OffersOnClick()
	{
		Offers.SetActive (false);

		StartCoroutine (ShowProductDetailsAsync ());
		OrderOfferProducts ();

		Offers.SetActive (true);

		Vector3 tempPosition = OffersButton.transform.localPosition;
		tempPosition.z = -0.5f;
		OffersButton.transform.localPosition = tempPosition;

		Store.SetActive (false);
		PowerUps.SetActive (false);

		tempPosition = StoreButton.transform.localPosition;
		tempPosition.z = 0.5f;
		StoreButton.transform.localPosition = tempPosition;

		tempPosition = PowerUpButton.transform.localPosition;
		tempPosition.z = 0.5f;
		PowerUpButton.transform.localPosition = tempPosition;

		ScrollAreaOnPointerUp ();
		AnalyticsController.instance.SendScreen("Promotions");
	}

	void btn_storeOnClick()
	{
		Store.SetActive (false);

		// The player-stat lookup calls back OrderStoreProducts with the spender type.
		StartCoroutine (ShowProductDetailsAsync ());
		GooglePlayServicesHandler.Instance.PlayerStats.GetPlayerStatType (OrderStoreProducts);

		Store.SetActive (true);

		Vector3 tempPosition = PowerUpButton.transform.localPosition;
		tempPosition.z = 0.5f;
		PowerUpButton.transform.localPosition = tempPosition;

		PowerUps.SetActive (false);
		Offers.SetActive(false);

		tempPosition = StoreButton.transform.localPosition;
		tempPosition.z = -0.5f;
		StoreButton.transform.localPosition = tempPosition;

		tempPosition = OffersButton.transform.localPosition;
		tempPosition.z = 0.5f;
		OffersButton.transform.localPosition = tempPosition;

		ScrollAreaOnPointerUp ();

		if (CheckForOfferProducts ())
		{
			OffersButton.SetActive (true);
		} 
		else 
		{
			OffersButton.SetActive (false);
		}

		// UpdateText restores the localized template before string.Format inserts coinsForVideo
		// with thousands separators, for example 5000 as 5,000 in an English culture; without it,
		// a second pass would find no placeholder left.
		MultilanguageTextMesh ml = videoReward.GetComponentInChildren<MultilanguageTextMesh> ();
		if(ml != null)
		{
			ml.UpdateText();
			ml.text.text = string.Format(ml.text.text, Configuration.Instance.coinsForVideo.ToString("N0", Configuration.Instance.currentCulture));
			videoReward.GetComponent<SetRenderQueue> ().SetProperties ();
		}
		AnalyticsController.instance.SendScreen("Store");
	}

	/// <summary>
	/// Closes the purchase-done popup and returns to the store.
	/// </summary>
	void AcceptConfirmOnClick()
	{
		confirm.SetActive(false);
		_guiStore.SetActive (true);
	}

	/// <summary>
	/// Handles every real-money purchase: refreshes counts, logs the purchase, shows the done popup
	/// and updates remove-ads visibility before applying per-product effects. For packs,
	/// btn_powerupsOnClick refreshes the counts again after the contents are given.
	/// </summary>
	public void OnPurchaseSuccess(ITransaction transaction)
	{
		if (transaction.Product.Id == "starterPack1" || transaction.Product.Id == "starterPack2" || transaction.Product.Id == "bundlePack")
		{
			_availableMedkit = (int)Market.Store.Current.FindProduct ("repairKit").Quantity;
			_availablePulses = (int)Market.Store.Current.FindProduct ("pulse").Quantity;
			medkits.text = _availableMedkit.ToString ();
			pulses.text = _availablePulses.ToString ();
		}

		AnalyticsController.instance.SaveEvent ("IAP", "Purchased", transaction.Product.Id, 1);
		
		confirm.SetActive (true);
		_guiStore.SetActive (false);

		removeAdsButton.SetActive (!ZombieStore.instance.FindProduct ("removeAds").IsBought ());
		removeAdsText.SetActive (!ZombieStore.instance.FindProduct ("removeAds").IsBought ());

		// Starter packs and the bundle hand out their contents, save their bought flag and switch
		// to power-ups; the starter packs also cancel their notification.
		if (transaction.Product.Id == "starterPack1") 
		{
			NotificationSchedduler.instance.RemoveStarterPackNotification ();
			ZombieStore.instance.GiveStarterPack1Products ();
			PlayerPrefs.SetInt ("starterPack1Bought", 1);
            PlayerPrefs.SetInt("starterPackBought", 1);

            btn_powerupsOnClick();
		}

		if (transaction.Product.Id == "starterPack2") 
		{
			NotificationSchedduler.instance.RemoveStarterPackNotification ();
			ZombieStore.instance.GiveStarterPack2Products ();
			PlayerPrefs.SetInt ("starterPack2Bought", 1);
            PlayerPrefs.SetInt("starterPackBought", 1);

            btn_powerupsOnClick();
		}

		if (transaction.Product.Id == "bundlePack") 
		{
			ZombieStore.instance.GiveBundlePackProducts ();
			PlayerPrefs.SetInt ("bundleBought", 1);

			btn_powerupsOnClick();
		}

		// Matches the push offer against offerID as it stands now; the offer is reported as bought
		// and the view moves to the cash section.
		if (transaction.Product.Id == offerID) 
		{
			PushesManager.Instance.BuyIAPOffer (offerID);

			btn_storeOnClick ();
		}
	}

	/// <summary>
	/// From car selection it goes back through that controller; otherwise it calls checkTesla on
	/// any car and steps back one GUI.
	/// </summary>
	void btn_backOnClick()
	{
		AudioController.instance.PlayButtonSound();
		CarSelectionController tempController = FindObjectOfType<CarSelectionController>();
		if(tempController)
		{
			GuiManager.instance.ChangeGUIBack(tempController.HideGUIConfirm);

			tempController.AcceptYourMediocrityOnClick();
		}
		else
		{	
			CarController car = FindObjectOfType<CarController>();
			if(car)
			{
				car.checkTesla();	
			}
			GuiManager.instance.ChangeGUIBack();
		}
	}

	public void HideGUIConfirm()
	{
		ShowGUIConfirm (false);
	}

	/// <summary>
	/// Builds the confirm text from the 'lblConfirm' template: '#' becomes price * quantity with
	/// group separators, and '$' becomes an inline icon tag chosen by the product's currency.
	/// currentTransaction must be set when value is true.
	/// </summary>
	private void ShowGUIConfirm(bool value)
	{
		if(value)
		{
			string tempText = BxAds.GetInstance().GetLanguageValue ("lblConfirm");
			_guiConfirmText.ResizeText ();
			_guiConfirmText.SetFont ();
			// For example, 5 repair kits at 2700 give 13500, shown with the culture's group
			// separator.
			int tempValue = (int)currentTransaction.Price * (int)currentTransaction.Quantity;

			// Language index 3 formats with the "es" culture; every other index uses
			// Configuration's current culture.
			if (Configuration.Instance.currentLanguage == 3) 
			{
				System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CreateSpecificCulture("es");
				tempText = tempText.Replace ("#", tempValue.ToString("n0", culture));
			} 
			else 
			{
				tempText = tempText.Replace ("#", tempValue.ToString("n0", Configuration.Instance.currentCulture));
			}

			if ((currentTransaction.Product as ZombieProduct).CurrencyId == "GiftBox") 
			{
				tempText = tempText.Replace ("$", "<quad material=1 size=100  x=-.15 y=-.17 width=0.68 height=1.0 />");
			}
			else
			{
				tempText = tempText.Replace ("$", "<quad material=1 size=00  x=.66 y=1.4 width=.76 height=.45 />");
			}

			_guiConfirmText.text.text = tempText;
			_guiConfirmProduct.SetActive (true);
			_guiStore.SetActive (false);
		}
		else
		{
			// Hiding the popup drops the pending transaction.
			currentTransaction = null;
			_guiConfirmProduct.SetActive (false);
			_guiStore.SetActive (true);
		}
	}

	/// <summary>
	/// Checks the currency stock against price * quantity again before spending, and sends
	/// analytics only if BuyTransactionVirtual returns true. With too little stock the not-enough
	/// popup opens, and currentTransaction stays until AcceptNotEnoughOnClick clears it.
	/// </summary>
	void AcceptProductTransactionOnClick()
	{
		AudioController.instance.PlayButtonSound();

		string currencyID = ZombieStore.instance.FindZombieProduct(currentTransaction.Product.Id).CurrencyId;

		if(ZombieStore.instance.FindCurrency(currencyID).Stock >= (currentTransaction.Price * currentTransaction.Quantity))
		{
			if(ZombieStore.instance.BuyTransactionVirtual(currentTransaction))
			{
				AnalyticsController.instance.SaveEvent (_EventCategory, _EventAction, _EventLabel, 1);
			}
			ShowGUIConfirm(false);
			_EventCategory = string.Empty;
			_EventAction = string.Empty;
			_EventLabel = string.Empty;
		}
		else
		{
			_guiConfirmProduct.SetActive (false);
			_guiNoEnought.SetActive (true);
			_EventCategory = string.Empty;
			_EventAction = string.Empty;
			_EventLabel = string.Empty;
		}

		// Counts are refreshed on both paths.
		_availableMedkit = (int)Market.Store.Current.FindProduct ("repairKit").Quantity;
		_availablePulses = (int)Market.Store.Current.FindProduct ("pulse").Quantity;
		medkits.text = _availableMedkit.ToString ();
		pulses.text = _availablePulses.ToString ();
	}

	void CancelProductTransactionOnClick()
	{
		AudioController.instance.PlayButtonSound();
		_EventCategory = string.Empty;
		_EventAction = string.Empty;
		_EventLabel = string.Empty;
		currentTransaction = null;
		ShowGUIConfirm(false);
	}

	/// <summary>
	/// ShowGUIConfirm(false) also clears the pending transaction and shows the store again.
	/// </summary>
	void AcceptNotEnoughOnClick()
	{
		AudioController.instance.PlayButtonSound();
		_guiNoEnought.SetActive (false);
		_guiStore.SetActive (true);

		ShowGUIConfirm(false);
	}

#endregion

#region Scroll Area

	/// <summary>
	/// Moves the active anchor with the drag and ignores moves of 1 or less. The drag is scaled by
	/// 0.015 for power-ups and store and by 0.03 for offers, so a 100-unit drag moves the store 1.5
	/// units; the result is clamped to [limit, 0].
	/// </summary>
	void ScrollAreaOnPointerHold(DragEventArgs pointerDrag)
	{
		if(Mathf.Abs(pointerDrag.deltaPosition.x) <= 1)
		{
			return;	
		}

		float delta = pointerDrag.deltaPosition.x;
		if(PowerUps.activeSelf || Store.activeSelf)
		{
			delta *= 0.015f;

		}
		else
		{
			delta *= 0.03f;	
		}

		float posLimit = 0;

		GameObject anchor;
		if(Store.activeSelf)
		{
			anchor = StoreAnchor;
			posLimit = StoreLimit;
		}
		else if(PowerUps.activeSelf)
		{
			anchor = PowerUpsAnchor;
			posLimit = PowerUpsLimit;
		}
		else
		{
			anchor = OffersAnchor;
			posLimit = OffersLimit;
		}

		Vector3 tempPos = anchor.transform.localPosition + Vector3.right * delta;
		tempPos.x = Mathf.Clamp(tempPos.x, posLimit, 0);
		anchor.transform.localPosition = tempPos;
		// A drag re-enables the arrow buttons.
		touchEnabled = true;
	}
	
	/// <summary>
	/// Snaps the active anchor to a whole step (2 for power-ups, the absolute multiplier
	/// otherwise), sets arrow visibility and tweens the anchor there.
	/// </summary>
	void ScrollAreaOnPointerUp()
	{
		if (!activeSelf)
			return;
        
        GameObject anchor;
		if(Store.activeSelf)
		{
			anchor = StoreAnchor;	
		}
		else if(PowerUps.activeSelf)
		{
			anchor = PowerUpsAnchor;
		}
		else
		{
			anchor = OffersAnchor;
		}

		Vector3 tempPos = anchor.transform.localPosition;
		float posX = tempPos.x;
		float tempPosX = Mathf.Abs(posX);

		_btnLeft.SetActive (true);
		_btnRight.SetActive (true);

		float posLimit = 0;
		float mod = 0;

		if(PowerUps.activeSelf)
		{
			// tempPosX becomes the part of |x| past the last whole step, rounded to 0 or to a full
			// step; posX is rounded toward 0 to a step and that part is subtracted. For example, x
			// = -3.4 gives 1.4, which becomes 2, then Ceil(-1.7) * 2 = -2, then -4; x = -2.6 gives
			// -2.
			posLimit = PowerUpsLimit;
			while(tempPosX > 2) tempPosX -= 2;
			if(tempPosX >= 1) 
			{
				tempPosX = 2;
			}
			else 
			{ 
				tempPosX = 0;
			}

			if (posX < 0) 
			{
				posX = Mathf.Ceil (posX / 2) * 2;
			} 
			else 
			{
				posX = 0;
			}
			
			// At or beyond the limit no extra step is taken.
			if (posX > posLimit) 
			{
				posX -= tempPosX;
			}

			// The left arrow is hidden at the start and the right arrow at or past the limit.
			if (posX == 0) 
			{
				_btnLeft.SetActive (false);
			} 
			else if (posX <= posLimit) 
			{ 
				_btnRight.SetActive (false);
			}
			
		}
		else if(Store.activeSelf)
		{
			// Same snapping with the store step |StoreLimitMultiplier|, which is 2 by default.
			posLimit = StoreLimit;
			mod = Mathf.Abs (StoreLimitMultiplier);
			while(tempPosX > mod) tempPosX -= mod;
			if(tempPosX >= mod / 2) 
			{
				tempPosX = mod;
			}
			else 
			{ 
				tempPosX = 0;
			}
			
			if (posX < 0) 
			{
				posX = Mathf.Ceil (posX / mod) * mod;
			} 
			else 
			{
				posX = 0;
			}
			
			if (posX > posLimit) 
			{
				posX -= tempPosX;
			}
			
			if (posX == 0) 
			{
				_btnLeft.SetActive (false);
			} 
			else if (posX <= posLimit) 
			{ 
				_btnRight.SetActive (false);
			}

		}
		else
		{
			// Offers snap by |OffersLimitMultiplier|, 6 by default: x = -8 leaves 2, which is
			// under 3, so it snaps to -6.
			posLimit = OffersLimit;
			mod = Mathf.Abs (OffersLimitMultiplier);
			while(tempPosX > mod) tempPosX -= mod;
			if(tempPosX >= mod / 2) 
			{
				tempPosX = mod;
			}
			else 
			{ 
				tempPosX = 0;
			}
			
			if (posX < 0) 
			{
				posX = Mathf.Ceil (posX / mod) * mod;
			} 
			else 
			{
				posX = 0;
			}
			
			if (posX > posLimit) 
			{
				posX -= tempPosX;
			}
			
			if (posX == 0) 
			{
				_btnLeft.SetActive (false);
			} 
			else if (posX <= posLimit) 
			{ 
				_btnRight.SetActive (false);
			}
		}

		// A tween already in flight is stopped, so only one writes the anchor.
		if (moveRoutine != null)
			StopCoroutine(moveRoutine);
		moveRoutine = StartCoroutine(MoveToFixedPosition(anchor, posX, 1f));
	}

	/// <summary>
	/// Eases the x of the object from its current value to _targetPosition. Each frame, time drops
	/// by 5 * deltaTime and serves as the Lerp weight toward the start; Mathf.Lerp clamps that
	/// weight to [0, 1]. With _time 1 the move takes about 0.2 s; with 2 it holds about 0.2 s, then
	/// moves for 0.2 s. The last frame lands exactly on the target, and then touchEnabled is
	/// restored.
	/// </summary>
	IEnumerator MoveToFixedPosition(GameObject _objectToMove, float _targetPosition, float _time = 1.0f)
	{
		float time = _time;
		float initialPosition = _objectToMove.transform.localPosition.x;

		while(time > 0.0f)
		{
			time -= (Time.deltaTime * 5);
			
			_objectToMove.transform.localPosition = new Vector3(Mathf.Lerp(_targetPosition, initialPosition, time), _objectToMove.transform.localPosition.y, _objectToMove.transform.localPosition.z);
			
			yield return null;
		}
		touchEnabled = true;
	}

	/// <summary>
	/// Scrolls the active section 6 units toward its start, clamped to [limit, 0]; only the left
	/// arrow is checked here.
	/// </summary>
	void btn_leftOnClick()
	{
		if (touchEnabled) 
		{
			GameObject anchor;
			float posLimit = 0;

			if(Store.activeSelf)
			{
				anchor = StoreAnchor;
				posLimit = StoreLimit;	
			}
			else if(PowerUps.activeSelf)
			{
				anchor = PowerUpsAnchor;
				posLimit = PowerUpsLimit;
			}
			else
			{
				anchor = OffersAnchor;
				posLimit = OffersLimit;
			}

			float posX = anchor.transform.localPosition.x;

			posX += 6f;

			posX = Mathf.Clamp (posX, posLimit, 0);
			
			_btnLeft.SetActive (true);
			_btnRight.SetActive (true);

			if (posX == 0) 
			{
				_btnLeft.SetActive (false);
			} 

			if (moveRoutine != null)
				StopCoroutine(moveRoutine);
			moveRoutine = StartCoroutine(MoveToFixedPosition(anchor, posX, 2f));
		}
		// Cleared even when the click was ignored; it comes back when a tween ends or a drag
		// happens.
		touchEnabled = false;
	}
	
	/// <summary>
	/// Mirror of btn_leftOnClick: moves 6 units toward the limit and hides the right arrow on
	/// reaching it.
	/// </summary>
	void btn_rightOnClick()
	{
		if (touchEnabled) 
		{
			GameObject anchor;
			float posLimit = 0;

			if(Store.activeSelf)
			{
				anchor = StoreAnchor;
				posLimit = StoreLimit;	
			}
			else if(PowerUps.activeSelf)
			{
				anchor = PowerUpsAnchor;
				posLimit = PowerUpsLimit;
			}
			else
			{
				anchor = OffersAnchor;
				posLimit = OffersLimit;
			}
			float posX = anchor.transform.localPosition.x;
			posX -= 6f;

			posX = Mathf.Clamp (posX, posLimit, 0);
			
			_btnLeft.SetActive (true);
			_btnRight.SetActive (true);
			
			if (posX == posLimit) 
			{
				_btnRight.SetActive (false);
			} 

			if (moveRoutine != null)
				StopCoroutine(moveRoutine);
			moveRoutine = StartCoroutine(MoveToFixedPosition(anchor, posX, 2f));
		}
		touchEnabled = false;
	}
#endregion

	/// <summary>
	/// Of the ad-close callbacks, only the rewarded one does anything in this screen.
	/// </summary>
	public void onAdLoadClosed ()
	{
		
	}
	
	public void onAdWinClosed ()
	{

	}
	
	public void onAdLoseClosed ()
	{

	}
	public void onAdExitClosed ()
	{
		
	}
	
	/// <summary>
	/// Input is restored after any rewarded close, but the payout or the no-video popup happens
	/// only for a video started from the store. On success the player gets coinsForVideo of the
	/// "Cash" currency.
	/// </summary>
	public void onAdRewardedClosed (bool success)
	{
		inputActive = true;
		if (_videoCash) 
		{
			if(success)
			{
				confirm.SetActive(true);
				_guiStore.SetActive (false);
				
				_videoCash = false;
				RewardedButton.SetActive (true);
                ZombieStore.instance.Give(ZombieStore.instance.FindCurrency("Cash"), Configuration.Instance.coinsForVideo);
			}
			else 
			{
				_videoCash = false;
				RewardedButton.SetActive (true);

				_guiStore.SetActive (false);
				noVideoAvailable.SetActive (true);
			}
		}
	}
}
