/*
 * Fills the pinned user row on the top-players tab with position, name, score and league sprite
 * from any ILeaderboardVo.
 */
namespace Minonix.Client.Gui.Views.WorldBoss.Leaderboard
{
    using JetBrains.Annotations;
    using Client.Gui.Views.Screens.Models;
    using UnityEngine;
    using UnityEngine.UI;

    public sealed class PlayerLeaderboardItem : BossLeaderboardItem
    {
        [SerializeField]
        [UsedImplicitly]
        private Text _position;
        [SerializeField]
        [UsedImplicitly]
        private Text _nickName;
        [SerializeField]
        [UsedImplicitly]
        private Text _rank;
        [SerializeField]
        [UsedImplicitly]
        private tk2dSprite _leagueSprite;

        public override void Initialize(ILeaderboardVo valueObject)
        {
            // A position of -1 is shown as "-". An empty name falls back to "User " plus the
            // position, so position 7 gives "User 7".
            _position.text = valueObject.Position != -1 ? valueObject.Position.ToString() : "-";
            _nickName.text = string.IsNullOrEmpty(valueObject.Name) ? "User " + valueObject.Position : valueObject.Name;
            _rank.text = valueObject.Score.ToString();
            // The sprite name is "r_" followed by the identifier and must exist in the sprite's
            // collection.
            _leagueSprite.SetSprite("r_" + valueObject.Identifier);
        }
    }
}
