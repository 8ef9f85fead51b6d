/*
 * Displays a unit: initialized from its model, or from an animation asset with a game unit or with
 * hit and death sounds, it plays attack, hit, spell, death, heal and damage animations, shows
 * health, turn and PvP stats, and reports clicks and animation events.
 */
using System;

using Minonix.Client.Battle.Unit.View;

using UnityEngine;

namespace Minonix.Client.Battle.Unit
{
    public interface IUnitView
    {
        event Action<string> DbPlayerAnimationEvent;

        event Action OnClick;

        event Action CommonInitEvent;

        PlayerPvpStats PlayerPvpStats { get; set; }

        TurnIdentifier TurnIdentifier { get; set; }

        HealthBar HealthBar { get; set; }

        /// <summary>
        /// Write-only, like the controller's Interacteble.
        /// </summary>
        bool Interacteble { set; }

        bool IsHighlighted { get; set; }

        bool IsAttacking { get; }

        float CharacterScale { get; set; }

        float Height { get; }

        bool IsCommonInit { get; }

        Collider Collider { get; }

        void Init(IUnitModel model);

        void Init(DBAsset unitAnimation, Common.Models.GameUnit unit);

        void Init(DBAsset unitAnimation, AudioClip hitAudio, AudioClip deathAudio);

        void ShowChargeEffect();

        void PlayDieAnimation();

        void ShowHealAnimation(int oldHp);

        void ShowHealFromHealAmountAnimation();

        void Refresh();

        void PlaySpell();

        void OnStartBattle(float delay);

        void SetFrozen(bool isEnabled);

        void PlayAttack();

        void PlayAnimationAttack(string animationName);

        void PlayHit();

        void ShowDamageAnimation(int amount, bool isCritical, bool isDeflected = false);

        void PlayAnimation(string animationName);
    }
}
