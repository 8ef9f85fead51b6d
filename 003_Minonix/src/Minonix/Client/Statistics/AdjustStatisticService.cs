using com.adjust.sdk;
using UnityEngine;

namespace Minonix.Client.Statistics
{
    /// <summary>
    /// The scene's link to the attribution SDK: Init starts it with the app token, then each event
    /// token is tracked.
    /// </summary>
    public class AdjustStatisticService : MonoBehaviour
    {
        public void Init(string appToken, bool isProduction)
        {
            Adjust.start(new AdjustConfig(appToken, isProduction ? AdjustEnvironment.Production : AdjustEnvironment.Sandbox));
        }

        public void TrackEvent(string eventToken)
        {
            Adjust.trackEvent(new AdjustEvent(eventToken));
        }
    }
}
