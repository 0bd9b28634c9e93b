namespace Facebook.Unity
{
    /// <summary>
    /// Result that carries the ID of the callback it belongs to.
    /// </summary>
    internal interface IInternalResult : IResult
    {
        /// <summary>
        /// Gets the callback ID.
        /// </summary>
        string CallbackId
        {
            get;
        }
    }
}
