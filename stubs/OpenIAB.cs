// Stand-in for OpenIAB (OnePF), which can't be had here: no store is reached. Billing answers
// unpaid: a purchase is refused and grants nothing, and the inventory is empty, unless a test's own
// call gives it a paid inventory.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace OnePF {
	public enum OptionsVerifyMode { VERIFY_EVERYTHING }
	public enum SearchStrategy { INSTALLER_THEN_BEST_FIT }
	public class Purchase { public string Sku; }

	public class Inventory {
		internal List<Purchase> purchases = new List<Purchase>();
		public bool HasPurchase(string sku) { return purchases.Exists(p => p.Sku == sku); }
	}

	// the store's results; plain fields, so that a test can drop the handlers of an earlier start
	public static class OpenIABEventManager {
		public static Action billingSupportedEvent;
		public static Action<Inventory> queryInventorySucceededEvent;
		public static Action<Purchase> purchaseSucceededEvent;
	}

	public class Options {
		public int checkInventoryTimeoutMs, discoveryTimeoutMs;
		public bool checkInventory;
		public OptionsVerifyMode verifyMode;
		public Dictionary<string, string> storeKeys;
		public string[] prefferedStoreNames, availableStoreNames;
		public SearchStrategy storeSearchStrategy;
	}

	public static class OpenIAB_Android { public const string STORE_GOOGLE = "com.google.play"; }

	public static class OpenIAB {
		public static Options options;
		public static Inventory paidInventory; // null: billing is unpaid; only a test's own call sets one
		public static Dictionary<string, string> skus = new Dictionary<string, string>(); // "store/sku" to the store's sku

		public static void mapSku(string sku, string storeName, string storeSku) { skus[storeName + "/" + sku] = storeSku; }
		public static void queryInventory() { OpenIABEventManager.queryInventorySucceededEvent?.Invoke(paidInventory ?? new Inventory()); }
		public static void consumeProduct(Purchase purchase) { paidInventory.purchases.Remove(purchase); }

		public static void init(Options opts) {
			options = opts;
			OpenIABEventManager.billingSupportedEvent?.Invoke();
		}

		public static void purchaseProduct(string sku, string developerPayload) {
			if (paidInventory == null || paidInventory.HasPurchase(sku)) {
				Debug.Log("purchase of " + sku + " refused: " + (paidInventory == null ? "billing is unpaid" : "already owned"));
				return;
			}
			Purchase purchase = new Purchase { Sku = sku };
			paidInventory.purchases.Add(purchase);
			OpenIABEventManager.purchaseSucceededEvent?.Invoke(purchase);
		}
	}
}
