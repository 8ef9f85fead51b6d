/*
 * Fills one player row with the league icon, place, formatted damage score and player name.
 */
using Minonix.Client.Common.Models;
using Minonix.Client.Common.ModelsExt;
using Minonix.Client.Core;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Gui.Services;
using JetBrains.Annotations;
using strange.extensions.mediation.impl;
using UnityEngine;
using Assets.Scripts.Framework.Utils;

namespace Minonix.Client.Gui.Views.WorldBoss.DefeatBossReward
{
    public sealed class UserProgressView : View
    {
        [SerializeField]
        [UsedImplicitly]
        private UnityEngine.UI.Text _placeText;

        [SerializeField]
        [UsedImplicitly]
        private tk2dSprite _leagueIcon;

        [SerializeField]
        [UsedImplicitly]
        private UnityEngine.UI.Text _nameText;

        [SerializeField]
        [UsedImplicitly]
        private UnityEngine.UI.Text _scoreText;

        [Inject]
        [UsedImplicitly]
        public IApp App { get; private set; }

        public void ApplyModel(int damage, int place, int leagueId)
        {
            // The sprite name is "r_" followed by the league reward Identifier for the given
            // league id.
            _leagueIcon.SetSprite(string.Format("r_{0}", App.WorldBossInfo.BossSettings.GetLeagueReward(leagueId).Identifier));
            // The place is shown with a trailing dot, so 3 becomes "3.".
            _placeText.text = string.Format("{0}.", place);
            _scoreText.text = SymbolUtil.FormatNumber(damage);
            // A null or empty user name falls back to App.DefaultName.
            _nameText.text = string.IsNullOrEmpty(App.UserInfo.Name.Value) ? App.DefaultName : App.UserInfo.Name.Value;
        }
    }
}
