using System;
using UnityEngine;

namespace Minonix.Client.Gui.Views
{
    /// <summary>
    /// Coins or gems that fly from where the reward was collected to their counter in the HUD.
    /// </summary>
    public class RewardAnimation : MonoBehaviour
    {
        public const int CoinType = 0;
        public const int GemType = 1;

        private const float FlyTime = 0.8f;

        [SerializeField]
        private GameObject _coins;
        [SerializeField]
        private GameObject _gems;

        public void PlayAnimation(int type, Action onComplete)
        {
            _coins.SetActive(type == CoinType);
            _gems.SetActive(type == GemType);
            var target = type == GemType ? UiComponentsInitializer.GemsPosition : UiComponentsInitializer.CoinsPosition;
            Go.to(transform, FlyTime, new GoTweenConfig()
                .position(new Vector3(target.x, target.y, transform.position.z))
                .setEaseType(GoEaseType.SineIn)
                .onComplete(tween => onComplete()));
        }
    }
}
