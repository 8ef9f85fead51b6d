/*
 * Controls one unit through its model and view: initialized for a player as a regular unit or a
 * champion, it attacks, heals, takes damage, dies, reacts to new turns, adjusts attack and
 * critical bonuses and freezes.
 */
using Assets.Scripts.Battle.Models;
using Minonix.Client.Battle.BattleFields;
using Minonix.Client.Battle.Players;
using Minonix.Client.Battle.Unit.View;
using Minonix.Client.Common.Models;

using Motor.Model;
using Motor.Shared.Enums;

using UnityEngine;

namespace Minonix.Client.Battle.Unit
{
    public interface IUnitController
    {
        IUnitModel Model { get; }

        IUnitView View { get; }

        IPlayerController Player { get; }

        Transform Transform { get; }

        ISkillInfo SkillInfo { get; set; }

        bool Interacteble { set; }

        int DeathPosition { get; }

        void Init(IPlayerController player, GameUnit unit);

        void Init(IPlayerController player, GameChampion champion);

        void Attack(AttackDesc attackDesc);

        void Heal(int amount);

        void HealFromHealAmount();

        /// <summary>
        /// Hit particles default on, criticals off, and the attacker is optional.
        /// </summary>
        void Damage(int amount, bool withHitParticles = true, bool isCritical = false, IUnitController attacker = null);

        void Kill();

        void ProcessNewTurn(bool isActiveSide);

        void ChangeAtkBonus(int delta);

        void ChangeCriticalHitChanceBonus(int delta);

        void SetFrozen(bool isEnabled);

        void Refresh();
    }
}
