/*
 * Slides a sidebar panel between two fixed local X positions with tweens, fades a black backdrop,
 * and enables or disables the map camera controller. One click handler both opens and closes the
 * panel, picking the direction from _isShowed. It unhooks every click source first, and the
 * tween's completion handler hooks them back, so clicks during a slide are ignored. While the
 * panel is open, backdrop clicks and the Android back event also close it.
 */
using System.Collections;
using Minonix.Client.Map;
using UnityEngine;

namespace Minonix.Client.Gui.Views.SideBar
{
    public class SidebarView : MonoBehaviour
    {
        private const float HiddenXPos = -11.63f;
        private const float ShowedXPos = -0.09f;
        [SerializeField] private float                   _animDuration = 0.8f;
        [SerializeField] private tk2dUIItem              _showHideButton;
        [SerializeField] private TabsController          _tabsController;
        [SerializeField] private GoEaseType              _easeType;
        [SerializeField] private GameObject              _background;
        [SerializeField] private tk2dSprite              _backgroundImage;
        [SerializeField] private tk2dUIItem              _backgroundItem;
        [SerializeField] private Transform               _sidebarContentTransform;
        [SerializeField] private Transform               _transform;
        private GoTweenConfig                            _goTween;
        private bool                                     _isShowed;
        private OrthoCameraController                    _mapCameraController;

        /// <summary>
        /// Функция инициализации состояния.
        /// </summary>
        public void Awake()
        {
            // The camera controller is optional: when none is found only a warning is logged, and
            // every later use is skipped.
            _mapCameraController = FindObjectOfType<OrthoCameraController>();
            if (_mapCameraController == null)
            {
                Debug.LogWarning("OrthoCameraController not found.");
            }
            _showHideButton.OnClick += ShowHideButtonClickHandler;

            // Starts closed at HiddenXPos with the camera enabled; the backdrop click is not
            // hooked until an opening slide completes.
            _isShowed = false;
            _transform.localPosition = new Vector3(HiddenXPos, _transform.localPosition.y, _transform.localPosition.z);
            if (_mapCameraController != null)
            {
                _mapCameraController.enabled = !_isShowed;
            }
        }

        /// <summary>
        /// Функция удаления состояния.
        /// </summary>
        public void OnDestroy()
        {
            _showHideButton.OnClick  -= ShowHideButtonClickHandler;
            _backgroundItem.OnClick  -= ShowHideButtonClickHandler;
            Gui.Widgets.EventController.OnAndroidBackClick -= EventControllerOnAndroidBackClick;
        }

        private void ShowHideButtonClickHandler()
        {
            _showHideButton.OnClick -= ShowHideButtonClickHandler;
            _backgroundItem.OnClick -= ShowHideButtonClickHandler;

            if (!_isShowed)
            {
                _background.SetActive(true);
                // Opening fades the backdrop to half opacity and activates the tabs at once;
                // closing leaves them active until the slide ends.
                StartCoroutine(FadeTo(0.5f, _animDuration));
                _tabsController.gameObject.SetActive(true);
                Gui.Widgets.EventController.OnAndroidBackClick += EventControllerOnAndroidBackClick;
            }
            else
            {
                StartCoroutine(FadeTo(0.0f, _animDuration));
                Gui.Widgets.EventController.OnAndroidBackClick -= EventControllerOnAndroidBackClick;
            }

            // Targets come from the state before it flips: a closed panel slides to ShowedXPos
            // (-0.09) and an open one slides to HiddenXPos (-11.63), with y and z kept.
            Vector3 position = new Vector3(_isShowed ? HiddenXPos : ShowedXPos, _transform.localPosition.y, _transform.localPosition.z);
            Vector3 positionSidebar = new Vector3(_isShowed ? HiddenXPos : ShowedXPos, _sidebarContentTransform.localPosition.y, _sidebarContentTransform.localPosition.z);
            _isShowed = !_isShowed;
            if (_mapCameraController != null)
            {
                _mapCameraController.enabled = !_isShowed;
            }

            // Killing running tweens first stops an unfinished slide from competing with the new
            // one on the same transforms.
            Go.killAllTweensWithTarget(_sidebarContentTransform);
            Go.killAllTweensWithTarget(_transform);

            _goTween = new GoTweenConfig();
            _goTween.localPosition(position, false).setEaseType(_easeType);
            _goTween.onCompleteHandler += OnCompleteHandler;

            Go.to(_sidebarContentTransform, _animDuration, new GoTweenConfig().localPosition(positionSidebar, false).setEaseType(_easeType));
            Go.to(_transform, _animDuration, _goTween);
        }

        private void EventControllerOnAndroidBackClick(bool flag)
        {
            ShowHideButtonClickHandler();
        }

        private void OnCompleteHandler(AbstractGoTween abstractGoTween)
        {
            // Runs after either slide. The toggle button is hooked again, and the backdrop click
            // is hooked only when the panel ended open; after closing, the tabs and backdrop are
            // turned off.
            _showHideButton.OnClick += ShowHideButtonClickHandler;
            _goTween.onCompleteHandler -= OnCompleteHandler;
            if (!_isShowed)
            {
                _tabsController.gameObject.SetActive(false);
                _background.SetActive(false);
            }
            else
            {
                _backgroundItem.OnClick += ShowHideButtonClickHandler;
            }
        }

        private IEnumerator FadeTo(float aValue, float aTime)
        {
            // Lerps alpha from its current value toward aValue, with t advancing by frame time
            // divided by aTime. At aTime 0.8 and 60 frames per second, t gains about 0.021 per
            // frame, about 48 frames in all.
            float alpha = _backgroundImage.color.a;
            for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / aTime)
            {
                Color newColor = new Color(0, 0, 0, Mathf.Lerp(alpha, aValue, t));
                _backgroundImage.color = newColor;
                yield return null;
            }
        }

        public void SetActiveSidebar(bool flag)
        {
            _showHideButton.gameObject.SetActive(flag);
        }

    }
}
