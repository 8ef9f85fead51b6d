/*
 * Sidebar screen that shows the journey list and builds it each time the screen is enabled. A
 * clicked journey's goal is turned into a CollectRewardSignal dispatch. A filter button maps its
 * index to a champion for filtering the list, but the button is hidden in Awake.
 */
using System;
using Minonix.Client.Common;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Gui.Views.Components;
using Minonix.Client.Gui.Widgets.tk2d;
using UnityEngine;

namespace Minonix.Client.Gui.Views.SideBar.Journey
{
    public class JourneyScreenView : SidebarContentView
    {
        [SerializeField]
        private JourneyCollectionView _journeyCollectionView;

        [SerializeField]
        private HeroesChangeBgButton _filterButton;

        /// <summary>
        /// The order matches the filter button's CurrentIndex, and index 0 means no filter.
        /// </summary>
        private readonly ChampEnum[] _filterSequence =
        {
            ChampEnum.None, ChampEnum.Warrior, ChampEnum.Wizard, ChampEnum.Priest, ChampEnum.Warlock
        };

        public override void UpdateContent()
        {
            // Rebuilds the list, since every call to Enable after the first refills it.
            _journeyCollectionView.Enable();
        }

        protected override void Awake()
        {
            base.Awake();

            this._filterButton.gameObject.SetActive(false);
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            SetTitle("journeys_title");

            this._journeyCollectionView.gameObject.SetActive(true);
            this._journeyCollectionView.Enable();

            _journeyCollectionView.ItemClicked += JourneyCollectionViewOnItemClicked;
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            _journeyCollectionView.ItemClicked -= JourneyCollectionViewOnItemClicked;

            this._journeyCollectionView.gameObject.SetActive(false);
        }

        private void FilterButtonOnOnToggle(HeroesChangeBgButton heroesChangeBgButton)
        {
            if (_filterSequence[heroesChangeBgButton.CurrentIndex] != ChampEnum.None)
            {
                // The predicate reads CurrentIndex each time it is evaluated, not when the filter
                // is set.
                _journeyCollectionView.SetFilter(
                    e => e.Champion == _filterSequence[heroesChangeBgButton.CurrentIndex]);
            }
            else
            {
                _journeyCollectionView.SetFilter(null);
            }
        }

        private void JourneyCollectionViewOnItemClicked(JourneyView journeyView)
        {
            // The journey id is sent empty; GoalId is the goal last recorded by the clicked
            // JourneyView.
            CollectRewardSignal.Dispatch(string.Empty, journeyView.GoalId);
        }

        public override String GetTitle()
        {
            return "JourneyScreenView";
        }

        private void SetHeroesBtn()
        {
            foreach (var filter in _filterSequence)
            {
                // Sprite names are the lower-cased enum names in filter order, e.g.
                // warrior_filter.
                _filterButton.BackSprites.Add(filter.ToString().ToLower() + "_filter");
            }
        }
    }
}
