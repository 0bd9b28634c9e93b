namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Defines the interface of an in-app default purchase processor object.
    /// </summary>
    public interface IDefaultInAppPurchaseProcessor
    {
        /// <summary>
        /// Callback called when a successful in-app purchase has been made.
        /// This is the point at which app code will grant the purchased product.
        /// </summary>
        /// <param name="IInAppPurchaseResult">Expresses the product purchased</param>
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);

        /// <summary>
        /// Returns whether the new found product is valid based on
        /// the consumable product Ids that might have been paid for before.
        /// This is called when app find a new product key that is not part
        /// of the product catalog or the one purchased in previous install
        /// instance of the app.
        /// </summary>
        /// <returns><c>true</c>, if purchase is valid, <c>false</c> otherwise.</returns>
        /// <param name="sku">SKU is the id of the product, aka product id.</param>
        bool IsValidPurchase(string sku);

        /// <summary>
        /// Gets the android public key used to validate the purchase.
        /// The public key used to check if purchase is fake.
        /// Read https://developer.android.com/google/play/billing/billing_admin.html#billing-admin-signature_math
        /// from Android Development to find out about this public key and usage.
        /// </summary>
        /// <value>The android public key.</value>
        string AndroidPublicKey { get; }
    }
}
