/*
 * Implements ILoadSceneHandler as a holder for the boss win popup data given at construction,
 * which WinPopupModel returns unchanged; Run does nothing.
 */
namespace Minonix.Client.Scene.Context
{
    using Minonix.Client.Gui.Views.WorldBoss.Popups.BossWin;

    public sealed class AttackBossInfoHandler : ILoadSceneHandler
    {
        private readonly BossWinPopupData _data;

        public AttackBossInfoHandler(BossWinPopupData data)
        {
            _data = data;
        }

        public BossWinPopupData WinPopupModel { get { return _data; } }

        public void Run()
        {
        }
    }
}
