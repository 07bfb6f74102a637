/*
 * Interstitial statuses: success, or a response, request or download failure.
 */
namespace NendUnityPlugin.Common
{
    public enum NendAdInterstitialStatusCode
    {
        SUCCESS, INVALID_RESPONSE_TYPE, FAILED_AD_REQUEST, FAILED_AD_DOWNLOAD
    }
}
