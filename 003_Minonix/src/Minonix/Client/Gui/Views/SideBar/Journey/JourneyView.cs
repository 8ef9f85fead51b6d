/*
 * Drives one journey entry in the sidebar journey list. Init copies the journey id and champion,
 * hands the goals to the embedded goals collection (left hidden), sets the localised title and
 * description, and loads a champion background. The goals toggle expands or collapses the goals
 * list, resizing the parent scroll area and shifting later items; the toggle button stays disabled
 * and detached until the move finishes. A clicked goal's id is stored in GoalId and raised again
 * as this item's own click, which the screen turns into a reward request.
 */
using System;
using System.Collections;
using Minonix.Client.Common;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Gui.Views.Components;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using HeroesOfPuzzleStone;
using SmartLocalization.Editor;
using UnityEngine;

namespace Minonix.Client.Gui.Views.SideBar.Journey
{
    public class JourneyView : BaseScrollViewItem
    {
        [SerializeField]
        private JourneyGoalsCollectionView _journeyGoalsCollectionView;

        [SerializeField]
        protected Settings _journeySettings;

        [HideInInspector]
        public int GoalId;

        [HideInInspector]
        public int JourneyId;

        [HideInInspector]
        public ChampEnum Champion;

        private HeroesJourney _journey;

        private bool _isClickToggle;
        private tk2dUIScrollableArea _goalsCollectionArea;

        private Transform _transform;
        private float _moveTime = 0.25f;
        /// <summary>
        /// Handle to the running MoveJourneys, kept so OnDisable can stop it.
        /// </summary>
        private Coroutine _moveJourneysRoutine;

        #region lifecycle

        protected override void Awake()
        {
            base.Awake();

            _transform = transform;

            _goalsCollectionArea = _journeyGoalsCollectionView.GetComponent<tk2dUIScrollableArea>();
        }

        #endregion

        public void Init(HeroesJourney journey)
        {
            if (journey == null)
            {
                // A null journey leaves the view unchanged.
                return;
            }

            _journey = journey;

            SetData();
            InitGoals();
            SetText();
            SetImages();
        }

        private void SetData()
        {
            JourneyId = _journey.Id;

            Champion = (ChampEnum) _journey.ChampionId;
        }

        private void InitGoals()
        {
            // If the goals view is active, Init starts filling it; deactivating it right after
            // stops that fill, and its OnEnable refills it when the toggle shows the list.
            _journeyGoalsCollectionView.Init(_journey.Goals);
            _journeyGoalsCollectionView.gameObject.SetActive(false);
        }

        private void SetText()
        {
            // Keys follow journey_<id>_name and journey_<id>_desc, e.g. a journey with Id 3 gives
            // journey_3_name.
            _journeySettings.Title.UpdateValue("journey_" + _journey.Id + "_name");
            _journeySettings.Description.UpdateValue("journey_" + _journey.Id + "_desc");
        }

        private void SetImages()
        {
            _journeySettings.ChampionImage.gameObject.SetActive(false);

            // Fallback texture name for champions outside the cases below.
            string champBgName = "test_action_1";

            switch (this.Champion)
            {
                case ChampEnum.Warrior:
                    champBgName = "test_action_1";
                    break;
                case ChampEnum.Wizard:
                    champBgName = "test_action_2";
                    break;
                case ChampEnum.Priest:
                    champBgName = "test_action_3";
                    break;
                case ChampEnum.Warlock:
                    champBgName = "test_action_3";
                    break;
                default:
                    _journeySettings.ChampionImage.gameObject.SetActive(false);
                    break;
            }

            StartCoroutine(AssetBundleManager<HeroesAssetBundle>.Instance.GetAssetOrLoad<Texture2D>("defaultresources",
                champBgName, string.Empty, obj => { _journeySettings.BgImage.material.mainTexture = obj; }));
        }

        private void JourneyGoalsOnItemClicked(JourneyGoalItemView journeyGoalItemView)
        {
            GoalId = journeyGoalItemView.Goal.Id;

            OnClick();
        }

        private void OpenGoalsToggleBtnOnOnToggle(tk2dUIToggleButton tk2dUiToggleButton)
        {
            // Disabling the button and detaching the handler block further toggles until
            // MoveJourneys restores both.
            _journeySettings.OpenGoalsToggleBtn.enabled = false;
            _journeySettings.OpenGoalsToggleBtn.OnToggle -= OpenGoalsToggleBtnOnOnToggle;

            _moveJourneysRoutine = StartCoroutine(MoveJourneys(tk2dUiToggleButton));
        }

        private IEnumerator MoveJourneys(tk2dUIToggleButton tk2dUiToggleButton)
        {
            // IsOn false is the open state: the goals are shown, the scroll area grows by their
            // content length, and items after CurrentIndex shift by the same amount over
            // _moveTime. IsOn true applies the negative length.
            if (!_isClickToggle && ScrollView is BaseScrollView<JourneyView>)
            {
                _isClickToggle = true;

                if (tk2dUiToggleButton.IsOn == false)
                {
                    ScrollView.ChangeScrollAreaSize(_goalsCollectionArea.ContentLength);
                    ScrollView.MoveNeighborItems(CurrentIndex + 1, _goalsCollectionArea.ContentLength, _moveTime);
                }
                else
                {
                    ScrollView.ChangeScrollAreaSize(-_goalsCollectionArea.ContentLength);
                    ScrollView.MoveNeighborItems(CurrentIndex + 1, -_goalsCollectionArea.ContentLength, _moveTime);
                }
            }

            _journeyGoalsCollectionView.gameObject.SetActive(!tk2dUiToggleButton.IsOn);

            // Waits exactly the move duration before input is accepted again.
            yield return new WaitForSeconds(_moveTime);

            _journeySettings.OpenGoalsToggleBtn.OnToggle += OpenGoalsToggleBtnOnOnToggle;
            _journeySettings.OpenGoalsToggleBtn.enabled = true;

            _isClickToggle = false;
        }

        public override void RevertChanges()
        {
            _transform.localPosition = StartPosition;

            if (_journeySettings.OpenGoalsToggleBtn.IsOn == false)
            {
                // The assignment runs right to left, so _isClickToggle is set before IsOn changes,
                // and a MoveJourneys run that starts meanwhile skips the resize; the flag is
                // cleared again below.
                _journeySettings.OpenGoalsToggleBtn.IsOn = _isClickToggle = true;
            }

            _journeyGoalsCollectionView.gameObject.SetActive(false);
            _isClickToggle = false;
        }

        private void OnEnable()
        {
            _journeySettings.OpenGoalsToggleBtn.OnToggle += OpenGoalsToggleBtnOnOnToggle;
            _journeyGoalsCollectionView.ItemClicked += JourneyGoalsOnItemClicked;
        }

        private void OnDisable()
        {
            _journeySettings.OpenGoalsToggleBtn.OnToggle -= OpenGoalsToggleBtnOnOnToggle;
            _journeyGoalsCollectionView.ItemClicked -= JourneyGoalsOnItemClicked;

            // A move stopped mid-wait would leave the button disabled and the handler detached.
            // The lines below re-enable the button and clear the flag, and OnEnable reattaches the
            // handler.
            if (_moveJourneysRoutine != null)
            {
                StopCoroutine(_moveJourneysRoutine);
                _moveJourneysRoutine = null;
            }

            _journeySettings.OpenGoalsToggleBtn.enabled = true;
            _isClickToggle = false;
        }

        [Serializable]
        protected class Settings
        {
            public Renderer BgImage;

            public tk2dSprite ChampionImage;

            public LocalizedText Description;

            public tk2dUIToggleButton OpenGoalsToggleBtn;

            public LocalizedText Title;
        }
    }
}
