/*
 * Plays spell cards locally. ApplyCard announces the card, checks it with CanUseCard, and then
 * either runs its effects through the effect manager or sends it back to hand. CanUseCard requires
 * a charged spell card and, when the first effect is a target effect, a valid target found by the
 * battlefield's target manager. When the effect manager reports success, the card resolves, the
 * side's champion plays its spell animation, the spell animation and sound play, and the card
 * disappears. When it reports failure, the card returns to hand and resolves.
 */
using System.Collections.Generic;
using Minonix.Client.Battle.Effects;
using Minonix.Client.Battle.Effects.Domain;
using Minonix.Client.Battle.Models;
using Minonix.Client.Battle.Targets;
using Minonix.Client.Battle.Targets.Domain;
using Minonix.Client.Battle.Type;
using Minonix.Client.Battle.Unit;
using Minonix.Client.Common.Models;
using Minonix.Client.Gui.Views.ToastNotifications;
using Minonix.Client.Sounds;
using Motor.Model.Effect;
using Motor.Shared.Enums;
using Battle.Targets.Domain;
using Minonix.Client.Battle.Effects.Animation;

namespace Minonix.Client.Battle.Card.Handler.Spell
{
    public class SpellCardHandler : CardHandler
    {
        /// <summary>
        /// Protected so subclasses can check Reconnect.
        /// </summary>
        protected readonly IBattleField BattleField;
        private readonly IEffectManager _effectManager;
        private readonly ITargetManager _targetManager;

        public SpellCardHandler(IBattleField battleField, IEffectManager effectManager) 
            : base(battleField)
        {
            BattleField = battleField;
            _effectManager = effectManager;
            _targetManager = battleField.TargetManager;
        }

        public override void ApplyCard(BaseCard card)
        {
            base.ApplyCard(card);
            
            // This call uses the default withNotify of true, so a failed check shows a toast
            // before the card returns to hand.
            if (CanUseCard(card))
            {
                ProcessSpell(card);
            }
            else
            {
                card.ReturnCardToHand();
                ResolveCard(card);
            }
        }

        public override bool CanUseCard(BaseCard card, bool withNotify = true)
        {
            // A null card, a card without spell data, or a non-spell type is rejected without a
            // toast.
            if (card == null || card.GameCard.Spell == null || card.GameCard.Type != GameCardType.Spell)
                return false;

            if (!card.IsCharged)
            {
                Notify(ToastNotificationType.NotEnoughMana, withNotify);
                return false;
            }

            var effects = card.GameCard.Spell.Effects;
            var side = card.Player.BattleFieldSide;
            // Only the first effect decides targeting. A spell whose effect list is null or empty
            // falls through to the NoTarget toast and is rejected.
            if (effects != null && effects.Count > 0)
            {
                // A first effect that is not a TargetEffect needs no target, so the card is
                // usable.
                var effect = effects[0] as Motor.Model.Effect.TargetEffect;
                if (effect == null)
                    return true;
                
                var targetSettings = new TargetSettings(effect);
                // A TargetType of All is accepted without looking up any targets.
                if (targetSettings.TargetType == UnitTargetType.All) return true;

                // The amount is forced to All so the lookup returns every candidate rather than
                // only as many as the spell would pick. The check only needs to know whether any
                // candidate exists.
                targetSettings.TargetAmount = TargetAmountType.All;
                var additionalInfo = new TargetAdditionalInfo(side);
				
				var availableTargets = _targetManager.GetTargets(targetSettings, additionalInfo);
                // A Healthpoints effect needs a target with CurrentHp below MaxHp. For example,
                // targets at 10/10 and 7/10 pass because of the second one, while all targets at
                // full HP fall through to NoTarget.
                if (effects[0].Type == EffectType.Healthpoints)
                {
                    for (var i = 0; i < availableTargets.Count; i++)
                    {
                        if (availableTargets[i].Model.CurrentHp < availableTargets[i].Model.MaxHp)
                            return true;
                    }
                }
                else if (availableTargets.Count > 0)
                    return true;
            }

            Notify(ToastNotificationType.NoTarget, withNotify);
            return false;
        }

        /// <summary>
        /// Virtual so the network player handler can send the cast to the server first.
        /// </summary>
        protected virtual void ProcessSpell(BaseCard card)
        {
            var spell = card.GameCard.Spell;
            var effects = spell.Effects;
             
            ResolveEffect(effects, card.Player.BattleFieldSide, card);
        }

        private void ResolveEffect(List<BaseEffect> effects, BattleFieldSide side, BaseCard card)
        {
            var additionalInfo = new TargetAdditionalInfo(side);
            // All the spell's effects are wrapped into one event, with the caster's side as
            // additional target info.
            var effectEvent = _effectManager.Factory.CreateEffectEvent(effects, additionalInfo);

            _effectManager.ApplyEffects(effectEvent, succeed =>
            {
                if (succeed)
                {
                    // The card is resolved before the champion animation, effect animation and
                    // sound are started.
                    ResolveCard(card);

                    var playerChampion = BattleField.GetSideModel(side).Champion;
                    playerChampion.View.PlaySpell();

                    PlayAnimation(card.GameCard.Spell.CommonAnimationId, side);
                    PlaySound(card.GameCard.Spell.MuteAnimationSound, card.GameCard.Spell.SoundId);
                    card.Disappear();
                }
                else{
                    card.ReturnCardToHand();
                    ResolveCard(card);
                }
            });
        }

        /// <summary>
        /// A null or empty animation id plays nothing.
        /// </summary>
        protected void PlayAnimation(string animation, BattleFieldSide side)
        {
            if (!string.IsNullOrEmpty(animation))
            {
                var effectAnimatioObject = _animationFactory.GetEffectAnimation(animation);
                effectAnimatioObject.PlayAnimation(animation,side);
            }
        }

        protected void PlaySound(bool mute, string sound)
        {
            // Sound is skipped when the spell mutes it and also during reconnect, so casts handled
            // while reconnecting make no sound.
            if (!mute && !BattleField.Reconnect)
                SoundController.Instance.PlayOneShot(sound, 0);
        }
    }
}
