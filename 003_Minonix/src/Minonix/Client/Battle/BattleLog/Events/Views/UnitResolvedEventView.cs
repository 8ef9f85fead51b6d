/*
 * Shows the guardian card of a unit-resolved log event. The card view is created from the prefab
 * on the first Init and reused afterwards: Hide deactivates it, and the next Init reactivates it
 * and loads the new unit.
 */
using Minonix.Client.Battle.BattleLog.Events.Models;
using Minonix.Client.Gui.Views.New;
using JetBrains.Annotations;
using UnityEngine;

namespace Minonix.Client.Battle.BattleLog.Events.Views
{
	public class UnitResolvedEventView : BaseEventView<UnitResolvedEventModel>
	{
		[UsedImplicitly, SerializeField]
		private GuardianCardView _guardianCardPrefab;

		[UsedImplicitly, SerializeField]
		private Transform _unitPosition;

		private GuardianCardView _guardianCardView;

		public override void Init(UnitResolvedEventModel eventModel)
		{
			base.Init(eventModel);

			if(_guardianCardView == null)
			{
				_guardianCardView = Instantiate(_guardianCardPrefab);
				// The card is parented under the content, then moved to the world position of the
				// marker.
				_guardianCardView.transform.parent = Content.transform;
				_guardianCardView.transform.position = _unitPosition.position;
			}
			else
			{
				_guardianCardView.gameObject.SetActive(true);
			}

			_guardianCardView.Init(eventModel.UnitCard.GameCard.Unit);
		}

		public override void Hide(bool force)
		{
			base.Hide(force);

			_guardianCardView.gameObject.SetActive(false);
		}
	}
}
