/*
 * Seven outcomes of showing an interstitial ad, with success as value zero.
 */
namespace NendUnityPlugin.Common
{
    public enum NendAdInterstitialShowResult
    {
        AD_SHOW_SUCCESS, AD_LOAD_INCOMPLETE, AD_REQUEST_INCOMPLETE,
        AD_DOWNLOAD_INCOMPLETE, AD_FREQUENCY_NOT_RECHABLE, AD_SHOW_ALREADY, AD_CANNOT_DISPLAY
    }
}
