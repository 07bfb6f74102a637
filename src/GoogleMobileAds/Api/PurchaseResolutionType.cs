namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Passed to RecordResolution. Failure is 0, the default value.
    /// </summary>
    public enum PurchaseResolutionType
    {
        // The in-app purchase could not be made.
        Failure,
    
        // The client successfully acknowledges that the purchase was successful.
        Success,
    
        // The product purchase was cancelled.
        Cancelled,
    
        // The product SKU does not exist.
        InvalidProduct,
    }
}
