/*
 * A serializable settings block holds a card's localized name text and image renderer, both
 * assigned in the Unity inspector. BaseCardView exposes it read-only.
 */
using JetBrains.Annotations;
using SmartLocalization.Editor;
using UnityEngine;

namespace Minonix.Client.Battle.BattleLog.Events.Views.Cards
{
	[System.Serializable]
	public class BaseCardSettings
	{
		[SerializeField]
		[UsedImplicitly]
		private LocalizedText _name;

		[SerializeField]
		[UsedImplicitly]
		private Renderer _image;

		public LocalizedText Name
		{
			get
			{
				return _name;
			}
		}

		public Renderer Image
		{
			get
			{
				return _image;
			}
		}
	}

	public class BaseCardView : MonoBehaviour
	{
		/// <summary>
		/// Nested serialized block, so every card view subclass gets the same name and image slots
		/// in the inspector.
		/// </summary>
		[SerializeField]
		[UsedImplicitly]
		private BaseCardSettings _baseCardSettings;

		public BaseCardSettings BaseCardSettings
		{
			get
			{
				return _baseCardSettings;
			}
		}
	} 
}
