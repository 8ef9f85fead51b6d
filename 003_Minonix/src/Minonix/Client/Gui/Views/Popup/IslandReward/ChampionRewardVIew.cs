/*
 * Displays a champion reward by building a big champion icon in Awake through ChampionFactory,
 * parenting it at this view's origin with unit scale, and passing the champion given to Init on to
 * that icon; Init relies on Awake having created the icon.
 */
using Minonix.Client.Gui.Views.Champions;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Popup.IslandReward {
    public sealed class ChampionRewardView : View {
        private BigChampionIconView _championIconView;

        public void Init(Motor.Protocol.Messages.ChampionGameItem champion) {
            _championIconView.Init(champion);
        }

        protected override void Awake() {
            base.Awake();

            var factory = new global::Scripts.Factory.ChampionFactory();

            _championIconView = factory.GetBigChampionIconView();
            _championIconView.transform.parent = transform;
            _championIconView.transform.localPosition = Vector3.zero;
            _championIconView.transform.localScale = Vector3.one;
        }
    }
}
