using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Enum to specify the native ad format.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Template ad.
        /// </summary>
        CustomTemplate
    }

    /// <summary>
    /// Gender for targeting purpose. <see cref="AdRequest.Builder.SetGender(Gender)"/>
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Gender for targeting purpose.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Male gender.
        /// </summary>
        Male = 1,

        /// <summary>
        /// Female gender.
        /// </summary>
        Female = 2
    }

    /// <summary>
    /// Resolution type for `ICustomInAppPurchase` object returned by the
    /// custom in-app purchase processor. <see cref="ICustomInAppPurchase.RecordResolution(PurchaseResolutionType)"/>
    /// </summary>
    public enum PurchaseResolutionType
    {
        /// <summary>
        /// Purchase failed to grant.
        /// </summary>
        Failure,

        /// <summary>
        /// Purchase succeded.
        /// </summary>
        Success,

        /// <summary>
        /// Purchase was cancelled.
        /// </summary>
        Cancelled,

        /// <summary>
        /// Invalid product type specified on purchase.
        /// </summary>
        InvalidProduct
    }
}
