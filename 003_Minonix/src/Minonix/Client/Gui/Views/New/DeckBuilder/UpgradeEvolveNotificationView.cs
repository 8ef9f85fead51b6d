/*
 * Card badge that shows whether a unit or spell can be upgraded or evolved. Initialize stores the
 * item and its id, hides the badge, then dispatches a signal so the mediator can run its checks.
 * The mediator then calls ShowUpgrade or ShowEvove, which set exactly one of CanUpgrade and
 * CanEvolve and pop the badge in with the matching sprite.
 */
using Minonix.Client.Common.Models;
using Motor.Shared;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Minonix.Client.Gui.Views.New.DeckBuilder {
    public class UpgradeEvolveNotificationView : global::Scripts.Common.View {
        internal Signal CheckUnit = new Signal();
        internal Signal CheckSpell = new Signal();
        
        [SerializeField]
        private tk2dSprite _notificationSprite;

        private const int UpgradeSpriteId = 72;
        private const int EvolveSpriteId = 71;
        
        public GameUnit GameUnit { get; set; }
        
        public GameSpell GameSpell { get; set; }
        
        public ObjectId ItemObjectId { get; set; }
        
        public bool CanUpgrade { get; set; }
        
        public bool CanEvolve { get; set; }

        /// <summary>
        /// The properties are set before Dispatch because the mediator's handler reads GameUnit and
        /// ItemObjectId from this view.
        /// </summary>
        public void Initialize(GameUnit unit) {
            GameUnit = unit;
            ItemObjectId = unit.Id;
            _notificationSprite.gameObject.SetActive(false);
            CheckUnit.Dispatch();
        }
        
        public void Initialize(GameSpell spell) {
            GameSpell = spell;
            ItemObjectId = spell.Id;
            _notificationSprite.gameObject.SetActive(false);
            CheckSpell.Dispatch();
        }

        public void ShowEvove() {
            CanEvolve = true;
            CanUpgrade = false;
            // The sprite is activated before the 0.2 second pop-in tween from a scale of 0.1 and
            // before the sprite swap.
            _notificationSprite.gameObject.SetActive(true);
            Go.from(_notificationSprite.transform, 0.2f, new GoTweenConfig().scale(new Vector3(0.1f, 0.1f, 0.1f), true).setEaseType(GoEaseType.BackInOut));
            _notificationSprite.SetSprite(EvolveSpriteId);
        }

        public void ShowUpgrade() {
            CanUpgrade = true;
            CanEvolve = false;
            _notificationSprite.gameObject.SetActive(true);
            Go.from(_notificationSprite.transform, 0.2f, new GoTweenConfig().scale(new Vector3(0.1f, 0.1f, 0.1f), true).setEaseType(GoEaseType.BackInOut));
            _notificationSprite.SetSprite(UpgradeSpriteId);
        }

        /// <summary>
        /// Clears both flags and hides the sprite, the same state Initialize starts from.
        /// </summary>
        public void Hide() {
            CanUpgrade = CanEvolve = false;
            _notificationSprite.gameObject.SetActive(false);
        }
    }
}
