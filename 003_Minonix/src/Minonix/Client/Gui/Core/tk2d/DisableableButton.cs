/*
 * Switches a tk2d button between enabled and disabled looks. SetEnabled turns the tk2dUIItem
 * component on or off. It activates the on-state objects and deactivates the off-state ones, or
 * the reverse, and gives each listed sprite its on or off sprite id.
 */
using System;
using UnityEngine;

namespace Minonix.Client.Gui.Core.tk2d
{
    /// <summary>
    /// This component is here to easily enable/disable gameObjects and swap sprites on a button
    /// </summary>
    internal class DisableableButton : MonoBehaviour
    {
        /// <summary>
        /// Pairs one sprite with the sprite ids it shows when the button is off and when it is on.
        /// </summary>
        [Serializable]
        private class ChangingSpriteEntry
        {
            public tk2dBaseSprite Sprite;
            public int OffSpriteId;
            public int OnSpriteId;
        }

        [SerializeField] private tk2dUIItem _uiItem;
        [SerializeField] private GameObject[] _onStateGameObjects;
        [SerializeField] private GameObject[] _offStateGameObjects;
        [SerializeField] private ChangingSpriteEntry[] _changingSprites;

        public tk2dUIItem UiItem
        {
            get { return _uiItem; }
        }

        public void SetEnabled(bool isEnabled)
        {
            _uiItem.enabled = isEnabled;
            for (int i = 0; i < _onStateGameObjects.Length; i++)
            {
                _onStateGameObjects[i].SetActive(isEnabled);
            }
            for (int i = 0; i < _offStateGameObjects.Length; i++)
            {
                _offStateGameObjects[i].SetActive(!isEnabled);
            }
            for (int i = 0; i < _changingSprites.Length; i++)
            {
                _changingSprites[i].Sprite.SetSprite(
                    isEnabled ? _changingSprites[i].OnSpriteId : _changingSprites[i].OffSpriteId);
            }
        }
    }
}
