/*
 * Draws one top-players row. It sets position, name and score text and the league sprite. An
 * alternating background covers odd positions, a flag sprite and extra substrate mark the user,
 * and a colored substrate marks the first three places.
 */
namespace Minonix.Client.Gui.Views.WorldBoss.Leaderboard
{
    using JetBrains.Annotations;
    using Client.Gui.Views.Screens.Models;
    using UnityEngine;
    using UnityEngine.UI;
    
    public class TopPlayersItem : BossLeaderboardItem
    {
        /// <summary>
        /// Indexed by position minus one for places 1 to 3, so it needs at least three entries.
        /// </summary>
        [SerializeField] private Color[] _placeSubstrateColors;

        [SerializeField] [UsedImplicitly] private Text _position;
        [SerializeField] [UsedImplicitly] private Text _nickName;
        [SerializeField] [UsedImplicitly] private Text _rank;
        [SerializeField] [UsedImplicitly] private tk2dSprite _leagueSprite;
        [SerializeField] [UsedImplicitly] private tk2dSprite _substrate;
        [SerializeField] [UsedImplicitly] private tk2dSprite _userSubstrate;
        [SerializeField] [UsedImplicitly] private tk2dSlicedSprite _flagSprite;
        [SerializeField] [UsedImplicitly] private GameObject _bg;
        
        /// <summary>
        /// Sprite ids in the flag's collection, picked by IsUser: GreenSpriteId for the user and
        /// RedSpriteId for other players.
        /// </summary>
        private const int GreenSpriteId = 121;
        private const int RedSpriteId = 1;

        public override void Initialize(ILeaderboardVo valueObject)
        {
            // Same fallbacks as PlayerLeaderboardItem: -1 is shown as "-", and an empty name
            // becomes "User " plus the position.
            _position.text = valueObject.Position != -1 ?  valueObject.Position.ToString() : "-";
            _nickName.text = string.IsNullOrEmpty(valueObject.Name)
                ? "User " + valueObject.Position.ToString()
                : valueObject.Name;
            _rank.text = valueObject.Score.ToString();
            _leagueSprite.SetSprite("r_" + valueObject.Identifier);
            // Positions 1, 3, 5 and so on get the background, which gives striped rows.
            _bg.SetActive(valueObject.Position % 2 != 0);

            if (valueObject.IsUser)
            {
                _flagSprite.spriteId = GreenSpriteId;
                _userSubstrate.gameObject.SetActive(true);
            }
            else
            {
                _flagSprite.spriteId = RedSpriteId;
                _userSubstrate.gameObject.SetActive(false);
            }
            
            // Only places 1 to 3 get the colored substrate. For example, position 2 uses
            // _placeSubstrateColors[1].
            if (valueObject.Position == 1 || valueObject.Position == 2 || valueObject.Position == 3)
            {
                _substrate.gameObject.SetActive(true);
                _substrate.color = _placeSubstrateColors[valueObject.Position-1];
            }
            else
            {
                _substrate.gameObject.SetActive(false);
            }
        }
    }
}
