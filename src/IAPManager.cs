/*
 * Keeps the "RemoveAds" PlayerPrefs flag, which AdsManager and CharacterManager read, in step with
 * the Soomla balance of "remove_ads". Awake hooks the purchase and restore events, initializes the
 * store, then syncs once. Update resyncs every half second while in the Menu state. A positive
 * balance hides the remove-ads button. Restore results appear in the text only after
 * RestorePurchases has been pressed.
 */
using UnityEngine;
using Soomla.Store;
using UnityEngine.UI;

public class IAPManager : MonoBehaviour {

	private float timer = 0f;
	public Animator restoreTextAnim;
    public Button removeAdsButton;
    private bool restorePressed;

	void Awake () {
        if (PlayerPrefs.GetInt("RemoveAds") == 1){
			removeAdsButton.gameObject.SetActive (false);
		}

		// Handlers are attached before Initialize so that any event raised during initialization
		// reaches them.
		StoreEvents.OnItemPurchased += PurchaseCallback;
        StoreEvents.OnRestoreTransactionsFinished += RestoreTransactionsCallback;
		StoreEvents.OnSoomlaStoreInitialized += this.onSoomlaStoreIntitialized;

		SoomlaStore.Initialize (new IAPItems());

        CheckIAPStatus();
    }

    public void RestoreTransactionsCallback (bool result) {
        CheckIAPStatus();
        // Restores not started by RestorePurchases only resync; both outcomes use the same
        // "Success" trigger and differ only in text.
        if (restorePressed){
            if (result)
            {
                restoreTextAnim.transform.gameObject.GetComponent<Text>().text = "PURCHASE   RESTORED!";
                restoreTextAnim.SetTrigger("Success");
            } else
            {
                restoreTextAnim.transform.gameObject.GetComponent<Text>().text = "RESTORE   FAILED!";
                restoreTextAnim.SetTrigger("Success");
            }
        }
    }

    public void onSoomlaStoreIntitialized () {
	}

	void Update () {
		if (SceneManager.gameState == "Menu") {
			timer += Time.deltaTime;
			// The timer runs only in Menu and resets after each check, so the balance is polled at
			// most every 0.5 s.
			if (timer >= 0.5f) {
				CheckIAPStatus ();
				timer = 0f;
			}
		}
	}

	public void PurchaseCallback(PurchasableVirtualItem pvi, string payload){
		if (StoreInventory.GetItemBalance("remove_ads") >= 1) {
            removeAdsButton.gameObject.SetActive (false);
			PlayerPrefs.SetInt ("RemoveAds", 1);
		} else {
			PlayerPrefs.SetInt ("RemoveAds", 0);
		}
	}

	public void CheckIAPStatus(){
		if (StoreInventory.GetItemBalance("remove_ads") >= 1) {
			removeAdsButton.gameObject.SetActive (false);
            PlayerPrefs.SetInt ("RemoveAds", 1);
		} else {
			PlayerPrefs.SetInt ("RemoveAds", 0);
		}
	}

	public void PurchaseRemoveAds() {
        StoreInventory.BuyItem (IAPItems.REMOVE_ADS.ItemId);
	}

	public void RestorePurchases(){
        restorePressed = true;
		SoomlaStore.RestoreTransactions ();
	}
}
