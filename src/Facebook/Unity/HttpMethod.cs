namespace Facebook.Unity
{
    /// <summary>
    /// Supported HTTP methods.
    /// </summary>
    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }
}
