/*
 * Carousel that holds one page per find-it element.
 */
using System.Collections.Generic;
using Minonix.Client.Gui.Views.New.FindIt.Domain;
using Minonix.Client.Gui.Widgets.Carousel;
using JetBrains.Annotations;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Minonix.Client.Gui.Views.New.FindIt
{
    public sealed class FindItView
        : View
    {
        [UsedImplicitly] [SerializeField] private CarouselView _carouselView;
        [UsedImplicitly] [SerializeField] private GameObject _pageIndicators;
        
        private FindElementFactory _factory;

        /// <summary>
        /// The carousel is rebuilt from scratch on each call. It is cleared, a new factory makes
        /// one transform per element in list order, each transform is added as a page, and then the
        /// carousel is rescaled and jumps to the first page without animation.
        /// </summary>
        public void ApplyModel(List<IFindElementIn> findElementIns)
        {
            _factory = new FindElementFactory();

            _carouselView.Clear();
            // Page indicators appear only with two or more elements; an empty list leaves the
            // carousel empty with indicators hidden.
            _pageIndicators.SetActive(findElementIns.Count > 1);

            foreach (IFindElementIn el in findElementIns)
            {
                Transform findElement = _factory.GetFindItTransform(el);
                _carouselView.AddExistingItem(findElement);
            }

            _carouselView.Scale();
            _carouselView.SetPage(0, false);
        }
    }
}
