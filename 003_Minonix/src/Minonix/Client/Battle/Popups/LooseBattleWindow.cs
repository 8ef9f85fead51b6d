/*
 * Shows an animated defeat window after a lost battle with two buttons: one restarts the app and
 * the other retries the current mission. Retrying compares the mission's energy cost with the
 * player's energy. With enough energy it asks DataService to start the mission and loads the
 * "Battle" level on success. Otherwise it hides its main view, opens the out-of-resources popup
 * and checks energy again once that popup finishes hiding. Awake records the starting transforms,
 * Show resets them and plays the entrance tweens, and HideCoroutine slides the main view away,
 * with Go tweens driving all motion.
 */
namespace Minonix.Client.Battle.Popups
{
    using Minonix.Client.Common;
    using Minonix.Client.Core;
    using Minonix.Client.Gui.Services;
    using Minonix.Client.Gui.Views.Popup;
    using Minonix.Client.Gui.Views.Popup.OutOfResources;
    using Minonix.Client.Gui.Views.Popup.PopupVO;
    using Minonix.Client.Scripts.Core.Services;
    using System.Collections;
    using UnityEngine;
    using UnityEngine.UI;

    using Debug = UnityEngine.Debug;

    public class LooseBattleWindow : MonoBehaviour
    {
        #region [Fields]

        [SerializeField]
        private tk2dBaseSprite _black;

        [SerializeField]
        private Transform _viewTransform;

        [SerializeField]
        private tk2dUIItem _giveUpButton;

        [SerializeField]
        private tk2dUIItem _tryAgainButton;

        [SerializeField]
        private Transform _mainViewTransform;

        [SerializeField]
        private Text _tryAgainPrice;

        /// <summary>
        /// Button transforms are cached in Awake, and the scales and positions saved there are what
        /// RestorePositions and the pop-in tweens return to.
        /// </summary>
        private Transform _giveUpTransform;
        private Transform _tryAgainTransform;

        private Vector3 _mainViewPosition;
        private Vector3 _viewPosition;
        private Vector3 _tryAgainStartScale;
        private Vector3 _giveUpStartScale;

        private OutOfResourcesPopup _outOfResourcesPopup;
        #endregion

        private void Start()
        {
            // Listeners are added in Start, after Awake has cached positions; OnDestroy removes
            // both.
            _tryAgainButton.OnClick += TryAgainButtonOnClick;
            _giveUpButton.OnClick += GiveUpButtonOnClick;
        }

        #region [Mono Behaviour]
        private void Awake()
        {
            // Runs before the first Show moves anything, so the saved positions and scales are the
            // layout as placed in the scene.
            SaveStartPositions();
        }


        private void TryAgainButtonOnClick()
        {
            // Unsubscribing at once ignores further clicks while the request or popup is pending;
            // OnHideViewComplete subscribes again if the player still lacks energy.
            _tryAgainButton.OnClick -= TryAgainButtonOnClick;

            // Only a strictly greater cost blocks: cost 10 with 4 energy opens the popup, while
            // cost 10 with 10 energy starts the mission.
            if (App.Missions[App.CurrentMission.MissionId].EnergyCost > App.UserInfo.Energy.Value)
            {
                SetPopup(); //If current missions energy cost is more than users energy = show energy popup
            }
            else
            {
                // The loading indicator stays up until OnMissionStartComplete hides it.
                NetworkLoading.Show();
                DataService.Instance.MissionStart(App.CurrentMission.MissionId, App.PlayerChampion, OnMissionStartComplete);
            }
        }

        private void SetPopup()
        {
            // The main view slides away while the popup opens over it.
            StartCoroutine(HideCoroutine());

            // The popup is later asked for the missing energy, cost minus current energy, for
            // example 10 − 4 = 6.
            _outOfResourcesPopup = (OutOfResourcesPopup)ViewManager.Instance.GetView("OutOfResourcesPopup");

            // If the popup view already exists its hide event is hooked directly; otherwise
            // AddViewHandler waits for ViewManager to add it. Both happen before SetView, so a
            // handler is in place when the popup is opened.
            if (_outOfResourcesPopup != null)
            {
                _outOfResourcesPopup.OnHideViewComplete += OnHideViewComplete;
            }
            else
            {
                ViewManager.Instance.OnAddView += AddViewHandler;
            }

            //Open out of resources popup
            ViewManager.Instance.SetView("OutOfResourcesPopup", new OutOfResourcesVO()
            {
                OutOfResourcesType = OutOfResourcesType.Energy,
                Amount = ((App.Missions[App.CurrentMission.MissionId].EnergyCost) - (App.UserInfo.Energy.Value)),
                MissionId = App.CurrentMission.MissionId
            });

        }

        /// <summary>
        /// One-shot handler that unhooks itself first. Energy is read again rather than reusing the
        /// earlier check, starting the mission if it now covers the cost or else re-showing this
        /// window and re-enabling the retry button.
        /// </summary>
        private void OnHideViewComplete()
        {
            _outOfResourcesPopup.OnHideViewComplete -= OnHideViewComplete;
            if (App.Missions[App.CurrentMission.MissionId].EnergyCost <= App.UserInfo.Energy.Value) //If player have enough energy = start mission
            {
                NetworkLoading.Show();
                DataService.Instance.MissionStart(App.CurrentMission.MissionId, App.PlayerChampion, OnMissionStartComplete);
            }
            else
            {
                Show();
                _tryAgainButton.OnClick += TryAgainButtonOnClick;
            }
        }

        /// <summary>
        /// Ignores other views; when the popup is added it unsubscribes itself, so it acts only
        /// once, and hooks the popup's hide event.
        /// </summary>
        private void AddViewHandler(string viewName, IValueObject vo, ViewLayer layer)
        {
            if (viewName == "OutOfResourcesPopup")
            {
                ViewManager.Instance.OnAddView -= AddViewHandler;
                _outOfResourcesPopup = (OutOfResourcesPopup)ViewManager.Instance.GetView("OutOfResourcesPopup");
                _outOfResourcesPopup.OnHideViewComplete += OnHideViewComplete;
            }
        }

        /// <summary>
        /// Unhooks button listeners, stops the show and hide coroutines and kills tweens on the two
        /// moved transforms so none outlive the window.
        /// </summary>
        private void OnDestroy()
        {
            _giveUpButton.OnClick -= GiveUpButtonOnClick;
            _tryAgainButton.OnClick -= TryAgainButtonOnClick;

            StopAllCoroutines();

            Go.killAllTweensWithTarget(_viewTransform);
            Go.killAllTweensWithTarget(_mainViewTransform);
        }
        #endregion

        #region [Public Methods]
        /// <summary>
        /// Activation must come first because Unity does not start coroutines on an inactive
        /// GameObject; RestorePositions undoes the upward shift left by an earlier HideCoroutine.
        /// </summary>
        public void Show()
        {
            gameObject.SetActive(true);
            RestorePositions();
            StartCoroutine(ShowCoroutine());
        }
        #endregion

        #region [Private Methods]
        /// <summary>
        /// The hide tween is started, but App.Restart is called right away without waiting for it.
        /// </summary>
        private void GiveUpButtonOnClick()
        {
            _giveUpButton.OnClick -= GiveUpButtonOnClick;
            StartCoroutine(HideCoroutine());
            App.Restart();
        }

        /// <summary>
        /// On failure only an error is logged and the window is left as it is.
        /// </summary>
        private void OnMissionStartComplete(bool success)
        {
            NetworkLoading.Hide();
            if (success)
            {
                StartCoroutine(HideCoroutine());
                LoadingNew.LoadLevel("Battle");
            }
            else
            {
                Debug.LogError("OnMissionStartComplete:");
            }
        }

        private void SaveStartPositions()
        {
            _mainViewPosition = _mainViewTransform.localPosition;

            _giveUpTransform = _giveUpButton.transform;
            _giveUpStartScale = _giveUpTransform.localScale;
            _tryAgainTransform = _tryAgainButton.transform;
            _tryAgainStartScale = _tryAgainTransform.localScale;
            _viewPosition = _viewTransform.localPosition;
        }

        private void RestorePositions()
        {
            _viewTransform.localPosition = _viewPosition;
            _mainViewTransform.localPosition = _mainViewPosition;
        }

        /// <summary>
        /// Buttons stay hidden during the 0.4 s fade and slide, then pop in after a wait of the
        /// same length as those tweens.
        /// </summary>
        private IEnumerator ShowCoroutine()
        {
            _mainViewTransform.gameObject.SetActive(true);
            _tryAgainButton.gameObject.SetActive(false);
            _giveUpButton.gameObject.SetActive(false);

            if (_tryAgainPrice != null)
            {
                // The price label is optional; when assigned it shows the mission's energy cost.
                _tryAgainPrice.text = App.Missions[App.CurrentMission.MissionId].EnergyCost.ToString();
            }

            // Go.from animates from the given value to the current one, so the black sprite fades
            // in from alpha 0 to its authored alpha over 0.4 s.
            Go.from(_black,
                0.4f,
                new GoTweenConfig()
                    .colorProp("color", new Color(_black.color.r, _black.color.g, _black.color.b, 0f), false)
                    .setEaseType(GoEaseType.Linear));

            // The view starts 20 units above its saved position and eases down to it.
            _viewTransform.localPosition = new Vector3(_viewPosition.x, _viewPosition.y + 20f, _viewPosition.z);
            Go.to(_viewTransform, 0.4f, new GoTweenConfig().localPosition(_viewPosition).setEaseType(GoEaseType.QuadOut));

            yield return new WaitForSeconds(0.4f);

            AnimateTryAgain();
            AnimateGiveUp();
        }

        /// <summary>
        /// Each button grows from 0.01 of its size to its saved scale over 0.35 s; BackOut
        /// overshoots slightly before settling.
        /// </summary>
        private void AnimateGiveUp()
        {
            _giveUpButton.gameObject.SetActive(true);
            _giveUpTransform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
            Go.to(_giveUpTransform, 0.35f, new GoTweenConfig().scale(_giveUpStartScale).setEaseType(GoEaseType.BackOut));
        }

        private void AnimateTryAgain()
        {
            _tryAgainButton.gameObject.SetActive(true);
            _tryAgainTransform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
            Go.to(_tryAgainTransform, 0.35f, new GoTweenConfig().scale(_tryAgainStartScale).setEaseType(GoEaseType.BackOut));
        }

        private IEnumerator HideCoroutine()
        {
            // Slides the main view 20 units up over 0.5 s and deactivates it when the wait ends;
            // the root object and _viewTransform are left as they are.
            Go.to(_mainViewTransform, 0.5f, new GoTweenConfig().localPosition(new Vector3(_mainViewPosition.x, _mainViewPosition.y + 20f, _mainViewPosition.z)).setEaseType(GoEaseType.QuadOut));

            yield return new WaitForSeconds(0.5f);
            _mainViewTransform.gameObject.SetActive(false);
        }
        #endregion
    }
}
