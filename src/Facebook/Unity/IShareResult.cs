namespace Facebook.Unity
{
    /// <summary>
    /// Share response.
    /// </summary>
    public interface IShareResult : IResult
    {
        /// <summary>
        /// Gets the posted ID.
        /// </summary>
        string PostId
        {
            get;
        }
    }
}
