/*
 * Drives the store screen, the message and daily-gift popups and the starter-pack popup through
 * Send, whose strings give an object path, a method and its arguments. It checks what a player
 * sees: texts, active flags, slot positions, PlayerPrefs, cash and owned counts. State comes from
 * PlayerPrefs set before a screen opens and from the StoreOpenIAB fake, whose answerPaid decides
 * whether a purchase is paid. Countdowns run on the real clock, so the expiry tests sleep rather
 * than only run frames.
 */
using System;
using System.Threading;
using Market;
using UnityEngine;
using Xunit;

public class ScreenTests : SceneTest
{
	/// <summary>
	/// Shows the store and lets ten frames pass before the tests read it.
	/// </summary>
	private static void OpenStore()
	{
		Send("StoreScreen SetGuiActive true");
		Frames(10);
	}

	[Fact]
	public void MessagePopupRunsItsCallbacksAndGivesTheScreenUnderItsInput()
	{
		GuiBehaviour menu = Scene.Get<GuiBehaviour>("Menu");
		GUIPopup popup = Scene.Get<GUIPopup>("Popup");
		int accepted = 0;
		int cancelled = 0;
		popup.ShowPopup("popupExit", true, delegate { accepted++; }, delegate { cancelled++; });
		Assert.Equal("Exit the game?", Text("Popup/textMesh"));
		Assert.True(Active("Popup/acceptButton") && Active("Popup/cancelButton"));
		Assert.Equal(Scene.Find("Popup/leftButtonPos").transform.localPosition, Scene.Find("Popup/acceptButton").transform.localPosition);
		Assert.Equal(Scene.Find("Popup/rightButtonPos").transform.localPosition, Scene.Find("Popup/cancelButton").transform.localPosition);
		// While the popup is up the menu under it takes no input; accepting runs only the accept
		// callback, hides the popup and gives input back.
		Assert.False(menu.inputActive);
		Send("Popup AcceptPopupButtonOnClick");
		Assert.Equal(1, accepted);
		Assert.False(Active("Popup"));
		Assert.True(menu.inputActive);

		popup.ShowPopup("popupExit", true, delegate { accepted++; }, delegate { cancelled++; });
		// Escape on a two-button popup cancels; on the single-button popup below it accepts
		// instead, so accepted reaches 2 while cancelled stays 1.
		Escape();
		Assert.Equal(1, cancelled);
		popup.ShowPopup("popupNoConnection", false, delegate { accepted++; }, delegate { cancelled++; });
		Assert.False(Active("Popup/cancelButton"));
		Assert.Equal(Scene.Find("Popup/singleButtonPos").transform.localPosition, Scene.Find("Popup/acceptButton").transform.localPosition);
		Escape();
		Assert.Equal(2, accepted);
		Assert.Equal(1, cancelled);
		Assert.True(menu.inputActive);
		popup.ShowPopup("popupExit");
		popup.HidePopup();
		Assert.False(Active("Popup"));
	}

	[Fact]
	public void DailyGiftShowsTheDaysRewardsThenTheFiveDays()
	{
		// Day 3's rewards are 5 med kits, 12 pulses and 10000 money, shown on the GiftMoney page.
		Send("Popup ShowPopup popupDailyGift 3");
		Assert.Equal("5", Text("Popup/_medKitsMesh"));
		Assert.Equal("12", Text("Popup/_pulsesMesh"));
		Assert.Equal("10000", Text("Popup/_moneyTextMesh"));
		Assert.True(Active("Popup/GiftMoney") && !Active("Popup/GiftList"));

		Send("Popup AcceptPopupButtonOnClick");
		Sprite[] status = (Sprite[])Scene.Value(Scene.Get<GUIPopup>("Popup"), "GiftStatus");
		Assert.True(Active("Popup") && Active("Popup/GiftList") && !Active("Popup/GiftMoney"));
		// Days before the given one use status sprite 0, day 3 uses sprite 1 and later days sprite
		// 2; the first two day labels are black and the rest red.
		int[] expected = { 0, 0, 1, 2, 2 };
		for (int i = 0; i < 5; ++i)
		{
			Assert.Same(status[expected[i]], Scene.Get<SpriteRenderer>("Popup/Gifts" + i).sprite);
			Assert.Equal(i < 2 ? Color.black : Color.red, Scene.Get<TextMesh>("Popup/DayText" + i).color);
			Assert.Equal((i + 1).ToString(), Text("Popup/DayText" + i));
		}
		Send("Popup AcceptPopupButtonOnClick");
		Assert.False(Active("Popup"));
	}

	[Fact]
	public void StoreShowsCountsAndPricesAndSwitchesTabs()
	{
		Store.Give("repairKit", 4);
		OpenStore();
		Assert.Equal("4", Text("StoreScreen/medkits"));
		Assert.Equal("0", Text("StoreScreen/pulses"));
		Assert.Equal("$0.99", Text("StoreScreen/btn_buy_pack1_text"));
		Assert.Equal("$4.99", Text("StoreScreen/btn_buy_starter1"));
		Assert.Equal("$6.99", Text("StoreScreen/bundlePriceText"));
		Assert.False(Active("StoreScreen/loadingpopup"));
		Assert.True(Active("StoreScreen/Offers"));
		Assert.StartsWith("6d 23h", Text("StoreScreen/Starter1Text"));

		// Each tab button shows its own panel and hides the others checked here.
		Send("StoreScreen btn_storeOnClick");
		Assert.True(Active("StoreScreen/Store") && !Active("StoreScreen/Offers") && !Active("StoreScreen/PowerUps"));
		Assert.Equal("Watch a video for 5,000 cash", Text("StoreScreen/videoReward/label"));
		Send("StoreScreen btn_powerupsOnClick");
		Assert.True(Active("StoreScreen/PowerUps") && !Active("StoreScreen/Store"));
	}

	[Fact]
	public void PowerUpIsBoughtAfterConfirmOnlyWithTheCash()
	{
		OpenStore();
		Send("StoreScreen btn_repair5OnClick");
		Assert.True(Active("StoreScreen/_guiConfirmProduct"));
		// repair5 costs 13,500, and the confirm text carries a TextMesh quad tag after the price;
		// with no cash, accepting opens the not-enough dialog and gives nothing.
		Assert.Equal("Buy for 13,500 <quad material=1 size=00  x=.66 y=1.4 width=.76 height=.45 />?", Text("StoreScreen/_guiConfirmText"));
		Send("StoreScreen AcceptProductTransactionOnClick");
		Assert.True(Active("StoreScreen/_guiNoEnought"));
		Assert.Equal(0f, Owned("repairKit"));

		Send("StoreScreen AcceptNotEnoughOnClick");
		Store.TestGiveMoney();
		Send("StoreScreen btn_tesla10OnClick");
		Send("StoreScreen CancelProductTransactionOnClick");
		Assert.False(Active("StoreScreen/_guiConfirmProduct"));
		Assert.Equal(2000000f, Cash);

		Send("StoreScreen btn_repair5OnClick");
		Send("StoreScreen AcceptProductTransactionOnClick");
		// With money the purchase goes through: 2,000,000 minus 13,500 leaves 1,986,500, five kits
		// are owned and the store view returns.
		Assert.Equal(2000000f - 13500f, Cash);
		Assert.Equal(5f, Owned("repairKit"));
		Assert.Equal("5", Text("StoreScreen/medkits"));
		Assert.True(Active("StoreScreen/_guiStore") && !Active("StoreScreen/_guiConfirmProduct"));
	}

	[Fact]
	public void VideoGivesCoinsForVideoAndCashPacksAreAnsweredUnpaid()
	{
		OpenStore();
		// The video reward pays coinsForVideo, set here to 3000, and opens a confirm that Escape
		// closes.
		Configuration.Instance.coinsForVideo = 3000;
		Send("StoreScreen btn_moneyVideoOnClick");
		Assert.Equal(3000f, Cash);
		Assert.True(Active("StoreScreen/confirm"));
		Escape();
		Assert.False(Active("StoreScreen/confirm"));

		// With no rewarded ad the no-video notice shows; the cash pack, starter pack 2 and
		// remove-ads buys are left unpaid with answerPaid not set, so cash and ownership stay.
		BxAds.GetInstance().rewardedAdAvailable = false;
		Send("StoreScreen btn_moneyVideoOnClick");
		Assert.True(Active("StoreScreen/noVideoAvailable"));
		Send("StoreScreen btn_buy_pack1OnClick");
		Send("StoreScreen btn_starter2OnClick");
		Send("StoreScreen btn_remove_adsOnClick");
		Assert.Equal(3000f, Cash);
		Assert.Equal(0f, Owned("starterPack2") + Owned("removeAds"));
	}

	[Fact]
	public void PaidStarterPackGivesItsProductsAndMarksItBought()
	{
		OpenStore();
		Store.GetComponent<StoreOpenIAB>().answerPaid = true;
		Send("StoreScreen btn_starter1OnClick");
		// Starter pack 1 is marked bought and gives CarMustang2, 25 med kits and 70,000 cash, then
		// the PowerUps tab and its confirm are shown.
		Assert.Equal(1, PlayerPrefs.GetInt("starterPack1Bought"));
		Assert.Equal(1f, Owned("CarMustang2"));
		Assert.Equal("25", Text("StoreScreen/medkits"));
		Assert.True(Active("StoreScreen/PowerUps") && Active("StoreScreen/confirm"));
		Assert.Equal(70000f, Cash);
	}

	[Fact]
	public void PushedOfferShowsInTheStoreAndOffersTabs()
	{
		PlayerPrefs.SetString("IAPOffer", "offer3");
		OpenStore();
		Assert.True(Active("StoreScreen/offersOffer"));
		Assert.Equal("$1.99", Text("StoreScreen/offerPriceText"));
		Assert.Equal("375,000", Text("StoreScreen/offerValueTextBig"));
		Send("StoreScreen btn_storeOnClick");
		Assert.True(Active("StoreScreen/storeOffer"));
		// Slots sit 2 units apart from -2: the pushed offer takes the first and the video reward
		// moves to the next, at 0.
		Assert.Equal(-2f, Scene.Find("StoreScreen/storeOffer").transform.localPosition.x);
		Assert.Equal(0f, Scene.Find("StoreScreen/videoReward").transform.localPosition.x);

		Store.GetComponent<StoreOpenIAB>().answerPaid = true;
		Send("StoreScreen btn_buy_offerOnClick");
		// Two frames after the paid buy, offer3's 375,000 is credited and the pushed offer is
		// cleared and hidden.
		Frames(2);
		Assert.Equal(375000f, Cash);
		Assert.Equal(string.Empty, PushesManager.Instance.currentIAPOffer);
		Assert.False(Active("StoreScreen/storeOffer"));
	}

	[Fact]
	public void ProductOrderFollowsThePlayerType()
	{
		OpenStore();
		Send("StoreScreen btn_storeOnClick");
		Frames(2);
		// Without a player type the video reward leads at -2 and storeProducts5 is last at 10.
		Assert.Equal(-2f, Scene.Find("StoreScreen/videoReward").transform.localPosition.x);
		Assert.Equal(10f, Scene.Find("StoreScreen/storeProducts5").transform.localPosition.x);

		GooglePlayServicesHandler.Instance.PlayerStats.SetPlayerStatType(ePlayerStatType.lowNPSpenders);
		Send("StoreScreen btn_storeOnClick");
		// A low spender gets storeProducts5 first and the video last; a high spender gets
		// storeProducts2 first, then 1 at 6 and 0 at 8, just before the video at 10.
		Assert.Equal(-2f, Scene.Find("StoreScreen/storeProducts5").transform.localPosition.x);
		Assert.Equal(8f, Scene.Find("StoreScreen/storeProducts0").transform.localPosition.x);
		Assert.Equal(10f, Scene.Find("StoreScreen/videoReward").transform.localPosition.x);

		GooglePlayServicesHandler.Instance.PlayerStats.SetPlayerStatType(ePlayerStatType.highNPSpenders);
		Send("StoreScreen btn_storeOnClick");
		Assert.Equal(-2f, Scene.Find("StoreScreen/storeProducts2").transform.localPosition.x);
		Assert.Equal(6f, Scene.Find("StoreScreen/storeProducts1").transform.localPosition.x);
		Assert.Equal(8f, Scene.Find("StoreScreen/storeProducts0").transform.localPosition.x);
		Assert.Equal(10f, Scene.Find("StoreScreen/videoReward").transform.localPosition.x);
	}

	[Fact]
	public void DragScrollsAndSnapsToAPageAndArrowsStepAndHideAtTheEnds()
	{
		OpenStore();
		Send("StoreScreen btn_storeOnClick");
		Frames(15);
		Transform anchor = Scene.Find("StoreScreen/StoreAnchor").transform;
		// A drag of 1 at the start leaves the anchor at 0; a drag of -300 moves it to -4.5, and on
		// release it snaps to the page at -4 within fifteen frames.
		Send("StoreScreen ScrollAreaOnPointerHold 1");
		Assert.Equal(0f, anchor.localPosition.x);
		Send("StoreScreen ScrollAreaOnPointerHold -300");
		Assert.Equal(-4.5f, anchor.localPosition.x, 3);
		Send("StoreScreen ScrollAreaOnPointerUp");
		Frames(15);
		Assert.Equal(-4f, anchor.localPosition.x, 3);
		Assert.True(Active("StoreScreen/_btnLeft") && Active("StoreScreen/_btnRight"));

		Send("StoreScreen btn_rightOnClick");
		Send("StoreScreen btn_rightOnClick");
		Frames(25);
		// Pages are 4 units apart over 0 to -8: two right steps reach -8 and hide the right arrow,
		// two left steps return to 0 and hide the left.
		Assert.Equal(-8f, anchor.localPosition.x, 3);
		Assert.False(Active("StoreScreen/_btnRight"));
		Send("StoreScreen btn_leftOnClick");
		Frames(25);
		Send("StoreScreen btn_leftOnClick");
		Frames(25);
		Assert.Equal(0f, anchor.localPosition.x, 3);
		Assert.False(Active("StoreScreen/_btnLeft"));
		Assert.True(Active("StoreScreen/_btnRight"));
	}

	[Fact]
	public void StarterPackCountdownMarksThemExpiredAtZero()
	{
		PlayerPrefs.SetInt("StarterPackInitialized", 1);
		// The pack began 6.9 days ago and expires half a second from now, both stored as ToBinary
		// numbers, so the countdown shows 0m 0s.
		PlayerPrefs.SetString("StarterPackFirstDayTime", DateTime.Now.AddDays(-6.9).ToBinary().ToString());
		PlayerPrefs.SetString("StarterPackExpirationDayTime", DateTime.Now.AddSeconds(0.5).ToBinary().ToString());
		Load(true);
		OpenStore();
		Assert.Equal("0m 0s ", Text("StoreScreen/Starter2Text"));
		Assert.True(Active("StoreScreen/OffersButton"));
		// The sleep lets the real clock pass the expiry; two frames later SPExpired is set and the
		// store has switched to the PowerUps tab.
		Thread.Sleep(600);
		Frames(2);
		Assert.Equal(1, PlayerPrefs.GetInt("SPExpired"));
		Assert.True(Active("StoreScreen/PowerUps"));
		Send("StoreScreen btn_OffersOnClick");
		Assert.False(Active("StoreScreen/starterPack1") || Active("StoreScreen/starterPack2"));
		Assert.True(Active("StoreScreen/offersBundle"));

		// A first day eight days back is also treated as expired, already when the screen is
		// shown, before any frame.
		PlayerPrefs.SetString("StarterPackFirstDayTime", DateTime.Now.AddDays(-8).ToBinary().ToString());
		PlayerPrefs.SetInt("SPExpired", 0);
		Send("StoreScreen SetGuiActive true");
		Assert.Equal(1, PlayerPrefs.GetInt("SPExpired"));
	}

	[Fact]
	public void EscapeClosesTheTopDialogFirstThenGoesBack()
	{
		GuiBehaviour menu = Scene.Get<GuiBehaviour>("Menu");
		OpenStore();
		Assert.False(menu.inputActive);
		Send("StoreScreen btn_repair1OnClick");
		// The first Escape closes only the confirm dialog; the second closes the store, which is
		// gone twenty frames later, and the menu gets input back.
		Escape();
		Assert.False(Active("StoreScreen/_guiConfirmProduct"));
		Assert.True(Active("StoreScreen"));
		Escape();
		Frames(20);
		Assert.False(Active("StoreScreen"));
		Assert.True(menu.inputActive);
	}

	[Fact]
	public void BackFromTheStoreOpenedInCarSelectionReturnsThereAndClosesItsConfirm()
	{
		Send("CarSelectionController SetGuiActive true");
		Store.Give("pulse", 1);
		OpenStore();
		// Opened over car selection, the store starts on the Store tab with the power-up button
		// hidden, and back returns input to car selection with its confirm closed.
		Assert.True(Active("StoreScreen/Store"));
		Assert.False(Active("StoreScreen/PowerUpButton"));
		Send("StoreScreen btn_backOnClick");
		Frames(20);
		Assert.False(Active("StoreScreen"));
		Assert.False(Active("CarSelectionController/guiConfirm"));
		Assert.True(Scene.Get<CarSelectionController>("CarSelectionController").inputActive);
	}

	[Fact]
	public void StarterPackPopupShowsTheTimeLeftAndClosesWhenItRunsOut()
	{
		Send("StarterPack ShowPopup 1");
		Assert.True(Active("StarterPack/Starter1") && !Active("StarterPack/Starter2"));
		Assert.Equal("6d 23h ", Text("StarterPack/Starter1Text"));
		Frames(5);
		Assert.Equal("$4.99", Text("StarterPack/starter1price"));
		// Without answerPaid the purchase gives nothing and no confirm opens.
		Send("StarterPack btn_starter1OnClick");
		Assert.Equal(0f, Owned("starterPack1"));
		Assert.False(Active("StarterPack/confirm"));
		Escape();
		Frames(20);
		Assert.False(Active("StarterPack"));

		PlayerPrefs.SetString("StarterPackExpirationDayTime", DateTime.Now.AddSeconds(0.5).ToBinary().ToString());
		Send("StarterPack ShowPopup 2");
		Assert.Equal("0m 0s ", Text("StarterPack/Starter2Text"));
		Thread.Sleep(600);
		Frames(1);
		// One frame after the expiry passes, SPExpired is set and the popup takes no more input.
		Assert.Equal(1, PlayerPrefs.GetInt("SPExpired"));
		Assert.False(Scene.Get<StarterPack>("StarterPack").inputActive);
	}

	[Fact]
	public void StarterPackOfferShowsThePushedOffersPriceAndValue()
	{
		PlayerPrefs.SetString("IAPOffer", "offer2");
		PlayerPrefs.SetString("IAPOfferExpirationDate", DateTime.Now.AddHours(5).ToBinary().ToString());
		Send("StarterPack ShowPopup 4");
		Frames(5);
		// ShowPopup 4 shows the pushed offer instead of the bundle, and its countdown starts at 4h
		// 59m for an expiry five hours ahead.
		Assert.True(Active("StarterPack/Offer") && !Active("StarterPack/Bundle"));
		Assert.Equal("$0.99", Text("StarterPack/offerPrice"));
		Assert.Equal("200,000", Text("StarterPack/offerValue"));
		Assert.StartsWith("4h 59m", Text("StarterPack/OfferText"));
		Store.GetComponent<StoreOpenIAB>().answerPaid = true;
		Send("StarterPack btn_buy_offerOnClick");
		Assert.Equal(200000f, Cash);
		Assert.True(Active("StarterPack/confirm"));
		Assert.Equal(string.Empty, PushesManager.Instance.currentIAPOffer);

		PlayerPrefs.SetString("IAPOffer", "offer2");
		PlayerPrefs.SetString("IAPOfferExpirationDate", DateTime.Now.AddHours(-1).ToBinary().ToString());
		// A pushed offer whose expiry has passed is read back as no offer.
		Assert.Equal(string.Empty, PushesManager.Instance.currentIAPOffer);
	}
}
