/*
 * Base for pooled card views. ApplyCard lets the subclass fill in the card, then shows the marker
 * only for collected cards. RemoveObject detaches the view, clears its rotation, parks it at 1000
 * on each axis and returns it to ExpandablePool, which must be set before then.
 */
namespace Minonix.Client.Gui.Views.New.Obelisk
{
    using Minonix.Client.Core;
    using Minonix.Client.Core.Pool;
    using Minonix.Client.Gui.Views.New.Obelisk.Domain;

    using JetBrains.Annotations;

    using UnityEngine;

    public abstract class ObeliskCardView<TView> : BaseBehaviour, IItemPool<TView> where TView : Component, IItemPool<TView>
    {
        [SerializeField]
        [UsedImplicitly]
        private GameObject _collectedMarker;

        protected abstract TView View { get; }

        public ExpandablePoolItems<TView> ExpandablePool { get; set; }

        public void ApplyCard(CardInfo cardInfo)
        {
            OnApplyCard(cardInfo);

            _collectedMarker.SetActive(cardInfo.Collected);
        }

        protected abstract void OnApplyCard(CardInfo cardInfo);

        public void RemoveObject()
        {
            transform.parent = null;
            transform.eulerAngles = Vector3.zero;

            transform.position = Vector3.one * 1000;

            ExpandablePool.PutBack(View);
        }

        public void Init()
        {
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            // Each card view is drawn at 0.45 of its authored size.
            transform.localScale = Vector3.one * 0.45f;
        }
    }
}
