/*
 * Base for small, poolable element icons. ApplyModel sets the rarity frame and then hands the
 * model, cast to the subclass's model type, to OnApplyData. RemoveObject moves the item out of the
 * way and returns it to the ExpandablePool that was assigned to it. Subclasses supply View
 * (normally themselves) so the pool receives the concrete type.
 */
using Minonix.Client.Core;
using Minonix.Client.Core.Pool;
using Minonix.Client.Gui.Views.Elements;
using Gui.Views.Elements.Domain;
using JetBrains.Annotations;
using UnityEngine;

namespace Gui.Views.Elements
{
    /// <summary>
    /// TView is the concrete subclass, so PutBack returns an item that is typed for its own pool.
    /// </summary>
    public abstract class SmallElementIconView<TView, TModel> : BaseBehaviour, IItemPool<TView>
        where TView : Component, IItemPool<TView>
        where TModel : ElementData
    {
        #region Fields

        [SerializeField]
        [UsedImplicitlyAttribute]
        private Renderer _image;

        [SerializeField]
        [UsedImplicitlyAttribute]
        private RarityElement _rarityElement;

        #endregion

        #region Properties

        protected abstract TView View { get; }

        #endregion

        #region IItemPool<TView>

        /// <summary>
        /// Assigned from outside by the pool. It must be set before RemoveObject is called, or
        /// PutBack fails on null.
        /// </summary>
        public ExpandablePoolItems<TView> ExpandablePool { get; set; }
        protected Renderer Image { get { return _image; } }

        #endregion

        #region Public

        /// <summary>
        /// The rarity is applied before the subclass hook runs. The cast throws
        /// InvalidCastException if the model is not a TModel, for example SpellData passed to a
        /// guardian icon.
        /// </summary>
        public void ApplyModel(ElementData model)
        {
            _rarityElement.Initialize(model.RarityType);
            OnApplyData((TModel) model);
        }

        /// <summary>
        /// Detaches the item from its parent, clears its rotation and parks it at (1000, 1000,
        /// 1000), out of view, before handing it back so that the next user starts from a neutral
        /// transform.
        /// </summary>
        public void RemoveObject()
        {
            transform.parent = null;
            transform.eulerAngles = Vector3.zero;
            transform.position = Vector3.one * 1000f;
            ExpandablePool.PutBack(View);
        }

        #endregion

        public void Init()
        {
        }

        protected virtual void OnApplyData(TModel model)
        {
        }
    }
}
