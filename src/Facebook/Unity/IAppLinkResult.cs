namespace Facebook.Unity
{
    using System.Collections.Generic;

    /// <summary>
    /// Fetch deferred app link response.
    /// </summary>
    public interface IAppLinkResult : IResult
    {
        /// <summary>
        /// Gets the app link URL.  (Will be a zero length string if an error was encountered or deferred app link was not available).
        /// </summary>
        string Url
        {
            get;
        }

        /// <summary>
        /// Gets the target URL.
        /// </summary>
        string TargetUrl
        {
            get;
        }

        /// <summary>
        /// Gets the "ref"
        /// </summary>
        string Ref
        {
            get;
        }

        /// <summary>
        /// Gets the extras
        /// </summary>
        IDictionary<string, object> Extras
        {
            get;
        }
    }
}
