namespace Facebook.Unity
{
    /// <summary>
    /// Group create response.
    /// </summary>
    public interface IGroupCreateResult : IResult
    {
        /// <summary>
        /// Gets the created group ID.
        /// </summary>
        string GroupId
        {
            get;
        }
    }
}
