/*
 * Loads native ads once or on a reload interval; callbacks receive the ad, an int and a string.
 */
using System;
using NendUnityPlugin.Common;

namespace NendUnityPlugin.AD.Native
{
    public interface INativeAdClient
    {

        void LoadNativeAd(Action<INativeAd, int, string> callback);

        void EnableAutoReload(double interval, Action<INativeAd, int, string> callback);

        void DisableAutoReload();

    }
}
