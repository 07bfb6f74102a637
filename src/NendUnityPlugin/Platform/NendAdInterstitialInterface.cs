/*
 * Platform bridge to load an interstitial by key and spot, show it by spot, dismiss it, and toggle
 * auto reload.
 */
namespace NendUnityPlugin.Platform
{
    internal interface NendAdInterstitialInterface
    {

        void LoadInterstitialAd(string apiKey, string spotId, bool isOutputLog);

        void ShowInterstitialAd(string spotId);

        void DismissInterstitialAd();

        void SetAutoReloadEnabled(bool enabled);

    }
}
