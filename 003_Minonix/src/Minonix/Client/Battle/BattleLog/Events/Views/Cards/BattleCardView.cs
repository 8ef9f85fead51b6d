/*
 * Adds battle-specific inspector references to the base card view: a mana sprite, left and right
 * card and ornament sprites, and a mana-cost text. The settings only expose serialized fields
 * read-only; nothing here assigns or updates them at runtime.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Minonix.Client.Battle.BattleLog.Events.Views.Cards
{
	[System.Serializable]
	public class BattleCardSettings
	{
		[SerializeField]
		[UsedImplicitly]
		private tk2dBaseSprite _manaSprite;

		[SerializeField]
		[UsedImplicitly]
		private tk2dBaseSprite _cardLeft;

		[SerializeField]
		[UsedImplicitly]
		private tk2dBaseSprite _cardRight;

		[SerializeField]
		[UsedImplicitly]
		private tk2dBaseSprite _ornamentLeft;

		[SerializeField]
		[UsedImplicitly]
		private tk2dBaseSprite _ornamentRight;

		/// <summary>
		/// Mana cost is a Unity UI Text, while the other parts are tk2d sprites.
		/// </summary>
		[SerializeField]
		[UsedImplicitly]
		private UnityEngine.UI.Text _manaCost;

		public tk2dBaseSprite ManaSprite
		{
			get
			{
				return _manaSprite;
			}
		}

		public tk2dBaseSprite CardLeft
		{
			get
			{
				return _cardLeft;
			}
		}

		public tk2dBaseSprite CardRight
		{
			get
			{
				return _cardRight;
			}
		}

		public tk2dBaseSprite OrnamentLeft
		{
			get
			{
				return _ornamentLeft;
			}
		}

		public tk2dBaseSprite OrnamentRight
		{
			get
			{
				return _ornamentRight;
			}
		}

		public UnityEngine.UI.Text ManaCost
		{
			get
			{
				return _manaCost;
			}
		}
	}

	public class BattleCardView : BaseCardView
	{
		[SerializeField]
		[UsedImplicitly]
		private BattleCardSettings _battleCardSettings;

		/// <summary>
		/// Protected, so only subclasses reach these parts, unlike BaseCardSettings, which is
		/// public.
		/// </summary>
		protected BattleCardSettings BattleCardSettings
		{
			get
			{
				return _battleCardSettings;
			}
		}
	}
}
