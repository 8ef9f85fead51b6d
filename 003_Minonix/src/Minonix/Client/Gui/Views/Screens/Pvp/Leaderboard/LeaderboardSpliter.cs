/*
 * Draws the divider between leagues in the player's league list. The league name and the cup and
 * chest sprites come from the league identifier, and the text and arrow show whether the divider
 * leads up to the next league or down to the previous one.
 */
using Minonix.Client.Gui.Views.Screens.Models;
using SmartLocalization.Editor;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Screens.Pvp.Leaderboard
{
    public class LeaderboardSpliter : LeaderboardItemView
    {
        [SerializeField]
        private GameObject _topArrow;
        
        [SerializeField]
        private GameObject _downArrow;
        
        [SerializeField] 
        private LocalizedText _directionText;
	
        [SerializeField] 
        private LocalizedText _leagueName;

        [SerializeField]
        private tk2dSprite _cupSprite;

        [SerializeField]
        private tk2dSprite _chestTopSprite;
        
        [SerializeField]
        private tk2dSprite _chestBottomSprite;

        public override void Initialize(ILeaderboardVo valueObject)
        {
            // The value object has to be a PvpLeaderboardVo, since its identifier and spliter type
            // are read directly.
            var leaderboardSpliterVo = valueObject as PvpLeaderboardVo;

            _leagueName.UpdateValue("PvpLeagueName_" + leaderboardSpliterVo.Identifier);

            _cupSprite.SetSprite("league_" + leaderboardSpliterVo.Identifier);

            // Any type other than Next gets the previous-league text, while each arrow checks its
            // own type, so None would show that text with no arrow.
            if (leaderboardSpliterVo.LeagueSpliterType == LeagueSpliterType.Next)
            {
                _directionText.UpdateValue(LocalizedTextKey.PvpLeaderboardNextLeague);
            }
            else
            {
                _directionText.UpdateValue(LocalizedTextKey.PvpLeaderboardPrevLeague);
            }
            
            _topArrow.SetActive(leaderboardSpliterVo.LeagueSpliterType == LeagueSpliterType.Next);
            _downArrow.SetActive(leaderboardSpliterVo.LeagueSpliterType == LeagueSpliterType.Previous);

            _chestTopSprite.SetSprite(leaderboardSpliterVo.Identifier + "_chest_up_opened");
            _chestBottomSprite.SetSprite(leaderboardSpliterVo.Identifier + "_chest_bottom");
        }

        /// <summary>
        /// Dividers keep their size, so background lengths passed to a divider have no effect.
        /// </summary>
        public override void SetBgLength(float length)
        {
        }
    }
}
