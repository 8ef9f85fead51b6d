/*
 * Draws one row of the rewards tab: position, localized league name, minimum damage, reward amount
 * and league sprite. Odd rows and the user's own row get a background, and only the user's row is
 * tinted with _myRankColor and labelled.
 */
namespace Minonix.Client.Gui.Views.WorldBoss.Leaderboard
{
    using SmartLocalization;
    using Client.Gui.Views.Screens.Models;
    using JetBrains.Annotations;
    using UnityEngine;
    using UnityEngine.UI;
    
    public class RewardsItem : BossLeaderboardItem
    {
        [SerializeField] private Color _myRankColor;
        [SerializeField] private Color _defaultRankColor;

        [SerializeField] private Text _position;
        [SerializeField] private Text _rankName;
        [SerializeField] private Text _rank;
        [SerializeField] private Text _rewardCount;
        [SerializeField] private tk2dSprite _leagueSprite;
        [SerializeField] private tk2dSprite _bg;
        [SerializeField] private GameObject _myLeagueLabel;

        public override void Initialize(ILeaderboardVo valueObject)
        {
            // Reward-only fields need the concrete BossRewardVo, so the row is cast before reading
            // them.
            var data = valueObject as BossRewardVo;
            _position.text = data.Position.ToString();
            _rank.text = data.MinTotalDamage.ToString();
            // The localization key is "League_" plus the identifier.
            _rankName.text = LanguageManager.Instance.GetTextValueOrKeyname("League_" + valueObject.Identifier);
            // When there is no reward, the count text keeps whatever it held before.
            if (data.Reward != null)
            {
                _rewardCount.text = data.Reward.Amount.ToString();
            }

            _leagueSprite.SetSprite("r_" + data.Identifier);
            // Odd positions get the alternating background, and the user's row always gets one.
            // For example, position 4 shows no background for another player but shows it in
            // _myRankColor for the user.
            _bg.gameObject.SetActive(data.Position % 2 != 0);
            if (data.IsUser)
            {
                _bg.gameObject.SetActive(true);
            }
            _myLeagueLabel.SetActive(data.IsUser);
            _bg.color = data.IsUser ? _myRankColor :_defaultRankColor;
        }
    }
}
