// Stand-in for the social SDK (Facebook.Unity): compiled into the game beside src/Facebook, whose InitDelegate and IResult it uses.
namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>How many times the app was activated.</summary>
        public static int activations;

        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() => activations++;

        /// <summary>Host: a fresh SDK, as at the app's first start.</summary>
        public static void Reset()
        {
            IsInitialized = false;
            activations = 0;
        }
    }

    public interface IFacebook { }

    public interface IFacebookCallbackHandler { }

    public interface IAppInviteResult : IResult { }

    public class AccessToken { }
}
