// Stand-in for OpenIAB (OnePF), which can't be had here: no store is reached. Billing answers
// unpaid: a purchase is refused and grants nothing.
using System.Collections.Generic;
using UnityEngine;

namespace OnePF {
	public enum OptionsVerifyMode { VERIFY_EVERYTHING }
	public enum SearchStrategy { INSTALLER_THEN_BEST_FIT }
	public class Inventory { }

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
		public static Dictionary<string, string> skus = new Dictionary<string, string>(); // "store/sku" to the store's sku

		public static void mapSku(string sku, string storeName, string storeSku) { skus[storeName + "/" + sku] = storeSku; }
		public static void init(Options opts) { options = opts; }
		public static void purchaseProduct(string sku, string developerPayload) { Debug.Log("purchase of " + sku + " refused: billing is unpaid"); }
	}
}
