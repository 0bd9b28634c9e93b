// Stand-in for the ad networks (UnityEngine.Advertisements, GoogleMobileAds.Api) and the analytics service (UnityEngine.Analytics): they record what was asked, nothing is shown or sent.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        /// <summary>The ads shown: the placement's name, or "video" for the default one.</summary>
        public static readonly List<string> shown = new List<string>();
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId) => isInitialized = true;
        public static bool IsReady() => isInitialized;
        public static bool IsReady(string placementId) => isInitialized;
        public static void Show() => shown.Add("video");

        /// <summary>
        /// The callback gets Finished at once, inside Show; Unity Ads reports the result when the
        /// ad closes, and it may be Skipped or Failed.
        /// </summary>
        public static void Show(string placementId, ShowOptions options)
        {
            shown.Add(placementId);
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }

        internal static void Clear()
        {
            shown.Clear();
            isInitialized = false;
        }
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static readonly List<string> events = new List<string>();

        public static void CustomEvent(string customEventName)
        {
            events.Add(customEventName);
            Debug.Log("Analytics " + customEventName);
        }
    }
}

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Top, Bottom }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class InterstitialAd
    {
        bool loaded;
        public int shows;
        public InterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request) => loaded = true;
        /// <summary>
        /// True right after LoadAd; the real ad loads asynchronously.
        /// </summary>
        public bool IsLoaded() => loaded;
        public void Show() => shows++;
        public void Destroy() => loaded = false;
    }

    public class BannerView
    {
        public bool visible;
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }
        public void LoadAd(AdRequest request) { }
        public void Show() => visible = true;
        public void Hide() => visible = false;
        public void Destroy() => visible = false;
    }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class CustomNativeEventArgs : EventArgs { }
}
