namespace Facebook.Unity
{
    /// <summary>
    /// Login response.
    /// </summary>
    public interface ILoginResult : IResult
    {
        /// <summary>
        /// Gets the authenticated access token.
        /// </summary>
        AccessToken AccessToken
        {
            get;
        }
    }
}
