/*
 * Fills one leaderboard row from its value object: position, level, name, score and league icon.
 * Rows alternate background, the player's own row gets its own flag sprite and highlight, and the
 * first three places get a coloured backing. SetBgLength stretches the row's sliced background
 * vertically.
 */
using Minonix.Client.Gui.Views.Screens.Models;
using SmartLocalization.Editor;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.Screens.Pvp.Leaderboard
{
    public class LeaderboardItem : LeaderboardItemView
    {
        private const int GreenSpriteId = 121;
        private const int RedSpriteId = 1;
        
        /// <summary>
        /// Indexed by position minus one, so it needs at least three entries for the top three
        /// places.
        /// </summary>
        [SerializeField]
        private Color[] _placeSubstrateColors;
        
        [SerializeField]
        private Text _position;

        [SerializeField]
        private Text _leagueRank;
    
        [SerializeField]
        private Text _nickName;

        [SerializeField]
        private Text _rank;

        [SerializeField]
        private tk2dSprite _leagueSprite;

        [SerializeField]
        private tk2dSprite _substrate;
        
        [SerializeField]
        private tk2dSprite _userSubstrate;

        [SerializeField] 
        private tk2dSlicedSprite _flagSprite;

        [SerializeField]
        private GameObject _bg;

        [SerializeField]
        private tk2dSlicedSprite _bgSprite;
        
        
        public override void Initialize(ILeaderboardVo valueObject)
        {
            this._position.text = valueObject.Position.ToString();

            this._leagueRank.text = valueObject.Level.ToString();

            // An empty name falls back to the position, so position 7 shows "User 7".
            this._nickName.text = string.IsNullOrEmpty(valueObject.Name) ? "User " + valueObject.Position : valueObject.Name;

            this._rank.text = valueObject.Score.ToString();

            this._leagueSprite.SetSprite("league_" + valueObject.Identifier);

            // Only even positions show the extra background, which gives alternating rows: 2 does,
            // 3 does not.
            this._bg.SetActive(valueObject.Position % 2 == 0);

            if (valueObject.IsUser)
            {
                this._flagSprite.spriteId = GreenSpriteId;
                this._userSubstrate.gameObject.SetActive(true);
            }
            else
            {
                this._flagSprite.spriteId = RedSpriteId;
                this._userSubstrate.gameObject.SetActive(false);
            }

            // Positions 1 to 3 pick colours 0 to 2; any other position hides the backing.
            if (valueObject.Position == 1 || valueObject.Position == 2 || valueObject.Position == 3)
            {
                this._substrate.gameObject.SetActive(true);
                this._substrate.color = this._placeSubstrateColors[valueObject.Position - 1];
            }
            else
            {
                this._substrate.gameObject.SetActive(false);
            }
        }

        public override void SetBgLength(float length)
        {
            _bgSprite.gameObject.SetActive(true);
            // Width is kept and height becomes length times 100, so 2.5 gives 250.
            _bgSprite.dimensions = new Vector2(_bgSprite.dimensions.x, length * 100);
        }
    }
}
