/*
 * A test scene for trying effect animations on units. Start sets up the left-side and right-side
 * units. It then lists the effect folders found on disk, makes one button per effect and selects
 * the first effect. A button press only changes the selected effect. A mouse click on a unit plays
 * that effect on the unit through EffectAnimationFactory. Starting a new effect first removes the
 * previous one, so only one plays at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Minonix.Client.Battle.Effects;
using Minonix.Client.Battle.Effects.Animation;
using Minonix.Client.Battle.Type;
using Minonix.Client.Common;
using HeroesOfPuzzleStone;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Test.Effects
{
    public class TestEffectAnimationManager : MonoBehaviour
    {
        private readonly List<TestUnitController> _units = new List<TestUnitController>();
        
        [SerializeField]
        private EffectButton _buttonPrefab;

        [SerializeField]
        private Text _effectName;

        [SerializeField]
        private GameObject _buttonsContent;

        [SerializeField]
        private TestUnitController[] _leftUnitControllers;

        [SerializeField]
        private TestUnitController[] _rightUnitControllers;
        
        private readonly List<EffectButton> _effectButtons = new List<EffectButton>();
        
        private EffectAnimation _effectAnimation;
        private string[] _effects;
        private int _currentEffect;
        private TestUnitController _currentUnit;

        #region [Strings]
        
        /// <summary>
        /// The effect folder path under Application.dataPath. It is used both to list the folders
        /// and to strip that prefix from the results.
        /// </summary>
        private const string Effects = "/AssetBundleSources/HD/Effects/";
        
        #endregion
        
        private EffectAnimationFactory _effectAnimationFactory;

        private void Start()
        {
            var assetManager = new HeroesAssetManager
            {
                AssetBundleUrl = AssetBundleManager.GetAssetBundleUrlForCurrentPlatform(string.Empty)
            };
            
            InitUnits(BattleFieldSide.Left, _leftUnitControllers);
            InitUnits(BattleFieldSide.Right, _rightUnitControllers);

            _effects = GetAllAnimation();
            InitButtons();
            // If no effect folders exist, indexing the first entry throws.
            OnEffectSelected(_effects[0]);
            
            // The factory is only needed in PlayEffect, which runs on a later click, so creating
            // it after the first selection is enough.
            _effectAnimationFactory = new EffectAnimationFactory(null);
        }
        
        

        private void InitUnits(BattleFieldSide side, TestUnitController[] units)
        {
            // Every unit is added to the same _units list, left units first, then right units.
            for (int i = 0; i < units.Length; i++)
            {
                units[i].Init(side);
                _units.Add(units[i]);
            }
        }

        private void StopAnimation()
        {
            if (_effectAnimation != null)
            {
                _effectAnimation.Remove();
                // Clearing the field lets the next call skip units that have already been removed.
                _effectAnimation = null;
            }
        }

        private void PlayEffect()
        {
            StopAnimation();

            var effect = _effects[_currentEffect];
            var animation = _effectAnimationFactory.GetEffectAnimation(effect);
            // The effect is played from the clicked unit's own side, which was set by InitUnits.
            animation.PlayAnimation(effect, _currentUnit.Model.BattleFieldSide, _currentUnit, null);
            _effectAnimation = animation;
        }
        
        private void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                // Only objects with a collider can be hit, so a unit needs one to be clicked.
                var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit))
                {
                    if (hit.transform.GetComponent<TestUnitController>() != null)
                    {
                        _currentUnit = hit.transform.GetComponent<TestUnitController>();
                        PlayEffect();
                    }
                }
            }
        }

        private string[] GetAllAnimation()
        {
            // Each subfolder's full path has the prefix removed, leaving its name:
            // ".../Effects/Fire" becomes "Fire". The Select runs lazily, so it runs again for the
            // logging loop and for ToArray.
            var result = Directory.GetDirectories(Application.dataPath + Effects).
                Select(s => s.Replace(Application.dataPath + Effects, string.Empty));            
            
            foreach (var s in result) {
                Debug.Log(s);
            }
            
            return result.ToArray();
        }

        private void InitButtons()
        {
            for (int i = 0; i < _effects.Length; i++)
            {
                var button = Instantiate(_buttonPrefab);
                button.Init(_effects[i]);
                // Each button is put under the content object, in the same order as _effects.
                button.transform.SetParent(_buttonsContent.transform);
                button.gameObject.SetActive(true);
                button.EffectSelected += OnEffectSelected;
                _effectButtons.Add(button);
            }
        }

        private void OnEffectSelected(string effect)
        {
            // The names come from _effects itself, so the index is always found.
            _currentEffect = Array.IndexOf(_effects, effect);
            _effectName.text = effect;
        }

        private void OnDestroy()
        {
            // Removes the handler from every button created in InitButtons.
            for (int i = 0; i < _effectButtons.Count; i++)
            {
                _effectButtons[i].EffectSelected -= OnEffectSelected;
            }
        }
    }
}
