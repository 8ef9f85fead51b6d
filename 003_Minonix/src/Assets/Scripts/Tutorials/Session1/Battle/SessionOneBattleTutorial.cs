/*
 * Session-one battle tutorial that adds nothing to BattleTutorial's behaviour.
 */
namespace Assets.Scripts.Tutorials.Session1.Battle
{
  internal class SessionOneBattleTutorial : BattleTutorial
  {
  }
}
