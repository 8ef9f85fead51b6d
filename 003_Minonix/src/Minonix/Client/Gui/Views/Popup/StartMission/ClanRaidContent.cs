/*
 * Fills a clan raid boss panel from a StartClanRaidBossVo: the HP text and progress bar, the
 * localized boss title, the boss's permanent skills list and its animation. Init sets everything
 * it knows at once, shows the loading indicator and asks the ChampionFactory for the animation.
 * SetAnimation is the callback for that request: it installs the asset, starts the "idle" clip and
 * hides the indicator. Init clears the shown asset before each request, so the previous boss is
 * not left on screen while the new one loads.
 */
using System.Collections.Generic;
using Minonix.Client.Common;
using Minonix.Client.Core;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using Minonix.Client.Gui.Views.New;
using JetBrains.Annotations;
using Scripts.Factory;
using SmartLocalization;
using SmartLocalization.Editor;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.Popup.StartMission
{
    public class ClanRaidContent : MonoBehaviour
    {
        /// <summary>
        /// Created once, in the constructor, and used for every animation request this panel makes.
        /// </summary>
        private readonly ChampionFactory _championFactory;

        [SerializeField] [UsedImplicitly] private tk2dUIProgressBar _progressBar;
        [SerializeField] [UsedImplicitly] private DynamicUGuiText _currentBossHp;
        [SerializeField] [UsedImplicitly] private Text _totalBossHp;
        [SerializeField] [UsedImplicitly] private LocalizedText _clanBossText;
        [SerializeField] [UsedImplicitly] private DBPlayer _clanBoss;
        [SerializeField] [UsedImplicitly] private GameObject _loading;
        [SerializeField] [UsedImplicitly] private ClanRaidBossSkillsList _clanRaidBossSkillsList;

        public ClanRaidContent()
        {
            _championFactory = new ChampionFactory();
        }

        public void Init(StartClanRaidBossVo clanRaidBossVo)
        {
            _currentBossHp.Value = clanRaidBossVo.CurrentHp;
            _totalBossHp.text = clanRaidBossVo.TotalHp.ToString();

            // Fraction of HP remaining; for example, 750 of 1000 gives 0.75. A total of 0 with a
            // current value of 0 gives NaN, which the branch below handles.
            float progressValue = (float)clanRaidBossVo.CurrentHp / (float)clanRaidBossVo.TotalHp;
            if (float.IsNaN(progressValue))
            {
                Debug.LogWarning(string.Format(
                    "Boss with Identifier: {0}, hasn't correct total hp: {1}",
                    clanRaidBossVo.ClanGameChampion.Identifier,
                    clanRaidBossVo.TotalHp));
                _progressBar.Value = 0;
            }
            else
            {
                _progressBar.Value = progressValue;
            }

            // The lookup key is built from the boss identifier, so identifier 4 reads
            // "clanboss_4_name". That name is then put into the title text.
            string name = LanguageManager.Instance.GetTextValue("clanboss_" + clanRaidBossVo.ClanGameChampion.Identifier + "_name");
            _clanBossText.UpdateValue(LocalizedTextKey.StartMissionPopupClanRaidBossTitle, name);

            // The indicator is shown and the old asset cleared before the asynchronous load, so
            // nothing stale is visible until SetAnimation runs.
            _loading.SetActive(true);
            _clanBoss.Asset = null;

            _championFactory.GetChampionAnimationAsynk(
                clanRaidBossVo.ClanGameChampion.Identifier.ToString(),
                SetAnimation);

            // When there are no permanent skills, the skills list is not initialized at all.
            if (clanRaidBossVo.ClanGameChampion.PermanentSkills != null)
            {
                List<ClanRaidBossSkillItemData> skillsItems = new List<ClanRaidBossSkillItemData>();
                for (int i = 0; i < clanRaidBossVo.ClanGameChampion.PermanentSkills.Count; i++)
                {
                    // EvenCount is true at indices 0, 2, 4 and so on. Each skill id is looked up
                    // in the app's BaseSkills settings.
                    skillsItems.Add(new ClanRaidBossSkillItemData()
                    {
                        EvenCount = i%2 ==0,
                        Skill = App.Instance.Settings.BaseSkills[clanRaidBossVo.ClanGameChampion.PermanentSkills[i]]
                    });
                }
                _clanRaidBossSkillsList.InitializeList(skillsItems);
            }
        }

        /// <summary>
        /// Load callback from the factory. On a null asset it returns early, so the loading
        /// indicator stays visible and no boss is shown.
        /// </summary>
        private void SetAnimation(DBAsset championAnimation)
        {
            if (championAnimation == null)
            {
                return;
            }

            championAnimation.RefreshShader();
            _clanBoss.Asset = championAnimation;
            _clanBoss.Play("idle");
            _loading.SetActive(false);
        }
    }
}
