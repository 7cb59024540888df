using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// This interface is implemented by each platform to allow C# code to make calls to the
    /// underlying GoogleMobileAds Banner SDK.
    /// </summary>
    internal interface IGoogleMobileAdsBannerClient
    {
        /// <summary>
        /// Creates the banner view.
        /// </summary>
        /// <param name="adUnitId">Ad UnitID.</param>
        /// <param name="adSize">Ad size.</param>
        /// <param name="position">Ad position.</param>
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        /// <summary>
        /// Loads the ad.
        /// </summary>
        /// <param name="request">Request.</param>
        void LoadAd(AdRequest request);

        /// <summary>
        /// Shows the banner view.
        /// </summary>
        void ShowBannerView();

        /// <summary>
        /// Hides the banner view, so that ad request and display won't happen behind the scene.
        /// </summary>
        void HideBannerView();

        /// <summary>
        /// Destroys the banner view.
        /// </summary>
        void DestroyBannerView();
    }
}
