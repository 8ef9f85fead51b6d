/*
 * Builds a scrollable list of champion details from a stored champion and deck size. Init records
 * the data and fills at once when the object is active in the hierarchy; otherwise OnEnable
 * performs the fill later. Filling clears the list and runs a coroutine that instantiates items
 * from serialized prefabs and adds them. The list is marked filled only when that coroutine ends.
 */
namespace Minonix.Client.Gui.Views.New {
    using System.Collections.Generic;
    using UnityEngine;
    using JetBrains.Annotations;
    using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
    using Minonix.Client.Common.Models;

    public class ChampionDetailsList : BaseScrollView<BaseScrollViewItem>
    {
        [SerializeField, UsedImplicitly]
        private SkillsListTopContentItem _skillsListTopContentItemPrefab;

        [SerializeField, UsedImplicitly]
        private SkillsListEffectsTitleItem _skillsListEffectsTitleItemPrefab;

        private GameChampion _champion = null;
        private int _totalDeckSize = 0;

        /// <summary>
        /// _inited means Init has supplied data, and _filled means that data has been added to the
        /// list. OnEnable fills only when the first is true and the second false.
        /// </summary>
        private bool _inited;
        private bool _filled;
        private Coroutine _currentCoroutine;

        public void Init(GameChampion champion, int totalDeckSize)
        {
            _champion = champion;
            _totalDeckSize = totalDeckSize;
            _inited = true;
            _filled = false;

            if (gameObject.activeInHierarchy)
            {
                Fill();
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            if (_inited && !_filled)
            {
                Fill();
            }
        }

        private void Fill()
        {
            Clear(true);

            // Stopping the previous coroutine keeps two fills from adding items to the same
            // cleared list.
            if (_currentCoroutine != null)
            {
                StopCoroutine(_currentCoroutine);
            }

            _currentCoroutine = StartCoroutine(FillAsync());
        }

        private System.Collections.IEnumerator FillAsync()
        {
            int count = 0;
            var topContent = CreateItemInstace<SkillsListTopContentItem>();
            topContent.Init(_champion, _totalDeckSize.ToString());
            AddItem(topContent);

            count++;
            if (count >= 5)
            {
                count = 0;
                yield return new WaitForEndOfFrame();
            }

            // Deactivating the object stops this coroutine, so if that happens before this line
            // _filled stays false and the next OnEnable fills again.
            _filled = true;
        }

        /// <summary>
        /// Picks the prefab by type argument: only the two mapped item types are created, and any
        /// other type returns null.
        /// </summary>
        private T CreateItemInstace<T>()
            where T : BaseScrollViewItem
        {
            T item = null;

            if (typeof(T) == typeof(SkillsListTopContentItem))
            {
                item = Instantiate(_skillsListTopContentItemPrefab) as T;
            }
            else if (typeof(T) == typeof(SkillsListEffectsTitleItem))
            {
                item = Instantiate(_skillsListEffectsTitleItemPrefab) as T;
            }

            return item;
        }
    }
}
