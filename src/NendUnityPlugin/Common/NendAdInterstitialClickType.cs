/*
 * Three click kinds for interstitials: download, close and information.
 */
namespace NendUnityPlugin.Common
{
    public enum NendAdInterstitialClickType
    {
        DOWNLOAD, CLOSE, INFORMATION
    }
}
