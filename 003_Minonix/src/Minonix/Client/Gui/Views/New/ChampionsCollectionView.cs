/*
 * Scrollable list of champion cards, filled from a champion sequence in batches spread across
 * frames. Init stores the sequence and fills at once if the object is active. Otherwise OnEnable
 * performs the fill when the object is activated, and keeps doing so until a fill has completed. A
 * fill clears the list, stops any fill in progress and starts a coroutine that adds five cards per
 * frame. A click reports the card's champion through TutorialChampionSelected when IsTutorial is
 * set, and through ChampionSelected otherwise.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using Minonix.Common.Models;
using UnityEngine;

namespace Minonix.Client.Gui.Views.New
{
    public class ChampionsCollectionView : BaseScrollView<ChampionCardView>
    {
        public event Action<GameChampion> ChampionSelected;
        public event Action<GameChampion> TutorialChampionSelected;
        
        private IEnumerable<GameChampion> _champions;
        private bool _inited;
        private bool _filled;
        private bool _isTutorial;

        private GameChampion _champ;

        public void Init(IEnumerable<GameChampion> champions)
        {
            // Stops a fill still running for the previous sequence before it is replaced.
            StopAllCoroutines();
            _champions = champions;
            _inited = true;
            // Marked unfilled so that a view which is currently inactive fills on its next
            // OnEnable.
            _filled = false;
            if (gameObject.activeInHierarchy) Fill();
        }

        private void OnEnable()
        {
            // Unity stops coroutines when the object is deactivated, so an interrupted fill leaves
            // _filled false and the next enable starts over from a cleared list.
            if (_inited && !_filled) Fill();
        }

        private void Fill()
        {
            Clear(true);
            StopAllCoroutines();
            StartCoroutine(FillAsync());
        }

        private IEnumerator FillAsync()
        {
            int count = 0;
            foreach (var champ in _champions)
            {
                var champCard = CreateItemInstance();
                
                champCard.Init(champ);
                champCard.IsCheckable = false;
                AddItem(champCard);

                count++;
                // Waits for end of frame after every fifth card. For example, 12 champions are
                // added as 5, 5 and 2, with waits after the 5th and 10th cards.
                if (count >= 5)
                {
                    count = 0;
                    yield return new WaitForEndOfFrame();
                }
            }
            // Reached only when the loop runs to the end without being stopped.
            _filled = true;
        }

        public override void AddItem(ChampionCardView item)
        {
            base.AddItem(item);
            item.gameObject.SetLayerRecursively(5);
        }

        public override void  PerformItemClick(BaseScrollViewItem item)
        {
            base.PerformItemClick(item);
            // The cast assumes every item in this view is a ChampionCardView.
            InvokeChampionSelected(((ChampionCardView)item).Champion);
        }

        /// <summary>
        /// Exactly one of the two events is considered per click; if it has no subscriber, nothing
        /// happens.
        /// </summary>
        protected virtual void InvokeChampionSelected(GameChampion champ)
        {
            if (IsTutorial)
            {
                if (TutorialChampionSelected != null)
                    TutorialChampionSelected(champ);
            }
            else
            {
                if (ChampionSelected != null)
                    ChampionSelected(champ);
            }
        }
        
        public bool IsTutorial
        {
            get { return _isTutorial; }
            set { _isTutorial = value; }
        }
    }
}
