/*
 * Header showing the player's progress towards the next league: the player's value and league
 * beside the next league's minimum score and icon, plus a description with the gap between them.
 * With no next league, only the player's value and current league are shown. The info button opens
 * the leagues info popup and is wired only while this object is enabled.
 */
using Minonix.Client.Gui.Services;
using Motor.Model;
using SmartLocalization.Editor;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.Screens.Pvp.Leaderboard
{
    public class PvpLeaderboardInfo : View
    {
        [SerializeField] 
        private Text _prevRank;

        [SerializeField] 
        private Text _nextRank;

        [SerializeField] 
        private tk2dSprite _prevLeague;

        [SerializeField] 
        private tk2dSprite _nextLeague;

        [SerializeField] 
        private LocalizedText _desc;

        [SerializeField] 
        private GameObject _cupGameObject;

        [SerializeField] 
        private GameObject _arrowGameObject;

        [SerializeField] 
        private tk2dUIItem _infoBtnItem;
        
        [Inject]
        public IViewManager ViewManager { get; set; }
        
        void OnEnable()
        {
            _infoBtnItem.OnClick += InfoBtnItemOnClick;
        }
        
        void OnDisable()
        {
            _infoBtnItem.OnClick -= InfoBtnItemOnClick;
        }
        
        private void InfoBtnItemOnClick()
        {
            ViewManager.AddView("PvpLeaguesInfoPopup", null);
        }
        
        /// <summary>
        /// userRank is compared with league minimum scores, so it has to be on the same scale as
        /// MinScore.
        /// </summary>
        internal void Initialize(PvpLeague userLeague, PvpLeague nextLeague, int userRank)
        {
            if (nextLeague == null)
            {
                this._cupGameObject.SetActive(false);
                this._arrowGameObject.SetActive(false);
                
                this._prevRank.gameObject.SetActive(false);
                this._prevLeague.gameObject.SetActive(false);
                
                this._nextRank.text = userRank.ToString();
                this._nextLeague.SetSprite("league_" + userLeague.Identifier);

                // The gap here is measured against the current league's own minimum score.
                this._desc.UpdateValue(LocalizedTextKey.PvpLeaderboardInfo, userLeague.MinScore - userRank);
            }
            else
            {
                this._prevRank.text = userRank.ToString();
                this._prevLeague.SetSprite("league_" + userLeague.Identifier);

                this._nextRank.text = nextLeague.MinScore.ToString();
                this._nextLeague.SetSprite("league_" + nextLeague.Identifier);

                // For example, a next-league minimum of 1500 and a userRank of 1200 give 300.
                this._desc.UpdateValue(LocalizedTextKey.PvpLeaderboardInfo, nextLeague.MinScore - userRank);
            }
        }
    }
}
