// Stand-in for the mobile ads SDK's API (GoogleMobileAds.Api), an ad service that is not rebuilt:
// an interstitial loads at once; Show prints it and the viewer closes it at once.
using System;

namespace GoogleMobileAds.Api {

	public class AdSize {
	}

	public class AdRequest {
		public class Builder {
			public AdRequest Build() => new AdRequest();
		}
	}

	public class InterstitialAd {
		readonly string unitId;
		bool loaded;
		public event EventHandler<EventArgs> AdClosed;
		public event EventHandler<EventArgs> AdLeftApplication;

		public InterstitialAd(string adUnitId) {
			unitId = adUnitId;
		}

		public void LoadAd(AdRequest request) {
			loaded = true;
			UnityEngine.Debug.Log("[ads] interstitial cached");
		}

		public bool IsLoaded() => loaded;

		public void Show() {
			UnityEngine.Debug.Log("[ads] interstitial " + unitId + " shown, then closed");
			loaded = false;
			AdClosed?.Invoke(this, EventArgs.Empty);
		}

		public void Destroy() {
			loaded = false;
		}
	}
}
