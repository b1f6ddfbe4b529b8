/*
 * Runs the game's in-game shop as a Market.Store component. Start registers cars, weapons,
 * upgrades generated per car and per weapon, IAP products, power-ups and currencies, then restores
 * stock from the StorageSJSON component and grants the starter items. Virtual purchases are built
 * as TransactionVirtual objects priced from the product; they are either returned for the caller
 * to pass to BuyTransactionVirtual or bought and saved at once. Save writes the inventory to
 * StorageSJSON, while SerializeToByteArray and Deserialize move the same inventory through a
 * StoreInventorySerializer byte array. Currency changes are announced through OnCashChanged, and
 * in-app purchase results reach OnPurchaseSuccess, which grants the matching cash or items.
 */
using UnityEngine;
using Market;
using System.Xml.Serialization;

[RequireComponent(typeof(StorageSJSON))]
public class ZombieStore : Market.Store
{
	/// <summary>
	/// Cached singleton, filled lazily by the instance getter.
	/// </summary>
	static private ZombieStore	g_instance	= null;
	/// <summary>
	/// Assigned only in Start, just before Read; Read, ReadAll and Save all go through it.
	/// </summary>
	private StorageSJSON storage;
    /// <summary>
    /// Raised with the currency whose stock changed; ExchangeBoxes raises it once for each of the
    /// first three currencies.
    /// </summary>
    public event System.Action<Market.Currency> OnCashChanged;

    /// <summary>
    /// Start overwrites each car's Id with its Type name, so the inspector id is replaced and
    /// lookups such as BuyCar use the enum name.
    /// </summary>
    [SerializeField]
	private CarProduct[] cars;
	
	[SerializeField]
	private WeaponProduct[] weapons;
	
	/// <summary>
	/// Templates indexed by eCarUpgradeType value; Start reads indices 0 to 2, so at least three
	/// entries are needed.
	/// </summary>
	[SerializeField]
	private Upgrade[] genericCarUpgrades;
	
	/// <summary>
	/// Templates indexed by eWeaponUpgradeType value; Start reads indices 0 to 3, so at least four
	/// entries are needed.
	/// </summary>
	[SerializeField]
	private Upgrade[] genericWeaponUpgrades;
	
	/// <summary>
	/// Registered with their inspector ids, which OnPurchaseSuccess and QueryProductPrices match
	/// against.
	/// </summary>
	[SerializeField]
	private Product[] iapProducts;
	
	/// <summary>
	/// Indexed [car type, upgrade type] and built in Start; not serialized, so it is rebuilt on
	/// every start.
	/// </summary>
	private Upgrade[,] currentCarUpgrades;
	private Upgrade[,] currentWeaponUpgrades;
	
	/// <summary>
	/// Order matters: index 0 is what GiveCashNoSave and ExchangeBoxes credit, and indices 1 and 2
	/// are the box stocks used by ExchangeBoxes, GiveBox, MaxBoxes, SpendedAllBoxes and the GiftBox
	/// branch of Take.
	/// </summary>
	[SerializeField]
	private Currency[] currencies;
	
	[SerializeField]
	private ZombieProduct[] powerUps;

	
	/// <summary>
	/// Finds the first ZombieStore in the scene on first use and returns null if there is none.
	/// </summary>
	static public ZombieStore instance
	{
		get
		{
			if ( g_instance == null )
				g_instance	= GameObject.FindObjectOfType<ZombieStore>();

			return	g_instance;
		}
	}




	/// <summary>
	/// The order matters: products and currencies must be registered before Read restores them, and
	/// Read must run before the starter grants and the remove-ads check, which look at owned stock.
	/// </summary>
	protected override void Start ()
	{
		base.Start();
		
		// The starter and pack helpers reach the store through Market.Store.Current, so it is set
		// before they run.
		Market.Store.Current	= this;
		
		foreach(CarProduct product in cars)
		{
			// The type name becomes the id because BuyCar and the upgrade ids look cars up by the
			// enum name.
			product.Id = product.Type.ToString();
			AddProduct(product);
		}
		
		foreach(WeaponProduct product in weapons)
		{
			product.Id = product.Type.ToString();
			AddProduct(product);
		}
		
		
		// Generate upgrades
		currentCarUpgrades = new Upgrade[16,3];
		currentWeaponUpgrades = new Upgrade[9,4];
		
		
		// The counts 16 and 3 are hard-coded and must match the number of car types and car
		// upgrade types.
		for(int carType= 0 ; carType < 16; ++ carType)
		{
			for(int uType = 0; uType < 3; ++uType)
			{
				string carName = ((ePlayerCarType)carType).ToString();
				string upgName = ((eCarUpgradeType)uType).ToString();
				
				// The id is car name plus upgrade-type name with no separator, and the price grows
				// by 20% of the template price per car index: template 1000 at car index 5 gives
				// 1000 × 2.0 = 2000, at index 15 gives 4000. No currency is passed, so the default
				// "Cash" applies.
				currentCarUpgrades[carType, uType] = new Upgrade(carName+upgName, string.Empty, carName+genericCarUpgrades[uType].Name, 
				                                  		 carName+genericCarUpgrades[uType].Description, 
													 	 genericCarUpgrades[uType].Quantity, 
														 Mathf.RoundToInt(genericCarUpgrades[uType].Price * (carType*0.2f + 1)), 
																	genericCarUpgrades[uType].MaxLevel);
			}
		}
		
		
		// The counts 9 and 4 are hard-coded and must match the number of weapon types and weapon
		// upgrade types.
		for(int weaponType= 0 ; weaponType < 9; ++weaponType)
		{
			for(int uType = 0; uType < 4; ++uType)
			{
				string carName = ((eWeaponType)weaponType).ToString();
				string upgName = ((eWeaponUpgradeType)uType).ToString();
				
				// Same scheme as car upgrades: template price 500 at weapon index 3 gives
				// RoundToInt(500 × 1.6) = 800.
				currentWeaponUpgrades[weaponType, uType] = new Upgrade(carName+upgName, string.Empty, carName+genericWeaponUpgrades[uType].Name, 
				                                  		 carName+genericWeaponUpgrades[uType].Description, 
													 	 genericWeaponUpgrades[uType].Quantity, 
														 Mathf.RoundToInt(genericWeaponUpgrades[uType].Price * (weaponType*0.2f + 1)),
																					genericWeaponUpgrades[uType].MaxLevel);
			}
		}
		
		
		// foreach over a two-dimensional array visits every element row by row, so all 48 car
		// upgrades and 36 weapon upgrades are registered.
		foreach(Upgrade upgrade in currentCarUpgrades )
		{
			AddProduct( upgrade );	
		}
		
		foreach(Upgrade upgrade in currentWeaponUpgrades )
		{
			AddProduct( upgrade );	
		}
		
		
		foreach(Product product in iapProducts)
		{
			AddProduct(product);	
		}
		
		foreach(ZombieProduct product in powerUps)
		{
			AddProduct(product);	
		}
		
		foreach(Currency currency in currencies)
		{
			AddCurrency(currency);	
		}
		
		storage = GetComponent<StorageSJSON>();
		// The component must be fetched first because Read uses the storage field straight away.
		Read();

        // Runs after Read so that items already restored from storage are not granted again.
        GiveStarterProducts();

        CheckRemoveAds();
        // Expects a StoreOpenIAB component on the same GameObject.
        GetComponent<StoreOpenIAB>().Initialize();
	}

    /// <summary>
    /// Ensures the CarF150 and the Machinegun are owned; the IsBought checks stop repeated starts
    /// from stacking extra copies.
    /// </summary>
    private void GiveStarterProducts()
    {
        var car = Market.Store.Current.FindProduct( ePlayerCarType.CarF150.ToString() );
        if ( car.IsBought() == false )
            Market.Store.Current.Give( car, 1 );

        var gun = Market.Store.Current.FindProduct( eWeaponType.Machinegun.ToString() );

        if (gun.IsBought() == false)
            Market.Store.Current.Give( gun, 1 );
    }

    /// <summary>
    /// Grants the Mustang2 and the PlasmaCannon only if not owned, but adds the repair kits, pulses
    /// and 70000 cash on every call; the cash goes through the overridden Give, so it saves and
    /// raises OnCashChanged.
    /// </summary>
    public void GiveStarterPack1Products()
    {
        var product = Market.Store.Current.FindProduct(ePlayerCarType.CarMustang2.ToString());
        if (product.IsBought() == false)
            Market.Store.Current.Give(product, 1);

        product = Market.Store.Current.FindProduct(eWeaponType.PlasmaCannon.ToString());
        if (product.IsBought() == false)
            Market.Store.Current.Give(product, 1);

        instance.Give("repairKit", 25);
        instance.Give("pulse",     60);
        instance.Give( instance.FindCurrency("Cash"),     70000 );
    }

    /// <summary>
    /// Same pattern as pack 1 with the PontiacTank, the RocketLauncher, 45 repair kits, 80 pulses
    /// and 450000 cash.
    /// </summary>
    public void GiveStarterPack2Products()
    {
        var product = Market.Store.Current.FindProduct(ePlayerCarType.CarPontiacTank.ToString());
        if (product.IsBought() == false)
            Market.Store.Current.Give(product, 1);

        product = Market.Store.Current.FindProduct(eWeaponType.RocketLauncher.ToString());
        if (product.IsBought() == false)
            Market.Store.Current.Give(product, 1);

        instance.Give("repairKit", 45);
        instance.Give("pulse",     80);
        instance.Give( instance.FindCurrency("Cash"),     450000 );
    }

    /// <summary>
    /// Same pattern with the KFZ, the FlameThrower, 30 repair kits, 80 pulses and 250000 cash.
    /// </summary>
    public void GiveBundlePackProducts()
    {
        var product = Market.Store.Current.FindProduct(ePlayerCarType.CarKFZ.ToString());
        if (product.IsBought() == false)
            Market.Store.Current.Give(product, 1);

        product = Market.Store.Current.FindProduct(eWeaponType.FlameThrower.ToString());
        if (product.IsBought() == false)
            Market.Store.Current.Give(product, 1);

        instance.Give("repairKit", 30);
        instance.Give("pulse",     80);
        instance.Give( instance.FindCurrency("Cash"),     250000 );
    }




	/// <summary>
	/// Saves after base teardown so the current inventory is written when the store is destroyed.
	/// </summary>
	protected override void OnDestroy ()
	{
		base.OnDestroy();
		Save();
	}

	/// <summary>
	/// Returns null both when the id is unknown and when the product is not a ZombieProduct.
	/// </summary>
	public ZombieProduct FindZombieProduct(string id)
	{
		return FindProduct(id) as ZombieProduct;
	}
		
	
	/// <summary>
	/// Only builds the transaction, at product.Price per unit; the caller must pass it to
	/// BuyTransactionVirtual to spend the currency. Returns null if the product or its currency is
	/// missing.
	/// </summary>
	public Market.TransactionVirtual BuyZombieProduct(string id, int quantity = 1, bool buyOnce=true)
	{
		ZombieProduct product = FindProduct(id) as ZombieProduct;
		Market.Currency currency = product != null ? FindCurrency(product.CurrencyId) : null;
				
		if(product != null && currency != null)
        {
            var transaction = new Market.TransactionVirtual(product.Price,quantity, product, currency, buyOnce);
            return transaction;
        }
		
		return null;
	}
	
	
	/// <summary>
	/// Converts all of currencies[1] into cash at 250 each: 4 boxes give 1000 cash. Both box stocks
	/// are zeroed first, and base.Give is used, so nothing is saved here.
	/// </summary>
	public void ExchangeBoxes()
	{
		float quantity = currencies[1].Stock;
		
		currencies[1].Stock = 0;
		currencies[2].Stock  = 0; 
		
		base.Give(currencies[0], quantity * 250);

		if(OnCashChanged != null)
		{
			OnCashChanged(currencies[0]);
			OnCashChanged(currencies[1]);
			OnCashChanged(currencies[2]);
		}
	}
	
	/// <summary>
	/// Buys immediately with buyOnce set and saves; the result of Buy is not read, so true means
	/// only that the car and its currency were found.
	/// </summary>
	public bool BuyCar( ePlayerCarType carType)
	{
		CarProduct product = FindProduct(carType.ToString()) as CarProduct;
		Market.Currency currency = product != null ? FindCurrency(product.CurrencyId) : null;
		if(product != null && currency != null)
        {
            Market.TransactionVirtual transaction = new TransactionVirtual(product.Price, 1, product, currency, true);
            this.Buy(transaction);
            Save();
            return true;
        }
		return false;
	}
	
	/// <summary>
	/// Uses the product overload of Take, not the currency override below, so no GiftBox handling
	/// or OnCashChanged applies.
	/// </summary>
	public bool ConsumePowerup(string productID, int q)
	{
		ZombieProduct product = FindProduct(productID) as ZombieProduct;
		return this.Take(product, q);
	}
	
	/// <summary>
	/// Prices the next level as Price × (current level + 1): Price 2000 at level 2 with MaxLevel 5
	/// costs 6000 for one unit. At MaxLevel it returns null, and buyOnce is false so the upgrade
	/// can be bought again.
	/// </summary>
	public Market.TransactionVirtual BuyCarUpgrade(ePlayerCarType carType, eCarUpgradeType upgradeType)
	{
        Upgrade upgrade = FindProduct(carType.ToString() + upgradeType.ToString()) as Upgrade;
		Market.Currency currency = upgrade != null ? FindCurrency(upgrade.CurrencyId) : null;
		
		if(upgrade != null && currency != null)
		{
			// Quantity is a float holding the current level, truncated here.
			int quantity = (int)upgrade.Quantity;
			
			if(quantity < upgrade.MaxLevel)
			{
				quantity++;
                var transaction = new TransactionVirtual(upgrade.Price * quantity, 1, upgrade, currency, false);
                return transaction;
            }
		}
        return null;
	}
	
	public bool BuyWeapon(eWeaponType weapon)
	{
		WeaponProduct product = (FindProduct(weapon.ToString()) as WeaponProduct);
		Market.Currency currency = product != null ? FindCurrency(product.CurrencyId) : null;
		
		if(product != null && currency != null)
        {
            Market.TransactionVirtual transaction = new TransactionVirtual(product.Price, 1, product, currency, true);
            this.Buy(transaction);
            Save();
            return true;
        }
		
		return false;
	}
	
	/// <summary>
	/// Same level pricing as BuyCarUpgrade, using the weapon upgrade id built from weapon name plus
	/// upgrade-type name.
	/// </summary>
	public Market.TransactionVirtual BuyWeaponUpgrade(eWeaponType weaponType, eWeaponUpgradeType upgradeType)
    {
        Upgrade upgrade = FindProduct(weaponType.ToString() + upgradeType.ToString()) as Upgrade;
		Market.Currency currency = upgrade != null ? FindCurrency(upgrade.CurrencyId) : null;
		
		if(upgrade != null && currency != null)
		{
			int quantity = (int)upgrade.Quantity;
			
			if(quantity < upgrade.MaxLevel)
			{
				quantity++;
                var transaction = new TransactionVirtual(upgrade.Price * quantity, 1, upgrade, currency, false);
                return transaction;
            }
		}
        return null; 
	}

    /// <summary>
    /// Executes a transaction from the Buy builders and saves; a null transaction, such as a maxed
    /// upgrade, returns false.
    /// </summary>
    public bool BuyTransactionVirtual(Market.TransactionVirtual transaction)
    {
        if (transaction != null)
        {
            this.Buy(transaction);
            Save();
            return true;
        }
        return false;
    }
	
	/// <summary>
	/// OnPurchaseSuccess is attached before callback, so with a standard multicast event the grant
	/// happens before the caller's handler.
	/// </summary>
	public void BuyInapp(string pId, TransactionHandler callback)
	{
		TransactionOpenIAB t = new TransactionOpenIAB(FindProduct(pId),1);
		t.Success += OnPurchaseSuccess;
		if(callback != null)
		{
			t.Success += callback;	
		}
		Buy(t);
	}

	/// <summary>
	/// Grants 2000000 cash through the overridden Give, which saves.
	/// </summary>
	public void TestGiveMoney()
	{
		Give(FindCurrency("Cash"), 2000000);
	}
	
	/// <summary>
	/// Any IAP purchase also grants removeAds once and notifies BxAds; the switch then adds the
	/// content for known ids, and any other id receives nothing more.
	/// </summary>
	public void OnPurchaseSuccess(ITransaction transaction)
	{
		if (transaction.Product.IsIAP())
        {
            BxAds.GetInstance ().OnPurchaseCompleted ();
            if ( FindProduct("removeAds").IsBought() == false )
                Give(FindProduct("removeAds"),1);
        }
		
		// Each offerN id grants the same cash as the cashPackN with the same number.
		switch(transaction.Product.Id)
		{
			case "cashPack1":
				Give(FindCurrency("Cash"), 120000);
				break;
			
			case "cashPack2":
				Give(FindCurrency("Cash"), 200000);
				break;
			
			case "cashPack3":
				Give(FindCurrency("Cash"), 375000);
				break;
			
			case "cashPack4":
				Give(FindCurrency("Cash"), 850000);
				break;
			
			case "cashPack5":
				Give(FindCurrency("Cash"), 2000000);
				break;
			
			case "cashPack6":
                Give(FindCurrency("Cash"), 4750000);
				break;
			case "offer1":
                Give(FindCurrency("Cash"), 120000);
				break;
			
			case "offer2":
				Give(FindCurrency("Cash"), 200000);
				break;
			
			case "offer3":
				Give(FindCurrency("Cash"), 375000);
				break;
			
			case "offer4":
				Give(FindCurrency("Cash"), 850000);
				break;
			
			case "offer5":
				Give(FindCurrency("Cash"), 2000000);
				break;
			
			case "offer6":
				Give(FindCurrency("Cash"), 4750000);
				break;
			
			// These two ids grant item stock instead of currency.
			case "repairKitCash":
				Give("repairKit", 20);
                Debug.Log("Cash: RepairKit x 20");
				break;
			
			case "pulseCash":
                Give("pulse", 30);
                Debug.Log("Cash: Pulse x 30");
                break;
			
		}
    }

    public void OnPurchaseFail(ITransaction transaction)
    {

    }

    /// <summary>
    /// Asynchronous: the callback gets two parallel arrays in the order the store returned the
    /// details; a products entry is null if a sku is not registered here, and prices are the
    /// store's formatted strings.
    /// </summary>
    public void QueryProductPrices(string[] queryProductIds, System.Action<Market.Product[],string[]> callback)
    {
        StoreOpenIAB store = GetComponent<StoreOpenIAB>();
        store.QueryProductDetails(queryProductIds, (details)=>
            {
                Market.Product[] products        = new Market.Product[details.Length];
                string[]         productPrices   = new string[details.Length];

                int i = 0;
                foreach(OnePF.SkuDetails detail in details)
                {
                    products[i]         = FindProduct(detail.Sku);
                    productPrices[i]    = detail.Price;

                    ++i;
                }

                if(callback != null)
                    callback(products, productPrices);
            }
        );
    }

    /// <summary>
    /// Starts the removeAds purchase without attaching OnPurchaseSuccess.
    /// </summary>
    public void BuyRemoveAds()
    {
        Market.TransactionOpenIAB t = new TransactionOpenIAB(FindProduct("removeAds"), 1, true);
        this.Buy(t);
    }

    /// <summary>
    /// Called at the end of Start and of Deserialize so that an owned removeAds reaches BxAds after
    /// every load.
    /// </summary>
    private void CheckRemoveAds()
    {
        if ( FindProduct("removeAds").IsBought() )
        {
            BxAds.GetInstance().OnPurchaseCompleted();
        }
    }

	/// <summary>
	/// Starts the given purchase and returns false in every case.
	/// </summary>
	public bool BuyCashPack(Market.TransactionOpenIAB transaction)
	{
		this.Buy(transaction);

		return false;
	}
	
	public void GiveCashPack()
	{
		
	}
	
	
	private void ProductXFail(ITransaction transaction)
	{
		
	}
	
	private void ProductXSuccess(ITransaction transaction)
	{
		
	}
	
	
	
	//********************************************************************
    //                                                                   *
    //                             CLOUD FUNCTIONS                       *
    //                                                                   *  
    //******************************************************************** 
    public byte[] ReadAll()
    {
        // Mirrors Read without calling storage.Read, so it applies whatever storage already holds.
        // Stock is set to the saved quantity rather than added to it, so it can run on a started
        // store; the store's cloud bytes are returned.
        foreach (Product p in cars)
        {
            // Gives the difference so the stock lands on the saved value: saved 3 with current 1
            // gives 2. A saved quantity of zero leaves current stock as it is.
            Product savedP = storage.GetProduct(p.Id);
            if (savedP.Quantity > 0) this.Give(p, savedP.Quantity - p.Quantity);

            if (savedP.Equipped) this.Equip(p);
        }

        foreach (Product p in weapons)
        {
            Product savedP = storage.GetProduct(p.Id);
            if (savedP.Quantity > 0) this.Give(p, savedP.Quantity - p.Quantity);

            if (savedP.Equipped) this.Equip(p);
        }

        foreach (Product p in currentWeaponUpgrades)
        {
            Product savedP = storage.GetProduct(p.Id);
            if (savedP.Quantity > 0) this.Give(p, savedP.Quantity - p.Quantity);

            if (savedP.Equipped) this.Equip(p);
        }

        foreach (Product p in currentCarUpgrades)
        {
            Product savedP = storage.GetProduct(p.Id);
            if (savedP.Quantity > 0) this.Give(p, savedP.Quantity - p.Quantity);

            if (savedP.Equipped) this.Equip(p);
        }

        foreach (Product p in iapProducts)
        {
            Product savedP = storage.GetProduct(p.Id);
            if (savedP.Quantity > 0) this.Give(p, savedP.Quantity - p.Quantity);

            if (savedP.Equipped) this.Equip(p);
        }

        foreach (ZombieProduct p in powerUps)
        {
            Product savedP = storage.GetProduct(p.Id);
            if (savedP.Quantity > 0) this.Give(p, savedP.Quantity - p.Quantity);
        }

        foreach (Currency c in currencies)
        {
            Currency savedC = storage.GetCurrency(c.Id);

            // Currencies skip the zero check, so the difference is applied even when the saved
            // stock is zero; base.Give avoids a Save and event per currency.
            base.Give(c, savedC.Stock - c.Stock);
        }

        // Returns the inventory as bytes after it has been brought in line with storage.
        return SerializeToByteArray();
    }




	/// <summary>
	/// Quantities are passed to Give as they are, not as a difference as in ReadAll, so the result
	/// equals the saved stock only when stock starts at zero, as it does in Start.
	/// </summary>
	public void Read()
	{
		string dataClass = string.Empty;
		storage.Read(out dataClass);
			
		foreach(Product p in cars)
		{
			Product savedP = storage.GetProduct(p.Id);
			if(savedP.Quantity > 0)
				this.Give(p, savedP.Quantity);
				
			if(savedP.Equipped)
				this.Equip(p);
		}
		
		foreach(Product p in weapons)
		{
			Product savedP = storage.GetProduct(p.Id);
			// Unlike cars, weapons and weapon upgrades pass the saved quantity even when it is
			// zero.
			this.Give(p, savedP.Quantity);

            if(savedP.Equipped)
				this.Equip(p);
		}
		
		foreach(Product p in currentWeaponUpgrades)
		{
			Product savedP = storage.GetProduct(p.Id);
			this.Give(p, savedP.Quantity);

            if(savedP.Equipped)
				this.Equip(p);
		}
		
		foreach(Product p in currentCarUpgrades)
		{
			Product savedP = storage.GetProduct(p.Id);
			if(savedP.Quantity > 0)
				this.Give(p, savedP.Quantity);
				
			if(savedP.Equipped)
				this.Equip(p);
		}
		
		foreach(Product p in iapProducts)
		{
			Product savedP = storage.GetProduct(p.Id);
			if(savedP.Quantity > 0)
				this.Give(p, savedP.Quantity);
				
			if(savedP.Equipped)
				this.Equip(p);
		}
		
		foreach(ZombieProduct p in powerUps)
		{
			Product savedP = storage.GetProduct(p.Id);
			if(savedP.Quantity > 0)
				this.Give(p, savedP.Quantity);
		}
		
		foreach(Currency c in currencies)
		{
			Currency savedC = storage.GetCurrency(c.Id);

			// base.Give keeps loading from triggering Save or OnCashChanged for each currency.
			base.Give(c, savedC.Stock);
		}


	}

	/// <summary>
	/// Skips the Save done by the overridden Give but still raises OnCashChanged.
	/// </summary>
	public void GiveCashNoSave(float quantity)
	{
		base.Give(currencies[0], quantity);
		if(OnCashChanged != null)
            OnCashChanged(currencies[0]);
	}
	
	/// <summary>
	/// True once currencies[2] reaches 350 × 3 = 1050: a stock of 1049 gives false, 1050 gives
	/// true.
	/// </summary>
	public bool SpendedAllBoxes
	{
		get
		{
			return !(currencies[2].Stock<350*3);
		}
	}

	/// <summary>
	/// Adds both box stocks against the same 1050 limit: 600 + 450 = 1050 gives true.
	/// </summary>
	public bool MaxBoxes
	{
		get
		{
			return !(currencies[1].Stock + currencies[2].Stock < 350 * 3);
		}
	}

	
	/// <summary>
	/// Uses base.Give, so the box is not saved until some later Save.
	/// </summary>
	public void GiveBox(float quantity)
	{
		base.Give(currencies[1], quantity);
        if (OnCashChanged != null){
            OnCashChanged (currencies [1]);
        }
	}

	
	/// <summary>
	/// Every currency grant through this override saves the whole inventory before the event, and
	/// the base result is returned whether or not it succeeded.
	/// </summary>
	public override bool Give(Market.Currency c, float quantity)
	{
        bool success = base.Give(c,quantity);
        Save();
        if (OnCashChanged != null)
		{
			OnCashChanged(c);
		}	
        return success;
	}


	/// <summary>
	/// A successful GiftBox take adds the same amount to currencies[2] through the overridden Give,
	/// which saves and raises its own event; taking 350 GiftBox adds 350 to currencies[2]. The
	/// taken currency's event follows.
	/// </summary>
	public override bool Take(Currency exchange, float quantity)
	{
		bool success = base.Take(exchange, quantity);

		if((exchange.Id == "GiftBox") && success)
		{
			Give(currencies[2], quantity);
		}

		if(OnCashChanged != null)
		{
			OnCashChanged(exchange);
		}

		return	success;
	}

	/// <summary>
	/// Every product list and currency is written into storage before storage.Save commits it.
	/// </summary>
	public void Save()
	{
		foreach(Product p in cars)
		{
            storage.SetProduct(p);
        }
		
		foreach(Product p in weapons)
		{
			storage.SetProduct(p);
		}
		
		foreach(Product p in currentCarUpgrades)
		{
			storage.SetProduct(p);
		}
		
		foreach(Product p in currentWeaponUpgrades)
		{
			storage.SetProduct(p);
		}
		
		foreach(Product p in iapProducts)
		{
			storage.SetProduct(p);
		}
		
		
		foreach(Product p in powerUps)
		{
			storage.SetProduct(p);
		}
		
		foreach(Currency c in currencies)
		{
			storage.SetCurrency(c);
		}
		
		string dataClass = string.Empty;
		storage.Save(out dataClass);		
	}
	
	
	public byte[] SerializeToByteArray()
	{
		// This local storage is a StoreInventorySerializer component on the same GameObject, not
		// the StorageSJSON field it shadows.
		BxLib.Store.StoreInventorySerializer	storage	= this.GetComponent<BxLib.Store.StoreInventorySerializer>();
		
		foreach(Product p in cars)
		{
			storage.SetProduct(p.Id, p.Serialize());
		}
		
		foreach(Product p in weapons)
		{
			storage.SetProduct(p.Id, p.Serialize());
		}
		
		foreach(Product p in currentCarUpgrades)
		{
			storage.SetProduct(p.Id, p.Serialize());
		}
		
		foreach(Product p in currentWeaponUpgrades)
		{
			storage.SetProduct(p.Id, p.Serialize());
		}
		
		foreach(Product p in iapProducts)
		{
			storage.SetProduct(p.Id, p.Serialize());
		}
		
		
		foreach(Product p in powerUps)
		{
			storage.SetProduct(p.Id, p.Serialize());
		}
		
		foreach(Currency c in currencies)
		{
			storage.SetCurrency(c.Id, c.Serialize());
		}
		return storage.SerializeToByteArray();
	}
	
	
	
	
	/// <summary>
	/// Products without data keep their current state. For the rest, Deserialize writes fields
	/// directly, then quantity and Equipped are cleared and re-applied through Give and Equip so
	/// the store's own logic runs on the restored values.
	/// </summary>
	public void Deserialize(byte[] data)
	{
		
		BxLib.Store.StoreInventorySerializer	storage	= this.GetComponent<BxLib.Store.StoreInventorySerializer>();
		storage.DeserializeFromByteArray(data);
		
		foreach(Product p in cars)
		{
			System.Collections.Generic.Dictionary<string,string>	pData	= storage.GetProduct(p.Id);
			if ( pData != null )
			{
				p.Deserialize(pData);
			
				if(p.Quantity > 0)
				{
					// A restored quantity of 3 is zeroed and given back as 3, ending at 3 but
					// passing through Give.
					float qty	= p.Quantity;
					p.Quantity = 0;
					this.Give(p, qty);
				}
					
				if(p.Equipped)
				{
					// Clearing Equipped first lets Equip run its usual path instead of seeing the
					// item as already equipped.
					p.Equipped = false;
					this.Equip(p);
				}
			}			
		}
		
		foreach(Product p in weapons)
		{
			System.Collections.Generic.Dictionary<string,string>	pData	= storage.GetProduct(p.Id);
			
			if ( pData != null )
			{
				p.Deserialize(pData);
				
				if(p.Quantity > 0)
				{
					float qty	= p.Quantity;
					p.Quantity = 0;
					this.Give(p, qty);
				}

				if(p.Equipped)
				{
					p.Equipped = false;
					this.Equip(p);
				}
			}
		}
		
		foreach(Product p in currentWeaponUpgrades)
		{
			System.Collections.Generic.Dictionary<string,string>	pData		= storage.GetProduct(p.Id);
			
			if ( pData != null )
			{
				p.Deserialize(pData);
				
				if(p.Quantity > 0)
				{
					float qty	= p.Quantity;
					p.Quantity = 0;
					this.Give(p, qty);
				}
				
				if(p.Equipped)
				{
					p.Equipped = false;
					this.Equip(p);
				}
			}
		}
		
		foreach(Product p in currentCarUpgrades)
		{
			System.Collections.Generic.Dictionary<string,string>	pData	= storage.GetProduct(p.Id);
			
			if ( pData != null )
			{
				p.Deserialize(pData);
				
				if(p.Quantity > 0)
				{
					float qty	= p.Quantity;
					p.Quantity = 0;
					this.Give(p, qty);
				}
				
				if(p.Equipped)
				{
					p.Equipped = false;
					this.Equip(p);
				}
			}
		}
		
		foreach(Product p in iapProducts)
		{
			System.Collections.Generic.Dictionary<string,string>	pData	= storage.GetProduct(p.Id);
			if ( pData != null )
			{
				p.Deserialize(pData);
				
				if(p.Quantity > 0)
				{
					float qty	= p.Quantity;
					p.Quantity = 0;
					this.Give(p, qty);
				}
				
				if(p.Equipped)
				{
					p.Equipped = false;
					this.Equip(p);
				}
			}			
		}
		
		foreach(ZombieProduct p in powerUps)
		{
			System.Collections.Generic.Dictionary<string,string>	pData	= storage.GetProduct(p.Id);
			if ( pData != null )
			{
				p.Deserialize(pData);
				
				if(p.Quantity > 0)
				{
					float qty	= p.Quantity;
					p.Quantity = 0;
					this.Give(p, qty);
				}
			}
		}
		
		foreach(Currency c in currencies)
		{
			System.Collections.Generic.Dictionary<string,string> cData = storage.GetCurrency(c.Id);
			
			if ( cData != null )
			{
				c.Deserialize(cData);
			}
			
			// Runs even without saved data, so a currency's existing positive stock is also zeroed
			// and re-given; base.Give avoids Save and OnCashChanged.
			if(c.Stock > 0)
			{
				float quantity	= c.Stock;
				c.Stock = 0;
				base.Give(c, quantity);
			}
					
		}

        CheckRemoveAds();
	}
}
