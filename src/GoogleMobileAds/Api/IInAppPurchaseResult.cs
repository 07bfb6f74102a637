namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Each result needs FinishPurchase, or other billing requests stay blocked.
    /// </summary>
    public interface IInAppPurchaseResult
    {
        // Gets the product identifier of the purchased item.
        string ProductId { get; }

        // Confirms that the in-app purchase was processed successfully. It
        // unblocks other billing requests for the application.
        void FinishPurchase();
    }
}
