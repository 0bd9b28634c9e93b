namespace GoogleMobileAds.Api {
  /// <summary>
  /// Expresses information about the completed in-app purchase purchase, needed
  /// to grant and consume the in-app product purchased.
  /// </summary>
  public interface IInAppPurchaseResult {
    /// <summary>
    /// Gets the product id.
    /// </summary>
    string ProductId {get;}

    /// <summary>
    /// Finishs the purchase. Called once product in-app purchase has been completed.
    /// </summary>
    void FinishPurchase();
  }
}
