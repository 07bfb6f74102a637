namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Given to ProcessInAppPurchase. The outcome is reported through RecordResolution.
    /// </summary>
    public interface ICustomInAppPurchase
    {
        // Gets product identifier of purchased item.
        string ProductId { get; }

        // Records the product purchase resolution.
        void RecordResolution(PurchaseResolutionType resolution);
    }
}
