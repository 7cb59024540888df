/*
 * Defines the Soomla store catalogue: one lifetime good with item id "remove_ads", bought through
 * the platform market, and no currencies, packs or categories. IAPManager passes an instance to
 * SoomlaStore.Initialize and checks the balance of this same id.
 */
using UnityEngine;
using Soomla.Store;


public class IAPItems : IStoreAssets {


	/** (required) Static Final Members **/
	public static VirtualGood REMOVE_ADS = new LifetimeVG			(
		"Remove Ads",
		"Remove Ads", 
		"remove_ads",						// item id
		new PurchaseWithMarket("com.cyriren.wheeldash.removeads", 0.99)
		);

	public int GetVersion() {
		return 0;
	}

	public VirtualCurrency[] GetCurrencies() {
		return new VirtualCurrency[]{
		};
	}

	/** (required) Goods **/
	public VirtualGood[] GetGoods() {
		// This is the only good; IAPManager treats a balance of 1 or more as ads removed.
		return new VirtualGood[] {REMOVE_ADS};
	}

	/** (required) Currency Packs **/
	public VirtualCurrencyPack[] GetCurrencyPacks() {
		return new VirtualCurrencyPack[] {
		};
	}

	/** (required) Virtual Categories **/
	public VirtualCategory[] GetCategories() {
		return new VirtualCategory[]{};
	}
}
