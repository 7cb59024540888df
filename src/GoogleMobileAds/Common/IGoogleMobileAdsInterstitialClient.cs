using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// This interface is implemented by each platform to allow C# code to make calls to the
    /// underlying GoogleMobileAds Interstitial SDK.
    /// </summary>
    internal interface IGoogleMobileAdsInterstitialClient
    {
        /// <summary>
        /// Creates the ads interstitial object.
        /// </summary>
        /// <param name="adUnitId">Ad UnitID.</param>
        void CreateInterstitialAd(string adUnitId);

        /// <summary>
        /// Loads the ad.
        /// </summary>
        /// <param name="request">Request.</param>
        void LoadAd(AdRequest request);

        /// <summary>
        /// Determines whether the ad is loaded.
        /// </summary>
        /// <returns><c>true</c> if this instance is loaded; otherwise, <c>false</c>.</returns>
        bool IsLoaded();

        /// <summary>
        /// Shows the ad.
        /// </summary>
        void ShowInterstitial();

        /// <summary>
        /// Destroys the ad.
        /// </summary>
        void DestroyInterstitial();
    }
}
