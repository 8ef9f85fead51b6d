/*
 * Scroll list that turns continuous effect instances into EffectListItem rows. Init stores the
 * list and fills at once only when the object is active in the hierarchy, because Unity cannot
 * start coroutines on inactive objects. Otherwise OnEnable does the fill later. Fill clears the
 * rows, stops any fill still running and starts a coroutine. The coroutine skips Move effects,
 * adds rows in batches of five per frame and sets _filled when done.
 */
using System.Collections;
using System.Collections.Generic;
using Minonix.Client.Battle.Effects;
using Minonix.Client.Battle.Effects.EffectInstances;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using Motor.Shared.Enums;
using UnityEngine;

namespace Minonix.Client.Gui.Views.New
{
    public class EffectsList : BaseScrollView<EffectListItem>
    {
        private List<IUnitContinuousEffectInstance> _effects = null;
        private bool _inited = false;
        private bool _filled = false;
        private Coroutine _currentCoroutine = null;
        
        public void Init(List<IUnitContinuousEffectInstance> effects)
        {
            _effects = effects;
            _inited = true;
            // Reset so a newly given list is filled even if an earlier list finished filling.
            _filled = false;
            if (gameObject.activeInHierarchy)
            {
                Fill();
            }
        }
        
        protected override void OnEnable()
        {
            base.OnEnable();
            // Covers an Init made while inactive, or a fill that never reached its end.
            if (_inited && !_filled)
            {
                Fill();
            }
        }

        private void Fill()
        {
            Clear(true);
            // Stopping the old coroutine keeps two fills from adding rows to the same freshly
            // cleared list.
            if (_currentCoroutine != null)
            {
                StopCoroutine(_currentCoroutine);
            }
            _currentCoroutine = StartCoroutine(FillAsync());
        }

        private IEnumerator FillAsync()
        {
            var count = 0;
            for (var i = 0; i < _effects.Count; i++)
            {
                var effect = _effects[i];
                if (effect.Effect.EffectType == EffectType.Move)
                {
                    continue;
                }
                var effectItem = CreateItemInstance();
                effectItem.Init(effect.Effect);
                AddItem(effectItem);
                count++;
                // Example: with 12 non-Move effects it waits after the 5th and 10th rows, so rows
                // arrive in batches of 5, 5 and 2.
                if (count >= 5)
                {
                    count = 0;
                    yield return new WaitForEndOfFrame();
                }
            }

            _filled = true;
        }
    }
}
