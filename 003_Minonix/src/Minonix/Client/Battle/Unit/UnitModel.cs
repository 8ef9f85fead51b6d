/*
 * Holds a battle unit's changing state: HP, attack, critical chance, protection, deflect, freeze
 * and immortality, plus the game data and skill lists it came from. Setters for HP, attack amount
 * and heal amount raise change events so views can follow them. CurrentAtk, the clamped critical
 * chance, IsLeader and IsImmortal are computed on read. UnitController fills the model during
 * Init, and its Damage logic reads the protection and deflect totals.
 */
using Minonix.Client.Common.Models;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Battle.Unit
{
    using System;
    using System.Collections.Generic;

    using Minonix.Client.Battle.Type;

	using Motor.Model;
    using Motor.Shared.Enums;

    public class UnitModel : IUnitModel
    {
        private int _currentHp;
        private double _attackAmount;
        private float _healAmount;

        /// <summary>
        /// Protection and deflect are running totals changed only through ChangeProtection and
        /// ChangeDeflect. The percent and flat parts are kept apart because Damage applies them
        /// differently.
        /// </summary>
        public int PercentProtection { get; private set; }

        public int AmountProtection { get; private set; }

        public int PercentDeflect { get; private set; }

        public int AmountDeflect { get; private set; }

        /// <summary>
        /// Any value above 0 makes the unit immortal; 0 or below does not.
        /// </summary>
        public int Immortal { get; set; }

        public GameUnit GameUnit { get; set; }

        public GameChampion GameChampion { get; set; }

        public List<Skill> Skills { get; set; }

        public List<Skill> NativeSkills { get; set; }

        public BattleFieldSide BattleFieldSide { get; set; }

        public ColorType? ColorType { get; set; }

        public bool IsLeader
        {
            // A unit is a leader exactly when it holds a GameChampion.
            get { return this.GameChampion != null; }
        }

        public int MaxHp { get; set; }

        public int CurrentHp
        {
            get { return this._currentHp; }
            set
            {
                // HP is clamped to 0..MaxHp, so MaxHp must be set first. With MaxHp 30, assigning
                // 35 stores 30 and assigning −5 stores 0. Listeners receive the clamped value.
                this._currentHp = Mathf.Clamp(value, 0, this.MaxHp);
                if (this.OnHpChanged != null)
                {
                    this.OnHpChanged(this._currentHp);
                }
            }
        }

        public int BaseAtk { get; set; }

        public int AtkBonus { get; set; }

        public int CurrentAtk
        {
            // The bonus may be negative, and the sum is not clamped.
            get { return this.BaseAtk + this.AtkBonus; }
        }

        public int Rvv { get; set; }

        public int BaseCriticalHitChance { get; set; }

        public int CriticalHitChanceBonus { get; set; }

        public int CurrentCriticalHitChance
        {
            // Base 20 with bonus 90 reads as 100; base 10 with bonus −30 reads as 0.
            get { return Mathf.Clamp(this.BaseCriticalHitChance + this.CriticalHitChanceBonus, 0, 100); }
        }

        public bool IsFrozen { get; set; }

        public bool IsImmortal
        {
            get { return this.Immortal > 0; }
        }

        public double AttackAmount
        {
            get { return this._attackAmount; }
            set
            {
                this._attackAmount = value;
                if (this.OnAttackAmountChanged != null)
                {
                    this.OnAttackAmountChanged(this._attackAmount);
                }
            }
        }

        public float HealAmount
        {
            get { return this._healAmount; }
            set
            {
                this._healAmount = value;
                if (this.OnHealAmountChanged != null)
                {
                    this.OnHealAmountChanged(this._healAmount);
                }
            }
        }

        public event Action<int> OnHpChanged;

        public event Action<double> OnAttackAmountChanged;

        public event Action<float> OnHealAmountChanged;

        public void ChangeProtection(int delta, bool isPercent)
        {
            // Deltas accumulate, so an effect that added 10 can take it back by passing −10.
            if (isPercent)
            {
                this.PercentProtection += delta;
            }
            else
            {
                this.AmountProtection += delta;
            }
        }

        public void ChangeDeflect(int delta, bool isPercent)
        {
            if (isPercent)
            {
                this.PercentDeflect += delta;
            }
            else
            {
                this.AmountDeflect += delta;
            }
        }

        public void InitHealth(int currentHealth)
        {
            // Sets HP directly, skipping both the MaxHp clamp and the OnHpChanged event.
            this._currentHp = currentHealth;
        }
    }
}
