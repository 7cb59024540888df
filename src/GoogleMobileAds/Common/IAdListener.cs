namespace GoogleMobileAds.Common
{
    /// <summary>
    /// This interface contains the callback signatures for the Google Mobile Ads SDK.
    /// </summary>
    /// <seealso href="https://developers.google.com/android/reference/com/google/android/gms/ads/AdListener"/>
    /// <seealso href="https://developers.google.com/cpp/reference/struct/ad-listener"/>
    internal interface IAdListener
    {
        /// <summary>
        /// Called when an ad request has successfully loaded an ad.
        /// </summary>
        void FireAdLoaded();

        /// <summary>
        /// Called when an ad request failed.
        /// </summary>
        /// <param name="message">Failed reason message.</param>
        void FireAdFailedToLoad(string message);

        /// <summary>
        /// Called when an ad opens an overlay that covers the screen.
        /// </summary>
        void FireAdOpened();
        
        /// <summary>
        /// Called when an ad is about to close.
        /// </summary>
        void FireAdClosing();

        /// <summary>
        /// Called when an ad has closed.
        /// </summary>
        void FireAdClosed();

        /// <summary>
        /// Called when an ad leaves the application (e.g., to go to the browser).
        /// </summary>
        void FireAdLeftApplication();
    }
}
