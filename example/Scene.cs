// The host's part: builds the game's scene as Unity would load it. Every object the code finds by
// name or type is made, every serialized field is filled (a blank child or placeholder asset for a
// reference, explicit values where the game needs them), then the objects are activated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Market;
using UnityEngine;

public static class Scene
{
	/// <summary>
	/// DeclaredOnly returns one level's fields only, so FieldOf and Fill walk the base types
	/// themselves.
	/// </summary>
	private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
	/// <summary>
	/// Every top-level object Build made, in order of creation; Find searches only these.
	/// </summary>
	private static List<GameObject> roots = new List<GameObject>();

	/// <summary>
	/// The previous scene is unloaded and the games service reset first, so that a reload starts
	/// from nothing. Then the service is seeded with two other players (board scores 700 and 1500)
	/// and one quest, and the ad state is set. Every root is made inactive; only those in active
	/// are switched on at the end, after all references are filled.
	/// </summary>
	public static void Build()
	{
		SceneHost.Unload();
		roots.Clear();
		GooglePlayGames.PlayGamesPlatform.Reset();
		GooglePlayGames.OtherPlayer rival = new GooglePlayGames.OtherPlayer("rival", "Rival");
		rival.Scores["board"] = 700;
		GooglePlayGames.OtherPlayer champion = new GooglePlayGames.OtherPlayer("champion", "Champion");
		champion.Scores["board"] = 1500;
		GooglePlayGames.PlayGamesPlatform.Instance.OtherPlayers.Add(rival);
		GooglePlayGames.PlayGamesPlatform.Instance.OtherPlayers.Add(champion);
		GooglePlayGames.PlayGamesPlatform.Instance.AllQuests.Add(new GooglePlayGames.BasicApi.Quests.Quest("quest1", "Kill 100 zombies", new DateTime(2030, 1, 1), "milestone1"));
		BxAds.GetInstance().rewardedAdAvailable = true;
		BxAds.GetInstance().adsRemoved = false;
		Application.isPlaying = true;

		List<GameObject> active = new List<GameObject>();

		GameObject guiCamera = Root("GUI Camera", active);
		guiCamera.AddComponent<Camera>();
		Root("GuiManager", active).AddComponent<GuiManager>();
		Root("Configuration", active).AddComponent<Configuration>();
		Root("AudioController", active).AddComponent<AudioController>();

		GameObject store = Root("Store", active);
		BuildStore(store);

		GameObject services = Root("GooglePlayServices", active);
		GooglePlayServicesHandler handler = services.AddComponent<GooglePlayServicesHandler>();
		// These private fields are set before Fill runs, so Fill, which fills only null fields,
		// leaves them alone.
		Set(handler, "_PlayerStats", services.AddComponent<GooglePlayServicesPlayerStats>());
		Set(handler, "_savedGames", services.AddComponent<GooglePlayServicesSavedGames>());
		// The CONNECTION_CHECK_URL environment variable, when set, takes the place of
		// ConnectionCheck.Url.
		Set(handler, "_connectionCheckUrl", Environment.GetEnvironmentVariable("CONNECTION_CHECK_URL") ?? ConnectionCheck.Url);
		Root("GooglePlayServicesCloud", active).AddComponent<GooglePlayServicesCloud>();
		services.AddComponent<GooglePlusButton>();

		GameObject car = Root("Car", active);
		car.AddComponent<CarController>();
		Root("MainCamera", active).AddComponent<DragMouseOrbit>();
		Root("MoneyLabel", active).AddComponent<UpdateLabelMoney>();
		Root("Wrong", active).AddComponent<wrong>();
		Root("Menu", active).AddComponent<GuiBehaviour>();

		GameObject storeScreen = Root("StoreScreen", active);
		GuiStoreController storeController = storeScreen.AddComponent<GuiStoreController>();
		storeScreen.AddComponent<GuiAnimationSides>();
		// Passed null, so these stay inactive until game code shows them.
		Root("StarterPack", null).AddComponent<StarterPack>();
		Root("Popup", null).AddComponent<GUIPopup>();
		Root("CarSelectionController", null).AddComponent<CarSelectionController>();

		// Set before Fill so the field points at the real GUI Camera instead of a blank child
		// camera.
		Set(storeScreen.GetComponent<GuiAnimationSides>(), "guiCamera", guiCamera.GetComponent<Camera>());
		// Covers inactive children too, and children that Fill itself adds are filled as they are
		// made.
		foreach (GameObject go in roots)
		{
			foreach (MonoBehaviour c in go.GetComponentsInChildren<MonoBehaviour>(true))
				Fill(c);
		}
		// These objects are children that Fill created for serialized fields of those names, so
		// they exist only after the loop above. The label gets a MultilanguageTextMesh with the
		// string id "lblVideoCash".
		Find("StoreScreen/_guiNoEnought").SetActive(false);
		Find("StoreScreen/videoReward").AddComponent<SetRenderQueue>();
		Child(Find("StoreScreen/videoReward"), "label", typeof(MultilanguageTextMesh)).GetComponent<MultilanguageTextMesh>().stringID = "lblVideoCash";

		// Activation comes last, so each component's start-up code finds every reference already
		// set.
		foreach (GameObject go in active)
			go.SetActive(true);
		storeController.StartCoroutine(HideAfterStart(storeController));
		// Unity's GameObject.Find sees only active objects; Menu was activated just above.
		GameObject.Find("Menu").GetComponent<GuiBehaviour>().SetGuiActive(true);
	}

	private static void BuildStore(GameObject store)
	{
		// The store's products, prices and currencies are written into its private fields. The
		// first car and the first weapon cost 0 and the rest are priced in Cash (the default
		// currency id).
		ZombieStore zombieStore = store.AddComponent<ZombieStore>();
		StoreOpenIAB billing = store.AddComponent<StoreOpenIAB>();
		store.AddComponent<BxLib.Store.StoreInventorySerializer>();

		Set(zombieStore, "cars", new CarProduct[]
		{
			new CarProduct("", "", "F150", "Pickup", 0, 0, ePlayerCarType.CarF150),
			new CarProduct("", "", "Mustang", "Muscle car", 0, 50000, ePlayerCarType.CarMustang2),
			new CarProduct("", "", "Pontiac Tank", "Armoured car", 0, 120000, ePlayerCarType.CarPontiacTank),
			new CarProduct("", "", "KFZ", "Truck", 0, 250000, ePlayerCarType.CarKFZ)
		});
		Set(zombieStore, "weapons", new WeaponProduct[]
		{
			new WeaponProduct("", "", "Machinegun", "Gun", 0, 0, eWeaponType.Machinegun),
			new WeaponProduct("", "", "Plasma cannon", "Plasma", 0, 40000, eWeaponType.PlasmaCannon),
			new WeaponProduct("", "", "Rocket launcher", "Rockets", 0, 90000, eWeaponType.RocketLauncher),
			new WeaponProduct("", "", "Flame thrower", "Fire", 0, 150000, eWeaponType.FlameThrower)
		});
		Set(zombieStore, "genericCarUpgrades", new Upgrade[]
		{
			new Upgrade("", "", "Armor", "Armor upgrade", 0, 1000, 5),
			new Upgrade("", "", "Engine", "Engine upgrade", 0, 1500, 5),
			new Upgrade("", "", "Wheels", "Wheels upgrade", 0, 2000, 5)
		});
		Set(zombieStore, "genericWeaponUpgrades", new Upgrade[]
		{
			new Upgrade("", "", "Damage", "Damage upgrade", 0, 500, 5),
			new Upgrade("", "", "Rate", "Rate upgrade", 0, 600, 5),
			new Upgrade("", "", "Ammo", "Ammo upgrade", 0, 700, 5),
			new Upgrade("", "", "Range", "Range upgrade", 0, 800, 5)
		});

		// Ids and prices are matched by index: removeAds is $2.99 and pulseCash is $0.99. Each
		// product's second value is "game." plus the lower-cased id, so "cashPack1" gives
		// "game.cashpack1"; its price is keyed by the plain id.
		string[] iapIds = { "removeAds", "cashPack1", "cashPack2", "cashPack3", "cashPack4", "cashPack5", "cashPack6", "starterPack1", "starterPack2", "bundlePack", "offer1", "offer2", "offer3", "offer4", "offer5", "offer6", "repairKitCash", "pulseCash" };
		string[] iapPrices = { "$2.99", "$0.99", "$1.99", "$3.99", "$7.99", "$14.99", "$29.99", "$4.99", "$9.99", "$6.99", "$0.49", "$0.99", "$1.99", "$3.99", "$7.99", "$14.99", "$0.99", "$0.99" };
		Product[] iapProducts = new Product[iapIds.Length];
		for (int i = 0; i < iapIds.Length; ++i)
		{
			iapProducts[i] = new Product(iapIds[i], "game." + iapIds[i].ToLowerInvariant(), iapIds[i], iapIds[i], 0);
			billing.prices[iapIds[i]] = iapPrices[i];
		}
		Set(zombieStore, "iapProducts", iapProducts);
		Set(zombieStore, "powerUps", new ZombieProduct[]
		{
			new ZombieProduct("repairKit", "", "Repair kit", "Repairs the car", 0, 3000),
			new ZombieProduct("pulse", "", "Tesla pulse", "Clears zombies around", 0, 2000)
		});
		// Every currency starts with a stock of 0.
		Set(zombieStore, "currencies", new Currency[] { new Currency("Cash", 0), new Currency("GiftBox", 0), new Currency("SpentBoxes", 0) });
	}

	/// <summary>
	/// The store screen is placed in the scene active, so that its Start runs with the first frame
	/// (the starter-pack window starts there); then it is hidden until something shows it.
	/// </summary>
	private static IEnumerator HideAfterStart(GuiBehaviour screen)
	{
		// Waits one frame so that the screen's Start has run.
		yield return null;
		// A screen that has begun taking input by then (the starter-pack window opening) stays
		// visible.
		if (!screen.inputActive)
			screen.gameObject.SetActive(false);
	}

	private static GameObject Root(string name, List<GameObject> active)
	{
		// Inactive from the start, so nothing runs before Build has filled it.
		GameObject go = new GameObject(name);
		go.SetActive(false);
		roots.Add(go);
		if (active != null)
			active.Add(go);
		return go;
	}

	/// <summary>
	/// Finds an object by its path of names ("StoreScreen/videoReward"), active or not.
	/// </summary>
	public static GameObject Find(string path)
	{
		string[] names = path.Split('/');
		Transform found = null;
		foreach (GameObject go in roots)
		{
			// The last root with the name wins; the `go` check skips destroyed objects, which
			// Unity objects report as false.
			if (go.name == names[0] && go)
				found = go.transform;
		}
		for (int i = 1; found != null && i < names.Length; ++i)
		{
			Transform next = null;
			for (int c = 0; c < found.childCount; ++c)
			{
				// The last child with the name wins; a missing segment ends the search with null.
				if (found.GetChild(c).name == names[i])
					next = found.GetChild(c);
			}
			found = next;
		}
		return found != null ? found.gameObject : null;
	}

	public static T Get<T>(string path)
	{
		// Throws a NullReferenceException when the path is not found.
		return Find(path).GetComponent<T>();
	}

	public static void Set(object target, string field, object value)
	{
		// Looks in base classes too, at any visibility. An unknown field name gives a null
		// FieldInfo, and Set and Value then throw.
		FieldOf(target.GetType(), field).SetValue(target, value);
	}

	public static object Value(object target, string field)
	{
		return FieldOf(target.GetType(), field).GetValue(target);
	}

	private static FieldInfo FieldOf(Type type, string field)
	{
		for (Type t = type; t != null; t = t.BaseType)
		{
			FieldInfo info = t.GetField(field, Fields);
			if (info != null)
				return info;
		}
		return null;
	}

	/// <summary>
	/// Fills each empty serialized reference: a child object (with a blank sprite, and a collider
	/// for a plain object), a component on a child, or a blank asset named as its field; arrays get
	/// five of them, storeProducts six. A Transform (a layout position) is set apart on x.
	/// </summary>
	private static void Fill(Component c)
	{
		// Stops at MonoBehaviour, so Unity's own fields are never touched.
		for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
		{
			foreach (FieldInfo field in t.GetFields(Fields))
			{
				// Only null fields that Unity would serialize, public or [SerializeField], are
				// filled; fields already set are kept.
				if (field.GetValue(c) != null || (!field.IsPublic && !field.IsDefined(typeof(SerializeField), false)))
					continue;
				Type type = field.FieldType;
				if (type.IsArray && typeof(UnityEngine.Object).IsAssignableFrom(type.GetElementType()))
				{
					// A Transform[] slots field gets the children slots0 to slots4.
					Array items = Array.CreateInstance(type.GetElementType(), field.Name == "storeProducts" ? 6 : 5);
					for (int i = 0; i < items.Length; ++i)
						items.SetValue(Make(c.gameObject, field.Name + i, type.GetElementType()), i);
					field.SetValue(c, items);
				}
				else if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
					field.SetValue(c, Activator.CreateInstance(type, 0));
				else if (typeof(UnityEngine.Object).IsAssignableFrom(type))
					field.SetValue(c, Make(c.gameObject, field.Name, type));
			}
		}
	}

	private static object Make(GameObject parent, string name, Type type)
	{
		// Assets such as materials, sprites and clips are created with their parameterless
		// constructor and named after the field.
		if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
		{
			UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(type);
			asset.name = name;
			return asset;
		}
		// A GameObject or Transform field gets a plain child; a component field gets a child with
		// that component.
		GameObject child = Child(parent, name, type == typeof(GameObject) || type == typeof(Transform) ? null : type);
		if (type == typeof(GameObject))
			return child;
		if (type != typeof(Transform))
			return child.GetComponent(type);
		// The x is the child count after adding, so the first Transform under an object with no
		// children sits at x = 1, the next at 2.
		child.transform.localPosition = new Vector3(parent.transform.childCount, 0f, 0f);
		return child.transform;
	}

	private static GameObject Child(GameObject parent, string name, Type component)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		// Text components get a MeshRenderer and everything else a SpriteRenderer. A plain child
		// also gets a Collider; an added component is filled in turn, which can add further
		// children.
		bool text = component != null && (component == typeof(TextMesh) || component == typeof(MultilanguageTextMesh));
		if (text)
			child.AddComponent<MeshRenderer>();
		else
			child.AddComponent<SpriteRenderer>();
		if (component == null)
			child.AddComponent<Collider>();
		else
			Fill(child.AddComponent(component));
		return child;
	}
}
