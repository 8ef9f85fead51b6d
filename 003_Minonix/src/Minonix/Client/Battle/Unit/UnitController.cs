/*
 * Drives one battle unit or champion. Each Init overload fills the UnitModel from game data, loads
 * the animation and sounds into the UnitView and initializes the health bar. Attack stores an
 * AttackDesc and plays the attack animation. The view's "damage" animation event, or a direct call
 * on reconnect, then applies the stored damage to the target. Damage runs the critical, deflect,
 * protection and immortality rules and lowers HP. At zero HP it records the death position, raises
 * Dying, unregisters from the skill resolver and plays the death animation. Awake wires the
 * dependencies, so Init must run after it.
 */
using System.Collections;
using System.Text;
using Assets.Scripts.Battle.Models;
using Minonix.Client.Battle.AttackEffects;
using Minonix.Client.Battle.Players;
using Minonix.Client.Battle.Type;
using Minonix.Client.Common;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Gui;
using Minonix.Client.Sounds;
using Minonix.Utils.Logger;
using JetBrains.Annotations;
using Motor.Shared.Enums;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.injector.impl;
using Scripts.Factory;

namespace Minonix.Client.Battle.Unit
{
    [AddComponentMenu("Minonix/Battle/Unit")]
    [RequireComponent(typeof(Collider), typeof(UnitView))]
    public class UnitController : MonoBehaviour, IUnitController
    {
        /// <summary>
        /// The static events are shared by every UnitController. Handlers receive the unit that
        /// raised the event.
        /// </summary>
        public static event System.Action<UnitController> Dying;

        public static event System.Action<UnitController> Summoning;

        public static event System.Action<UnitController> StoneHealing;

        public static event System.Action<UnitController> DamageReceived;
        public static event System.Action<UnitController> CriticalHitting;
        public static event System.Action<UnitController> CriticalHitted;

        /// <summary>
        /// Raised with the attacker and the AttackDesc target before the attack animation starts.
        /// </summary>
        public static event System.Action<UnitController, IUnitController> Attacked;

        public IUnitModel Model { get; private set; }
        public IUnitView View { get; private set; }

        UnitFactory _unitFactory;
        ChampionFactory _championFactory;
        private ISettings _settings;

        public IPlayerController Player { get; private set; }

        public bool Interacteble
        {
            set { this.View.Interacteble = value; }
        }

        public Transform Transform
        {
            get { return this.transform; }
        }

        public ISkillInfo SkillInfo { get; set; }

        /// <summary>
        /// The battlefield index captured when HP reached zero, before Dying is raised.
        /// </summary>
        public int DeathPosition { get; private set; }

        /// <summary>
        /// Holds the pending attack between Attack and the "damage" animation event. The event
        /// handler clears it once the damage is applied.
        /// </summary>
        private AttackDesc _attackDesc;

        private BattleGame _battleGame;
        
        public void Init(IPlayerController player, GameUnit unit)
        {
            // A null unit leaves the controller untouched: no model data, view setup or
            // registration.
            if (unit == null)
            {
                return;
            }

            this.Player = player;
            this.Model.GameUnit = unit;
            this.Model.ColorType = unit.Color;
            // InitAttack sets BaseAtk and the critical chance from the unit. BaseAtk is then
            // assigned again from GameUnit.Atk just below.
            this.InitAttack(unit);
            this.Model.Rvv = this.Model.GameUnit.Rvv;
            this.Model.BaseAtk = this.Model.GameUnit.Atk;
            // MaxHp must be set before CurrentHp, because the model clamps CurrentHp to MaxHp. In
            // the other order, a fresh model would clamp HP to 0.
            this.Model.MaxHp = this.Model.GameUnit.Hp;
			this.Model.CurrentHp = this.Model.MaxHp;
            this.Model.BattleFieldSide = player.BattleFieldSide;
            this.Model.Skills = unit.Skills.CloneJsonSimple();
            // NativeSkills is a second list holding the same skill objects as Skills. Adding or
            // removing entries in one list does not change the other.
            this.Model.NativeSkills = this.Model.Skills != null ? new System.Collections.Generic.List<Motor.Model.Skill>(this.Model.Skills) : null;
            this.View.Init(this.Model);

            var dbAnim = this._unitFactory.GetUnitAnimation(unit.FullIdentifier);
            // Without an animation asset the method stops here. The unit is then not registered
            // with the skill resolver, Summoning is not raised and the health bar is not
            // initialized.
            if (dbAnim == null) {
                Debug.LogError("Can't find unit animation " + unit.FullIdentifier);
                return;
            }
            dbAnim.RefreshShader();

            if (this._battleGame.SkillResolver != null)
            {
                this._battleGame.SkillResolver.RegisterUnit(this);
            }

            this.View.Init(dbAnim, unit);

            if (Summoning != null)
            {
                Summoning(this);
            }
            
            this.View.HealthBar.Initialize(this);
        }

        public void Init(IPlayerController player, GameChampion champion)
        {
            this.Player = player;
            this.Model.GameChampion = champion;
            // The as-cast gives null when the champion is not an IAttackModel, and InitAttack then
            // leaves the attack values unchanged.
            this.InitAttack(champion as Minonix.ClientCommon.Models.IAttackModel);
            this.Model.MaxHp = this.Model.GameChampion.StatsInfo.Hp;
            this.Model.CurrentHp = this.Model.MaxHp;
            this.Model.BattleFieldSide = player.BattleFieldSide;
            this.Model.Skills = champion.Skills.CloneJsonSimple();
            this.Model.NativeSkills = this.Model.Skills != null ? new System.Collections.Generic.List<Motor.Model.Skill>(this.Model.Skills) : null;
            this.View.Init(this.Model);
            
            var animId = this.Model.GameChampion.FullIdentifier;
            AudioClip hitSound = null;
            AudioClip dieSound = null;
            DBAsset asset = null;

            // A champion built from a unit uses the unit animation set, the base unit's hit sound
            // and the unit death sound. Other champions use champion assets and the champion death
            // sound, with no hit sound when SoundId is null.
            if (this.Model.GameChampion.IsFromUnit)
            {
                asset = this._unitFactory.GetUnitAnimation(animId);
                if (asset == null)
                {
                    Debug.LogError("Can't find unit animation " + animId);
                    return;
                }
                asset.RefreshShader();

                var unitModel = this._settings.GetBaseUnit(champion.BaseId);
                if (unitModel != null && unitModel.HitSoundId != null) {
                    hitSound = SoundController.Instance.GetAudioClip(unitModel.HitSoundId);
                } else {
                    Debug.LogError("[UnitAudio] - HitSoundId null " + animId);
                }
                dieSound = SoundController.Instance.GetAudioClip(AudioStatics.UnitDeath);
            }
            else
            {
                asset = this._championFactory.GetChampionAnimation(animId);
                if (asset == null)
                {
                    Debug.LogError("Can't find champion animation " + animId);
                    return;
                }
                asset.RefreshShader();

                if (champion.SoundId != null)
                {
                    hitSound = SoundController.Instance.GetAudioClip(champion.SoundId);
                }
                
                dieSound = SoundController.Instance.GetAudioClip(AudioStatics.ChampionDeath);
            }

            this.View.Init(asset, hitSound, dieSound);

            if (this.View.PlayerPvpStats != null)
            {
                this.View.PlayerPvpStats.Init(player.UserName, player.UserRank);
                // The right-hand side gets PlayerPvpStats' alternate name colour.
                this.View.PlayerPvpStats.SelectPosition(player.BattleFieldSide == BattleFieldSide.Right);
            }
            
            this.View.HealthBar.Initialize(this);
        }

        public void Attack(AttackDesc attackDesc)
        {
            if (this.Model.IsFrozen)
            {
                // if we are frozen and cant attack, then reset attack amount
                this.Refresh();
                return;
            }

            // A frozen unit never gets here, so it raises no attack events and deals no damage.
            if (Attacked != null)
            {
                Attacked(this, attackDesc.Target);
            }

            if (attackDesc.IsCritical && CriticalHitting != null)
            {
                CriticalHitting(this);
            }

            this._attackDesc = attackDesc;

            // On reconnect the attack animation is skipped. The damage is applied at once through
            // the same handler that the animation event uses.
            if (BattleGame.Instance.Reconnect)
            {
                // simulate animation event  for reconnect logic
                this.DbPlayerOnAnimationEvent("damage");
            }
            else
            {
                // The damage is applied later, when the view raises its "damage" animation event
                // into DbPlayerOnAnimationEvent.
                this.View.PlayAttack();
            }
        }

        public void Heal(int amount)
        {
            // The old HP lets the view animate from the previous value. The model caps the new HP
            // at MaxHp.
            var oldHp = this.Model.CurrentHp;
            this.Model.CurrentHp += amount;
            this.View.ShowHealAnimation(oldHp);
        }

        public void HealFromHealAmount()
        {
            if (StoneHealing != null)
            {
                StoneHealing(this);
            }

            // The accumulated heal is rounded and applied, capped at MaxHp. It is then zeroed so
            // the same amount is not applied twice.
            this.Model.CurrentHp += this.Model.HealAmount.RoundToInt();
            this.View.ShowHealFromHealAmountAnimation();
            this.Model.HealAmount = 0;
        }

        public void Damage(
            int amount,
            bool withHitParticles = true,
            bool isCritical = false,
            IUnitController attacker = null)
        {
            // Critical scaling comes first, so deflect and protection both act on the boosted
            // amount. For example, 10 with a multiplier of 1.5 becomes 15.
            if (isCritical)
            {
                amount = (this._settings.ClientGameSettings.CriticalHitMultiplier * amount).RoundToInt();
            }

            var desc = new StringBuilder();
            desc.AppendFormat("Damage {0}", amount);
            if (isCritical)
            {
                desc.Append(" (critical)");
            }

            if (attacker != null)
            {
                // Deflect sends damage back to the attacker without reducing what this unit takes.
                // With 15 incoming, 20% deflect gives 3 and a flat deflect of 2 adds 2, so the
                // attacker takes 5.
                var deflectDamage = 0;

                if (this.Model.PercentDeflect > 0)
                {
                    var deflectSubDamage = (amount * this.Model.PercentDeflect * 0.01f).RoundToInt();
                    deflectDamage += deflectSubDamage;
                    desc.AppendFormat(" | Deflect {0}% = {1} DMG.", this.Model.PercentDeflect, deflectSubDamage);
                }

                if (this.Model.AmountDeflect > 0)
                {
                    deflectDamage += this.Model.AmountDeflect;
                    desc.AppendFormat(" | Deflect {0} DMG.", this.Model.AmountDeflect);
                }

                if (deflectDamage > 0)
                {
                    // The reflected hit passes no attacker. It therefore skips the deflect step on
                    // the attacker's side and shows no attack effects.
                    attacker.Damage(deflectDamage, withHitParticles: true);
                }
            }

            // Percent protection is clamped to 0–100 and applied before the flat amount. With 15
            // incoming, 40% blocks 6 and leaves 9; a flat protection of 3 then leaves 6.
            if (this.Model.PercentProtection > 0)
            {
                var percentProtection = Mathf.Clamp(this.Model.PercentProtection, 0, 100);
                var damageProtection = (amount * percentProtection * 0.01f).RoundToInt();

                desc.AppendFormat(
                    " | Protection {0}%, blocked {1} DMG.",
                    this.Model.PercentProtection,
                    damageProtection);
                amount -= damageProtection;
            }

            if (this.Model.AmountProtection > 0)
            {
                var damageProtection = this.Model.AmountProtection >= 0 ? this.Model.AmountProtection : 0;

                desc.AppendFormat(
                    " | Protection {0} DMG, blocked {1} DMG",
                    this.Model.AmountProtection,
                    damageProtection);
                amount -= damageProtection;
            }

            // Flat protection can push the amount below zero. Flooring it at 0 keeps protection
            // from adding HP.
            if (amount < 0)
            {
                amount = 0;
            }

            // Immortality zeroes the damage after the deflect step. An immortal unit still
            // reflects damage but loses no HP.
            if (this.Model.IsImmortal)
            {
                desc.Append(" | Immortal");
                amount = 0;
            }

            desc.AppendFormat(" | Result damage: {0}", amount);
            LogService.Log(this, Minonix.Core.Logger.LogType.Game, string.Empty, desc);

            // The model clamps HP at 0, so overkill leaves exactly 0, which the zero check below
            // relies on.
            this.Model.CurrentHp -= amount;

            // Attack effects need an attacker. Damage without one shows only the view's hit and
            // damage numbers.
            if (withHitParticles && attacker != null)
            {
                AttackEffectsManager.Play(attacker, this, isCritical);
            }

            this.View.PlayHit();
            this.View.ShowDamageAnimation(amount, isCritical);

            // Only critical hits shake the battle camera.
            if (isCritical)
            {
                this._battleGame.View.ShakeCamera();
            }

            if (DamageReceived != null)
            {
                DamageReceived(this);
            }

            // Death handling runs whenever a damage call leaves HP at 0.
            if (this.Model.CurrentHp == 0)
            {
                this.InvokeHpAtZero(this);
            }
        }

        public void Kill()
        {
            // A unit already at 0 HP is ignored, so Kill does not repeat death handling for it.
            if (this.Model.CurrentHp <= 0)
            {
                return;
            }

            this.Model.CurrentHp = 0;

            if (this.Model.CurrentHp == 0)
            {
                this.InvokeHpAtZero(this);
            }

            this.View.PlayHit();
        }

        /// <summary>
        /// Clears any highlight. For units with a turn indicator, it starts the indicator for the
        /// side whose turn begins and stops it for the other side. In PvP the stats panel is shown
        /// or hidden along with it.
        /// </summary>
        public void ProcessNewTurn(bool isActiveSide)
        {
            if (this.View.IsHighlighted)
            {
                this.View.IsHighlighted = false;
            }

            if (this.View.TurnIdentifier != null)
            {
                if (isActiveSide)
                {
                    this.View.TurnIdentifier.StartAnimation();

                    if (this.Player.InPvp)
                    {
                        this.View.PlayerPvpStats.Show();
                    }
                }
                else
                {
                    this.View.TurnIdentifier.StopAnimation();

                    if (this.Player.InPvp)
                    {
                        this.View.PlayerPvpStats.Hide();
                    }
                }
            }
        }

        public void ChangeAtkBonus(int delta)
        {
            this.Model.AtkBonus += delta;
        }

        public void ChangeCriticalHitChanceBonus(int delta)
        {
            this.Model.CriticalHitChanceBonus += delta;
        }

        public void SetFrozen(bool isEnabled)
        {
            this.Model.IsFrozen = isEnabled;
            this.View.SetFrozen(isEnabled);
        }

        public void Refresh()
        {
            // Zeroing the attack counter also notifies model listeners; the view is then refreshed
            // to match.
            this.Model.AttackAmount = 0;
            this.View.Refresh();
        }

        public void AddClickListener()
        {
            this.View.OnClick += this.UnitButtonOnClick;
        }

        public void RemoveClickListener()
        {
            this.View.OnClick -= this.UnitButtonOnClick;
        }

        /// <summary>
        /// Runs the action once after the delay in scaled game time. It only works when started
        /// with StartCoroutine.
        /// </summary>
        protected IEnumerator Delayed(float delay, System.Action action)
        {
            yield return new WaitForSeconds(delay);
            action();
        }

        private void InvokeHpAtZero(UnitController unit)
        {
            // The position is recorded before Dying is raised, so Dying handlers can read
            // DeathPosition.
            this.DeathPosition = this._battleGame.BattleField.GetUnitIndex(unit);

            if (UnitController.Dying != null)
            {
                UnitController.Dying(unit);
            }

            if (this._battleGame.SkillResolver != null)
            {
                this._battleGame.SkillResolver.UnregisterUnit(unit);
            }

            this.View.PlayDieAnimation();
        }

        // call this on init
        private void InitAttack(Minonix.ClientCommon.Models.IAttackModel attackModel)
        {
            // A null model leaves BaseAtk and the base critical chance as they were.
            if (attackModel != null)
            {
                this.Model.BaseAtk = attackModel.Atk;
                this.Model.BaseCriticalHitChance = attackModel.CriticalHit;
            }
        }

        private void DbPlayerOnAnimationEvent(string eventName)
        {
            if (eventName == "damage")
            {
                // When no attack is pending, such as after an earlier "damage" event cleared it,
                // only the attack counter is reset.
                if (this._attackDesc != null)
                {
                    if (this._attackDesc.Target != null)
                    {
                        this._attackDesc.Target.Damage(
                            this._attackDesc.Damage,
                            this._attackDesc.WithParticles,
                            this._attackDesc.IsCritical,
                            this._attackDesc.Attacker);
                        // CriticalHitted fires on the attacker after the target has taken the hit,
                        // while CriticalHitting fired before the animation.
                        if (this._attackDesc.IsCritical && CriticalHitted != null)
                        {
                            CriticalHitted(this);
                        }

                        // move unit closer to leader if it's not a leader itself, leader is target and melee unit
                        if (this._attackDesc.Target.Model.IsLeader &&
                            !this.Model.IsLeader &&
                            !this.Model.GameUnit.CurrentEvolve.IsRangeAttack &&
                            !BattleGame.Instance.Reconnect)
                        {
                            // Only x changes: the attacker is placed 3 units from the leader on
                            // its own side and put back after 0.5 s. An attacker at x 10 with the
                            // leader at x 2 moves to x 5; an attacker at x −4 moves to x −1.
                            var originalPos = this.transform.position;
                            var toPos = originalPos;
                            toPos.x = originalPos.x > this._attackDesc.Target.Transform.position.x
                                          ? this._attackDesc.Target.Transform.position.x + 3
                                          : this._attackDesc.Target.Transform.position.x - 3;
                            this.transform.position = toPos;
                            this.StartCoroutine(this.Delayed(0.5f, () => this.transform.position = originalPos));
                        }
                    }

                    // Extra attacks keep the attack counter; regular attacks reset it.
                    if (!this._attackDesc.IsExtra)
                    {
                        this.Model.AttackAmount = 0;
                    }

                    // Clearing the descriptor stops a repeated event from dealing the same damage
                    // again.
                    this._attackDesc = null;
                }
                else
                {
                    this.Model.AttackAmount = 0;
                }
            }
            else if (eventName == "death")
            {
                // The death animation plays only if HP is still 0 when the event arrives.
                if (this.Model.CurrentHp == 0)
                {
                    this.View.PlayDieAnimation();
                }
            }
        }

        private void UnitButtonOnClick()
        {
            this._battleGame.ShowUnitPopup(this);
        }

        #region Monobehaviour

        [UsedImplicitly]
        private void Awake()
        {
            // Model, View and the dependencies are created here. Both Init overloads depend on
            // them, so Init must come after Awake.
            var context = GuiBootstrap.Instance.GuiContext;
            
            this._unitFactory = new UnitFactory();
            this._championFactory = new ChampionFactory();
            this._settings = context.injectionBinder.GetInstance<ISettings>();
            this._battleGame = BattleGame.Instance;
            this.Model = new UnitModel();
            this.View = this.GetComponent<UnitView>();
            this.View.DbPlayerAnimationEvent += this.DbPlayerOnAnimationEvent;
            this.View.OnClick += this.UnitButtonOnClick;
        }

        [UsedImplicitly]
        private void OnDestroy()
        {
            // Detaches the handlers added in Awake and disposes the two factories created there.
            this.View.DbPlayerAnimationEvent -= this.DbPlayerOnAnimationEvent;
            this.View.OnClick -= this.UnitButtonOnClick;
            this._championFactory.Dispose();
            this._unitFactory.Dispose();
        }

        #endregion
    }
}
