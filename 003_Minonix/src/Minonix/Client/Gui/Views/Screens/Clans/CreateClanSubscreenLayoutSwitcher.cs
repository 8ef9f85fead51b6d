/*
 * Switches part of the create-clan subscreen between normal and compact layouts. Compact mode
 * hides a set of objects and moves others to configured Y positions. Normal mode shows them again
 * and restores the Y positions recorded in Awake.
 */
#region using

using JetBrains.Annotations;
using UnityEngine;

#endregion

namespace Minonix.Client.Gui.Views.Screens.Clans
{
    public class CreateClanSubscreenLayoutSwitcher : MonoBehaviour
    {
        /// <summary>
        /// Pairs a transform with the local Y it takes in compact mode.
        /// </summary>
        [System.Serializable]
        private class MovingContentEntry
        {
            public Transform Transform;
            public float LocalPosY;
        }

        [UsedImplicitly, SerializeField]
        private GameObject[] _hidingContent;
        [UsedImplicitly, SerializeField]
        private MovingContentEntry[] _movingContent;

        /// <summary>
        /// Holds each moving transform's starting Y, filled in Awake. SetCompactMode(false) relies
        /// on it, so it must not be called before Awake.
        /// </summary>
        private float[] _movingContentDefaultYPositions;

        public void SetCompactMode(bool isOn)
        {
            for (var i = 0; i < _hidingContent.Length; i++)
            {
                _hidingContent[i].SetActive(!isOn);
            }

            for (var i = 0; i < _movingContent.Length; i++)
            {
                var entry = _movingContent[i];
                // Only Y changes, and X and Z are kept. For example, an entry that started at Y
                // 120 with a compact Y of 40 moves to 40 when on and back to 120 when off.
                var posY = isOn? entry.LocalPosY : _movingContentDefaultYPositions[i];
                entry.Transform.localPosition = new Vector3(entry.Transform.localPosition.x, posY, entry.Transform.localPosition.z);
            }
        }

        [UsedImplicitly]
        private void Awake()
        {
            // The index here matches the index in _movingContent, so the arrays must stay the same
            // length.
            _movingContentDefaultYPositions = new float[_movingContent.Length];

            for (var i = 0; i < _movingContent.Length; i++)
            {
                _movingContentDefaultYPositions[i] = _movingContent[i].Transform.localPosition.y;
            }
        }
    }
}
