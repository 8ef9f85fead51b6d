/*
 * Base for a battle-log entry view that shows one event model over a background and a stone-board
 * background, fading them with DOTween. Awake instantiates the shared background prefab as a child
 * and takes both sprites from its InformationEventView. Init stores the model; Show and Hide then
 * toggle the content and fade the sprites. Only the background tween is tracked, so
 * StopFadeTweener can stop it before a new show or hide. Show reads Model.Side, so Init must come
 * first.
 */
using Minonix.Client.Battle.BattleLog.Events.Models;
using Minonix.Client.Core;
using JetBrains.Annotations;
using UnityEngine;
using DG.Tweening;
using Minonix.Client.Common;

namespace Minonix.Client.Battle.BattleLog.Events.Views
{
    public abstract class BaseEventView<T> : MonoBehaviour, IEventView where T: IEventModel
    {
	    /// <summary>
	    /// Fade targets: the background reaches alpha 0.5 and the stone background 0.8, both over
	    /// 0.3 seconds.
	    /// </summary>
	    private const float OpaqueAlpha = 0.5f;
	    private const float OpaqueStonesAlpha = 0.8f;
	    private const float FadeTime = 0.3f;
	    private const string BackgroundPrefabPath = "DefaultResources/Prefabs/Battle/BattleLog/EventViews/Background.prefab";

	    /// <summary>
	    /// Colour read from the prefab in Awake; _stonesColor also has its alpha forced to 0.8, so
	    /// a forced Show paints the stones at that value.
	    /// </summary>
	    private Color _color;
	    private Color _stonesColor;
        [SerializeField]
        private GameObject _content;
        private InformationEventView _informationEventView;

	    private tk2dBaseSprite _background;
	    private tk2dBaseSprite _stonesBackground;
        
	    private Tweener _fadeTweener;


        public T Model { get; private set; }

        protected GameObject Content
        {
            get { return _content; }
        }

        public virtual void Init(T eventModel)
        {
            Model = eventModel;
        }

		public virtual void Show(bool force)
        {
	        if (force)
	        {
		        StopFadeTweener();
		        gameObject.SetActive(true);
		        _background.color = _color;
				_stonesBackground.color = _stonesColor;
		        _content.SetActive(true);
                _informationEventView.ActiveName(Model.Side);
	        }
            else
            {
                StopFadeTweener();

                gameObject.SetActive(true);
                var toColor = _color;
                toColor.a = 0;
                _background.color = toColor;

                var toStoneColor = _stonesColor;
                toStoneColor.a = 0;
                _stonesBackground.color = toStoneColor;

                // This tween is not kept in _fadeTweener, so StopFadeTweener leaves it running.
                DOTween.ToAlpha(() => _stonesBackground.color, (newColor) => _stonesBackground.color = newColor, OpaqueStonesAlpha, FadeTime);

                _fadeTweener =
                    DOTween.ToAlpha(() => _background.color, (newColor) => _background.color = newColor, OpaqueAlpha, FadeTime)
                        .OnComplete(() =>
                            {
                                _informationEventView.ActiveName(Model.Side);
                                _content.SetActive(true);
                            })
                        .OnKill(() =>
                            {
                                // Drops the reference once the tween dies; with DOTween's default
                                // auto-kill this also happens after completion.
                                _fadeTweener = null;
                            });
            }
        }

		public virtual void Hide(bool force)
        {
            // Content and turn markers vanish at once in both modes; only the backgrounds fade.
            _content.SetActive(false);
            _informationEventView.DeactiveTurns();
            if (force)
				gameObject.SetActive(false);
	        else
	        {
		        StopFadeTweener();

				DOTween.ToAlpha(() => _stonesBackground.color, (newColor) => _stonesBackground.color = newColor, 0, FadeTime);

				_fadeTweener =
					DOTween.ToAlpha(() => _background.color, (newColor) => _background.color = newColor, 0, FadeTime)
						.OnComplete(() =>
						{
							// The object is deactivated only after the background reaches alpha 0.
							gameObject.SetActive(false);
						})
						.OnKill(() =>
						{
							_fadeTweener = null;
						});
	        }
        }

		protected void ClearContent()
		{
			// Unity's Destroy takes effect at the end of the frame, so the loop still visits every
			// child.
			foreach (Transform child in Content.transform)
				Destroy(child.gameObject);
		}

		[UsedImplicitly]
		protected virtual void Awake()
		{
			var inform = HeroesAssetManager.Instance.GetAsset<GameObject>(BackgroundPrefabPath);
			var go = Instantiate(inform);
			// Instantiate appends "(Clone)" to the name; copying the prefab's name removes that
			// suffix.
			go.name = inform.name;
			go.transform.SetParent(transform, false);
			_informationEventView = go.GetComponent<InformationEventView>();
			_background = _informationEventView.BackgroundSprite;
			_stonesBackground = _informationEventView.StoneBoardBackgroundSprite;
			
			_color = _background.color;
			_stonesColor = _stonesBackground.color;
			_stonesColor.a = OpaqueStonesAlpha;
			// Content and stone background move down by BattleShift.y in world space; for example,
			// a shift of 1 lowers both by 1 unit while the main background stays put.
			var battleShift = new Vector3(0, App.Instance.BattleShift.y, 0);
			_content.transform.position -= battleShift;
			_stonesBackground.transform.position -= battleShift;
		}

		private void StopFadeTweener()
		{
			if (_fadeTweener != null)
			{
				// Only a playing tween is killed; a paused or finished one is left alone.
				if (_fadeTweener.IsPlaying())
				{
					_fadeTweener.Kill();
				}
			}
		}
    }
}
