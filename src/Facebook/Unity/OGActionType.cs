namespace Facebook.Unity
{
    /// <summary>
    /// how our custom stories should be shared.
    /// </summary>
    public enum OGActionType
    {
        SEND,
        ASKFOR,
        TURN
    }
}
