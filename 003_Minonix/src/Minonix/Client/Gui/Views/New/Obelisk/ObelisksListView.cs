/*
 * Fills a scroll view with one ObeliskView per obelisk. Init first chooses which obelisks to show
 * from the Obelisk tutorial state, then fills right away if the view is active; otherwise OnEnable
 * fills it later. Fill clears the old items and starts FillAsync, which sorts the list, skips
 * promos outside their time window, and sets up each item with the factory and the shared content
 * signal. It creates five items per frame. The _inited and _filled flags record whether the list
 * is ready and whether a fill has finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Tutorials;
using Minonix.Client.Core;
using Minonix.Client.Gui.Views.New.Obelisk.Factory;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using Motor.Protocol.Messages;
using UnityEngine;
using strange.extensions.signal.impl;

namespace Minonix.Client.Gui.Views.New.Obelisk
{
    public class ObelisksListView : BaseScrollView<ObeliskView>
    {
        public Signal UpdateContentSignal
        {
            get { return _updateContentSignal; }
            // As on the items, only the first non-null signal is kept.
            set { _updateContentSignal = _updateContentSignal ?? value; }
        }

        private Signal _updateContentSignal;

        private List<Motor.Protocol.Messages.Obelisk> _obelisks;
        private bool _inited;
        private bool _filled;
        private IObeliskFactory _obeliskFactory;

        public void Init(IEnumerable<Motor.Protocol.Messages.Obelisk> obelisks, IObeliskFactory factory)
        {
            // A null list returns before any state changes, so an earlier list stays in place.
            if (obelisks == null)
                return;
            
            _obeliskFactory = factory;
            // Stops any fill that is still running from an earlier call.
            StopAllCoroutines();

            // Uses the input as it is when it is already a list; otherwise it copies it once.
            var obelisksList = (obelisks as IList<Motor.Protocol.Messages.Obelisk>) ?? obelisks.ToList();

            _obelisks = new List<Motor.Protocol.Messages.Obelisk>();

            // Until the Obelisk tutorial is completed, only the first tutorial obelisk is shown.
            // If there is none, all obelisks are shown and an error is logged. After the tutorial,
            // every tutorial obelisk is removed.
            if (App.Instance.UserInfo.CompletedTutorials.Contains(TutorialGroup.Obelisk) == false)
            {
                foreach (var o in obelisksList)
                {
                    if (o.IsTutorialObelisk)
                    {
                        _obelisks.Add(o);
                        break;
                    }
                }

                if (_obelisks.Count == 0)
                {
                    _obelisks.AddRange(obelisksList);
                    Debug.LogError("Tutorial Obelisk not found.");
                }
            }
            else
            {
                _obelisks.AddRange(obelisksList);
                _obelisks.RemoveAll(o => o.IsTutorialObelisk);
            }

            _inited = true;
            _filled = false;

            // Coroutines cannot start on an inactive object, so an inactive view is filled later
            // in OnEnable, since _filled is false.
            if (gameObject.activeInHierarchy)
            {
                Fill();
            }
        }

        public void Enable(IEnumerable<Motor.Protocol.Messages.Obelisk> obelisks)
        {
            // Before the first Init, Enable calls Init with the stored factory, which is still
            // null at that point. After that it ignores the obelisks argument and refills.
            if (!_inited)
            {
                Init(obelisks, _obeliskFactory);
            }
            else
            {
                Fill();
            }
        }

        public override void AddItem(ObeliskView item)
        {
            base.AddItem(item);
            // Layer 5 is Unity's built-in UI layer.
            item.gameObject.SetLayerRecursively(5);
        }

        #region Unity methods

        protected override void OnEnable()
        {
            base.OnEnable();
            if(_inited && !_filled)
                Fill();
        }

        private void Fill()
        {
            // Clears the old items and stops any unfinished fill before starting a new one.
            Clear(true);
            StopAllCoroutines();
            StartCoroutine(FillAsync());
        }

        private IEnumerator FillAsync()
        {
            var count = 0;
            var currentTime = App.Instance.CurrentTime;

            // Special obelisks come first; within each group the higher price comes first. Prices
            // 50 and 200 therefore end up as 200, 50.
            _obelisks.Sort((ob1, ob2) =>
            {
                if (ob1.IsSpecial)
                {
                    if (!ob2.IsSpecial)
                        return -1;

                    if (ob1.Price == ob2.Price)
                        return 0;

                    return ob1.Price > ob2.Price ? -1 : 1;
                }

                if (ob2.IsSpecial)
                    return 1;

                if (ob1.Price == ob2.Price)
                    return 0;

                return ob1.Price > ob2.Price ? -1 : 1;
            });

            foreach (var obelisk in _obelisks)
            {
                //Don't show promo if close
                if (obelisk.IsPromo)
                {
                    // A promo is shown only when currentTime falls between its start and end
                    // dates.
                    var endDate = new DateTime(TimeSpan.FromSeconds(obelisk.EndDate.Value.ConvertToUnixTimestamp()).Ticks, DateTimeKind.Utc);
                    var startDate = new DateTime(TimeSpan.FromSeconds(obelisk.StartDate.Value.ConvertToUnixTimestamp()).Ticks, DateTimeKind.Utc);

                    if (currentTime < startDate || currentTime > endDate)
                    {
                        continue;
                    }
                }

                var obeliskItem = CreateItemInstance();
                obeliskItem.Init(obelisk, count, _obeliskFactory);
                // The signal must be assigned after Init; the item keeps only the first signal it
                // receives.
                obeliskItem.IsCheckable = false;
                obeliskItem.OnUpdateContentSignal = UpdateContentSignal;
                AddItem(obeliskItem);

                count++;
                // Waits for the end of the frame after every 5 items, so a long list is built over
                // several frames.
                if (count >= 5)
                {
                    count = 0;
                    yield return new WaitForEndOfFrame();
                }
            }

            // Set only when the loop finishes. If the view is disabled during a fill, Unity stops
            // the coroutine, _filled stays false, and OnEnable fills it again.
            _filled = true;
        }
        
        #endregion
    }
}
