using System;
using UnityEngine;

namespace Minonix.Client.Gui.Widgets.tk2d.PoolList
{
    /// <summary>
    /// Page switcher of a pool list: previous and next buttons and the "page/pages" caption.
    /// PageChanged carries the newly shown page.
    /// </summary>
    public class ContentSwitcherBar : MonoBehaviour
    {
        [SerializeField]
        private tk2dUIItem _previousButton;
        [SerializeField]
        private tk2dUIItem _nextButton;
        [SerializeField]
        private tk2dTextMesh _pageText;

        public event Action<int> PageChanged;

        public int PageCount { get; private set; }

        public int CurrentPage { get; private set; }

        public void Init(int pageCount, int currentPage)
        {
            PageCount = pageCount;
            CurrentPage = currentPage;
            Refresh();
        }

        private void OnEnable()
        {
            _previousButton.OnClick += OnPrevious;
            _nextButton.OnClick += OnNext;
        }

        private void OnDisable()
        {
            _previousButton.OnClick -= OnPrevious;
            _nextButton.OnClick -= OnNext;
        }

        private void OnPrevious()
        {
            SwitchTo(CurrentPage - 1);
        }

        private void OnNext()
        {
            SwitchTo(CurrentPage + 1);
        }

        private void SwitchTo(int page)
        {
            if (page < 0 || page >= PageCount)
            {
                return;
            }
            CurrentPage = page;
            Refresh();
            if (PageChanged != null) PageChanged(page);
        }

        /// <summary>
        /// With a single page or none the bar is hidden.
        /// </summary>
        private void Refresh()
        {
            gameObject.SetActive(PageCount > 1);
            _previousButton.gameObject.SetActive(CurrentPage > 0);
            _nextButton.gameObject.SetActive(CurrentPage < PageCount - 1);
            _pageText.text = string.Format("{0}/{1}", CurrentPage + 1, PageCount);
        }
    }
}
