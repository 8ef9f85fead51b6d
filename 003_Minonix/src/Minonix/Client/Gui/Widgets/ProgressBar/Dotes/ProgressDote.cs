/*
 * Switches a child object on or off. With animation, it uses GoKit's Go.from to scale the object
 * from 2.2 times its current scale back to its current scale, after a 0.1 delay, over 0.5.
 */
using UnityEngine;

namespace Minonix.Client.Gui.Widgets.ProgressBar.Dotes
{
    public class ProgressDote : MonoBehaviour
    {
        [SerializeField]
        private GameObject _activeGameObject;

        public void SetActive(bool active, bool withAnim = false)
        {
            _activeGameObject.SetActive(active);

            if (withAnim)
            {
                var goTweenConfig = new GoTweenConfig();
                goTweenConfig.setDelay(0.1f);
                goTweenConfig.setEaseType(GoEaseType.SineOut);
                goTweenConfig.scale(_activeGameObject.transform.localScale * 2.2f, false);
                Go.from(_activeGameObject.transform, 0.5f, goTweenConfig);
            }
        }
    }
}
