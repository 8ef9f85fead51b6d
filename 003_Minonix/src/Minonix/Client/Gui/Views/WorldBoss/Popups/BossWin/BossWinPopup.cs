/*
 * Victory popup after a world boss fight. Init picks the league sprite from total damage and looks
 * up the top damage source, then scales the popup for narrow screens and starts a timed coroutine.
 * That coroutine plays the win animation, shows the best result, and reveals the chest. If there
 * is a reward it opens the battle result panel; if not, it skips straight to the continue button.
 * The continue button becomes clickable only after its tween ends. Clicking it closes the popup
 * and, outside debug, loads the map scene with a handler that opens the boss screen.
 */
namespace Minonix.Client.Gui.Views.WorldBoss.Popups.BossWin
{
    using JetBrains.Annotations;
    using Common;
    using Motor.Protocol.Messages;
    using Client.Common.Models;
    using Client.Core;
    using Gui.Views.WorldBoss.Popups.BossRewardsResult;
    using Services;
    using System.Collections;
    using Scene;
    using Scene.Context;
    using Sounds;
    using Popup.BattleEndPopup;
    using UnityEngine;

    public class BossWinPopup : HeroesPopup<BossWinPopupData>
    {
        [UsedImplicitly]
        [SerializeField]
        private GameObject _animation;
        
        [UsedImplicitly]
        [SerializeField]
        private tk2dSprite _leagueSprite;
        
        [UsedImplicitly]
        [SerializeField]
        private BossWinResult _bossWinResult;
        
        [UsedImplicitly]
        [SerializeField]
        private tk2dUIItem _infoButton;
        
        [UsedImplicitly]
        [SerializeField]
        private BattleResult _battleResult;
        
        [UsedImplicitly]
        [SerializeField]
        private tk2dUIItem _continueButton;

        [UsedImplicitly]
        [SerializeField]
        private tk2dSprite _chestSprite;

        [UsedImplicitly]
        [SerializeField]
        private tk2dUIItem _chestBtn;

        [UsedImplicitly]
        [SerializeField]
        private Animator _chestAnimator;

        /// <summary>
        /// Guards ScaleViewSize. localScale is multiplied, not set, so scaling twice would
        /// compound.
        /// </summary>
        private bool _isScaled;
        /// <summary>
        /// At most one of these is set by Init, depending on whether the top damage entry is a
        /// spell.
        /// </summary>
        private GameUnit _bestUnit;
        private GameSpell _bestSpell;

        [UsedImplicitly]
        [Inject]
        public ISettings Settings { get; set; }
        [UsedImplicitly]
        [Inject]
        public IApp App { get; set; }
        [UsedImplicitly]
        [Inject]
        public IViewManager ViewManager { get; set; }

        protected override void Awake()
        {
            base.Awake();
            // Hidden until StartAnim knows whether a reward exists.
            _chestBtn.gameObject.SetActive(false);
        }
        
        public override void OnInitComplete()
        {
        }

        /// <summary>
        /// Resets the animated parts so the next showing starts from hidden.
        /// </summary>
        public override void Hide()
        {
            base.Hide();
            _animation.SetActive(false);
            _bossWinResult.gameObject.SetActive(false);
            _continueButton.gameObject.SetActive(false);
        }

        protected override void Init()
        {
            // The league is picked from total damage through the boss settings.
            _leagueSprite.SetSprite("rank_" + App.WorldBossInfo.BossSettings.GetAttackIdentifierByScore(Data.TotalDamage));
            _bestUnit = null;
            _bestSpell = null;
            // Damages[0] is treated as the top source. If its id is missing from the user's data,
            // both fields stay null and no best result is shown.
            if (!Data.Damages[0].IsSpell)
            {
                App.UserInfo.Units.TryGetValue(Data.Damages[0].Id, out _bestUnit);
            }
            else
            {
                App.UserInfo.Spells.TryGetValue(Data.Damages[0].Id, out _bestSpell);
            }

            ScaleViewSize();
            StartCoroutine(StartAnim());
        }

        protected override void OnAnimationComplete()
        {
            base.OnAnimationComplete();
            SoundController.Instance.PlayMusic(AudioStatics.WinStinger, false);
        }

        private void ScaleViewSize()
        {
            if (_isScaled)
            {
                return;
            }

            _isScaled = true;
            var camera = FindObjectOfType<Camera>();
            // Enlarges the popup only when the screen is narrower than MinAspect. For example,
            // MinAspect 1.5 on a 1.333 camera gives a factor of about 1.125.
            float aspectFactor = Settings.MinAspect > camera.aspect ? Settings.MinAspect / camera.aspect : 1.0f;
            transform.localScale *= aspectFactor;
        }

        private IEnumerator StartAnim()
        {
            _animation.SetActive(true);
            // The result panel appears 1.2 seconds into the win animation.
            yield return new WaitForSeconds(1.2f);          
            _bossWinResult.gameObject.SetActive(true);

            if (_bestUnit != null)
            {
                _bossWinResult.Show(Data.TotalDamage, Data.Damages[0].Damage, _bestUnit);
            }

            if (_bestSpell != null)
            {
                _bossWinResult.Show(Data.TotalDamage, Data.Damages[0].Damage, _bestSpell);
            }

            // The chest button and the chest sequence appear only when there is a reward.
            _chestBtn.gameObject.SetActive(Data.Reward != null);
            if (Data.Reward != null)
            {
                string id = App.WorldBossInfo.BossSettings.GetAttackChestId(Data.TotalDamage);
                _chestSprite.SetSprite("box_" + id);
                _chestAnimator.Play("Result_chest");
                // Runs in parallel, and its end leads to OnCompleteShowBattleResult.
                StartCoroutine(ChestClick());
            }

            yield return new WaitForSeconds(0.8f);
            // The info button starts working 0.8 seconds after the result, in both branches.
            _infoButton.OnClick += InfoButtonOnClickHandler;

            // With no reward there is no battle result panel to wait for, so the continue button
            // is shown here.
            if (Data.Reward == null)
            {
                OnCompleteShowBattleResult();
            }
        }

        /// <summary>
        /// Waits for the chest animation, then opens the battle result panel. That panel calls back
        /// when it finishes showing. The chest button hides half a second later.
        /// </summary>
        private IEnumerator ChestClick()
        {
            yield return new WaitForSeconds(1.5f);
            _battleResult.Init(Data.Reward, true);
            _battleResult.OnCompleteShowAction += OnCompleteShowBattleResult;
            _battleResult.Show();
            yield return new WaitForSeconds(0.5f);
            _chestBtn.gameObject.SetActive(false);
        }

        private void InfoButtonOnClickHandler()
        {
            ViewManager.AddViewToCurrent("BossRewardsResultPopup",
                new BossRewardsResultPopupVo
                {
                    Damages = Data.Damages,
                    TotalDamge = Data.TotalDamage
                });
        }

        /// <summary>
        /// Unsubscribes first so that repeated showings do not stack callbacks. The button slides
        /// in from 5 units below its place, and its click is wired only after the tween completes.
        /// </summary>
        private void OnCompleteShowBattleResult()
        {
            _battleResult.OnCompleteShowAction -= OnCompleteShowBattleResult;
            _continueButton.gameObject.SetActive(true);

            Go.@from(_continueButton.transform, 0.5f, new GoTweenConfig()
                .position(Vector3.down * 5.0f, true)
                .setEaseType(GoEaseType.BackOut)
                .onComplete(tween =>
                {
                    _continueButton.OnClick += OnContinueButtonClick;
                }));
        }

        /// <summary>
        /// Removes both click handlers before closing. Outside debug mode it loads the Map scene
        /// and pushes a handler that opens the boss screen.
        /// </summary>
        private void OnContinueButtonClick()
        {
            _continueButton.OnClick -= OnContinueButtonClick;
            _infoButton.OnClick -= InfoButtonOnClickHandler;
            Close();

            if (!Data.IsDebug)
            {
                ISceneContext mapSceneContext = SceneLoader.Instance.LoadScene("Map");
                mapSceneContext.PushHandler(new OpenBossScreenHandler());
            }    
        }
    }
}
