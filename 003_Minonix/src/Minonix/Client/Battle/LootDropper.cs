/*
 * Plays a coin reward effect. A drop object appears at the given position, and after a delay a fly
 * object tweens to a target point. Once it arrives, an end object spawns there and the top panel's
 * coin count grows by the amount. After a final wait, all three objects are destroyed. Loot is a
 * plain pair of coin and card counts.
 */
using Minonix.Client.Core;
using UnityEngine;

namespace Minonix.Client.Battle
{
    public struct Loot
    {
        public int Coins { get; set; }

        public int CardsCount { get; set; }
    }

    /// <summary>
    /// Class, which handles drop of coins and cards.
    /// </summary>
    [AddComponentMenu("Minonix/Battle/Loot Dropper")]
    public class LootDropper : MonoBehaviour
    {
        #region Fields

        #region Serialize Fields

        [SerializeField] private Transform _coinsDropPrefab;
        [SerializeField] private Transform _coinsFlyPrefab;
        [SerializeField] private Transform _coinsEndPrefab;
        [Space(10)]
        [SerializeField] private Transform _coinsFlyTarget;
        [SerializeField] private float _coinsFlyDelay = 2;
        [SerializeField] private float _coinsFlyTime = 1f;
        [SerializeField] private float _coinsEndTime = 2;

        #endregion

        #endregion

        public void CreateCoins(Vector3 position, int amount)
        {
            // Zero or negative amounts show no effect and add no coins.
            if (amount <= 0)
                return;

            StartCoroutine(Coins(position, amount));
        }

        #region Methods

        /// <summary>
        /// With the default timings, the drop appears at 0 s, the fly starts at 2 s and lasts 1 s,
        /// coins are added at 3 s and all objects are destroyed at 5 s.
        /// </summary>
        private System.Collections.IEnumerator Coins(Vector3 position, int amount)
        {
            var drop = Instantiate(_coinsDropPrefab, position, _coinsDropPrefab.rotation);
            drop.parent = transform;

            yield return new WaitForSeconds(_coinsFlyDelay);

            var fly = Instantiate(_coinsFlyPrefab, position, _coinsFlyPrefab.rotation);
            fly.parent = transform;
            Go.to(fly,
                _coinsFlyTime,
                new GoTweenConfig()
                    .position(_coinsFlyTarget.position, false)
                    .setEaseType(GoEaseType.ExpoIn));

            yield return new WaitForSeconds(_coinsFlyTime);

            // Scaling to zero hides the fly object, which stays alive until the final cleanup.
            fly.localScale = Vector3.zero;

            // The end object sits one unit back along negative z from the fly target.
            var end = Instantiate(_coinsEndPrefab,
                _coinsFlyTarget.position - Vector3.forward,
                _coinsEndPrefab.rotation);
            end.parent = transform;
            // Coins reach the panel only when the fly finishes, not when the effect starts.
            BattleGame.Instance.View.TopPanel.Coins += amount;

            yield return new WaitForSeconds(_coinsEndTime);

            Destroy(drop.gameObject);
            Destroy(fly.gameObject);
            Destroy(end.gameObject);
        }

        #endregion
    }
}
