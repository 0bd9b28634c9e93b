/*
 * Callback type with no parameters and no return value.
 */
namespace Facebook.Unity
{
    public delegate void InitDelegate();
}
