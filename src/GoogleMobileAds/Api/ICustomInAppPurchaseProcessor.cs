namespace GoogleMobileAds.Api
{
    /// <summary>
    /// App code implements this to handle each purchase event.
    /// </summary>
    public interface ICustomInAppPurchaseProcessor
    {
        // This method will be invoked when an in-app purchase has been made
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }
}
