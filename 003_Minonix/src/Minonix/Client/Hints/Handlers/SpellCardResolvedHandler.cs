/*
 * Builds a target-selection hint for a spell by collecting every highlighted guardian unit on both
 * sides and pointing at a spot above each one. Left-side units are listed before right-side ones.
 * When none is highlighted the handler returns null and no hint is shown.
 */
using System.Collections.Generic;
using Minonix.Client.Battle;
using Minonix.Client.Battle.Type;
using Minonix.Client.Battle.Unit;
using Minonix.Client.Hints.Finger;
using Minonix.Client.Hints.Views;
using Motor.Shared.Enums;
using UnityEngine;

namespace Minonix.Client.Hints.Handlers
{
	public class SpellCardResolvedHandler : IHandler<SpellCardResolvedParams, SelectTargetHintView>
	{
		private readonly BattleGame _battleGame;
		private readonly IFingerController _finger;

		public SpellCardResolvedHandler(BattleGame battleGame, IFingerController finger)
		{
			_battleGame = battleGame;
			_finger = finger;
		}

		public SelectTargetHintView Handle(SpellCardResolvedParams parameters)
		{
			var leftAreaUnits = _battleGame.BattleField.GetUnits(UnitTargetType.Guardian, BattleFieldSide.Left);
			var rightAreaUnits = _battleGame.BattleField.GetUnits(UnitTargetType.Guardian, BattleFieldSide.Right);

			var allUnits = new List<IUnitController>();
			allUnits.AddRange(leftAreaUnits);
			allUnits.AddRange(rightAreaUnits);

			var list = new List<Vector3>();

			for (var i = 0; i < allUnits.Count; i++)
			{
				var unit = allUnits[i];

				// Highlighting decides which units count as targets, and units that are not
				// highlighted get no pointer.
				if (unit.View.IsHighlighted)
				{
					var position = GetUnitPointerPosition(unit);
					list.Add(position);
				}
			}

			if (list.Count <= 0)
			{
				return null;
			}

			var view = new SelectTargetHintView(_finger, parameters.SpellCard, list.ToArray());

			return view;
		}
		
		private Vector3 GetUnitPointerPosition(IUnitController unitController)
		{
			var pos = unitController.Transform.position;
			// Raised 1.4 units on y, so a unit at (2, 0, -1) gives (2, 1.4, -1).
			pos.y += 1.4f;

			return pos;
		}
	}
	
	public struct SpellCardResolvedParams
	{
		/// <summary>
		/// The spell being resolved, passed on to the hint view.
		/// </summary>
		public readonly SpellCard SpellCard;

		public SpellCardResolvedParams(SpellCard spellCard)
		{
			SpellCard = spellCard;
		}
	}
}
