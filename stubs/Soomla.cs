// Stand-in for the Soomla store (Soomla.Store), a billing service that is not rebuilt. It answers
// unpaid: a purchase never completes, every balance stays 0 and a restore finishes with false.
// Only code among the tests may give a balance.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store {

	public interface IStoreAssets {
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
	}

	public class VirtualItem {
		public string ItemId;
	}

	public class VirtualCurrency : VirtualItem {
	}

	public class VirtualCurrencyPack : VirtualItem {
	}

	public class VirtualCategory {
	}

	public class PurchaseType {
	}

	public class PurchaseWithMarket : PurchaseType {
		public PurchaseWithMarket(string productId, double price) {
		}
	}

	public class PurchasableVirtualItem : VirtualItem {
	}

	public class VirtualGood : PurchasableVirtualItem {
	}

	public class LifetimeVG : VirtualGood {
		public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType) {
			ItemId = itemId;
		}
	}

	public static class StoreEvents {
		public static Action<PurchasableVirtualItem, string> OnItemPurchased;
		public static Action<bool> OnRestoreTransactionsFinished;
		public static Action OnSoomlaStoreInitialized;
	}

	public static class SoomlaStore {
		public static void Initialize(IStoreAssets storeAssets) {
			Debug.Log("[store] started with " + storeAssets.GetGoods().Length + " good");
			StoreEvents.OnSoomlaStoreInitialized?.Invoke();
		}

		public static void RestoreTransactions() {
			Debug.Log("[store] restore: nothing was bought");
			StoreEvents.OnRestoreTransactionsFinished?.Invoke(false);
		}
	}

	public static class StoreInventory {
		static readonly Dictionary<string, int> balances = new Dictionary<string, int>();

		public static int GetItemBalance(string itemId) => balances.TryGetValue(itemId, out int balance) ? balance : 0;

		/// <summary>
		/// Only logs, where Soomla's BuyItem starts a market purchase that on success raises
		/// OnItemPurchased; this stub never raises it.
		/// </summary>
		public static void BuyItem(string itemId) {
			Debug.Log("[store] purchase of " + itemId + " not completed");
		}
	}
}
