/*
 * Keeps a sorted pack list and builds one ProductItem per pack that has a payment type, spreading
 * creation over frames. Init sorts and stores the packs and fills at once if the object is active.
 * Otherwise OnEnable fills later. _filled stops a finished list from being rebuilt on every
 * enable.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using Minonix.Client.Core.Store;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using Minonix.Client.Store;
using Motor.Model;
using UnityEngine;

namespace Minonix.Client.Gui.Views.New
{
    public class ProductsListView : BaseScrollView<ProductItem>
    {
        private IEnumerable<CommonPack> _products;
        private bool _inited;
        private bool _filled;

        public void Init(IEnumerable<CommonPack> products)
        {
            StopAllCoroutines();

            // An array is sorted in place, so a caller's array is reordered too; any other
            // sequence is copied first.
            var list = products as CommonPack[] ?? products.ToArray();
            Array.Sort(list, ProductComparison);

            _products = list;
            _inited = true;
            _filled = false;

            if(gameObject.activeInHierarchy)
            {
                Fill();
            }
        }

        public void EnableBuyButtons(bool active)
        {
            for(var i = 0; i < Items.Length; ++i)
            {
                Items[i].EnableBuyButton(active);
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            if(_inited && !_filled)
            {
                Fill();
            }
        }

        /// <summary>
        /// Orders by price, highest first. Equal prices fall back to amount, highest first, when
        /// both packs have a payment type; otherwise the packs count as equal. For example, prices
        /// 500 and 200 put the 500 pack first.
        /// </summary>
        private static int ProductComparison(CommonPack x, CommonPack y)
        {
            var xType = x.GetPaymentItemType();
            var yType = y.GetPaymentItemType();

            var priceComparison = -x.Price.Amount.CompareTo(y.Price.Amount);
            if(priceComparison != 0)
                return priceComparison;

            if(xType.HasValue && yType.HasValue)
            {
                var xAmount = x.GetAmount(xType.Value, true, true);
                var yAmount = y.GetAmount(yType.Value, true, true);

                var amountComparison = xAmount.CompareTo(yAmount);

                return amountComparison * -1;
            }

            return 0;
        }

        /// <summary>
        /// Clears current items and stops any running fill before starting a new one, so two fills
        /// never add to the same list.
        /// </summary>
        private void Fill()
        {
            Clear(true);
            StopAllCoroutines();
            StartCoroutine(FillAsync());
        }

        private IEnumerator FillAsync()
        {
            var count = 0;
            foreach(var product in _products)
            {
                var type = product.GetPaymentItemType();
                // Packs without a payment type get no entry and do not count toward the per-frame
                // batch.
                if(type == null)
                    continue;

                var item = CreateItemInstance();
                item.Init(product, type.Value);
                AddItem(item);

                count++;
                // The coroutine pauses to the end of the frame after every fifth created item, so
                // 12 packs are created in batches of 5, 5 and 2.
                if(count >= 5)
                {
                    count = 0;
                    yield return new WaitForEndOfFrame();
                }
            }

            // Set only when the loop completes. If deactivating the object stops the coroutine
            // first, _filled stays false and OnEnable rebuilds from scratch.
            _filled = true;
        }
    }
}
