/*
 * In-battle details popup for a champion unit, filled from the ChampionCardDetailsVO in Data. Init
 * shows either a clan boss card with its incremental-attack bonus, or the big champion icon with a
 * skill or guardian text, and copies health, deck size and effects into the view. The first Init
 * also shifts the appear and hide animation points by the app's battle shift, once per instance.
 * Close runs the hide action taken from the latest Init. The factories are made in the
 * constructor, used in Awake to build the icon, and disposed in OnDestroy.
 */
namespace Minonix.Client.Gui.Views.New
{
	using Client.Common.Models;
	using Minonix.Client.Gui.Views.Champions;
	using Minonix.Client.Gui.Views.Popup.PopupVO;
	using JetBrains.Annotations;
	using Motor.Shared.Enums;
	using global::Scripts.Factory;
	using SmartLocalization.Editor;
	using UnityEngine;
	using UnityEngine.Events;
	using UnityEngine.UI;

	public class ChampionBattleCardDetailsPopup : HeroesPopup<ChampionCardDetailsVO>
    {
        [SerializeField, UsedImplicitly] private Transform      _championContainer;
        
        [SerializeField, UsedImplicitly] private GameObject     _clanBossSkillGameObject;
        [SerializeField, UsedImplicitly] private LocalizedText  _clanBossSkillDescText;
        [SerializeField, UsedImplicitly] private Text           _clanBossTotalIncreaseText;
        
        [SerializeField, UsedImplicitly] private GameObject     _championSkillGameObject;
        [SerializeField, UsedImplicitly] private LocalizedText  _championSkillDescText;

        [SerializeField, UsedImplicitly] private EffectsList    _effectsList;
        [SerializeField, UsedImplicitly] private Text           _unitHealth;
        [SerializeField, UsedImplicitly] private Text           _unitCards;

        [SerializeField, UsedImplicitly] private ClanBossCardView _clanBossCardView;
            
        
        /// <summary>
        /// Built once in Awake and reused on every open; Init switches between it and the clan boss
        /// view.
        /// </summary>
        private BigChampionIconView _championIconView;

        private UnityAction _onHideAction;

		private readonly ChampionFactory _championFactory;
		private readonly UnitFactory _unitFactory;

        /// <summary>
        /// Lets AlignPositionToBattlefield subtract the battle shift only once; a repeat would move
        /// the popup further on each open.
        /// </summary>
        private bool _isInitStartPosition = false;

        /// <summary>
        /// The factories are created here so that Awake can use them.
        /// </summary>
        public ChampionBattleCardDetailsPopup()
		{
			_championFactory = new ChampionFactory();
			_unitFactory = new UnitFactory();
		}

		#region Inject

		[Inject]
		public global::Minonix.Client.Core.IApp App { get; set; }

		#endregion

		#region Public Methods
		
		public override void Close()
		{
			// The base close runs before the hide action.
			base.Close();
			if (_onHideAction != null)
			{
				_onHideAction();
			}
		}
		#endregion

		#region Protected Methods


		protected override void Awake()
		{
			base.Awake();
			_championIconView = _championFactory.GetBigChampionIconView();
			_championIconView.transform.SetParent(_championContainer);
			_championIconView.transform.localPosition = UnityEngine.Vector3.zero;
		}

		protected override void Init()
		{
            AlignPositionToBattlefield();
            
			// Each open sets its own hide action, or none, so an earlier open's action cannot run again.
			_onHideAction = Data.OnHideAction;
            
            // The health text uses the base stat Hp, while the champion icon below shows
            // CurrentHp.
            _unitHealth.text = Data.UnitModel.GameChampion.StatsInfo.Hp.ToString();
            _unitCards.text = Data.TotalDeckSize.ToString();
            
            _effectsList.Init(Data.UnitEffects);
            
            var clanBossGameChampion = Data.UnitModel.GameChampion is ClanGameChampion;

            _clanBossSkillGameObject.SetActive(clanBossGameChampion);
            _championSkillGameObject.SetActive(!clanBossGameChampion);

            if (clanBossGameChampion)
            {
                _championIconView.gameObject.SetActive(false);
                _clanBossCardView.gameObject.SetActive(true);
               
                var clanGameChampion = Data.UnitModel.GameChampion as ClanGameChampion;
                // Writes the unit's current attack into the GameChampion object before the card
                // view reads it, which changes that model object itself.
                clanGameChampion.Atk = Data.UnitModel.CurrentAtk;
               
                _clanBossCardView.Init(clanGameChampion);

                // Each permanent skill id is looked up in the settings, and skills without effects
                // are skipped. The break only leaves the inner loop, so if several skills carry an
                // incremental attack effect, the last one found sets the texts.
                for (var i = 0; i < clanGameChampion.PermanentSkills.Count; i++)
                {
                    var skill = App.Settings.BaseSkills[clanGameChampion.PermanentSkills[i]];

                    if (skill == null || skill.SkillEffects == null)
                        continue;
                        
                    for (var innerCounter = 0; innerCounter < skill.SkillEffects.Count; innerCounter++)
                    {
                        if (skill.SkillEffects[innerCounter].Type == EffectType.IncrementalAttack)
                        {
                            var incrementalAttackEffect = (Motor.Model.Effect.IncrementalAttackEffect)skill.SkillEffects[innerCounter];
                            
                            _clanBossSkillDescText.UpdateValue(string.Format("skill_{0}_desc", skill.Id));

                            // The bonus grows with the round: an AttackBonus of 5 in round 3 gives
                            // +15%, and zero or a negative result shows +0%.
                            var increase = incrementalAttackEffect.AttackBonus * Data.Round;
                            
                            _clanBossTotalIncreaseText.text = string.Format("+{0}%", increase > 0 ? increase : 0);
                            break;
                        }
                    }
                }
            }
            else
            {
                _championIconView.gameObject.SetActive(true);
                _clanBossCardView.gameObject.SetActive(false);
                
                _championIconView.SetEnableFrontPanel(true);
                _championIconView.SetDeckSize(Data.CardLeft.ToString());
                _championIconView.SetHealth(Data.UnitModel.CurrentHp.ToString());

                // Regular champions use Identifier, while champions built from a unit use
                // FullIdentifier.
                if (!Data.UnitModel.GameChampion.IsFromUnit)
                {
                    _championIconView.Init(Data.UnitModel.GameChampion.Identifier);

                    if (Data.UnitModel.GameChampion.Skills != null && Data.UnitModel.GameChampion.Skills.Count > 0)
                    {
                        // With at least one skill the description key is shown; otherwise the name
                        // key is shown.
                        _championSkillDescText.UpdateValue("champion_" + Data.UnitModel.GameChampion.Identifier + "_desc");
                    }
                    else
                    {
                        _championSkillDescText.UpdateValue(string.Format("champion_{0}_name", Data.UnitModel.GameChampion.Identifier));
                    }

                }
                else
                {
                    _championIconView.Init(Data.UnitModel.GameChampion.FullIdentifier);
                    // Only a FullIdentifier with exactly one dash sets the text. For example,
                    // "12-3" gives the key guardian_12_3_name; any other shape leaves the previous
                    // text in place.
                    var guardiansId = Data.UnitModel.GameChampion.FullIdentifier.Split('-');
                    if (guardiansId.Length == 2)
                    {
                        var id = guardiansId[0];
                        var card = guardiansId[1];
                        _championSkillDescText.UpdateValue("guardian_" + id + "_" + card + "_name");
                    }
                }
            }
        }
        /// <summary>
        /// Both factories are disposed before the base teardown runs.
        /// </summary>
        protected override void OnDestroy()
        {
            _championFactory.Dispose();
            _unitFactory.Dispose();
            base.OnDestroy();
        }
        #endregion

        private void AlignPositionToBattlefield()
        {
            if (_isInitStartPosition)
                return;

            _isInitStartPosition = true;
            
            // Moves the end point of the first appear transition down by the battle shift's y, and
            // starts the hide transition from that same point; a PositionTo y of 4 with a shift of
            // 1 gives 3.
            var appearPos = this._appearAnimator.Transitions[0].PositionTo;
            this._appearAnimator.Transitions[0].PositionTo = new UnityEngine.Vector2(appearPos.x, appearPos.y - App.BattleShift.y);

            this._hideAnimator.Transitions[0].PositioFrom  = new UnityEngine.Vector2(appearPos.x, appearPos.y - App.BattleShift.y);
        }


    }
}
