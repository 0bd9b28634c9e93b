/*
 * Calls static methods by name, with or without a typed return value.
 */
namespace Facebook.Unity.Mobile.Android
{
    internal interface IAndroidJavaClass
    {
        T CallStatic<T>(string methodName);

        void CallStatic(string methodName, params object[] args);
    }
}
