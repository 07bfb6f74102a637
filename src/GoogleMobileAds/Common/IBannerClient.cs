using System;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // This interface defines the capabilities of a banner ad.
    internal interface IBannerClient
    {
        // Raised when an ad is loaded into the banner view.
        event EventHandler<EventArgs> OnAdLoaded;

        // Raised when an ad fails to get loaded into the banner view.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Raised when an ad is clicked.
        event EventHandler<EventArgs> OnAdOpening;

        // Raised when when the user returned from the app after an ad click.
        event EventHandler<EventArgs> OnAdClosed;

        // Raised when the ad click caused the user to leave the application.
        event EventHandler<EventArgs> OnAdLeavingApplication;

        // Creates a banner ad view.
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        // Load an ad into the banner view.
        void LoadAd(AdRequest request);

        // Shows the banner ad view.
        void ShowBannerView();

        // Hides the banner ad view.
        void HideBannerView();

        // Destroys the banner ad view.
        void DestroyBannerView();
    }
}
