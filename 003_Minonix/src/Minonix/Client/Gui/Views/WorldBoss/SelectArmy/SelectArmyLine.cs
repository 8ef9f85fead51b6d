/*
 * One row of up to three army cards in the scrolling list. Initialize drops any previous
 * containers and creates three fresh ones from the factory as children; ApplyData then pushes
 * items into them by position.
 */
using System.Collections.Generic;
using Minonix.Client.Core;
using Minonix.Client.Gui.Views.WorldBoss.SelectArmy.Domain;
using UnityEngine;

namespace Minonix.Client.Gui.Views.WorldBoss.SelectArmy
{
	public sealed class SelectArmyLine : BaseBehaviour
	{
		private const int ItemsInRow = 3;

		private readonly List<SelectItemContainer> _containers;

		private ISelectArmyFactory _factory;

		public SelectArmyLine()
		{
			_containers = new List<SelectItemContainer>();
		}

		public void Initialize(ISelectArmyFactory factory)
		{
			_factory = factory;

			Clear();

			for (int i = 0; i < ItemsInRow; i++)
			{
				var container = _factory.GetItemContainer();
				container.Initialize(_factory);

				container.transform.parent = transform;
				// x = -4.2 + 4.1 * i, which gives -4.2, -0.1 and 4.0 for the three slots.
				container.transform.localPosition = Vector3.left * 4.2f + Vector3.right * i * 4.1f;

				_containers.Add(container);
			}
		}

		public void ApplyData(List<SelectArmyItemData> items)
		{
			if (items == null)
				return;

			// Item i goes to container i, so the list must not hold more than ItemsInRow items.
			for (int i = 0; i < items.Count; i++)
			{
				_containers[i].ApplyModel(items[i]);
			}
		}

		public void Clear()
		{
			while (_containers.Count > 0)
			{
				_containers[0].RemoveObject();
				Destroy(_containers[0].gameObject);
				_containers.RemoveAt(0);
			}
		}
	}
}
