/*
 * Runs the obelisk screen: the list of obelisks, the spinning machine and the result view. Three
 * fields carry a draw: the selected obelisk view, the pending result and a stop flag. A tap on an
 * idle screen selects that obelisk, dispatches DrawSignal to the mediator and starts a five-second
 * timer, and the mediator replies with StartSpin and ApplyResult. Once a result is held, a second
 * tap on the same obelisk, the Android back button or the timer stops the roulette on it. When the
 * roulette stops, ShowResult waits half a second and opens the result view, and hiding that view
 * brings back the list and background.
 */
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.New;
using Minonix.Client.Scripts.Core.Services;
using Minonix.Client.Gui.Views.New.Obelisk;
using System;
using System.Collections;
using System.Collections.Generic;
using Minonix.Client.Notifications.NewsNotification;
using Motor.Protocol.Messages;
using strange.extensions.signal.impl;
using UnityEngine;
using Minonix.Client.Gui.Views.New.Obelisk.Factory;
using JetBrains.Annotations;

namespace Minonix.Client.Gui.Views.Screens
{
    public class ObelisksScreenView : ScreenBase
    {
        [SerializeField][UsedImplicitly]
        private ObeliskDrawResultView _drawResultView;
        public ObeliskDrawResultView DrawResultView { get { return _drawResultView; } }

        [SerializeField][UsedImplicitly]
        private GameObject _machine;
        
        [SerializeField][UsedImplicitly]
        private GameObject _windowBackground;
        
        [SerializeField][UsedImplicitly]
        private ObelisksListView _obelisksListView;
        public ObelisksListView ObelisksListView { get { return _obelisksListView; } }
        /// <summary>
        /// Carries the tapped obelisk to the mediator, which starts the draw.
        /// </summary>
        internal Signal<Obelisk> DrawSignal = new Signal<Obelisk>();
        /// <summary>
        /// Shared with the list view in Awake, so the list can ask this screen to re-enable its
        /// items.
        /// </summary>
        internal Signal UpdateContentSignal = new Signal();

        private IEnumerable<Obelisk> _obelisks;
        
        public override string GetTitle()
        {
            return "OBELISKS";
        }

        private ObeliskView _selectedObeliskView;
        /// <summary>
        /// Result from the mediator; stays set until ShowResult opens it, so no new draw starts
        /// while the result is on its way to the screen.
        /// </summary>
        private ObeliskDrawResult _obeliskResult;
        /// <summary>
        /// Blocks repeat back presses between stopping on a result and ShowResult showing it.
        /// </summary>
        private bool _backClicked;
        /// <summary>
        /// Prevents a second stop while the roulette is already stopping.
        /// </summary>
        private bool _stopRequested;

        public void StartSpin()
        {
            if (_selectedObeliskView != null)
            {
                _selectedObeliskView.Spin();
            }
        }

        public override void OnLoad(Action onComplete = null)
        {
            base.OnLoad(onComplete);
            WindowView.Instance.TitleKey = "window_obelisks_title";
            WindowView.Instance.Show(true);
        }

        public override void OnUnload(Action onComplete = null)
        {
            base.OnUnload(onComplete);
            WindowView.Instance.Hide();
        }
        
        /// <summary>
        /// Created in Awake, so LoadData passes null to the list if it runs before Awake.
        /// </summary>
        private IObeliskFactory _obeliskFactory;
        
        public void LoadData(IEnumerable<Obelisk> obelisks)
        {
            // Kept for UpdateContent, which re-enables the list with the same data.
            _obelisks = obelisks;
            _obelisksListView.Init(obelisks, _obeliskFactory);

            if (obelisks != null)
            {
                foreach (var obelisk in obelisks)
                {
                    // Clears each obelisk from the new-card cache, keyed by promo id for promo
                    // obelisks and by id otherwise.
                    NewCardsPublisher.Instance.RemoveCardIdFromCache(obelisk.IsPromo ? obelisk.PromoId.ToString() : obelisk.Id.ToString(), SubscriberType.Obelisks);
                }
            }
        }

        public void ApplyResult(ObeliskDrawResult result)
        {
            _obeliskResult = result;
            // A null result ends the draw, so a later tap may request a new one.
            if (result == null)
            {
                _selectedObeliskView = null;
            }
        }

        public void ShowDrawResult(ObeliskDrawResult result)
        {
            // An active machine makes the back button do nothing unless a result can be stopped.
            _machine.SetActive(true);
            _drawResultView.Show(result);
        }

        protected override void Awake()
        {
            base.Awake();
            _obelisksListView.UpdateContentSignal = UpdateContentSignal;
            _obeliskFactory = new ObeliskFactory();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            _drawResultView.OnHide += OnHide;
            _obelisksListView.ItemClicked += ObelisksListViewOnItemClicked;
            UpdateContentSignal.AddListener(UpdateContent);
        }

        protected override void OnDisable()
        {
            _obelisksListView.ItemClicked -= ObelisksListViewOnItemClicked;
            UpdateContentSignal.RemoveListener(UpdateContent);
            _drawResultView.OnHide -= OnHide;
        
            base.OnDisable();
        }

        /// <summary>
        /// Back first acts as a stop tap when a result is held, then does nothing until ShowResult
        /// resets the flag. Otherwise it runs the base behaviour only while the machine is hidden.
        /// </summary>
        protected override void EventControllerOnAndroidBackClick(bool flag)
        {
            if (_backClicked)
            {
                return;
            }

            if (_selectedObeliskView != null && _obeliskResult != null)
            {
                ObelisksListViewOnItemClicked(_selectedObeliskView);
                _backClicked = true;
                return;
            }

            if (!_machine.activeInHierarchy)
            {
                base.EventControllerOnAndroidBackClick(flag);
            }
        }

        /// <summary>
        /// Runs when the result view hides and reverses ShowDrawResult by hiding the machine and
        /// showing the list and background.
        /// </summary>
        private void OnHide()
        {
            _obelisksListView.gameObject.SetActive(true);
            _windowBackground.SetActive(true);
            _machine.gameObject.SetActive(false);
        }
        
        /// <summary>
        /// Tapping the same shrine after the result arrives stops it. Tapping any shrine while no
        /// draw is under way starts a new draw. Other taps are ignored.
        /// </summary>
        private void ObelisksListViewOnItemClicked(ObeliskView obeliskView)
        {
            // Stop branch: the roulette is told the result first, then the screen waits for its
            // stop event to show it.
            if (_selectedObeliskView == obeliskView && _obeliskResult != null && !_stopRequested)
            {
                _stopRequested = true;
                // Also cancels the pending DelayStop, so the timer cannot stop the roulette a
                // second time.
                StopAllCoroutines();
                _selectedObeliskView.Stop(_obeliskResult);
                _selectedObeliskView.CardRoulette.SpinStoppedEvent += CardRouletteOnStopSpinEvent;
            }
            else if (_obeliskResult == null && _selectedObeliskView == null)
            {
                _selectedObeliskView = obeliskView;
                DrawSignal.Dispatch(obeliskView.CurrentObelisk);
                StartCoroutine(DelayStop());
            }
        }

        private void CardRouletteOnStopSpinEvent(ObeliskCardRoulette roulette)
        {
            // The result is passed now, but _obeliskResult stays set until ShowResult runs, which
            // keeps new taps out during the half-second wait.
            StartCoroutine(ShowResult(_obeliskResult));
            _selectedObeliskView = null;
            _stopRequested = false;
            // Unsubscribes so the next stop of this roulette does not show a result twice.
            roulette.SpinStoppedEvent -= CardRouletteOnStopSpinEvent;
        }

        private void UpdateContent()
        {
            _obelisksListView.Enable(_obelisks);
        }

        private IEnumerator ShowResult(ObeliskDrawResult result)
        {
            // Half-second pause after the roulette stops before the result view opens.
            yield return new WaitForSeconds(0.5f);
            ShowDrawResult(result);
            _obeliskResult = null;
            _backClicked = false;
        }

        private IEnumerator DelayStop()
        {
            // After five seconds and the end of that frame, the roulette stops by itself if a
            // result has arrived; if none has yet, it keeps spinning until a tap or back press.
            yield return new WaitForSeconds(5);
            yield return new WaitForEndOfFrame();
            if (_selectedObeliskView != null && _obeliskResult != null)
            {
                ObelisksListViewOnItemClicked(_selectedObeliskView);
            }
        }
    }
}
