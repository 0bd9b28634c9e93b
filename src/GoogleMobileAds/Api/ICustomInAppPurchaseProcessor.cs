namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Defines the interface of the callback object to process the custom in-app
    /// purchases.
    /// </summary>
    public interface ICustomInAppPurchaseProcessor
    {
        /// <summary>
        /// Callback called when a successful in-app purchase has been made
        /// using the product catalog.
        /// This must be processed by the implementors of this custom in-app
        /// purchase processor.
        /// </summary>
        /// <param name="ICustomInAppPurchase">Expresses the product purchased</param>
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }
}
