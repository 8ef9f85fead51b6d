/*
 * Represents one entry on the log tape. Applying an event stores the model and picks an icon by
 * the model's type and an outline by its side. MoveDown tweens the entry to the row below a given
 * position, and ChangePosition places it at once after stopping any tween.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Battle.BattleLog.Events.Models;
using Minonix.Client.Battle.Type;
using JetBrains.Annotations;
using UnityEngine;

namespace Minonix.Client.Battle.BattleLog.Tape
{
	public class TapeItem : MonoBehaviour
	{
		public const	float							Height = 1.2f;

		private	const	float							MoveTime = 0.5f;

		private const	string							PlayerOutline = "icon_player";
		private	const	string							OpponentOutline = "icon_enemy";

		[UsedImplicitly, SerializeField]
		private			tk2dSprite						_sprite;
		[UsedImplicitly, SerializeField]
		private			tk2dSprite						_outline;

		public			BaseEventModel					EventModel { get; private set; }

		private readonly Dictionary<System.Type, string>	_icons;

						TapeItem()
						{
							// Lookup uses the exact runtime type, so a model of any other type,
							// including a subclass, leaves the current sprite unchanged.
							_icons = new Dictionary<System.Type, string>()
							{
								{typeof(SpellResolvedEventModel), "icon_effect"},
								{typeof(UnitResolvedEventModel), "icon_card"},
								{typeof(SkillResolvedEventModel), "icon_effect"},
								{typeof(MatchEventModel), "icon_mana"}
							};
						}
		
		public void		ApplyEvent(BaseEventModel eventModel)
		{
			EventModel = eventModel;

			string icon = string.Empty;
			if (_icons.TryGetValue(eventModel.GetType(), out icon))
				_sprite.SetSprite(icon);

			// Only the right side gets the opponent outline; every other side gets the player
			// outline.
			_outline.SetSprite(eventModel.Side == BattleFieldSide.Right ? OpponentOutline : PlayerOutline);
		}

		public void		MoveDown(int currentPosition)
		{
			Go.killAllTweensWithTarget(transform);

			// The target row is y = −(n+1)·Height. For example, position 0 moves to −1.2 and
			// position 2 moves to −3.6. Running tweens on the transform are killed first so they
			// do not compete with the new one.
			float localPositionY = (currentPosition + 1) * -Height;
			Vector3 future = new Vector3(transform.localPosition.x, localPositionY, transform.localPosition.z);
			
			Go.to(transform, MoveTime, new GoTweenConfig().localPosition(future, false));
		}

		public void		ChangePosition(Vector3 position)
		{
			Go.killAllTweensWithTarget(transform);
			transform.localPosition = position;
		}
	}
}
