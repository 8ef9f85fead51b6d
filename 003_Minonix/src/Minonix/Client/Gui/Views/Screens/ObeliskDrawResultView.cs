/*
 * Shows the card won from an obelisk draw by opening one of three detail popups through the view
 * manager, chosen by whether the result holds a guardian, a spell or an artifact, and passes that
 * popup's lifecycle on as its own events. Show subscribes to the popup's appear, close and hide
 * events. Each handler removes itself from every popup field set so far. When the popup finishes
 * appearing, the fullscreen collider turns on and OnShow fires. When it starts closing,
 * OnStartCloseView fires, and once it has hidden, Hide deactivates this object, turns the collider
 * off and fires OnHide.
 */
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.New.GuardianDetails.Domain;
using Minonix.Client.Gui.Views.New.Obelisk.Result;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using UnityEngine;
using System;
using JetBrains.Annotations;
using Minonix.Client.Scripts.Core.Services;

namespace Minonix.Client.Gui.Views.Screens
{
    public class ObeliskDrawResultView : global::Scripts.Common.View
    {
        /// <summary>
        /// Enabled only between the popup finishing its appearance and Hide, which turns it off
        /// again.
        /// </summary>
        [UsedImplicitly]
        [SerializeField]
        private Collider _fullscreenCollider;
        
        /// <summary>
        /// Raised after the popup finishes appearing, and only if this object is still active in
        /// the hierarchy at that moment.
        /// </summary>
        public event Action OnShow;
        /// <summary>
        /// Raised at the end of Hide, which also runs when Show rejects its input, so listeners
        /// always get it for a failed Show.
        /// </summary>
        public event Action OnHide;
        /// <summary>
        /// Raised when the popup begins closing, before its hide completes and OnHide follows.
        /// </summary>
        public event Action OnStartCloseView;
        [UsedImplicitly]
        [Inject]
        public IViewManager ViewManager { get; set; }
        [UsedImplicitly]
        [Inject]
        public IApp App { get; set; }
        
        /// <summary>
        /// Each popup field is set only when a result of that kind is shown and is not cleared
        /// afterwards, so later handlers also unsubscribe from popups opened by earlier Shows.
        /// </summary>
        private GuardianCardDetails _guardianDetailsPopup;
        private SpellCardDetails _spellsDetailsPopup;
        private ArtifactCardDetails _artifactDetailsPopup;
        private Transform _cardTransform;
        /// <summary>
        /// Transform of the popup opened by the latest Show; null until a Show opens one.
        /// </summary>
        public Transform CardTransform { get { return _cardTransform; } }

        /// <summary>
        /// Checks guardian, then spell, then artifact, so only the first non-null kind is shown.
        /// </summary>
        public void Show(ObeliskDrawResult drawResult)
        {
            // A null result still goes through Hide, so OnHide listeners restore the screen
            // instead of leaving the machine shown.
            if (drawResult == null)
            {
                Debug.LogError("drawResult == null");
                Hide(null);
                return;
            }

            if (drawResult.Guardian != null)
            {
                // The popup is first set up by name with its data and then fetched by the same
                // name, so the name passed to SetView and GetView has to match.
                ViewManager.SetView("ObeliskGuardianDetails", new GuardianDetailsData
                {
                    GameUnit = drawResult.Guardian, 
                    Dust = drawResult.Dust,
                });
                // The cast assumes the view registered under this name is a GuardianCardDetails.
                _guardianDetailsPopup = (GuardianCardDetails)ViewManager.GetView("ObeliskGuardianDetails");
                _guardianDetailsPopup.OnAppearViewComplete += OnAppearViewComplete;
                _guardianDetailsPopup.OnCloseView += OnCloseView;
                _guardianDetailsPopup.OnHideViewComplete += Hide;
                _cardTransform = _guardianDetailsPopup.transform;
            }
            else if (drawResult.Spell != null)
            {
                ViewManager.SetView("ObeliskSpellDetails", new SpellDetailsVO
                {
                    GameSpell = drawResult.Spell,
                    Dust = drawResult.Dust,
                });
                _spellsDetailsPopup = (SpellCardDetails)ViewManager.GetView("ObeliskSpellDetails");
                _spellsDetailsPopup.OnAppearViewComplete += OnAppearViewComplete;
                _spellsDetailsPopup.OnCloseView += OnCloseView;
                _spellsDetailsPopup.OnHideViewComplete += Hide;
                _cardTransform = _spellsDetailsPopup.transform;
            }
            else if (drawResult.Artifact != null)
            {
                // The artifact is copied into a new GameArtifact with Count 1, so the popup shows
                // a single card.
                GameArtifact artifactCard = new GameArtifact
                {
                    Id = drawResult.Artifact.Id,
                    Identifier = drawResult.Artifact.Identifier,
                    Rarity = drawResult.Artifact.Rarity,
                    BuyPriceInGems = drawResult.Artifact.BuyPriceInGems,
                    Count = 1
                };
                ViewManager.SetView("ObeliskArtifactDetails", new ArtifactDetailsData
                {
                    ArtifactCard = artifactCard,
                });
                _artifactDetailsPopup = (ArtifactCardDetails)ViewManager.GetView("ObeliskArtifactDetails");
                _artifactDetailsPopup.OnAppearViewComplete += OnAppearViewComplete;
                _artifactDetailsPopup.OnCloseView += OnCloseView;
                _artifactDetailsPopup.OnHideViewComplete += Hide;
                _cardTransform = _artifactDetailsPopup.transform;
            }
            else
            {
                // Reached when the result holds none of the three kinds; Hide closes this view the
                // same way as the null case.
                Debug.LogError("drawResult.Guardian == null && drawResult.Spell == null");
                Hide(null);
            }
        }

        /// <summary>
        /// The parameter matches the popup's OnHideViewComplete handler and is not read, which lets
        /// Show call it with null.
        /// </summary>
        public void Hide (AbstractView view)
        {
            if (_guardianDetailsPopup != null)
            {
                _guardianDetailsPopup.OnHideViewComplete -= Hide;
            }

            if (_spellsDetailsPopup != null)
            {
                _spellsDetailsPopup.OnHideViewComplete -= Hide;
            }
            
            if (_artifactDetailsPopup != null)
            {
                _artifactDetailsPopup.OnHideViewComplete -= Hide;
            }

            // The object is deactivated before OnHide fires, so listeners see this view already
            // inactive.
            gameObject.SetActive(false);
            _fullscreenCollider.enabled = false;
            InvokeOnHide();
        }

        /// <summary>
        /// Copying the delegate into a local before the null check keeps the check and the call on
        /// the same delegate.
        /// </summary>
        protected virtual void InvokeOnHide()
        {
            Action eventHandler = OnHide;
            if ( eventHandler != null )
            {
                eventHandler();
            }
        }

        void OnAppearViewComplete ()
        {
            if (_guardianDetailsPopup != null)
            {
                _guardianDetailsPopup.OnAppearViewComplete -= OnAppearViewComplete;
            }

            if (_spellsDetailsPopup != null)
            {
                _spellsDetailsPopup.OnAppearViewComplete -= OnAppearViewComplete;
            }
            
            if (_artifactDetailsPopup != null)
            {
                _artifactDetailsPopup.OnAppearViewComplete -= OnAppearViewComplete;
            }

            // If this view was hidden before the popup finished appearing, the collider stays off
            // and OnShow is skipped.
            if ( !gameObject.activeInHierarchy )
            {
                return;
            }
            
            _fullscreenCollider.enabled = true;
            
            if ( OnShow != null )
            {
                OnShow();
            }
        }
        
        /// <summary>
        /// Fires OnStartCloseView once per subscription; the result popup then completes its hide
        /// and Hide follows.
        /// </summary>
        void OnCloseView (AbstractView view)
        {
            if (_guardianDetailsPopup != null)
            {
                _guardianDetailsPopup.OnCloseView -= OnCloseView;
            }

            if (_spellsDetailsPopup != null)
            {
                _spellsDetailsPopup.OnCloseView -= OnCloseView;
            }
            
            if (_artifactDetailsPopup != null)
            {
                _artifactDetailsPopup.OnCloseView -= OnCloseView;
            }
            
            if ( OnStartCloseView != null )
            {
                OnStartCloseView();
            }
        }
    }
}
