/*
 * Holds the guardian and the chosen update type for the upgrade/evolve screen. It exposes the
 * signals that the mediator forwards to the data service. The update type picks tab 0 (upgrade) or
 * tab 1 (evolve) when the view is enabled or when GoTo is called, and disabling clears the
 * selection. The view also shows or hides the window frame on load and unload, and wraps the
 * block-screen overlay and the back button for the tab views.
 */
using System;
using Minonix.Client.Common.Models;
using Minonix.Client.Gui.Widgets;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.New;
using Motor.Model;
using Motor.Shared;
using Scripts.Common;
using strange.extensions.signal.impl;
using System.Collections.Generic;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Screens
{
	public class UpgradeEvolveScreenView : ScreenBase
	{
		public Signal DoUpgradeSignal = new Signal();
		public Signal DoEvolveSignal = new Signal();
	    internal Signal<Action<Motor.Protocol.Messages.GetUnitUpgradeInfoSuccess>> GetNextUpgradeSignal = new Signal<Action<Motor.Protocol.Messages.GetUnitUpgradeInfoSuccess>>();
		internal Signal<int, int, Action<GameUnit>> UpgradeUnitSignal = new Signal<int, int, Action<GameUnit>>();
		internal Signal<Action<Motor.Protocol.Messages.GetUnitUpgradeInfoSuccess>> GetDataForEvolve = new Signal<Action<Motor.Protocol.Messages.GetUnitUpgradeInfoSuccess>>();
		internal Signal<List<EvolveArtifact>, Action<GameUnit>> EvolveUnitSignal = new Signal<List<EvolveArtifact>, Action<GameUnit>>();
		internal Signal<Action<GameUnit>> EvolveTutorialUnitSignal = new Signal<Action<GameUnit>>();

		[SerializeField] private tk2dUIToggleButtonGroup _toggleButtonGroup;
		[SerializeField] private BlockScreen _blockScreen;
		[SerializeField] private tk2dUIItem _backButton;

		private UpdateType _updateType;

		public bool Inited { get; set; }
		
		public Action OnInit { get; set; }

		/// <summary>
		/// Setting the guardian also caches its Id, so the value must not be null or the setter
		/// throws.
		/// </summary>
		public GameUnit Guardian
		{
			get { return _guardian; }
			set
			{
				_guardian = value;
				_guardianId = _guardian.Id;
			}
		}

		public ObjectId GuardianId
		{
			get
			{
				// Lazily fills an empty id from the guardian. This needs _guardian to be set
				// whenever no id was assigned directly.
				if (_guardianId == ObjectId.Empty)
				{
					_guardianId = _guardian.Id;
				}
				return _guardianId;
			}
			set
			{
				// Only use when _guardian==null for example when we don't have Guardian data (when use it from message for example)
				_guardianId = value;
			}
		
		}
		
		/// <summary>
		/// Joins the id text with the level, for example an id string followed by 5 gives "…5".
		/// UpgradeScreen keys its cache on this, so an upgraded guardian gets a fresh key.
		/// </summary>
		public string GuardianIdWithLevel
		{
			get
			{
				return GuardianId.ToString() + _guardian.Level;
			}
		}
		
		private GameUnit _guardian { get; set; }

		private ObjectId _guardianId { get; set; }

		public tk2dUIItem BackButton
		{
			get { return _backButton; }
		}

		public void Initialize(GameUnit unit, UpdateType type)
		{
			Guardian = unit;
			_updateType = type;
		}

		public override string GetTitle()
		{
			return "UPGRADE_EVOLVE";
		}

		public override void OnLoad(Action onComplete = null)
		{
			WindowView.Instance.Show(true);
			base.OnLoad(onComplete);
		}

		public override void OnUnload(Action onComplete = null)
		{
			base.OnUnload(onComplete);
			WindowView.Instance.Hide();
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			// Any other UpdateType leaves the current tab selection untouched.
			switch (_updateType)
			{
				case UpdateType.Upgrade:
					_toggleButtonGroup.SelectedIndex = 0;
					break;
				case UpdateType.Evolve:
					_toggleButtonGroup.SelectedIndex = 1;
					break;
			}
		}

		internal void GoTo(UpdateType updateType)
		{
			// Stores the type as well, so a later OnEnable reselects the same tab.
			_updateType = updateType;
			switch (_updateType)
			{
				case UpdateType.Upgrade:
					_toggleButtonGroup.SelectedIndex = 0;
					break;
				case UpdateType.Evolve:
					_toggleButtonGroup.SelectedIndex = 1;
					break;
			}
		}

		protected override void OnDisable()
		{
			base.OnDisable();
			// -1 leaves no tab selected after disable; OnEnable picks the tab again.
			_toggleButtonGroup.SelectedIndex = -1;
		}

		public void SetBlockScreen(float grayValue = 0.1f)
		{
			_blockScreen.SetBlock(grayValue, 0.2f);
		}


		public void HideBlockScreen()
		{
			_blockScreen.SetBlock(0, 0.2f);
		}

		public BlockScreen BlockScreen
		{
			get { return _blockScreen; }
		}

		protected override void EventControllerOnAndroidBackClick(bool flag)
		{
			// Android back goes through the back button's own click, so its listeners run,
			// including UpgradeScreen's BackButtonOnClick during an upgrade.
			_backButton.SimulateClick();
		}
	}
}
