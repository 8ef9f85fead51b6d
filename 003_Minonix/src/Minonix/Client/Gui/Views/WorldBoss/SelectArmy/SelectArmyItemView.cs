/*
 * Base for pooled guardian and spell cards. ApplyModel draws the parts common to every card, the
 * rarity and the selected marker, and then hands the model to OnApplyData cast to the concrete
 * TModel. RemoveObject parks the card and returns it to the pool it came from.
 */
using System;
using Minonix.Client.Core;
using Minonix.Client.Core.Pool;
using Minonix.Client.Gui.Views.WorldBoss.SelectArmy.Domain;
using Minonix.Client.Gui.Views.Elements;
using JetBrains.Annotations;
using Motor.Protocol.Messages;
using Object = UnityEngine.Object;
using UnityEngine;

namespace Minonix.Client.Gui.Views.WorldBoss.SelectArmy
{
	public abstract class SelectArmyItemView<TView, TModel> : BaseBehaviour, IItemPool<TView>
		where TView : Component, IItemPool<TView>
		where TModel : Domain.SelectArmyItemData
	{
		[SerializeField, UsedImplicitly]
		private Renderer _image;

		[SerializeField, UsedImplicitly]
		private RarityElement _rarityElement;

		[SerializeField, UsedImplicitly]
		private GameObject _selectedMarker;

		public ExpandablePoolItems<TView> ExpandablePool { get; set; }

		protected abstract TView View { get; }

		protected Renderer Image
		{
			get { return _image; }
		}

		public void ApplyModel(SelectArmyItemData model)
		{
			_rarityElement.Initialize(model.RarityType);
			_selectedMarker.SetActive(model.Selected);

			// A model of a different SelectArmyItemData subtype throws InvalidCastException here.
			OnApplyData((TModel)model);
		}

		public void RemoveObject()
		{
			transform.parent = null;
			transform.eulerAngles = Vector3.zero;
			// The card is detached, unrotated and moved to (1000, 1000, 1000) so that a parked
			// card stays out of view until reused. ExpandablePool must be set before this call.
			transform.position = Vector3.one * 1000f;

			ExpandablePool.PutBack(View);
		}

		public void Init()
		{
		}

		protected virtual void OnApplyData(TModel model)
		{
		}
	}
}
