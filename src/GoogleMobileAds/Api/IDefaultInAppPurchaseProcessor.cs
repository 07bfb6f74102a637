namespace GoogleMobileAds.Api
{
    public interface IDefaultInAppPurchaseProcessor
    {
        // This method will be invoked when a purchase has been completed and needs to be processed.
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);

        // Gets whether the given SKU can be purchased through in-app purchase..
        bool IsValidPurchase(string sku);

        /// <summary>
        /// An Android billing public key supplied by the implementation.
        /// </summary>
        string AndroidPublicKey { get; }
    }
}
