/*
 * Keeps a row or column of page-indicator toggles inside a tk2d layout container and keeps the
 * control centred. SetPageCount grows the pool by instantiating the prefab when more pages are
 * needed; otherwise it shows only the first pageCount indicators. After either path it shifts the
 * control's local position by half of the visible indicators' span along the layout axis.
 * Indicators are only ever added or hidden, never destroyed.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace Minonix.Client.Gui.Widgets
{
    public class PageIndicatorControl : MonoBehaviour
    {
        [SerializeField, UsedImplicitly]
        private tk2dUIToggleButtonGroup _toggleButtonGroup;

        [SerializeField, UsedImplicitly]
        private tk2dUILayoutContainerSizer _layoutContainerSizer;

        [SerializeField, UsedImplicitly]
        private Transform _indicatorsContainer;

        [SerializeField, UsedImplicitly]
        private GameObject _indicatorPrefab;

        [SerializeField, UsedImplicitly]
        private List<GameObject> _pageIndicators;

        private int _selectedIndex;

        /// <summary>
        /// The getter returns the stored value and does not read it back from the toggle group.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return _selectedIndex;
            }

            set
            {
                _selectedIndex = value;
                _toggleButtonGroup.SelectedIndex = value;
            }
        }

        public void SetPageCount(int pageCount)
        {
            // This is the number of indicators that already exist, used as the offset for the new
            // ones.
            var diffIndicatorsCount = _layoutContainerSizer.ItemCount;

            if (pageCount > diffIndicatorsCount)
            {
                var newIndicatorsCount = pageCount - diffIndicatorsCount;

                // The existing toggle buttons are copied into a larger array, and new ones fill
                // the slots after them. For example, with 3 existing and pageCount 5, two
                // indicators are created into slots 3 and 4 before the whole array is handed to
                // the group.
                var tempArray = new tk2dUIToggleButton[pageCount];
                System.Array.Copy(_toggleButtonGroup.ToggleBtns, tempArray, _toggleButtonGroup.ToggleBtns.Length);

                for (var i = 0; i < newIndicatorsCount; i++)
                {
                    var newIndicator = Instantiate(_indicatorPrefab);
                    _pageIndicators.Add(newIndicator);
                    newIndicator.transform.SetParent(_indicatorsContainer, false);
                    newIndicator.transform.localPosition = Vector3.zero;
                    _layoutContainerSizer.AddLayout(newIndicator.GetComponent<tk2dUILayout>(), new tk2dUILayoutItem { fixedSize = true });

                    tempArray[i + diffIndicatorsCount] = newIndicator.GetComponent<tk2dUIToggleButton>();
                }

                _toggleButtonGroup.AddNewToggleButtons(tempArray);

                // After growing, every layout item is needed, so all are activated.
                for (var i = 0; i < _layoutContainerSizer.layoutItems.Count; i++)
                {
                    _layoutContainerSizer.layoutItems[i].gameObj.SetActive(true);
                }

                Centering(GetCurrentCenterPoint(pageCount));
            }
            else
            {
                // When shrinking or keeping the count, all items are hidden and then the first
                // pageCount are shown. With a pageCount of 0 everything stays hidden and centring
                // is skipped, because GetCurrentCenterPoint would otherwise read item -1.
                for (var i = 0; i < _layoutContainerSizer.ItemCount; i++)
                {
                    _layoutContainerSizer.layoutItems[i].gameObj.SetActive(false);
                }

                for (var i = 0; i < pageCount; i++)
                {
                    _layoutContainerSizer.layoutItems[i].gameObj.SetActive(true);
                }

                if (pageCount > 0)
                {
                    Centering(GetCurrentCenterPoint(pageCount));
                }
            }
        }

        public void ScaleThis(float value)
        {
            gameObject.transform.localScale = new Vector3(value, value, value);
        }

        /// <summary>
        /// Returns half the distance from the first item's minimum bound to the maximum bound of
        /// item endIndex - 1 on the layout axis. For example, bounds from 0 to 4 give 2. With no
        /// items it returns the container's world y.
        /// </summary>
        private float GetCurrentCenterPoint(int endIndex)
        {
            if (_layoutContainerSizer.ItemCount == 0)
            {
                return _indicatorsContainer.position.y;
            }

            var firstLayoutItem = _layoutContainerSizer.layoutItems[0];
            var secondLayoutItem = _layoutContainerSizer.layoutItems[endIndex - 1];

            float startPoint;
            float endPoint;
            if (_layoutContainerSizer.horizontal)
            {
                startPoint = firstLayoutItem.layout.GetMinBounds().x;
                endPoint = secondLayoutItem.layout.GetMaxBounds().x;
            }
            else
            {
                startPoint = firstLayoutItem.layout.GetMinBounds().y;
                endPoint = secondLayoutItem.layout.GetMaxBounds().y;
            }

            return (endPoint - startPoint) / 2;
        }

        /// <summary>
        /// Moves the control by the negated half-span on the layout axis, keeping the other
        /// coordinates.
        /// </summary>
        private void Centering(float center)
        {
            if (_layoutContainerSizer.horizontal)
            {
                gameObject.transform.localPosition = new Vector3(-center, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);
            }
            else
            {
                gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, -center, gameObject.transform.localPosition.z);
            }
        }
    }
}
