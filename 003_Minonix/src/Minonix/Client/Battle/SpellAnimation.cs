/*
 * Plays a spell's visual effect by placing child elements on the champions and targets. Start runs
 * once the object is active and destroys it after _duration seconds, whatever Init does. Init
 * turns the common part and places each element through SpellAnimationElement.Init. The first
 * target reuses the object's own target element, and every further target gets a copy parented
 * here, so all copies are destroyed along with this object.
 */
using System.Collections;
using System.Collections.Generic;
using Minonix.Client.Battle.Unit;
using UnityEngine;

namespace Minonix.Client.Battle
{
    [AddComponentMenu("Minonix/Battle/Spell Animation")]
    public class SpellAnimation : MonoBehaviour
    {
        [SerializeField, Space(10)]
        private float _duration = 3f;
        [SerializeField]
        private Transform _commonAnimation;
        [SerializeField]
        private SpellAnimationElement _allyChampionAnimation;
        [SerializeField]
        private SpellAnimationElement _enemyChampionAnimation;
        [SerializeField]
        private SpellAnimationElement _targetAnimation;
        [SerializeField]
        private float _effectDelay;
        [SerializeField]
        private bool _ignoreChampionAsTarget = false;

        private IEnumerator Start()
        {
            yield return new WaitForSeconds(_duration);
            Destroy(gameObject);
            yield break;
        }

        public float EffectDelay
        {
            get { return _effectDelay; }
        }

        public void Init(IUnitController allyChampion, IUnitController enemyChampion, List<IUnitController> targets)
        {
            // The coroutine has no yield before its end, so StartCoroutine runs all of the setup
            // before Init returns.
            StartCoroutine(InitCoroutine(allyChampion, enemyChampion, targets));
        }

        private IEnumerator InitCoroutine(IUnitController allyChampion, IUnitController enemyChampion, List<IUnitController> targets)
        {
            if (_commonAnimation != null)
            {
                // The common part is turned 180 degrees about its own Y axis unless the ally
                // champion is on the left side.
                if (allyChampion.Player.BattleFieldSide != Type.BattleFieldSide.Left)
                {
                    _commonAnimation.Rotate(0, 180, 0, Space.Self);
                }
            }

            if (_allyChampionAnimation != null)
            {
                _allyChampionAnimation.Init(allyChampion);
            }
            if (_enemyChampionAnimation != null)
            {
                _enemyChampionAnimation.Init(enemyChampion);
            }
            if (_targetAnimation != null && targets != null && targets.Count > 0)
            {
                // Read before any Init, because Init may turn the element 180 degrees, and each
                // copy would otherwise inherit that turn and then turn again.
                var baseRotation = _targetAnimation.transform.rotation;
                foreach (var target in targets)
                {
                    // With the flag set, any leader among the targets cancels the whole animation,
                    // including the elements already placed for earlier targets.
                    if (_ignoreChampionAsTarget && target.Model.IsLeader)
                    {
						Debug.LogWarning("user doesn't use spell for champion");
						Destroy(gameObject);
						yield break;
                    }

                    if (!_targetAnimation.IsInited)
                    {
                        _targetAnimation.Init(target);
                        continue;
                    }

                    var animElement = (SpellAnimationElement)Instantiate(_targetAnimation);
                    animElement.transform.parent = transform;
                    animElement.transform.rotation = baseRotation;
                    animElement.Init(target);
                }
            }
            yield break;
        }

        public void RefreshShader()
        {
            
        }
    }
}
