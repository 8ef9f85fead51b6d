/*
 * Runs the battle top bar. It exposes the coin and guardian counters, the deck count and the
 * colour-damage button, shifts buttons by App.Instance.BattleShift.x for layout, and raises
 * OnPauseClick(true) when pause is pressed. Start resets the counters, and in Pvp and PvpAi
 * battles it hides the pause button instead of wiring it.
 */
namespace Minonix.Client.Battle
{
	using System;
	using Minonix.Client.Core;
	using Minonix.Client.Core.Singleton;
	using Minonix.Client.Common;
	using Minonix.Client.Battle.Domain;
	using JetBrains.Annotations;
	using UnityEngine;
	using Minonix.Client.Gui.Services;
	using Minonix.Client.Gui.Views.Popup.ColorDamagesPopup;

	[AddComponentMenu("Minonix/Battle/Top Panel")]
	public class TopPanel : MonoBehaviour
	{
		public event Action<bool> OnPauseClick; 

		[SerializeField, UsedImplicitly] private tk2dUIItem _pauseButton;
		[SerializeField, UsedImplicitly] private tk2dUIItem _battleChatButton;
		[SerializeField, UsedImplicitly] private DynamicUGuiText _deckText;
		[SerializeField, UsedImplicitly] private DynamicUGuiText _coinsText;
		[SerializeField, UsedImplicitly] private DynamicUGuiText _guardiansText;
		[SerializeField, UsedImplicitly] private tk2dUIItem _colorDamageButton;
		[SerializeField, UsedImplicitly] private Transform _clanBossChatBtnPosition;

		public int Coins
		{
			get { return _coinsText.Value; }
			set { _coinsText.Value = value; }
		}

		public int Guardians
		{
			get { return _guardiansText.Value; }
			set { _guardiansText.Value = value; }
		}

		public GameObject ColorDamageButton
		{
			get { return _colorDamageButton.gameObject; }
		}

		public void ProcessLayout()
		{
			var updatePos = new Vector3(App.Instance.BattleShift.x, 0, 0);
			// The pause button moves left by the shift while the colour-damage button moves right.
			// Both moves are relative, so calling ProcessLayout twice doubles them.
			_pauseButton.transform.position -= updatePos;

			SetChatButtonPosition();

			_colorDamageButton.transform.position += updatePos;
		}

		public void SetChatButtonPosition()
		{
			var updatePos = new Vector3(App.Instance.BattleShift.x, 0, 0);
			// Clan boss battles place the chat button absolutely, at the anchor minus the shift.
			// Other battles move it relative to where it already is.
			if (App.Instance.BattleSettings.BattleType == BattleType.ClanBoss)
			{
				_battleChatButton.transform.position = _clanBossChatBtnPosition.position - updatePos;
			}
			else
			{
				_battleChatButton.transform.position += updatePos;
			}
		}

		public void SetDeckCardsCount(int current, int total)
		{
			// With current 12 and total 30, the postfix becomes "/30" and the value 12.
			_deckText.Postfix = "/" + total;
			_deckText.Value = current;
		}

		[UsedImplicitly]
		private void Start()
		{
			_colorDamageButton.OnClick += ColorDamageButtonOnOnClick;
			_deckText.Postfix = "/0";
			_deckText.Clear(0, false);
			_coinsText.Clear(0, false);
			_guardiansText.Clear(0, false);

			if (App.Instance.BattleSettings.BattleType == BattleType.Pvp ||
			    App.Instance.BattleSettings.BattleType == BattleType.PvpAi)
			{
				_pauseButton.gameObject.SetActive(false);
			}
			else
			{
				_pauseButton.OnClick += PauseButtonOnClick;
			}
		}

		private void ColorDamageButtonOnOnClick()
		{
			MonoSingleton<ViewManager>.Instance.AddView("ColorDamagesPopup", new ColorDamagesPopupVo());
		}

		[UsedImplicitly]
		private void OnDestroy()
		{
			// Removing a handler that was never added does nothing in C#, so this needs no
			// battle-type check even though Pvp battles never subscribed the pause handler.
			_pauseButton.OnClick -= PauseButtonOnClick;
			_colorDamageButton.OnClick -= ColorDamageButtonOnOnClick;
		}

		private void PauseButtonOnClick()
		{
			if (OnPauseClick != null)
			{
				OnPauseClick(true);
			}
		}
	}
}
