/*
 * Callback type taking one boolean, isUnityShown, and returning nothing.
 */
namespace Facebook.Unity
{
    public delegate void HideUnityDelegate(bool isUnityShown);
}
