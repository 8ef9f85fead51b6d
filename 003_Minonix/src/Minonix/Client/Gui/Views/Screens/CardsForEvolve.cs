/*
 * Builds a non-scrolling row of artifact cards for the materials an evolve needs. Init stores the
 * requirement list. It fills at once if the object is active; otherwise OnEnable fills it later.
 * FillAsync creates a card plus an EvolveMaterialContent overlay for each entry, yielding after
 * every five, and records in ArtifactsNeededList how many of each buyable artifact the user lacks.
 * ItemPositioning lays the cards out left to right from a running x, and the view is then shifted
 * by item count. Unlock and UseCards play the overlay animations.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Gui.Views.New;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using JetBrains.Annotations;
using Motor.Model;
using strange.extensions.signal.impl;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Minonix.Client.Gui.Views.Screens
{
    public class CardsForEvolve : BaseScrollView<BaseScrollViewItem>
    {
        private const float StartX = 1.39f;
        private const float StartY = -2f;

        private const float ScaleKoefficientForCards = 0.46f;
        private const float PauseTime = 0.2f;

        [SerializeField] private ArtifactCardView _artifactCardPrefab;

        [SerializeField]
        private Screens.UpgradeEvolve.EvolveMaterialContent _evolveMaterialContentPrefab;

        [SerializeField]
        private float _stepX;

        private readonly List<Screens.UpgradeEvolve.EvolveMaterialContent> _evolveMaterialContent =
            new List<Screens.UpgradeEvolve.EvolveMaterialContent>();

        /// <summary>
        /// Passed to the overlay of each artifact with a gem price. The setter keeps the existing
        /// signal and assigns value only when the field is null.
        /// </summary>
        private Signal<int, int> _onBuyClickSignal = new Signal<int, int>();

        private Transform _viewTransform;
        private Vector3 _viewPosition;
        private float _baseViewX;

        private float _x = StartX;

        private readonly Dictionary<Artifact, int> _artifactsNeeded = new Dictionary<Artifact, int>();

        private List<EvolveArtifact> _evolveArtifacts;

        /// <summary>
        /// _inited is set by Init and _filled by a finished fill. OnEnable fills only when the
        /// first flag is true and the second is false.
        /// </summary>
        private bool _inited;
        private bool _filled;

        [UsedImplicitly]
        [Inject]
        public ISettings Settings { get; set; }

        public bool AfterEvolve { get; set; }

        public bool IsAllArtifacts { get; set; }

        public Dictionary<Artifact, int> ArtifactsNeededList
        {
            get { return _artifactsNeeded; }
        }

        public List<EvolveArtifact> EvolveArtifacts
        {
            get { return _evolveArtifacts; }
        }

        internal Signal<int, int> OnBuyClickSignal
        {
            get { return _onBuyClickSignal; }
            set { _onBuyClickSignal = _onBuyClickSignal ?? value; }
        }


        /// <summary>
        /// An inactive object can't start coroutines, so in that case filling waits for OnEnable.
        /// </summary>
        public void Init(List<EvolveArtifact> evolveArtifacts)
        {
            _evolveArtifacts = evolveArtifacts;

            _inited = true;
            _filled = false;

            if (gameObject.activeInHierarchy)
                Fill();
        }

        public override void AddItem(BaseScrollViewItem item)
        {
            base.AddItem(item);

            item.IsCheckable = false;
            item.IsDraggable = false;
        }

        /// <summary>
        /// Clearing AfterEvolve means overlays built by a later fill don't show their background.
        /// </summary>
        public void Unlock()
        {
            AfterEvolve = false;
            foreach (var evolveContent in _evolveMaterialContent)
            {
                evolveContent.PlayAnimation();
                evolveContent.SetShowBg(false);
            }
        }

        /// <summary>
        /// Plays every overlay animation, waits PauseTime (0.2 s), then calls callbackAction if it
        /// is not null.
        /// </summary>
        public void UseCards(Action callbackAction)
        {
            StartCoroutine(StartUseCards(callbackAction));
        }

        /// <summary>
        /// Also empties the overlay list and the needed map, so each fill starts from nothing.
        /// </summary>
        public override void Clear(bool destroy = false)
        {
            base.Clear(destroy);
            _evolveMaterialContent.Clear();
            _artifactsNeeded.Clear();
        }

        /// <summary>
        /// Reads the position from the transform first if Awake has not yet set it.
        /// </summary>
        public void Show()
        {
            if (_viewTransform == null)
            {
                _viewTransform = transform;
                _viewPosition = _viewTransform.localPosition;
            }

            _viewTransform.localPosition = _viewPosition;
        }

        protected override void Awake()
        {
            base.Awake();

            _viewTransform = transform;
            _viewPosition = _viewTransform.localPosition;
            // Kept as the view x for more than three items.
            _baseViewX = _viewPosition.x;
        }

        protected override void OnEnable()
        {
            if (_inited && !_filled)
                Fill();
        }

        /// <summary>
        /// Scales the card, places it at _x, then moves _x past it by its collider width plus
        /// _stepX. The width comes from world-space bounds, so it is measured after scaling. For
        /// example, a width of 2 and a _stepX of 0.5 put the next card 2.5 further right.
        /// </summary>
        protected override void ItemPositioning(int viewIndex, int dataIndex = -1)
        {
            var item = dataIndex == -1 ? Items[viewIndex] : Items[dataIndex];

            item.transform.localScale = new Vector3(ScaleKoefficientForCards, ScaleKoefficientForCards, 1);
            item.transform.localPosition = new Vector3(_x, StartY, 0);

            var size = item.GetComponent<Collider>().bounds.size;
            _x += size.x + _stepX;
        }

        private void Fill()
        {
            Clear(true);
            StartCoroutine(FillAsync());
        }

        private IEnumerator FillAsync()
        {
            // Waits one frame at a time until a list is set.
            while (_evolveArtifacts == null)
            {
                yield return new WaitForEndOfFrame();
            }

            var count = 0;
            _x = StartX;

            IsAllArtifacts = true;

            foreach (var artifact in _evolveArtifacts)
            {
                var materialArtifact = CreateItemInstace<ArtifactCardView>();

                var artifactModel = Settings.BaseArtifacts[artifact.ArtifactId];
                var gameArtifact = new GameArtifact
                {
                    Id = artifactModel.Id,
                    Identifier = artifactModel.Identifier,
                    Rarity = artifactModel.Rarity,
                    BuyPriceInGems = artifactModel.BuyPriceInGems,
                    Count = artifact.Amount
                };

                materialArtifact.Init(gameArtifact, false);

                // The shortfall is Amount minus the user's count; for example, 3 needed and 1
                // owned records 2. Any shortfall clears IsAllArtifacts, but only artifacts with a
                // gem price enter the map.
                if (artifact.Amount > App.Instance.UserInfo.GetArtifactsCount(artifact.ArtifactId))
                {
                    IsAllArtifacts = false;

                    if (artifactModel.BuyPriceInGems != 0)
                    {
                        _artifactsNeeded.Add(artifactModel,
                            artifact.Amount - App.Instance.UserInfo.GetArtifactsCount(artifact.ArtifactId));
                    }
                }

                AddEvolveContent(materialArtifact.transform, artifact.Amount, artifactModel);

                AddItem(materialArtifact);
                count++;

                if (count >= 5)
                {
                    count = 0;
                    yield return new WaitForEndOfFrame();
                }
            }

            // Scrolling is switched off. One to three cards get a fixed view x, and larger counts
            // use the x from Awake.
            ScrollableArea.allowDropOutBorders = false;
            ScrollableArea.allowSwipeScrolling = false;
            ScrollableArea.allowScrollWheel = false;

            switch (Items.Length)
            {
                case 1:
                    _viewPosition.x = 5.3f;
                    break;
                case 2:
                    _viewPosition.x = 3.8f;
                    break;
                case 3:
                    _viewPosition.x = 2;
                    break;
                default:
                    _viewPosition.x = _baseViewX;
                    break;
            }

            Show();

            _filled = true;
        }

        private T CreateItemInstace<T>() where T : ArtifactCardView
        {
            // With as, the result is null if the instance is not a T.
            var instance = Instantiate(_artifactCardPrefab) as T;
            return instance;
        }

        private void AddEvolveContent(Transform parentTransform, int artifactAmount, Artifact artifact)
        {
            var evolveMaterialContent = Instantiate(_evolveMaterialContentPrefab);
            // Parented to the card, so the overlay moves and scales with it.
            evolveMaterialContent.transform.parent = parentTransform;
            evolveMaterialContent.Init(artifact, artifactAmount);

            if (artifact.BuyPriceInGems != 0)
            {
                evolveMaterialContent.OnBuyClick = OnBuyClickSignal;
            }

            if (AfterEvolve)
            {
                evolveMaterialContent.SetShowBg(true);
            }

            _evolveMaterialContent.Add(evolveMaterialContent);
        }

        private IEnumerator StartUseCards(Action callback)
        {
            foreach (var evolveContent in _evolveMaterialContent)
            {
                evolveContent.PlayAnimation();
            }

            yield return new WaitForSeconds(PauseTime);

            if (callback != null)
                callback();
        }
    }
  }
