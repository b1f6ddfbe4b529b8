/*
 * Tests the game's store through a live scene. Each test starts from the base class's fresh store,
 * which already owns its starter stock. Calls go through the store's buy, give and take methods,
 * and the results are read back as stock counts and cash. Purchases are paid in two steps: a Buy
 * method builds a transaction, and BuyTransactionVirtual charges it. Later tests check that the
 * inventory survives a reload or a round trip through bytes.
 */
using System;
using System.Collections.Generic;
using Market;
using UnityEngine;
using Xunit;

/// <summary>
/// Owned, Cash, Store, Load, Frames and Text are not declared here, so they come from SceneTest.
/// </summary>
public class StoreTests : SceneTest
{
	[Fact]
	public void StartGivesStarterCarAndGunGeneratesUpgradesAndInitialisesBilling()
	{
		Assert.Equal(1f, Owned("CarF150"));
		Assert.Equal(1f, Owned("Machinegun"));
		Assert.Equal(0f, Owned("CarMustang2"));
		int upgrades = 0;
		// Upgrade ids are an enum name followed by an upgrade enum name. There are 16 cars × 3 car
		// upgrades = 48 and 9 weapons × 4 weapon upgrades = 36, so 84 means every pairing exists.
		for (int car = 0; car < 16; ++car)
		{
			for (int type = 0; type < 3; ++type)
			{
				if (Store.FindProduct(((ePlayerCarType)car).ToString() + ((eCarUpgradeType)type).ToString()) is Upgrade)
					upgrades++;
			}
		}
		for (int weapon = 0; weapon < 9; ++weapon)
		{
			for (int type = 0; type < 4; ++type)
			{
				if (Store.FindProduct(((eWeaponType)weapon).ToString() + ((eWeaponUpgradeType)type).ToString()) is Upgrade)
					upgrades++;
			}
		}
		Assert.Equal(84, upgrades);
		Assert.Equal(1000, Store.FindZombieProduct("CarF150CarUpgrade0").Price);
		Assert.Equal(1200, Store.FindZombieProduct("CarMustang2CarUpgrade0").Price);
		Assert.Equal(4000, Store.FindZombieProduct("Car5CarUpgrade2").Price);
		Assert.Equal(800, Store.FindZombieProduct("FlameThrowerWeaponUpgrade0").Price);
		Assert.Equal(5, ((Upgrade)Store.FindProduct("Weapon8WeaponUpgrade3")).MaxLevel);
		// The id and the display name differ, so look products up by id and not by Name.
		Assert.Equal("CarMustang2Armor", Store.FindProduct("CarMustang2CarUpgrade0").Name);
		Assert.True(Store.GetComponent<StoreOpenIAB>().initialized);
		Assert.Same(Store, Market.Store.Current);
	}

	[Fact]
	public void BuyingWithCashTakesThePriceAndGivesTheProduct()
	{
		Store.TestGiveMoney();
		Assert.Equal(2000000f, Cash);
		Assert.True(Store.BuyCar(ePlayerCarType.CarMustang2));
		Assert.True(Store.BuyWeapon(eWeaponType.PlasmaCannon));
		Assert.Equal(1f, Owned("CarMustang2"));
		Assert.Equal(1f, Owned("PlasmaCannon"));
		// The Mustang2 costs 50000 and the PlasmaCannon 40000. Buying the car again leaves both
		// the count and the cash unchanged, so owning a car makes a rebuy cost nothing.
		Assert.Equal(2000000f - 50000f - 40000f, Cash);
		Store.BuyCar(ePlayerCarType.CarMustang2);
		Assert.Equal(1f, Owned("CarMustang2"));
		Assert.Equal(1910000f, Cash);

		// Level 0 costs 1200, and the next level is quoted at 2400, so two levels total 3600. The
		// rocket launcher upgrade adds 1120, making 4720 in all.
		Assert.True(Store.BuyTransactionVirtual(Store.BuyCarUpgrade(ePlayerCarType.CarMustang2, eCarUpgradeType.CarUpgrade0)));
		Assert.Equal(1f, Owned("CarMustang2CarUpgrade0"));
		Assert.Equal(1910000f - 1200f, Cash);
		Assert.Equal(2400f, Store.BuyCarUpgrade(ePlayerCarType.CarMustang2, eCarUpgradeType.CarUpgrade0).Price);
		Store.BuyTransactionVirtual(Store.BuyCarUpgrade(ePlayerCarType.CarMustang2, eCarUpgradeType.CarUpgrade0));
		Assert.Equal(2f, Owned("CarMustang2CarUpgrade0"));
		Assert.Equal(1910000f - 3600f, Cash);
		Store.BuyTransactionVirtual(Store.BuyWeaponUpgrade(eWeaponType.RocketLauncher, eWeaponUpgradeType.WeaponUpgrade3));
		Assert.Equal(1f, Owned("RocketLauncherWeaponUpgrade3"));
		Assert.Equal(1910000f - 3600f - 1120f, Cash);

		// Forcing Quantity to 5, the same as the MaxLevel checked above, makes the builder return
		// null. Paying a null transaction returns false and takes no cash.
		Store.FindProduct("CarKFZCarUpgrade1").Quantity = 5;
		Assert.Null(Store.BuyCarUpgrade(ePlayerCarType.CarKFZ, eCarUpgradeType.CarUpgrade1));
		Store.FindProduct("Weapon4WeaponUpgrade1").Quantity = 5;
		Assert.Null(Store.BuyWeaponUpgrade(eWeaponType.Weapon4, eWeaponUpgradeType.WeaponUpgrade1));
		Assert.False(Store.BuyTransactionVirtual(null));

		// Five repair kits cost 15000, which is 3000 each. An unknown zombie product id gives
		// null.
		Assert.True(Store.BuyTransactionVirtual(Store.BuyZombieProduct("repairKit", 5)));
		Assert.Equal(5f, Owned("repairKit"));
		Assert.Equal(1910000f - 4720f - 15000f, Cash);
		Assert.Null(Store.BuyZombieProduct("unknown", 1));
	}

	[Fact]
	public void ShortOfCashNothingChanges()
	{
		// With only 1000 cash, every one of these purchases fails as a whole. No stock is added
		// and nothing is charged.
		Store.Give(Store.FindCurrency("Cash"), 1000f);
		Store.BuyCar(ePlayerCarType.CarKFZ);
		Store.BuyWeapon(eWeaponType.FlameThrower);
		Store.BuyTransactionVirtual(Store.BuyCarUpgrade(ePlayerCarType.CarKFZ, eCarUpgradeType.CarUpgrade2));
		Store.BuyTransactionVirtual(Store.BuyZombieProduct("pulse", 1));
		Assert.Equal(0f, Owned("CarKFZ") + Owned("FlameThrower") + Owned("CarKFZCarUpgrade2") + Owned("pulse"));
		Assert.Equal(1000f, Cash);
	}

	[Fact]
	public void ConsumePowerupTakesTheCountAndRefusesMoreOrUnknown()
	{
		// 3 pulses minus 2 leaves 1. Asking for 2 more then fails without taking the last one.
		Store.Give("pulse", 3);
		Assert.True(Store.ConsumePowerup("pulse", 2));
		Assert.False(Store.ConsumePowerup("pulse", 2));
		Assert.False(Store.ConsumePowerup("unknown", 1));
		Assert.Equal(1f, Owned("pulse"));
	}

	[Fact]
	public void GiftBoxesAreSpentExchangedAndCounted()
	{
		List<string> changed = new List<string>();
		Store.OnCashChanged += delegate(Currency c) { changed.Add(c.Id); };
		Currency boxes = Store.FindCurrency("GiftBox");
		Currency spent = Store.FindCurrency("SpentBoxes");
		// Giving boxes fires OnCashChanged for GiftBox. Take moves the 3 spent boxes into
		// SpentBoxes instead of dropping them.
		Store.GiveBox(4);
		Assert.Equal("GiftBox", changed[0]);
		Assert.True(Store.Take(boxes, 3));
		Assert.Equal(1f, boxes.Stock);
		Assert.Equal(3f, spent.Stock);
		Assert.False(Store.Take(boxes, 2));
		// The exchange clears both the GiftBox and SpentBoxes counts and pays 250 cash, which
		// fires a Cash notice.
		Store.ExchangeBoxes();
		Assert.Equal(250f, Cash);
		Assert.Equal(0f, boxes.Stock + spent.Stock);
		Assert.Contains("Cash", changed);

		// Each flag's threshold lies above 1000 and at or below 1050.
		Store.GiveBox(1000);
		Store.Take(boxes, 1000);
		Assert.False(Store.SpendedAllBoxes);
		Assert.False(Store.MaxBoxes);
		Store.GiveBox(50);
		Assert.True(Store.MaxBoxes);
		Store.Take(boxes, 50);
		Assert.True(Store.SpendedAllBoxes);
	}

	[Fact]
	public void GiveCashNoSaveNotifiesButDoesNotSave()
	{
		float shown = 0f;
		Store.OnCashChanged += delegate(Currency c) { shown = c.Stock; };
		// GiveCashNoSave still updates listeners and MoneyLabel, but the saved prefs string stays
		// the same. A plain Give writes to it.
		string saved = PlayerPrefs.GetString(StorageSJSON.PrefsKey);
		Store.GiveCashNoSave(300f);
		Assert.Equal(300f, shown);
		Assert.Equal(saved, PlayerPrefs.GetString(StorageSJSON.PrefsKey));
		Assert.Equal("300", Text("MoneyLabel"));
		Store.Give(Store.FindCurrency("Cash"), 1f);
		Assert.NotEqual(saved, PlayerPrefs.GetString(StorageSJSON.PrefsKey));
	}

	[Fact]
	public void RealMoneyPurchasesAreAnsweredUnpaidUnlessBillingSaysPaid()
	{
		int answered = 0;
		// While answerPaid is false, the billing component never reports payment. Callbacks don't
		// run, and no cash, stock or ad state changes.
		Store.BuyInapp("cashPack1", delegate(ITransaction t) { answered++; });
		Store.BuyRemoveAds();
		Store.BuyCashPack(new TransactionOpenIAB(Store.FindProduct("cashPack6"), 1));
		Store.BuyInapp("unknown", null);
		Assert.Equal(0, answered);
		Assert.Equal(0f, Cash);
		Assert.False(Store.FindProduct("removeAds").IsBought());

		// After this one paid purchase, cash is 120000 and removeAds reads as bought, with ads
		// switched off. pulseCash then grants 30 pulses.
		Store.GetComponent<StoreOpenIAB>().answerPaid = true;
		Store.BuyInapp("cashPack1", delegate(ITransaction t) { answered++; });
		Assert.Equal(1, answered);
		Assert.Equal(120000f, Cash);
		Assert.True(Store.FindProduct("removeAds").IsBought());
		Assert.True(BxAds.GetInstance().adsRemoved);
		Store.BuyInapp("pulseCash", null);
		Assert.Equal(30f, Owned("pulse"));
	}

	[Fact]
	public void PacksGiveTheirCarsWeaponsKitsPulsesAndCash()
	{
		// Pack 1 gives 25 kits, 60 pulses and 70000 cash. Pack 2 gives 45, 80 and 450000, and the
		// bundle gives 30, 80 and 250000. Granting pack 1 a second time adds its consumables and
		// cash again, but each car or weapon stays at 1.
		Store.GiveStarterPack1Products();
		Assert.Equal(1f, Owned("CarMustang2") * Owned("PlasmaCannon"));
		Store.GiveStarterPack2Products();
		Assert.Equal(1f, Owned("CarPontiacTank") * Owned("RocketLauncher"));
		Store.GiveBundlePackProducts();
		Store.GiveStarterPack1Products();
		Assert.Equal(1f, Owned("CarKFZ") * Owned("FlameThrower") * Owned("CarMustang2"));
		Assert.Equal(25f + 45f + 30f + 25f, Owned("repairKit"));
		Assert.Equal(60f + 80f + 80f + 60f, Owned("pulse"));
		Assert.Equal(70000f + 450000f + 250000f + 70000f, Cash);
	}

	[Fact]
	public void PriceQueryAnswersProductsAndPricesAligned()
	{
		Product[] products = null;
		string[] prices = null;
		Store.QueryProductPrices(new string[] { "cashPack2", "unknown", "offer1" }, delegate(Product[] p, string[] s) { products = p; prices = s; });
		// Prices are answered a frame later. Unknown ids are dropped, and the products and prices
		// arrays keep matching indices.
		Frames(1);
		Assert.Equal(2, products.Length);
		Assert.Equal("cashPack2", products[0].Id);
		Assert.Equal("$1.99", prices[0]);
		Assert.Equal("offer1", products[1].Id);
		Assert.Equal("$0.49", prices[1]);
	}

	[Fact]
	public void SavedInventoryIsRestoredByTheNextStoreAndSavedOnDestroy()
	{
		// 2000000 − 50000 = 1950000, which is the cash expected after the reload.
		Store.TestGiveMoney();
		Store.BuyCar(ePlayerCarType.CarMustang2);
		Store.Equip(Store.FindProduct("CarMustang2"));
		Store.GetComponent<StoreOpenIAB>().answerPaid = true;
		Store.BuyRemoveAds();
		Store.Save();
		Store.Give("repairKit", 3);

		// The kits were given after Save, yet they come back, so destroying the old store saved
		// them. The equipped car, the ad removal and the starter car all survive as well.
		Load(true);
		Assert.Equal(1950000f, Cash);
		Assert.Equal(1f, Owned("CarMustang2"));
		Assert.True(Store.FindProduct("CarMustang2").Equipped);
		Assert.Equal(3f, Owned("repairKit"));
		Assert.Equal(1f, Owned("CarF150"));
		Assert.True(BxAds.GetInstance().adsRemoved);

		// ReadAll returns data without changing any stock.
		Assert.NotEmpty(Store.ReadAll());
		Assert.Equal(1950000f, Cash);
		Assert.Equal(3f, Owned("repairKit"));
	}

	[Fact]
	public void CloudBytesGiveAFreshStoreTheSameStock()
	{
		// The PontiacTank costs 120000, which leaves 1880000.
		Store.TestGiveMoney();
		Store.BuyCar(ePlayerCarType.CarPontiacTank);
		Store.Equip(Store.FindProduct("CarPontiacTank"));
		Store.Give("pulse", 7);
		Store.GiveBox(2);
		byte[] data = Store.SerializeToByteArray();

		// The fresh store starts with no cash. Deserialize restores cash, the equipped car, pulses
		// and gift boxes, while keeping the starter car.
		Load(false);
		Assert.Equal(0f, Cash);
		Store.Deserialize(data);
		Assert.Equal(1880000f, Cash);
		Assert.Equal(1f, Owned("CarPontiacTank"));
		Assert.True(Store.FindProduct("CarPontiacTank").Equipped);
		Assert.Equal(7f, Owned("pulse"));
		Assert.Equal(2f, Store.FindCurrency("GiftBox").Stock);
		Assert.Equal(1f, Owned("CarF150"));
	}
}
