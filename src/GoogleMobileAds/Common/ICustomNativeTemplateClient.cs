using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    // This interface defines the capabilities of a Custom Native Template ad.
    internal interface ICustomNativeTemplateClient
    {
        // Gets the ID of the ad's template.
        string GetTemplateId();

        // Gets the bytes of the ad's image for a given key.
        byte[] GetImageByteArray(string key);

        // Gets a list of all available asset keys.
        List<string> GetAvailableAssetNames();

        // Gets a string value for a given key.
        string GetText(string key);

        // Performs a click on an asset view.
        void PerformClick(string assetName);

        // Records the ad impression for Ad Manager.
        void RecordImpression();
    }
}
