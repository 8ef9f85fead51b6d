/*
 * Drives one event entry in a scrolling sidebar list. Init copies the event's id, champion and
 * instance id into public fields, hands its goals to the embedded goals collection (left hidden),
 * sets the localised title and description keys, and loads a champion background texture. Each
 * frame Update counts down to the event's end date. When it reaches zero, Update dispatches
 * OnUpdateContentSignal once. The goals toggle expands or collapses the goals list, growing or
 * shrinking the parent scroll area and shifting the items after this one.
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
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.SideBar.Events
{
    public class EventsView : BaseScrollViewItem
    {
        [SerializeField]
        private EventsGoalsCollectionView _eventGoalsCollectionView;

        [SerializeField]
        protected Settings _eventSettings;

        [HideInInspector]
        public int GoalId;

        [HideInInspector]
        public int EventId;

        [HideInInspector]
        public ChampEnum Champion;

        [HideInInspector]
        public string EventInstanceId;

        /// <summary>
        /// Duration passed to the parent scroll view for sliding neighbour items when the goals
        /// list opens or closes.
        /// </summary>
        private float _moveTime = 0.25f;

        private HeroesEvents _event;

        /// <summary>
        /// Set while an expand or collapse is in progress; while it is true, MoveEvents skips
        /// resizing the scroll area and moving neighbours.
        /// </summary>
        private bool _isClickToggle;

        private tk2dUIScrollableArea _goalsCollectionArea;

        private Transform _transform;

        private TimeSpan _time;

        private string _format = "h:mm:ss";

        private bool _isEndEvent;

        private Signal _onUpdateContentSignal;

        /// <summary>
        /// The setter keeps the first non-null signal ever assigned and ignores every later
        /// assignment, so whoever sets it first receives the end-of-event dispatch.
        /// </summary>
        internal Signal OnUpdateContentSignal 
        { 
            get { return _onUpdateContentSignal; }
            set { _onUpdateContentSignal = _onUpdateContentSignal ?? value; }
        }

        #region lifecycle

        protected override void Awake()
        {
            base.Awake();

            _transform = transform;

            _goalsCollectionArea = _eventGoalsCollectionView.GetComponent<tk2dUIScrollableArea>();
        }

        #endregion

        public void Init(HeroesEvents heroesEvent)
        {
            // A null event leaves the view untouched, including the previous _event and the public
            // ids.
            if (heroesEvent == null)
            {
                return;
            }

            _event = heroesEvent;

            // SetImages switches on Champion, so SetData must run before it.
            SetData();
            InitGoals();
            SetText();
            SetImages();
        }

        private void SetData()
        {
            EventId = _event.Id;

            Champion = (ChampEnum) _event.ChampionId;

            EventInstanceId = _event.InstanceId;
        }

        private void InitGoals()
        {
            _eventGoalsCollectionView.Init(_event.Goals, _event.InstanceId);
            _eventGoalsCollectionView.gameObject.SetActive(false);
        }

        private void SetText()
        {
            // Keys follow event_<id>_name and event_<id>_desc, e.g. an event with Id 7 gives
            // event_7_name.
            _eventSettings.Title.UpdateValue("event_" + _event.Id + "_name");
            _eventSettings.Description.UpdateValue("event_" + _event.Id + "_desc");
        }

        protected override void Update()
        {
            // Update reads _event without a null check, so Init must have supplied an event before
            // this component updates; once the end is reached nothing more is computed.
            if (!_isEndEvent)
            {
                _time = _event.EndDate.Subtract(App.CurrentTime);

                // Any positive remainder, even a fraction of a second, still takes the formatting
                // path; zero or negative ends the event.
                if (_time.TotalSeconds > 0)
                {
                    // Whole days are folded into the hours, so 1 day 2 h 3 min 4 s displays as
                    // "26:03:04".
                    string s = this.AddZero(((int) _time.TotalHours).ToString()) + ":" +
                               this.AddZero(_time.Minutes.ToString()) + ":" +
                               this.AddZero(_time.Seconds.ToString());

                    _eventSettings.TimerTxt.text = s;
                }
                else
                {
                    // Set before dispatching so the signal fires only once per view; nothing in
                    // this class resets it.
                    _isEndEvent = true;
                    _eventSettings.TimerTxt.text = "00:00:00";

                    OnUpdateContentSignal.Dispatch();
                }
            }
        }

        /// <summary>
        /// Pads one-character strings only: "5" becomes "05", while "26" and "123" stay as they
        /// are.
        /// </summary>
        private string AddZero(string value)
        {
            return value.Length == 1 ? "0" + value : value;
        }

        private void SetImages()
        {
            _eventSettings.ChampionImage.gameObject.SetActive(false);

            // Default texture name, used when Champion matches none of the cases below.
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
                    _eventSettings.ChampionImage.gameObject.SetActive(false);
                    break;
            }

            // The load runs as a coroutine on this component, and the callback puts whatever
            // texture it receives onto the background renderer's material; deactivating the view
            // stops the coroutine.
            StartCoroutine(AssetBundleManager<HeroesAssetBundle>.Instance.GetAssetOrLoad<Texture2D>("defaultresources",
                champBgName, string.Empty, obj => { _eventSettings.BgImage.material.mainTexture = obj; }));
        }

        private void JourneyGoalsOnItemClicked(EventsGoalItemView eventsGoalItemView)
        {
            // Records which goal was clicked so listeners of this item can read GoalId, then
            // raises this item's own click.
            GoalId = eventsGoalItemView.Goal.Id;

            OnClick();
        }

        private void OpenGoalsToggleBtnOnOnToggle(tk2dUIToggleButton tk2dUiToggleButton)
        {
            // The handler stays detached while MoveEvents runs, so toggles during the animation go
            // unhandled; MoveEvents reattaches it after its wait.
            _eventSettings.OpenGoalsToggleBtn.OnToggle -= OpenGoalsToggleBtnOnOnToggle;

            StartCoroutine(MoveEvents(tk2dUiToggleButton));
        }

        private IEnumerator MoveEvents(tk2dUIToggleButton tk2dUiToggleButton)
        {
            // The type check limits the resize and neighbour move to scroll views of EventsView
            // items.
            if (!_isClickToggle && ScrollView is BaseScrollView<EventsView>)
            {
                _isClickToggle = true;
                // IsOn false is the open state, since the goals view is activated with !IsOn
                // below: the scroll area grows by the goals' content length and every item after
                // CurrentIndex shifts by it. IsOn true applies the negative length.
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

            _eventGoalsCollectionView.gameObject.SetActive(!tk2dUiToggleButton.IsOn);

            // The handler stays detached for half a second, longer than the 0.25 s neighbour move.
            yield return new WaitForSeconds(0.5f);

            _eventSettings.OpenGoalsToggleBtn.OnToggle += OpenGoalsToggleBtnOnOnToggle;

            _isClickToggle = false;
        }

        public override void RevertChanges()
        {
            // Returns the item to its recorded start position and forces the collapsed state.
            _transform.localPosition = StartPosition;

            if (_eventSettings.OpenGoalsToggleBtn.IsOn == false)
            {
                // The assignment runs right to left, so _isClickToggle is already true when IsOn
                // changes, and a MoveEvents run that starts meanwhile skips the resize and
                // neighbour move; the flag is cleared again below.
                _eventSettings.OpenGoalsToggleBtn.IsOn = _isClickToggle = true;
            }

            _eventGoalsCollectionView.gameObject.SetActive(false);
            _isClickToggle = false;
        }

        private void OnEnable()
        {
            // Subscriptions follow enable and disable so a hidden item does not react; OnDisable
            // removes exactly these two.
            _eventSettings.OpenGoalsToggleBtn.OnToggle += OpenGoalsToggleBtnOnOnToggle;
            _eventGoalsCollectionView.ItemClicked += JourneyGoalsOnItemClicked;
        }

        private void OnDisable()
        {
            _eventSettings.OpenGoalsToggleBtn.OnToggle -= OpenGoalsToggleBtnOnOnToggle;
            _eventGoalsCollectionView.ItemClicked -= JourneyGoalsOnItemClicked;
        }

        /// <summary>
        /// Inspector-assigned references for the entry's visuals and controls.
        /// </summary>
        [Serializable]
        protected class Settings
        {
            public Renderer BgImage;

            public tk2dSprite ChampionImage;

            public LocalizedText Description;

            public tk2dUIToggleButton OpenGoalsToggleBtn;

            public LocalizedText Title;

            public tk2dSlicedSprite TimerBg;

            public Text TimerTxt;
        }
    }
}
