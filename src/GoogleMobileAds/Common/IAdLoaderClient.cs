using System;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // This interface defines the capabilities of an ad loader.
    internal interface IAdLoaderClient
    {
        // Raised when an ad fails to load.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Raised when a Custom Native Template ad is received.
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        // Loads an AdLoader with a request.
        void LoadAd(AdRequest request);
    }
}
