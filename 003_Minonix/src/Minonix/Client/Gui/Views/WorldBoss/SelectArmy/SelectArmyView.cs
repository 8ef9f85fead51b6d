/*
 * Army selection screen for a world boss fight: a champion carousel above a scrolling list of
 * guardian and spell cards laid out three per line. OnApplyModel subscribes to the model's
 * OnDataChanged, rebuilds the carousel and the lines, and sizes the scroll area. Each data change
 * then re-sorts the model, redraws every line, refreshes the start button and the selected count,
 * and bumps a change counter. That counter is sent as a statistic when Start is pressed, and it is
 * reset on Start, Back and destroy.
 */
using System.Collections.Generic;
using Minonix.Client.Gui.Core.tk2d;
using Minonix.Client.Gui.Views.Screens;
using Minonix.Client.Gui.Views.WorldBoss.SelectArmy.Domain;
using Minonix.Client.Statistics.Events;
using Minonix.Client.Statistics.Signals;
using JetBrains.Annotations;
using SmartLocalization;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.WorldBoss.SelectArmy
{
	public sealed class SelectArmyView : SubView<SelectArmyData>
	{
		private const int ItemsInLine = 3;

		private ISelectArmyFactory _factory;

		private readonly Signal _backSignal = new Signal();
		private readonly Signal<SelectArmyData> _startSignal = new Signal<SelectArmyData>();

		[Inject]
		public SendStatisticEventSignal SendStatisticEventSignal { get; set; }

		public Signal BackSignal
		{
			get { return _backSignal; }
		}

		public Signal<SelectArmyData> StartSignal
		{
			get { return _startSignal; }
		}

		[SerializeField, UsedImplicitly]
		private tk2dUIItem _backButton;

		[SerializeField, UsedImplicitly]
		private DisableableButton _startButton;

		[SerializeField, UsedImplicitly]
		private ChampionSelector _championSelector;

		[SerializeField, UsedImplicitly]
		private tk2dUIScrollableArea _armyScrollableArea;

		[SerializeField, UsedImplicitly]
		private Text _selectedArmyCountText;

		private List<SelectArmyLine> _lines;

		/// <summary>
		/// Army items are split into rows of three, rounding up: 7 items give 3 lines.
		/// </summary>
		private int LineCount
		{
			get { return _model != null ? Mathf.CeilToInt(_model.Army.Count / (float)ItemsInLine) : 0; }
		}

		private SelectArmyData _model;
		private int _chagesArmyCounter;

		/// <summary>
		/// Requires a model. Each line is refilled from the sorted Army list, so the cards follow
		/// the model's sort order.
		/// </summary>
		public void UpdateArmyInfo()
		{
			_model.Sort();

			for (int i = 0; i < LineCount; i++)
			{
				_lines[i].ApplyData(GetLineItems(i));
			}

			_startButton.SetEnabled(_model.AttackAvailable());
			UpdateSelectedText();
		}

		protected override void Awake()
		{
			base.Awake();
			_factory = new SelectArmyFactory();
			_lines = new List<SelectArmyLine>();
		}

		protected override void OnApplyModel(SelectArmyData model)
		{
			base.OnApplyModel(model);
			// Unsubscribes from the previous model first, so that only the current model drives
			// updates.
			Clear();

			_model = model;
			_model.OnDataChanged += OnDataChanged;

			_championSelector.Initialize(_factory, model.Champions);

			// Old lines are cleared and destroyed before new ones are built for the new army size.
			while (_lines.Count > 0)
			{
				_lines[0].Clear();
				Destroy(_lines[0].gameObject);
				_lines.RemoveAt(0);
			}

			for (int i = 0; i < LineCount; i++)
			{
				var line = CreateLine(i);
				line.Initialize(_factory);
				_lines.Add(line);
			}

			// The scroll length is 1.7 units per line, matching the line spacing used in
			// CreateLine.
			_armyScrollableArea.ContentLength = (1.7f) * LineCount;
			UpdateArmyInfo();
		}

		protected override void OnDestroy()
		{
			_chagesArmyCounter = 0;
			Clear();
			base.OnDestroy();
		}

		[UsedImplicitly]
		private void OnEnable()
		{
			_backButton.OnClick += OnBack;
			_startButton.UiItem.OnClick += OnStart;
		}

		[UsedImplicitly]
		private void OnDisable()
		{
			_backButton.OnClick -= OnBack;
			_startButton.UiItem.OnClick -= OnStart;
		}

		private void Clear()
		{
			if (_model != null)
			{
				_model.OnDataChanged -= OnDataChanged;
			}
		}

		private void OnBack()
		{
			_chagesArmyCounter = 0;
			_backSignal.Dispatch();
		}

		private void OnStart()
		{
			SendStatisticEventSignal.Dispatch(StatisticsEventType.DevWorldBossChangeArmy, _chagesArmyCounter);
			_chagesArmyCounter = 0;

			_startSignal.Dispatch(_model);
		}

		private void UpdateSelectedText()
		{
			string selectedString = LanguageManager.Instance.GetTextValue("GuardianSelected");
			string resultString = string.Format("{0} {1}/{2}", selectedString, _model.SelectedArmyCount, _model.MaxSelectedCount);
			_selectedArmyCountText.text = resultString;
		}

		private void OnDataChanged(SelectArmyData data)
		{
			_chagesArmyCounter ++;
			UpdateArmyInfo();
		}

		private SelectArmyLine CreateLine(int index)
		{
			var go = new GameObject("SelectArmyLine");
			go.transform.parent = _armyScrollableArea.contentContainer.transform;
			// Lines sit 1.7 units apart below a 0.6 offset, so index 2 is at y = -4.0.
			go.transform.localPosition = Vector3.down * (0.6f + (1.7f * index));

			var line = go.AddComponent<SelectArmyLine>();
			return line;
		}

		private List<SelectArmyItemData> GetLineItems(int line)
		{
			var startIndex = ItemsInLine * line;
			var lineItems = new List<SelectArmyItemData>();

			for (int i = 0; i < ItemsInLine; i++)
			{
				if (startIndex + i >= _model.Army.Count)
					break;

				lineItems.Add(_model.Army[startIndex + i]);
			}

			return lineItems;
		}
	}
}
