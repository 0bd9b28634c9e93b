namespace Facebook.Unity.Mobile
{
    /// <summary>
    /// Base interface for callbacks.
    /// </summary>
    internal interface IMobileFacebookCallbackHandler : IFacebookCallbackHandler
    {
        /// <summary>
        /// Each method receives the raw message string for the mobile call with the matching name.
        /// </summary>
        void OnAppInviteComplete(string message);

        void OnFetchDeferredAppLinkComplete(string message);
    }
}
