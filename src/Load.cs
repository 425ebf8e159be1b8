/*
 * On start, activates Google Play Games, signs the user in, and loads build scene 1 whether
 * sign-in succeeds or not. It also maps both SKUs to the Google store and initialises OpenIAB.
 * Store events chain together: billing support triggers an inventory query that restores the
 * full-version flag, and successful purchases update PlayerPrefs.
 */
using UnityEngine;
using OnePF;
using System.Collections.Generic;

public class Load : MonoBehaviour {
	/// <summary>
	/// SKU is consumed after each purchase, while FULL_Version is never consumed here, so it stays
	/// in the inventory for restoring.
	/// </summary>
	public const string SKU = "10_click_pack";
	public const string FULL_Version = "full_version_no_ads";
	GameObject log;
	TextMesh testLog;
    int extraClicks;
    private Inventory _inventory;

	void Start () {
		log = GameObject.Find("log");
		testLog = log.GetComponent<TextMesh>();

		initializeGPGS();
		
		OpenIAB.mapSku(SKU, OpenIAB_Android.STORE_GOOGLE, SKU);
		OpenIAB.mapSku(FULL_Version, OpenIAB_Android.STORE_GOOGLE, FULL_Version);

		Initialize_OpenIAB();
	}

    void Update() {
    }

	void Initialize_OpenIAB() {
		//результаты магазина, подписываемся до init
		OpenIABEventManager.billingSupportedEvent += billingSupportedEvent;
		OpenIABEventManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		OpenIABEventManager.purchaseSucceededEvent += purchaseSucceededEvent;
		string key = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
		Options opts = new Options {
			checkInventoryTimeoutMs = 20000,
			discoveryTimeoutMs = 10000,
			checkInventory = false,
			verifyMode = OptionsVerifyMode.VERIFY_EVERYTHING,
			storeKeys = new Dictionary<string, string>{ {OpenIAB_Android.STORE_GOOGLE, key} }
		};
		
		opts.prefferedStoreNames = new[] { OpenIAB_Android.STORE_GOOGLE };
		opts.availableStoreNames = new[] { OpenIAB_Android.STORE_GOOGLE };
			
		opts.storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT;
			
		OpenIAB.init (opts);	
    }

	void billingSupportedEvent() {
		OpenIAB.queryInventory();
	}

	//уже купленная полная версия восстанавливается
	void queryInventorySucceededEvent(Inventory inventory) {
		_inventory = inventory;
		if (_inventory.HasPurchase(FULL_Version)) {
			PlayerPrefs.SetInt("Full_Version", 1);
			PlayerPrefs.Save();
		}
	}

	//10 нажатий добавляются и расходуются в магазине, чтобы их можно было купить снова
	void purchaseSucceededEvent(Purchase purchase) {
		if (purchase.Sku == SKU) {
			// For example, a stored count of 3 becomes 13.
			extraClicks = PlayerPrefs.GetInt("Extra Clicks") + 10;
			PlayerPrefs.SetInt("Extra Clicks", extraClicks);
			OpenIAB.consumeProduct(purchase);
		}
		if (purchase.Sku == FULL_Version) {
			PlayerPrefs.SetInt("Full_Version", 1);
		}
		PlayerPrefs.Save();
	}

	//GPGS init
	void initializeGPGS() {
		GooglePlayGames.PlayGamesPlatform.Activate();
		
		Social.localUser.Authenticate(success => {
			if (success) {
				Debug.Log ("User authenticate is successfull");
				testLog.text = "ok";
				// Both branches load scene 1, so the game continues even when sign-in fails.
				Application.LoadLevel(1);
			}
			
			if (!success) {
				testLog.text = "not ok";
				Debug.Log ("User authenticate is not successfull");
				Application.LoadLevel(1);
			}
		});
	} 
}
