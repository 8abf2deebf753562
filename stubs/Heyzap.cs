// Stand-in for the Heyzap ad SDK: no ad network is reached. Fetch makes an ad available at once;
// Show uses it up and the listener hears "show", then "hide" as if the player closed it at once.
namespace Heyzap
{
    public class HZAd<T>
    {
        public delegate void AdDisplayListener(string adState, string adTag);

        /// <summary>For the host: whether Fetch brings an ad, and how many ads were shown.</summary>
        public static bool fills = true;
        public static int shown;

        static AdDisplayListener listener;
        static bool available;

        public static void SetDisplayListener(AdDisplayListener l) => listener = l;

        public static bool IsAvailable() => available;

        public static void Fetch()
        {
            available = fills;
            listener?.Invoke(fills ? "available" : "fetch_failed", "default");
        }

        public static void Show()
        {
            if (!available)
            {
                listener?.Invoke("failed", "default");
                return;
            }
            available = false;
            shown++;
            listener?.Invoke("show", "default");
            listener?.Invoke("hide", "default");
        }

        internal static void Reset()
        {
            fills = true;
            shown = 0;
            listener = null;
            available = false;
        }
    }

    public class HZInterstitialAd : HZAd<HZInterstitialAd> { }

    public class HZIncentivizedAd : HZAd<HZIncentivizedAd> { }
}
