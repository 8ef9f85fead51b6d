using UnityEngine;

namespace Minonix.Client.Core.UI.Tabs
{
    /// <summary>
    /// Tabs over the pages and tab headers found below it, matched by order: one page is shown at
    /// a time and its header is marked active.
    /// </summary>
    public class TabsController : MonoBehaviour, ITabsController
    {
        private IPageController[] _pages;
        private ITabHeaderController[] _headers;

        public IPageController ActivePage { get; private set; }

        public int PageCount
        {
            get { return Pages.Length; }
        }

        private IPageController[] Pages
        {
            get
            {
                if (_pages == null)
                {
                    _pages = GetComponentsInChildren<IPageController>(true);
                    _headers = GetComponentsInChildren<ITabHeaderController>(true);
                    for (int i = 0; i < _headers.Length; i++)
                    {
                        _headers[i].Initialize(this, i);
                    }
                }
                return _pages;
            }
        }

        public void SetPage(int index)
        {
            var pages = Pages;
            for (int i = 0; i < pages.Length; i++)
            {
                pages[i].SetEnable(i == index);
            }
            for (int i = 0; i < _headers.Length; i++)
            {
                _headers[i].SetActive(i == index);
            }
            ActivePage = index < pages.Length ? pages[index] : null;
        }

        public IPageController GetPage(int index)
        {
            return Pages[index];
        }

        public void SetActive(bool active)
        {
            gameObject.SetActive(active);
        }
    }
}
