namespace Facebook.Unity
{
    using System.Collections.Generic;

    /// <summary>
    /// Base response.
    /// </summary>
    public interface IResult
    {
        /// <summary>
        /// Gets the error, or null if no error occurred.
        /// </summary>
        string Error
        {
            get;
        }

        /// <summary>
        /// Gets the result dictionary.
        /// </summary>
        IDictionary<string, object> ResultDictionary
        {
            get;
        }

        /// <summary>
        /// Gets the raw result.
        /// </summary>
        string RawResult
        {
            get;
        }

        /// <summary>
        /// Gets a value indicating whether the result was cancelled.
        /// </summary>
        bool Cancelled
        {
            get;
        }
    }
}
