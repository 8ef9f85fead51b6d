/*
 * Extends the champion selector item for the start-mission popup with a cooldown display.
 * Initialize sets the cooldown from the champion: the special-mission cooldown if the item is
 * special, the clan-boss cooldown if it is a clan boss, otherwise zero. While enabled, the item
 * listens for the cooldown's Unlocked event and then turns its collider back on so it can be
 * clicked again.
 */
using System;
using Minonix.Client.Common.Models;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Popup.StartMission.SelectChampion
{
    public class ChampionSelectorStartMissionItem : Minonix.Client.Gui.Views.SelectChampion.ChampionSelectorItem
    {
        [SerializeField]
        private CooldownView _cooldownView;

        public override void Initialize(ChampionListItemData valueObject)
        {
            base.Initialize(valueObject);

            if (_cooldownView != null)
            {
                // Zero is kept for items that are neither special nor clan boss. IsSpecial is
                // checked first, so an item that is both gets the special cooldown.
                TimeSpan cooldown = TimeSpan.Zero;
                if (this.IsSpecial)
                {
                    cooldown = valueObject.Champion.GetSpecialMissionCooldown();
                }
                else if (this.IsClanBoss)
                {
                    cooldown = valueObject.Champion.GetClanBossMissionCooldown();
                }
                _cooldownView.Init(cooldown);
            }
        }

        /// <summary>
        /// Subscribing here and unsubscribing in OnDisable keeps exactly one handler attached while
        /// the item is enabled, and stops disabled items from reacting.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            if (_cooldownView != null)
            {
                _cooldownView.Unlocked += CooldownUnlockedHandler;
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            if (_cooldownView != null)
            {
                _cooldownView.Unlocked -= CooldownUnlockedHandler;
            }
        }

        private void CooldownUnlockedHandler()
        {
            this.SetColliderActive(true);
        }

        /// <summary>
        /// Does nothing if the GameObject has no Collider.
        /// </summary>
        private void SetColliderActive(bool isEnabled)
        {
            Collider selfCollider = this.GetComponent<Collider>();
            if (selfCollider != null)
            {
                selfCollider.enabled = isEnabled;
            }
        }
    }
}
