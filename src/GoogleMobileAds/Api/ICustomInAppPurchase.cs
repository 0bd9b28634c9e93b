namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Defines the interface of the object returned when in-app purchase with
    /// products defined in custom catalog.
    /// </summary>
    public interface ICustomInAppPurchase
    {
        /// <summary>
        /// Gets the product id.
        /// </summary>
        string ProductId { get; }

        /// <summary>
        /// Records the in-app purchase resolution for use for research purpose.
        /// Will be called when in-app purchase is complete.
        /// </summary>
        /// <param name="resolution">Descibes the in-app purchase resolution.</param>
        void RecordResolution(PurchaseResolutionType resolution);
    }
}
