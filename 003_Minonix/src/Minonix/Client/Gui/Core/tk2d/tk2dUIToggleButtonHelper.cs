/*
 * Mirrors a tk2dUIToggleButton's on/off state onto game objects, sprite names and sprite colors.
 * Awake caches the button. OnEnable subscribes to its toggle event and applies the current state
 * at once, so the visuals match before any toggle. OnDisable unsubscribes, so re-enabling never
 * adds a second handler. Each apply walks all four serialized arrays.
 */
using System;
using UnityEngine;

namespace Minonix.Client.Gui.Core.tk2d
{
    [RequireComponent(typeof(tk2dUIToggleButton))]
    public class tk2dUIToggleButtonHelper : MonoBehaviour
    {
        /// <summary>
        /// Holds the sprite names to set for each state.
        /// </summary>
        [Serializable]
        private struct ChangeableSpriteEntry
        {
            public tk2dBaseSprite Sprite;
            public string OnStateSpriteName;
            public string OffStateSpriteName;
        }

        /// <summary>
        /// Holds the tint to assign for each state.
        /// </summary>
        [Serializable]
        private struct ChangeableSpriteColorEntry
        {
            public tk2dBaseSprite Sprite;
            public Color OnStateSpriteColor;
            public Color OffStateSpriteColor;
        }

        [SerializeField] private GameObject[] _onStateGameObjects;
        [SerializeField] private GameObject[] _offStateGameObjects;
        [SerializeField] private ChangeableSpriteEntry[] _changeableSprites;
        [SerializeField] private ChangeableSpriteColorEntry[] _changeableSpriteColors;
        private tk2dUIToggleButton _toggleButton;

        private void Awake()
        {
            _toggleButton = GetComponent<tk2dUIToggleButton>();
        }

        private void OnEnable()
        {
            _toggleButton.OnToggle += OnToggleHandler;
            OnToggleHandler(_toggleButton);
        }

        private void OnDisable()
        {
            _toggleButton.OnToggle -= OnToggleHandler;
        }

        private void OnToggleHandler(tk2dUIToggleButton toggleButton)
        {
            bool isOn = toggleButton.IsOn;
            // On-state objects are active exactly when IsOn is true, and off-state objects exactly
            // when it is false.
            for (int i = 0; i < _onStateGameObjects.Length; i++)
            {
                _onStateGameObjects[i].SetActive(isOn);
            }
            for (int i = 0; i < _offStateGameObjects.Length; i++)
            {
                _offStateGameObjects[i].SetActive(!isOn);
            }
            for (int i = 0; i < _changeableSprites.Length; i++)
            {
                string newSpriteName = isOn
                    ? _changeableSprites[i].OnStateSpriteName
                    : _changeableSprites[i].OffStateSpriteName;
                // Every sprite entry needs its Sprite assigned, since it is used without a null
                // check.
                _changeableSprites[i].Sprite.SetSprite(newSpriteName);
            }
            for (int i = 0; i < _changeableSpriteColors.Length; i++)
            {
                Color newSpriteColor = isOn
                    ? _changeableSpriteColors[i].OnStateSpriteColor
                    : _changeableSpriteColors[i].OffStateSpriteColor;
                _changeableSpriteColors[i].Sprite.color = newSpriteColor;
            }
        }
    }
}
