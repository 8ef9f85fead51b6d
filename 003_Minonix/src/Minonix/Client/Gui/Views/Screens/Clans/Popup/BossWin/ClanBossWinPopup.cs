/*
 * Popup shown after a clan boss win. Init requests the champion animation asynchronously, and
 * SetAnimation plays its idle loop if found; either way CompleteInit shows the popup, plays the
 * win stinger, scales for narrow screens and starts StartAnim. The coroutine reveals the
 * animation, then after 0.5s the results, progress bar, damage and battle result. When the battle
 * result finishes, the continue button tweens in and becomes clickable only after the tween.
 * Continue closes and loads the Map scene, or in debug navigates straight to the clans screen.
 */
using System.Collections;
using Minonix.Client.Common;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Gui.Views.Champions;
using Minonix.Client.Gui.Views.Popup.BattleEndPopup;
using Minonix.Client.Scene;
using Minonix.Client.Sounds;
using Minonix.Utils.Logger;
using DG.Tweening;
using JetBrains.Annotations;
using Scripts.Factory;
using UnityEngine;

using LogType = Minonix.Core.Logger.LogType;

namespace Minonix.Client.Gui.Views.Screens.Clans.Popup.BossWin
{
	public class ClanBossWinPopup : HeroesPopup<ClanBossWinPopupData>
	{
		/// <summary>
		/// Created in the constructor and disposed in OnDestroy.
		/// </summary>
		private readonly ChampionFactory _championFactory;
		[SerializeField] [UsedImplicitly] private DBPlayer _dragonBoneUnit;
		[SerializeField] [UsedImplicitly] private GameObject _animation;
		[SerializeField] [UsedImplicitly] private GameObject _resultGameObject;
		[SerializeField] [UsedImplicitly] private DynamicUGuiText _damageText;
		[SerializeField] [UsedImplicitly] private BattleEndProgressBar _battleEndProgressBar;
		[SerializeField] [UsedImplicitly] private BattleResult _battleResult;
		[SerializeField] [UsedImplicitly] private tk2dUIItem _continueButton;

		/// <summary>
		/// Keeps ScaleViewSize from multiplying the scale again on a later CompleteInit.
		/// </summary>
		private bool _isScaled = false;
		private BigChampionIconView _championIconView;

		public ClanBossWinPopup()
		{
			_championFactory = new ChampionFactory();
		}

		[UsedImplicitly]
		[Inject]
		public ISettings Settings { get; set; }

		[UsedImplicitly]
		[Inject]
		public IApp App { get; set; }

		/// <summary>
		/// Hides the animation, results and button so the next reveal starts from them hidden.
		/// </summary>
		public override void Hide()
		{
			base.Hide();
			_animation.SetActive(false);
			_resultGameObject.gameObject.SetActive(false);
			_continueButton.gameObject.SetActive(false);
		}

		public override void OnInitComplete()
		{
        }

		protected override void Init()
		{
            _championFactory.GetChampionAnimationAsynk(Data.BattleReward.Champion.Identifier.ToString(), SetAnimation);
		}

		protected override void OnDestroy()
		{
			_championFactory.Dispose();
			
			base.OnDestroy();
		}

		/// <summary>
		/// Back works as Continue only once the button is visible, so it is ignored during the
		/// reveal.
		/// </summary>
		protected override void EventControllerOnAndroidBackClick(bool flag)
		{
			if ( _continueButton.gameObject.activeInHierarchy ) {
				OnContinueButtonClick();
			}
		}

		private void CompleteInit()
		{
			Appear();
			SoundController.Instance.PlayMusic(AudioStatics.WinStinger, false);

			ScaleViewSize();

			StartCoroutine(StartAnim());
		}

		private void SetAnimation(DBAsset championAnimation)
		{
			// A missing animation is logged and the popup still appears without it.
			if ( championAnimation == null ) {
				LogService.Log(this, LogType.Data, "Can't find boss animation {0}", Data.BattleReward.Champion.Identifier);
				CompleteInit();
				return;
			}

			championAnimation.RefreshShader();
			_dragonBoneUnit.Asset = championAnimation;
			_dragonBoneUnit.Play("idle");

			CompleteInit();
		}

		private IEnumerator StartAnim()
		{
			_animation.SetActive(true);
			yield return new WaitForSeconds(0.5f);

			_resultGameObject.SetActive(true);
			_battleEndProgressBar.Show(Data.BattleReward);

			_damageText.Value = Data.BattleReward.TotalDamage;
			
			_battleResult.Init(Data.BattleReward, true);
			_battleResult.OnCompleteShowAction += OnCompleteShowBattleResult;
			_battleResult.Show();

			yield return new WaitForSeconds(0.4f);

			if ( Data.BattleReward == null )
				OnCompleteShowBattleResult();
		}

		private void ScaleViewSize()
		{
			if ( _isScaled )
				return;
			_isScaled = true;

			var cam = FindObjectOfType<Camera>();
			// With MinAspect 1.5 and a camera aspect of 1.2 the scale grows by 1.25; cameras at or
			// above MinAspect keep the factor 1.
			var aspect = Settings.MinAspect > cam.aspect ? Settings.MinAspect / cam.aspect : 1f;
			transform.localScale *= aspect;
		}

		private void OnCompleteShowBattleResult()
		{
			// Unsubscribing stops a later Show of the battle result from triggering this again.
			_battleResult.OnCompleteShowAction -= OnCompleteShowBattleResult;
			_continueButton.gameObject.SetActive(true);
			// Animates from 5 units below (relative) to the current position over 0.5s; the click
			// handler is attached only when the tween completes.
			Go.@from(_continueButton.transform, 0.5f, new GoTweenConfig()
				.position(Vector3.down * 5f, true)
				.setEaseType(GoEaseType.BackOut)
				.onComplete(tween =>
				{
					_continueButton.OnClick += OnContinueButtonClick;
				}));
		}

		private void OnContinueButtonClick()
		{
			// Removed first so repeated clicks or Back cannot close twice.
			_continueButton.OnClick -= OnContinueButtonClick;
			Close();
            
			if ( !Data.IsDebug ) {
			    // With no pending boss reward info, a handler that opens the clans screen is
			    // pushed after Map loads; otherwise only Map is loaded.
			    if (App.UserInfo.ClanBossRewardInfo.Count == 0)
			    {
		            MonoSingleton<SceneLoader>
		                .Instance
		                .LoadScene("Map")
		                .PushHandler(new OpenScreenHandler<BaseClansScreenView>());
			    }
			    else
			    {
		            MonoSingleton<SceneLoader>
		                .Instance
		                .LoadScene("Map");
			    }
			} else {
				var clansScreen = Gui.Services.NavigationService.Instance.GetScreen<BaseClansScreenView>();
				Gui.Services.NavigationService.Instance.Navigate<BaseClansScreenView>(clansScreen);
			}
		}
	}
}
