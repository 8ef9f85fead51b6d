/*
 * Popup telling the player they lack gems, coins or guardians. Initialize reads the type from the
 * value object and sets a matching icon, title and description; missing data or other types leave
 * the prefab's defaults. The yes button dispatches ButtonClickSignal with the champion, which is
 * set only in the guardians case and stays null otherwise. In debug mode the button just closes
 * the popup.
 */
using Minonix.Client.Common.Models;
using SmartLocalization.Editor;
using strange.extensions.signal.impl;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Popup.NotEnoughResources
{
	public class NotEnoughResourcesPopup : BasePopup
	{
		[SerializeField]
		private tk2dSprite _imageItem;

		[SerializeField]
		private tk2dUIItem _yesButton;

		[SerializeField]
		private LocalizedText _headerText;

		[SerializeField]
		private LocalizedText _descText;

		private GameChampion _champion;

		private Signal<GameChampion> _buttonClickSignal = new Signal<GameChampion>();

		public NotEnoughResourcesVO Data
		{
			// Null when the value object is not a NotEnoughResourcesVO, which Initialize checks
			// before switching on the type.
			get { return ValueObject as NotEnoughResourcesVO; }
		}

		public Signal<GameChampion> ButtonClickSignal
		{
			get { return _buttonClickSignal; }
			set { _buttonClickSignal = value; }
		}

		public override void Initialize()
		{
			base.Initialize();

			if(Data != null)
			{
				switch (Data.Type)
				{
					case NotEnoughResourcesType.Guardians:
						SetGuardian(Data.GameChampion);
						break;
					case NotEnoughResourcesType.Gems:
						SetGems();
						break;
					case NotEnoughResourcesType.Coins:
						SetCoin();
						break;
				}
			}

		}

		protected override void OnEnable()
		{
			base.OnEnable();
			_yesButton.OnClick += CollectionButtonClickHandler;
		}

		protected override void OnDisable()
		{
			base.OnDisable();
			_yesButton.OnClick -= CollectionButtonClickHandler;
		}

		private void SetGems()
		{
			_imageItem.SetSprite("icon_gems2");
		    _headerText.UpdateValue(LocalizedTextKey.NotEnoughGemsTitle);
			_descText.UpdateValue(LocalizedTextKey.NotEnoughResourcesGemsDesc);
		}

		private void SetGuardian(GameChampion champion)
		{
			// Kept so the yes button can pass the champion along with its signal.
			_champion = champion;
			_imageItem.SetSprite("icon_not_enough_guard");
			_headerText.UpdateValue(LocalizedTextKey.NotEnoughGuardiansTitle);
			_descText.UpdateValue(LocalizedTextKey.NotEnoughResourcesGuardiansDesc);
		}

		private void SetCoin()
		{
			_imageItem.SetSprite("icon_coins3");
			_headerText.UpdateValue(LocalizedTextKey.NotEnoughCoinsTitle);
			_descText.UpdateValue(LocalizedTextKey.NotEnoughResourcesCoinsDesc);
		}

		private void CollectionButtonClickHandler()
		{
			// Debug popups close without notifying the mediator.
			if (ValueObject.IsDebug)
			{
				Close();
				return;
			}
			ButtonClickSignal.Dispatch(_champion);
		}

	}
}
