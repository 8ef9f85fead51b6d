/*
 * Implements IUnitController so effects can target a unit in a test scene. Only Init with a
 * battle-field side does anything: it builds a UnitModel with that side and passes it to the
 * TestUnitView on the same object. All other members are empty or simple properties, so battle
 * calls have no effect.
 */
using Minonix.Client.Battle.Players;
using Minonix.Client.Battle.Type;
using Minonix.Client.Battle.Unit;
using Minonix.Client.Common.Models;
using Assets.Scripts.Battle.Models;
using UnityEngine;

namespace Minonix.Client.Test.Effects
{
    public class TestUnitController : MonoBehaviour, IUnitController
    {
        [SerializeField]
        private string Identifier;

        private TestUnitView _testUnitView;
        
        /// <summary>
        /// Null until Init(side) has run.
        /// </summary>
        public IUnitModel Model { get; private set; }
        public IPlayerController Player { get; private set; }
        public ISkillInfo SkillInfo { get; set; }
        public bool Interacteble { get; set; }
        public int DeathPosition { get; private set; }
        public IUnitView View
        {
            get
            {
                return _testUnitView;
            }
        }

        public Transform Transform
        {
            get
            {
                return transform;
            }
        }

        public void Init(BattleFieldSide battleFieldSide)
        {
            // The model is kept as a UnitModel here because Model exposes only the interface, and
            // the side has to be set on the concrete type.
            var model = new UnitModel();
            Model = model;
            model.BattleFieldSide = battleFieldSide;
            // Expects a TestUnitView on the same GameObject.
            _testUnitView = GetComponent<TestUnitView>();
            _testUnitView.Init(model);
        }
        
        /// <summary>
        /// These overloads and the battle actions below have empty bodies, so calling them changes
        /// nothing.
        /// </summary>
        public void Init(IPlayerController player, GameUnit unit){}
        public void Init(IPlayerController player, GameChampion champion){}

        public void Attack(AttackDesc attackDesc) {}
        public void Heal(int amount) {}
        public void HealFromHealAmount(){}
        public void Damage(int amount, bool withHitParticles = true, bool isCritical = false, IUnitController attacker = null){}
        public void Kill(){}
        public void ProcessNewTurn(bool isActiveSide) {}
        public void ChangeAtkBonus(int delta) {}
        public void ChangeCriticalHitChanceBonus(int delta) {}
        public void SetFrozen(bool isEnabled) {}
        public void Refresh() {}
    }
    
}
