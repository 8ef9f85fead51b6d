/*
 * Shows the social connect reward and moves through three button states: login, claim and
 * continue. Init resets to the login state and raises OnInit for the mediator. A login click hides
 * the buttons, shows the loader and dispatches SocialLoginClickSignal. The mediator then calls
 * OnLoginCancel, OnLoginSuccess or InitReward to pick the next state, and a claim click dispatches
 * SocialCollectRewardSignal. The button holder and the close button appear and disappear through
 * ScaleTo tweens.
 */
using System;
using Minonix.Client.Common;
using Minonix.Client.Common.Models;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.New;
using Minonix.Client.Scripts.Core.Services;
using SmartLocalization;
using SmartLocalization.Editor;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Popup.SocialLogin
{
	public class SocialLoginPopup : HeroesPopup<IValueObject>
	{
		public SocialLoginPopup()
		{
		}

		public event Action OnInit;

		[SerializeField]
		private LocalizedText _descriptionLocalizedText;

		[SerializeField]
		private LoadingCirle _loaderGameObject;

		[SerializeField]
		private GameObject _loaderTextGameObject;

		[SerializeField]
		private RewardCardView _leftCardView;

		[SerializeField]
		private GuardianCardView _centertCardView;

		[SerializeField]
		private RewardCardView _rightCardView;

		[SerializeField]
		private GameObject _buttonHolder;

		[SerializeField]
		private tk2dUIItem _socialLoginBtn;

		[SerializeField]
		private tk2dUIItem _claimBtn;

		[SerializeField]
		private tk2dUIItem _continueBtn;

		[SerializeField]
		private Animator _animator;

		/// <summary>
		/// Duration in seconds of each ScaleTo tween.
		/// </summary>
		private float _scaleToTime = 0.35f;

		private readonly Vector3 _hideScaleVector3 = new Vector3(0.01f, 0.01f, 0.01f);

		internal Signal SocialLoginClickSignal = new Signal();

		internal Signal SocialCollectRewardSignal = new Signal();

		/// <summary>
		/// The animator stays off until OnAnimationComplete turns it on. The button holder and
		/// close button grow from whatever scale they currently have, which after a login click is
		/// the near-zero hide scale.
		/// </summary>
		protected override void Init()
		{
			this._animator.enabled = false;
			this._socialLoginBtn.gameObject.SetActive(true);
			this._claimBtn.gameObject.SetActive(false);
			this._continueBtn.gameObject.SetActive(false);
			this._descriptionLocalizedText.gameObject.SetActive(true);
			this._descriptionLocalizedText.UpdateValue(LocalizedTextKey.SocialLoginDescription, new object[0]);
			this.ScaleTo(this._buttonHolder, this._buttonHolder.transform, Vector3.one, true);
			this.ScaleTo(this._closeButton.gameObject, this._closeButton.transform, Vector3.one, true);
			this._loaderGameObject.gameObject.SetActive(false);
			this._loaderTextGameObject.SetActive(false);
			if (this.OnInit != null)
			{
				this.OnInit();
			}
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			this._socialLoginBtn.OnClick += this.SocialLoginBtnClick;
		}

		protected override void OnDisable()
		{
			base.OnDisable();
			this._socialLoginBtn.OnClick -= this.SocialLoginBtnClick;
		}

		/// <summary>
		/// Unsubscribes itself so further clicks do nothing while the login runs; OnLoginCancel
		/// subscribes again. The holder and close button are snapped to the hide scale, so a later
		/// ScaleTo grows them from there.
		/// </summary>
		private void SocialLoginBtnClick()
		{
			this._socialLoginBtn.OnClick -= this.SocialLoginBtnClick;
			this._descriptionLocalizedText.gameObject.SetActive(false);
			this._buttonHolder.transform.localScale = this._hideScaleVector3;
			this._buttonHolder.SetActive(false);
			this._closeButton.transform.localScale = this._hideScaleVector3;
			this._closeButton.gameObject.SetActive(false);
			this._loaderGameObject.gameObject.SetActive(true);
			this._loaderTextGameObject.SetActive(true);
			this.SocialLoginClickSignal.Dispatch();
		}

		/// <summary>
		/// With flag true, the object is activated before the tween and left active. With flag
		/// false, it stays visible while it shrinks and is deactivated when the tween completes.
		/// Example: ScaleTo(holder, t, hide, false) shrinks the holder over 0.35 s, then hides it.
		/// </summary>
		private void ScaleTo(GameObject obj, Transform objTransform, Vector3 scaleTo, bool flag)
		{
			if (flag)
			{
				obj.SetActive(true);
			}
			GoTweenConfig config = new GoTweenConfig();
			config.scale(scaleTo, false);
			config.setEaseType(GoEaseType.Linear);
			config.onComplete(delegate(AbstractGoTween e)
			{
				obj.SetActive(flag);
			});
			Go.to(objTransform, this._scaleToTime, config);
		}

		/// <summary>
		/// Init also raises OnInit again, so the mediator re-runs its opening logic. This method
		/// re-adds the login handler that SocialLoginBtnClick removed.
		/// </summary>
		public void OnLoginCancel()
		{
			this.Init();
			this._socialLoginBtn.OnClick += this.SocialLoginBtnClick;
		}

		/// <summary>
		/// Shows the continue button when the reward was already collected, otherwise the claim
		/// button. Each of those handlers removes itself when clicked.
		/// </summary>
		public void OnLoginSuccess(bool rewardCollected)
		{
			this._socialLoginBtn.gameObject.SetActive(false);
			this._loaderGameObject.gameObject.SetActive(false);
			this._loaderTextGameObject.SetActive(false);
			if (rewardCollected)
			{
				this._continueBtn.gameObject.SetActive(true);
				this._descriptionLocalizedText.gameObject.SetActive(true);
				this._descriptionLocalizedText.UpdateValue(LocalizedTextKey.SocialLoginRewardCollectedDescription, new object[0]);
				this._continueBtn.OnClick += this.OnContinueClick;
			}
			else
			{
				this._claimBtn.gameObject.SetActive(true);
				this._descriptionLocalizedText.gameObject.SetActive(true);
				this._descriptionLocalizedText.UpdateValue(LocalizedTextKey.SocialLoginCollectRewardDescription, new object[0]);
				this._claimBtn.OnClick += this.ClaimReward;
			}
			this.ScaleTo(this._buttonHolder, this._buttonHolder.transform, Vector3.one, true);
		}

		/// <summary>
		/// The mediator closes the popup after the collect request finishes, so only the controls
		/// are hidden here.
		/// </summary>
		private void ClaimReward()
		{
			this.ScaleTo(this._closeButton.gameObject, this._closeButton.transform, this._hideScaleVector3, false);
			this.ScaleTo(this._buttonHolder, this._buttonHolder.transform, this._hideScaleVector3, false);
			this.SocialCollectRewardSignal.Dispatch();
			this._claimBtn.OnClick -= this.ClaimReward;
		}

		private void OnContinueClick()
		{
			this.ScaleTo(this._buttonHolder, this._buttonHolder.transform, this._hideScaleVector3, false);
			this._continueBtn.OnClick -= this.OnContinueClick;
			this.Close();
		}

		/// <summary>
		/// Dust goes on the right card and gems on the left. With needClaim, the popup skips
		/// straight to the claim state, as OnLoginSuccess does for an uncollected reward.
		/// </summary>
		public void InitReward(int dust, int gems, GameUnit gameUnit, bool needClaim)
		{
			this._rightCardView.InitGemsReward(dust, 49);
			this._leftCardView.InitGemsReward(gems, 50);
			this._centertCardView.Init(gameUnit);
			if (needClaim)
			{
				this._socialLoginBtn.gameObject.SetActive(false);
				this._loaderGameObject.gameObject.SetActive(false);
				this._loaderTextGameObject.SetActive(false);
				this._claimBtn.gameObject.SetActive(true);
				this._descriptionLocalizedText.gameObject.SetActive(true);
				this._descriptionLocalizedText.UpdateValue(LocalizedTextKey.SocialLoginCollectRewardDescription, new object[0]);
				this._claimBtn.OnClick += this.ClaimReward;
			}
		}

		protected override void OnAnimationComplete()
		{
			base.OnAnimationComplete();
			this._animator.enabled = true;
		}
	}
}
