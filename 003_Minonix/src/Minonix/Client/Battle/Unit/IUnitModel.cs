/*
 * Holds a unit's combat numbers: maximum and current health, attack and critical chance each split
 * into base and bonus with a read-only current value, protection and deflection as percent and
 * flat amounts, immortality, freezing, skills and side, with events when health, attack amount or
 * heal amount change.
 */
using System;
using System.Collections.Generic;

using Minonix.Client.Battle.Type;
using Minonix.Client.Common.Models;

using Motor.Model;
using Motor.Shared.Enums;

namespace Minonix.Client.Battle.Unit
{
    public interface IUnitModel
    {
        event Action<int> OnHpChanged;

        event Action<double> OnAttackAmountChanged;

        event Action<float> OnHealAmountChanged;

        int PercentProtection { get; }

        int AmountProtection { get; }

        int PercentDeflect { get; }

        int AmountDeflect { get; }

        int Immortal { get; set; }

        GameUnit GameUnit { get; set; }

        GameChampion GameChampion { get; set; }

        /// <summary>
        /// Nullable, so a unit may have no color.
        /// </summary>
        ColorType? ColorType { get; set; }

        List<Skill> Skills { get; set; }

        List<Skill> NativeSkills { get; set; }

        BattleFieldSide BattleFieldSide { get; set; }

        bool IsLeader { get; }

        int MaxHp { get; set; }

        int CurrentHp { get; set; }

        int BaseAtk { get; set; }

        int AtkBonus { get; set; }

        int CurrentAtk { get; }

        int Rvv { get; set; }

        int BaseCriticalHitChance { get; set; }

        int CriticalHitChanceBonus { get; set; }

        int CurrentCriticalHitChance { get; }

        bool IsFrozen { get; set; }

        bool IsImmortal { get; }

        double AttackAmount { get; set; }

        float HealAmount { get; set; }

        /// <summary>
        /// isPercent picks whether delta adjusts the percent or the flat value.
        /// </summary>
        void ChangeProtection(int delta, bool isPercent);

        void ChangeDeflect(int delta, bool isPercent);

        void InitHealth(int currentHealth);
    }
}
