/*
 * Shows and hides a battle log event, each call taking a force flag.
 */
namespace Minonix.Client.Battle.BattleLog.Events.Views
{
    public interface IEventView
    {
        void Show(bool force);

        void Hide(bool force);
    }
}
