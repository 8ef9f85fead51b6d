/*
 * Slide-out filter panel for the deck builder. Awake anchors the buttons to the tk2d screen camera
 * and starts the panel closed. The open and close buttons slide the panel between two positions
 * and swap which button is visible. Turning a filter toggle on dispatches CardFiltredSignal with
 * Locked or All, which CardFilterMediator forwards.
 */
namespace Minonix.Client.Gui.Views.New.DeckBuilder.Filters
{
    using UnityEngine;
    using JetBrains.Annotations;
    using strange.extensions.mediation.impl;
    using strange.extensions.signal.impl;

    /// <summary>
    /// Вьюшка фильтрации карт
    /// </summary>
    public sealed class CardFilterView : View
    {
        /// <summary>
        /// Created in Awake, so it is null until the view has woken.
        /// </summary>
        internal Signal<CardFilterType> CardFiltredSignal;

        [SerializeField, UsedImplicitly]
        private GameObject _buttons;

        [SerializeField, UsedImplicitly]
        private tk2dUIItem _openButton;

        [SerializeField, UsedImplicitly]
        private tk2dUIItem _closeButton;

        [SerializeField, UsedImplicitly]
        private tk2dUIToggleButton _allFilterButton;

        [SerializeField, UsedImplicitly]
        private tk2dUIToggleButton _lockedFilterButton;

        [SerializeField, UsedImplicitly]
        private GameObject _panel;

        [SerializeField, UsedImplicitly]
        private BoxCollider _panelCollider;

        /// <summary>
        /// The panel's place while closed; open, it stands 4.55 further along x.
        /// </summary>
        private static readonly Vector3 ClosedPanelPosition = new Vector3(-8.5f, 19.45f, 0);

        protected override void Awake()
        {
            base.Awake();

            CardFiltredSignal = new Signal<CardFilterType>();

            var tk2dCameraWorldAnchor = _buttons.GetComponent<tk2dCameraWorldAnchor>();
            var tk2dCamera = FindObjectOfType<tk2dCamera>();
            tk2dCameraWorldAnchor.AnchorCamera = tk2dCamera.ScreenCamera;
            // Offset of the button group from its anchor point, in screen pixels.
            tk2dCameraWorldAnchor.AnchorOffsetPixels = new Vector2(-95, 75);
            // The initial state matches OnClose: the open button is shown, the close button is
            // hidden and the panel sits at its closed position.
            _openButton.gameObject.SetActive(true);
            _closeButton.gameObject.SetActive(false);
            _panel.SetActive(true);
            _panel.transform.localPosition = ClosedPanelPosition;
        }

        private void OnEnable()
        {
            // Handlers are added on enable and removed on disable, so repeated enable cycles never
            // attach them twice.
            _openButton.OnClick += OnOpen;
            _closeButton.OnClick += OnClose;
            _allFilterButton.OnToggle += OnFilter;
            _lockedFilterButton.OnToggle += OnFilter;
        }

        private void OnDisable()
        {
            _openButton.OnClick -= OnOpen;
            _closeButton.OnClick -= OnClose;
            _allFilterButton.OnToggle -= OnFilter;
            _lockedFilterButton.OnToggle -= OnFilter;
        }

        /// <summary>
        /// При открытии панели фильтра
        /// </summary>
        private void OnOpen()
        {
            Activate(true);
            // The tween is absolute: open moves the panel 4.55 along x from its start position and
            // close moves it back, so the panel stays between its two positions.
            Go.killAllTweensWithTarget(_panel.transform);
            // The target is (-3.95, 19.45, 0), which is -8.5 plus 4.55 on x, taken as an absolute
            // local position.
            Go.to(_panel.transform, 0.5f, new GoTweenConfig()
                .localPosition(ClosedPanelPosition + new Vector3(4.55f, 0, 0), false)
                .setEaseType(GoEaseType.ExpoOut));
        }

        /// <summary>
        /// При закрытии панели фильтра
        /// </summary>
        private void OnClose()
        {
            Activate(false);
            // Killing a running open tween first leaves only this tween moving the panel.
            Go.killAllTweensWithTarget(_panel.transform);
            Go.to(_panel.transform, 0.5f, new GoTweenConfig()
                .localPosition(ClosedPanelPosition, false)
                .setEaseType(GoEaseType.ExpoOut));
        }

        private void Activate(bool active)
        {
            // The collider object is on only while the panel is open, and exactly one of the open
            // and close buttons is visible.
            _panelCollider.gameObject.SetActive(active);
            _openButton.gameObject.SetActive(!active);
            _closeButton.gameObject.SetActive(active);
        }

        /// <summary>
        /// Выбор конкретного фильтра для отображения карт
        /// </summary>
        /// <param name="filterButton"></param>
        private void OnFilter(tk2dUIToggleButton filterButton)
        {
            // Toggles also fire when switched off; ignoring those leaves only the newly selected
            // button to dispatch.
            if (!filterButton.IsOn)
            {
                return;
            }

            // Any toggle other than the locked one dispatches All.
            if (filterButton == _lockedFilterButton)
            {
                CardFiltredSignal.Dispatch(CardFilterType.Locked);
            }
            else
            {
                CardFiltredSignal.Dispatch(CardFilterType.All);
            }
        }
    }
}
