/*
 * Four label choices, PR, Sponsored, AD and Promotion, for native ads.
 */
namespace NendUnityPlugin.AD.Native
{
    public enum AdvertisingExplicitly
    {
        PR, Sponsored, AD, Promotion
    }
}
