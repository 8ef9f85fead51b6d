/*
 * Scales the logo down once at start when the screen's width-to-height ratio is below the
 * reference ratio.
 */
using UnityEngine;

namespace Minonix.Client.Gui.SplashScreen
{
    public class LogoScaler : MonoBehaviour
    {
        void Start()
        {
            // Current scale of logo_splash base on Height in iPhone4
            float defaultScale = 0.6665039f;
			Debug.Log (defaultScale);

            float screenScale = (float)Screen.width / (float)Screen.height;
            Debug.Log("w: " + Screen.width);
            Debug.Log("h: " + Screen.height);
            Debug.Log(screenScale);

            // For example, a 1080×2340 screen gives 0.4615. The delta is then 0.4615 / 0.6665 ≈
            // 0.692, so the logo shrinks to about 69%. Wider screens keep their scale.
            if (screenScale < defaultScale)
            {
                float delta = screenScale / defaultScale;
                gameObject.transform.localScale *= delta;
            }
        }
    }
}
