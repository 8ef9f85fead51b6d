/*
 * Removes stones from the board visually and returns them to the stone pool. Both BlowUp overloads
 * run a coroutine on a global runner. For each stone, the coroutine starts a shrink tween that
 * releases the stone when done, a pooled explosion effect that releases itself when its particles
 * die, and combo sounds. The match overload goes match by match, raising MatchBlowingUp for each
 * and pausing between them. With ignoreAnimation nothing yields, so stones go straight back to the
 * pool and onComplete runs before BlowUp returns, because a coroutine runs synchronously until its
 * first yield.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Common;
using Minonix.Client.Common.Pooling;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Sounds;
using DG.Tweening;
using UnityEngine;

namespace Minonix.Client.Battle.StoneBoard
{
    public class StonesDemolitionist : IStonesDemolitionist
    {
        /// <summary>
        /// The same value is used for the final wait, so onComplete comes only after the shrink
        /// time has passed.
        /// </summary>
        private const float StoneScaleDuration = 0.5f;
        private const Ease StoneScaleEase = Ease.OutExpo;
        private const string MatchComboAudio = "combo/MatchCombo_";
        private const string MatchBreakAudio = "combo/matchbreak_";
        private const int MatchAudioCount = 5;
        private const float AudioMatchBreakDelay = 0.1f;

        public event MatchBlowingUpEventHandler MatchBlowingUp;

        private IObjectPool _explosionEffectsPool;
        private IObjectPool _stonesPool;

        public void Initialize(IStoneExplosionEffect explosionEffectPrefab, int psPoolSize, IObjectPool stonesPool)
        {
            // Effect objects are pooled from the prefab with callbacks that toggle their active
            // state. The stones pool is shared with the board view.
            _explosionEffectsPool = new ObjectPool(explosionEffectPrefab.gameObject, psPoolSize,
                go => go.SetActive(false),
                go => go.SetActive(true),
                go => go.SetActive(false));

            _stonesPool = stonesPool;
        }

        public void BlowUp(bool isCascade, List<Match> matches, IStoneView[][] stonesViews, float delay,
            bool ignoreAnimation, System.Action onComplete)
        {
            MonoSingleton<GlobalCoroutineRunner>.Instance.StartCoroutine(BlowUpCoroutine(isCascade, matches, stonesViews, delay, ignoreAnimation, onComplete));
        }

        private IEnumerator BlowUpCoroutine(bool isCascade, List<Match> matches, IStoneView[][] stonesViews, float delay, bool ignoreAnimation, System.Action onComplete)
        {
            for (int i = 0; i < stonesViews.Length; i++)
            {
                // Raised before this match's stones shrink, with the index, so the listener can
                // pick matches[i] and its views.
                if (MatchBlowingUp != null)
                    MatchBlowingUp(isCascade, matches, stonesViews, i);

                // Sound variants are clamped to 0..4. A match Index of 7 plays MatchCombo_4 and
                // matchbreak_4.
                var comboIndex = matches[i].Index < MatchAudioCount ? matches[i].Index : MatchAudioCount - 1;
                if (!ignoreAnimation)
                {
                    SoundController.Instance.PlayOneShot(MatchComboAudio + comboIndex, 0f);
                    SoundController.Instance.PlayOneShot(MatchBreakAudio + comboIndex, AudioMatchBreakDelay);
                }

                for (int j = 0; j < stonesViews[i].Length; j++)
                {
                    if (ignoreAnimation)
                    {
                        _stonesPool.ReleaseObject(stonesViews[i][j].gameObject);
                        continue;
                    }

                    var stoneGo = stonesViews[i][j].gameObject;
                    ScaleStone(stoneGo);

                    var psEffect = _explosionEffectsPool.GetObject().GetComponent<IStoneExplosionEffect>();
                    psEffect.Init(stonesViews[i][j].Color);
                    // The effect sits at the stone's x and y, 0.2 units lower in z.
                    psEffect.transform.position = new Vector3(stoneGo.transform.position.x, stoneGo.transform.position.y, stoneGo.transform.position.z - 0.2f);
                    psEffect.gameObject.SetActive(true);

                    // The effect is released back to its own pool once its particle system
                    // finishes, independently of onComplete.
                    psEffect.Play(effect =>
                    {
                        _explosionEffectsPool.ReleaseObject(effect.gameObject);
                    });
                }

                // There is no pause after the last match, so the final wait is only the shrink
                // time.
                if (!ignoreAnimation && i < stonesViews.Length - 1)
                    yield return new WaitForSeconds(delay);
            }

            if (!ignoreAnimation)
                yield return new WaitForSeconds(StoneScaleDuration);

            if (onComplete != null)
                onComplete.Invoke();
        }

        public void BlowUp(IStoneView[] stonesViews, bool ignoreAnimation, System.Action onComplete)
        {
            MonoSingleton<GlobalCoroutineRunner>.Instance.StartCoroutine(BlowUpCoroutine(stonesViews, ignoreAnimation, onComplete));
        }

        private IEnumerator BlowUpCoroutine(IStoneView[] stonesViews, bool ignoreAnimation, System.Action onComplete)
        {
            // An empty list completes at once, with no sounds.
            if (stonesViews.Length == 0)
            {
                if (onComplete != null)
                    onComplete.Invoke();

                yield break;
            }

            if (!ignoreAnimation)
            {
                // A plain destruction uses the first sound variant.
                SoundController.Instance.PlayOneShot(MatchComboAudio + 0, 0f);
                SoundController.Instance.PlayOneShot(MatchBreakAudio + 0, AudioMatchBreakDelay);
            }

            for (int i = 0; i < stonesViews.Length; i++)
            {
                var stoneGo = stonesViews[i].gameObject;

                if (ignoreAnimation)
                {
                    _stonesPool.ReleaseObject(stoneGo);
                    continue;
                }

                ScaleStone(stoneGo);

                var psEffect = _explosionEffectsPool.GetObject().GetComponent<IStoneExplosionEffect>();
                psEffect.Init(stonesViews[i].Color);
                psEffect.transform.position = new Vector3(stoneGo.transform.position.x, stoneGo.transform.position.y, stoneGo.transform.position.z - 0.2f);
                psEffect.gameObject.SetActive(true);

                psEffect.Play(effect =>
                {
                    _explosionEffectsPool.ReleaseObject(effect.gameObject);
                });
            }

            if (!ignoreAnimation)
                yield return new WaitForSeconds(StoneScaleDuration);

            if (onComplete != null)
                onComplete.Invoke();
        }

        private void ScaleStone(GameObject stoneGo)
        {
            // Scales the stone to zero and only then releases it to the pool.
            stoneGo.transform.DOScale(Vector3.zero, StoneScaleDuration)
                .SetEase(StoneScaleEase)
                .OnComplete(() => _stonesPool.ReleaseObject(stoneGo));
        }
    }
}
