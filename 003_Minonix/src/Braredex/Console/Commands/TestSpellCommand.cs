using System.Linq;
using Minonix.Client.Battle;
using Minonix.Client.Battle.Effects;
using Minonix.Client.Battle.Type;
using Motor.Shared.Enums;
using UnityEngine;

namespace Braredex.Console.Commands
{
    /// <summary>
    /// Plays the spell's effect animation on the opponent's leader in the running battle.
    /// </summary>
    public class TestSpellCommand : ConsoleCommand
    {
        private readonly string _spellAnimation;

        public TestSpellCommand(string spellAnimation) : base(spellAnimation)
        {
            _spellAnimation = spellAnimation;
        }

        public override void Execute()
        {
            var battleGame = BattleGame.Instance;
            if (battleGame == null)
            {
                Debug.LogWarning("Spell test needs a running battle");
                return;
            }

            var target = battleGame.BattleField.GetUnits(UnitTargetType.All, BattleFieldSide.Right).FirstOrDefault();
            var animation = new EffectAnimationFactory(battleGame.BattleField).GetEffectAnimation(_spellAnimation);
            animation.PlayAnimation(_spellAnimation, BattleFieldSide.Right, target);
        }
    }
}
