/*
 * One mission marker in the island popup. ApplyModel sets the shown number and turns the completed
 * mark on for finished missions. For the last mission only, it also shows the extra icon and
 * scales the background to 1.1.
 */
using JetBrains.Annotations;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Popup.IslandReward {
    public sealed class MissionIconView : View {

        [SerializeField, UsedImplicitly]
        private tk2dTextMesh _indexText;

        [SerializeField, UsedImplicitly]
        private tk2dSprite _completedIcon;

        [SerializeField, UsedImplicitly]
        private tk2dSprite _menIcon;

        [SerializeField, UsedImplicitly]
        private tk2dSprite _background;

        public void ApplyModel(int index, bool completed, bool isLast) {
            _indexText.text = index.ToString();
            _completedIcon.gameObject.SetActive(completed);
            _menIcon.gameObject.SetActive(isLast);

            _background.scale = isLast ? Vector3.one*1.1f : Vector3.one;
        }
    }
}
