/*
 * Starts a clan boss fight for the injected boss. A deck with fewer than three units gets a
 * not-enough-guardians popup. Otherwise the command asks the clan service to start the fight,
 * unless another player is already attacking this same boss, in which case it shows who is. A
 * successful start prepares the battle with the boss's current HP and loads the Battle scene; a
 * failure shows an error popup.
 */
using Minonix.Client.Common.Models;
using Common.Models.Clans;
using Minonix.Client.Core;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup;
using Minonix.Client.Gui.Views.Popup.BossUnderAttack;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using Minonix.Client.Scene;
using Minonix.Client.Scripts.Core.Services;
using JetBrains.Annotations;
using Motor.Protocol.Messages;
using Motor.Shared;
using Scripts.Core.Services;
using SmartLocalization;
using strange.extensions.command.impl;

namespace Minonix.Client.Common.Controllers
{
    public class StartClanBossMissionCommand : Command
    {
        [Inject]
        public ClanBossMissionInfo ClanBossMissionInfo { get; set; }

        [Inject]
        public IApp App { get; set; }

        [UsedImplicitly]
        [Inject]
        public IClanService ClanService { get; set; }

        [UsedImplicitly]
        [Inject]
        public IClanModel ClanModel { get; set; }

        [UsedImplicitly]
        [Inject]
        public IViewManager ViewManager { get; set; }

        [UsedImplicitly]
        [Inject]
        public IMissionProxy MissionProxy { get; set; }

        [UsedImplicitly]
        [Inject]
        public BattleEndSignal BattleEndSignal { get; set; }

        [UsedImplicitly]
        [Inject]
        public ISettings Settings { get; set; }

        public override void Execute()
        {
            if (App.PlayerChampion.UserChampion.Deck.Units.Count >= 3)
            {
                // An empty attacker id means nobody is fighting the active boss, so the start
                // request is sent.
                if (ClanModel.ActiveClanBossInfo.AttackingCharacterId == ObjectId.Empty)
                {
                    ClanService.StartClanBoss(ClanBossMissionInfo.BossId, App.PlayerChampion.BaseId, OnStartClanBossSucceed, OnStartClanBossFailed);
                }
                else if (ClanModel.ActiveClanBossInfo.BossId != ClanBossMissionInfo.BossId)
                {
                    ClanService.StartClanBoss(ClanBossMissionInfo.BossId, App.PlayerChampion.BaseId, OnStartClanBossSucceed, OnStartClanBossFailed);
                }
                else
                {
                    var boss = Settings.GetClanBoss(ClanBossMissionInfo.BossId);
                    // The name is localized by a key built from the boss identifier, e.g. an
                    // identifier of 7 gives clanboss_7_name.
                    var bossName = LanguageManager.Instance.GetTextValue(string.Format("clanboss_{0}_name", boss.Identifier));
                    ViewManager.SetView(
                        "BossUnderAttackPopup",
                        new BossUnderAttackPopupVo
                        {
                            PlayerId = ClanModel.ActiveClanBossInfo.AttackingCharacterId,
                            BossName = bossName
                        });
                }
            }
            else
            {
                ViewManager.SetView("NotEnoughResourcesPopup",
                new NotEnoughResourcesVO
                {
                    Type = Gui.Views.Popup.NotEnoughResources.NotEnoughResourcesType.Guardians,
                    GameChampion = App.PlayerChampion
                });
            }
        }

        private void OnStartClanBossSucceed()
        {
            // A new BattleService is given the boss id and current HP before the Battle scene
            // loads.
            var missionExtensions = new BattleService();
            missionExtensions.InitializeBattle(ClanBossMissionInfo.BossId, ClanBossMissionInfo.CurrentHp);
            SceneLoader.Instance.LoadScene("Battle");
        }

        private void OnStartClanBossFailed()
        {
            global::Statics.GlobalErrorHandler.ShowErrorInfoPopup("Sorry, but you couldn't start fight with boss.");
        }
    }
}
