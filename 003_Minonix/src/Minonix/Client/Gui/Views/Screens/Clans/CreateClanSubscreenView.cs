/*
 * Drives the clan-creation form, which has a name, a description, an entry-type picker, a
 * minimum-level picker and a badge, and sends the finished form to the clan service. OnApplyModel
 * refills the pickers and badge and can clear the text fields, while OnDisable saves the picker
 * indices so a later OnApplyModel with resetPrevInput false puts them back. Name input is filtered
 * per character and validated once trimmed at end of edit. The create button validates the name
 * again, checks gems, then calls ClanService.CreateClan and reports TRUE or FALSE to statistics.
 * Selecting the description switches to a compact layout on wide enough screens.
 */
using System;
using System.Linq;
using Core.Services.Domain;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.ClanBadges;
using Minonix.Client.Gui.Views.Popup;
using Minonix.Client.Gui.Views.Popup.NotEnoughResources;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using Minonix.Client.Gui.Widgets.Pickers;
using Minonix.Client.Market;
using Minonix.Client.Market.BuySuccessActions;
using Minonix.Client.Scripts.Core.Services;
using Minonix.Client.SmartLocalizationHelpers;
using Minonix.Client.Statistics.Events;
using Minonix.Client.Statistics.Signals;
using Minonix.Utils.Logger;
using JetBrains.Annotations;
using Motor.Model.Extensions;
using Motor.Protocol.Messages;
using Motor.Shared.Enums;
using SmartLocalization;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using InputField = UnityEngine.UI.InputField;
using LogType = Minonix.Core.Logger.LogType;

namespace Minonix.Client.Gui.Views.Screens.Clans
{
	public class CreateClanSubscreenView : View
	{
		private const float CompactModeMovableContentPosition = -6f;

		[SerializeField] [UsedImplicitly]
		private InputField _nameInputField;

		[SerializeField] [UsedImplicitly]
		private ClanNameCheckStatusView _nameCheckStatusView;

		[SerializeField] [UsedImplicitly]
		private tk2dUIItem _changeIconButton;

		[SerializeField] [UsedImplicitly]
		private InputField _descriptionInputField;

		[SerializeField] [UsedImplicitly]
		private TextPicker _entryPicker;

		[SerializeField] [UsedImplicitly]
		private TextPicker _minLvlPicker;

		[SerializeField] [UsedImplicitly]
		private tk2dUIItem _createButton;

		[SerializeField] [UsedImplicitly]
		private Text _creationPriceText;

		[SerializeField] [UsedImplicitly]
		private Transform _badgeContainer;

		[SerializeField] [UsedImplicitly]
		private CreateClanSubscreenLayoutSwitcher _layoutSwitcher;

		[SerializeField] [UsedImplicitly]
		private GameObject _closedClan;

		private BadgeView _badgeView;
		/// <summary>
		/// True from the first character typed in an edit session until OnEndEditName, so the
		/// status view is reset to Ok only once per session.
		/// </summary>
		private bool _nameEditStarted;
		private float _defaultMovableContentPosition;
		private EventTrigger.Entry _descriptionInputSelectTrigger;
		/// <summary>
		/// Picker indices saved in OnDisable and reapplied in OnApplyModel when resetPrevInput is
		/// false.
		/// </summary>
		private int _selectedEntryIndex;
		private int _selectedMinLvlIndex;

		/// <summary>
		/// Floor(66.666664) is 66, so the limit is 0.66; a 1080x1920 screen (0.5625) keeps the
		/// normal layout, while 1536x2048 (0.75) switches to compact.
		/// </summary>
		private readonly float _compactModeAspectLimit = Mathf.Floor(66.666664f)/100f;

		/// <summary>
		/// Picker index maps to an entry type through this order, and the picker labels are built
		/// from the same array, so labels and values stay aligned if it is reordered.
		/// </summary>
		private readonly ClanEntry[] _entryTypes = {
			ClanEntry.ByRequest,
			ClanEntry.Opened,
			ClanEntry.Closed
		};

		[Inject] public IApp App { get; set; }
		[Inject] public IViewManager ViewManager { get; set; }
		[Inject] public IBadgeFactory BadgeFactory { get; set; }
		[Inject] public ClansSingnals.OpenBadgeViewSignal OpenBadgeViewSignal { get; set; }
		[Inject] public ClansSingnals.OpenClansViewSignal OpenClansViewSignal { get; set; }
		[Inject] public ClansSingnals.OpenClansSignal OpenClansSignal { get; set; }
		[Inject] [UsedImplicitly] public IClanService ClanService { get; private set; }

		[Inject] [UsedImplicitly] public SendStatisticEventSignal SendStatisticEventSignal { get; private set; }


		/// <summary>
		/// When model is null the existing badge view is kept; when resetPrevInput is false the
		/// texts stay and the saved picker indices are reapplied after each picker's Init.
		/// </summary>
		public void OnApplyModel(Badge model, bool resetPrevInput)
		{
			if (resetPrevInput) {
				_nameInputField.text = string.Empty;
				_descriptionInputField.text = string.Empty;
			}

			_layoutSwitcher.SetCompactMode(false);

			if ( model != null ) {
				InitBadge(model);
			}

			// Clears any name error left from an earlier visit.
			_nameCheckStatusView.SetStatus(NamingExtensions.NameCheckStatus.Ok);

			string[] entriesNames = new string[_entryTypes.Length];
			for ( int i = 0; i < entriesNames.Length; i++ ) {
				// The label key ends with the enum name, e.g.
				// "window_clans_createTab_entryPicker_Opened".
				entriesNames[i] = LanguageManager.Instance.GetTextValueOrKeyname("window_clans_createTab_entryPicker_" + _entryTypes[i]);
			}
			_entryPicker.Init(entriesNames);
			if (!resetPrevInput) {
				_entryPicker.SelectedIndex = _selectedEntryIndex;
			}

			// Options run from 1 up to the player's current level, so level 5 gives "1".."5" and
			// index i means level i+1.
			int maxLvl = App.UserInfo.Progress.LevelInfo.Level;
			var items = Enumerable.Range(1, maxLvl).Select(lvl => lvl.ToString());
			_minLvlPicker.Init(items.ToArray());
			if (!resetPrevInput) {
				_minLvlPicker.SelectedIndex = _selectedMinLvlIndex;
			}

			// Players who cannot use clans see the closed-clan object instead of the create
			// button.
			if (App.UserInfo.IsCanUseClan) {
				_closedClan.SetActive(false);
				_createButton.gameObject.SetActive(true);
			}
			else {
				_closedClan.SetActive(true);
				_createButton.gameObject.SetActive(false);
			}
		}

		protected override void Start()
		{
			base.Start();

			// Length limits come from server clan settings and are applied once here.
			_nameInputField.characterLimit = App.Settings.ClanSettings.TitleMaxLength;
			_nameInputField.onValidateInput += OnValidateNameInput;
			_nameInputField.onEndEdit.AddListener(OnEndEditName);

			_descriptionInputField.characterLimit = App.Settings.ClanSettings.DescriptionMaxLength;
			_descriptionInputField.onEndEdit.AddListener(OnEndEditDescription);
			// An EventTrigger is added at runtime to get the Select event for the description
			// field, which drives the compact layout.
			EventTrigger inputEventTrigger = _descriptionInputField.gameObject.AddComponent<EventTrigger>();
			_descriptionInputSelectTrigger = new EventTrigger.Entry {
				eventID = EventTriggerType.Select,
			};
			_descriptionInputSelectTrigger.callback.AddListener(DescriptionInputSelectedHandler);
			inputEventTrigger.triggers.Add(_descriptionInputSelectTrigger);

			_createButton.OnClick += CreateButtonClickHandler;
			_changeIconButton.OnClick += ChangeBadgeButtonClickHandler;

			// The price text is set only once in Start and is not refreshed by OnApplyModel.
			_creationPriceText.text = App.Settings.ClanSettings.CreationCostInGems.ToString();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

			_nameInputField.onValidateInput -= OnValidateNameInput;
			_nameInputField.onEndEdit.RemoveListener(OnEndEditName);
			_descriptionInputField.onEndEdit.RemoveListener(OnEndEditDescription);
			_createButton.OnClick -= CreateButtonClickHandler;
			_changeIconButton.OnClick -= ChangeBadgeButtonClickHandler;
			// The entry is null if the view is destroyed before Start ran.
			if ( _descriptionInputSelectTrigger != null ) {
				_descriptionInputSelectTrigger.callback.RemoveListener(DescriptionInputSelectedHandler);
			}
		}

		#region [Mediation callbacks]

		[UsedImplicitly]
		private void OnDisable()
		{
			if ( _entryPicker != null ) {
				_selectedEntryIndex = _entryPicker.SelectedIndex;
			}
			if ( _minLvlPicker != null ) {
				_selectedMinLvlIndex = _minLvlPicker.SelectedIndex;
			}
		}

		#endregion

		/// <summary>
		/// Destroys the previous badge view first so the container holds a single badge, then
		/// centres the new one inside the container.
		/// </summary>
		private void InitBadge(Badge badge)
		{
			if (_badgeView != null) {
				Destroy(_badgeView.gameObject);
			}
			_badgeView = BadgeFactory.GetBadgeView(badge);
			_badgeView.transform.SetParent(_badgeContainer, false);
			_badgeView.transform.localPosition = Vector3.zero;
		}

		/// <summary>
		/// Runs for each typed character; returning '\0' makes the InputField drop a character that
		/// fails IsCorrectSymbol.
		/// </summary>
		private char OnValidateNameInput(string text, int charIndex, char addedChar)
		{
			if ( !_nameEditStarted ) {
				_nameCheckStatusView.SetStatus(NamingExtensions.NameCheckStatus.Ok);
				_nameEditStarted = true;
			}
			if ( !addedChar.IsCorrectSymbol() ) {
				addedChar = '\0';
			}
			return addedChar;
		}

		private void OnEndEditName(string clanName)
		{
			clanName = clanName.Trim();
			// Writes the trimmed name back, so "  Wolves " shows as "Wolves" before validation.
			_nameInputField.text = clanName;
			_nameEditStarted = false;
			CheckName(clanName);
		}

		private void OnEndEditDescription(string text)
		{
			_layoutSwitcher.SetCompactMode(false);
		}

		/// <summary>
		/// Validates against the settings' min and max title length, shows the resulting status and
		/// returns whether the name passed.
		/// </summary>
		private bool CheckName(string clanName)
		{
			int minLength = App.Settings.ClanSettings.TitleMinLength;
			int maxLength = App.Settings.ClanSettings.TitleMaxLength;
			NamingExtensions.NameCheckStatus status;
			bool result = clanName.IsCorrectName(minLength, maxLength, out status);
			_nameCheckStatusView.SetStatus(status);
			return result;
		}

		/// <summary>
		/// Runs in order: name check, gem check, server request; e.g. 40 gems against a cost of 50
		/// sends a FALSE statistic, opens the not-enough-gems popup and sends no request.
		/// </summary>
		private void CreateButtonClickHandler()
		{
			bool passed = CheckName(_nameInputField.text);
			if ( !passed ) {
				return;
			}

			int availableGems = App.UserInfo.Wallet.GetCurrencyValue(CurrencyType.Gems);
			int requiredGems = App.Settings.ClanSettings.CreationCostInGems;

			if ( availableGems < requiredGems ) {
				SendStatisticEventSignal.Dispatch(StatisticsEventType.ClanClickCreate, "FALSE");
				var popupVo = new NotEnoughResourcesVO {
					Type = NotEnoughResourcesType.Gems,
					NotEnoughResourcesActionType = NotEnoughResourcesActionType.CreateClan,
				};
				ViewManager.AddView("NotEnoughResourcesPopup", popupVo);
				return;
			}

			var clanSettings = new global::Core.Services.Domain.ClanSettings {
				// Uses the field text, which OnEndEditName has already trimmed.
				Title = _nameInputField.text,
				Description = _descriptionInputField.text,
				EntryType = _entryTypes[_entryPicker.SelectedIndex],
				MinEntryLevel = _minLvlPicker.SelectedIndex + 1,
				Logo = _badgeView.Badge.GetClanLogoInfo()
			};

			// Both failure paths report FALSE; a taken title is shown on the status view, and
			// every other reason is only logged.
			ClanService.CreateClan(clanSettings, OnClanCreated,
				delegate(CreateClanFail.FailedReason reason) {
					SendStatisticEventSignal.Dispatch(StatisticsEventType.ClanClickCreate, "FALSE");

					if ( reason == CreateClanFail.FailedReason.TitleAlreadyUsed ) {
						_nameCheckStatusView.SetAlreadyInUseStatus();
					}
					else {
						LogService.Error(this, LogType.Clans, "unexpected error: {0}", reason);
					}
				});

		}

		private void ChangeBadgeButtonClickHandler()
		{
			// The callback reopens the Create tab with the chosen badge and ResetPrevInput false,
			// so typed texts and picker indices saved by OnDisable survive the trip to the badge
			// screen.
			var screenModel = new ClanBadgeScreenModel(_badgeView.Badge, delegate (Badge badge) {
				OpenClansViewSignal.Dispatch(new ClansScreenViewModel {
						ClanScreenTabType = ClanScreenTabType.Create,
						ClanBadge = badge, ResetPrevInput = false
					});
				}, false);

			OpenBadgeViewSignal.Dispatch(screenModel);
		}

		private void OnClanCreated(Motor.Shared.ObjectId clanId)
		{
			SendStatisticEventSignal.Dispatch(StatisticsEventType.ClanClickCreate, "TRUE");
			OpenClansSignal.Dispatch();
		}

		private void DescriptionInputSelectedHandler(BaseEventData eventData)
		{
			// The cast avoids integer division, which would make 1080/1920 equal 0.
			float aspect = (float)Screen.width / Screen.height;
			if ( aspect >= _compactModeAspectLimit ) {
				_layoutSwitcher.SetCompactMode(true);
			}
		}
	}
}
