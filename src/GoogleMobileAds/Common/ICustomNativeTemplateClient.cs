namespace GoogleMobileAds.Common
{
    using System;
    using GoogleMobileAds.Api;
    using System.Collections.Generic;

    /// <summary>
    /// Assets are addressed by string key. GetAvailableAssetNames lists the valid keys.
    /// </summary>
    internal interface ICustomNativeTemplateClient
    {

        // Gets the template id for this ad.
        string GetTemplateId();

        // Gets the image for the given asset. Returns null if the asset is not an image.
        byte[] GetImageByteArray(string key);

        // Gets the names of all the available assets.
        List<string> GetAvailableAssetNames();

        // Gets the text value for the given key.
        string GetText(String key);

        // Programatically performs a click on the ad for the given key.
        void PerformClick(string assetName);

        // Records an impression for the Ad.
        void RecordImpression();
    }
}
