/*
 * Turns battle events from the event system into log event models and queues them on a tape
 * controller. Each handler builds a model from its arguments and calls AddEvent. When the tape
 * later asks to show or hide an entry, Show and Hide switch the single active view. When the event
 * system raises Destroying, every subscription is removed and the tape controller is disposed.
 */
using System.Collections.Generic;
using System.Linq;
using Minonix.Client.Battle.BattleLog.Events.Models;
using Minonix.Client.Battle.BattleLog.Events.Views;
using Minonix.Client.Battle.BattleLog.Tape;
using Minonix.Client.Battle.Type;
using Minonix.Client.Battle.Unit;
using Minonix.Client.Common.Models;
using Motor.Model;
using Motor.Shared.Enums;
using EffectType = Minonix.Client.Battle.BattleLog.Events.Models.EffectType;

namespace Minonix.Client.Battle.BattleLog
{
	public class LogManager
	{
		private readonly EventSystem _eventSystem;
		private readonly EventViewFactory _viewFactory;
		private readonly TapeController _tapeController;

		/// <summary>
		/// Holds the view currently shown. It is null at start and after a non-forced Hide.
		/// </summary>
		private IEventView _activeView;

		public LogManager(EventSystem eventSystem, EventViewFactory viewFactory)
		{
			_eventSystem = eventSystem;
			_viewFactory = viewFactory;
			_eventSystem.SwapStarted += OnSwapStarted;
			_eventSystem.ManaChanged += OnManaChanged;
			_eventSystem.UnitCardResolved += OnUnitCardResolved;
			_eventSystem.SpellCardResolved += OnSpellCardResolved;
			_eventSystem.SkillResolved += OnSkillResolved;
			_eventSystem.CardCreatedBySpell += OnCardCreatedBySpell;
			_eventSystem.CardCreatedBySkill += OnCardCreatedBySkill;
			_eventSystem.Destroying += OnDestroying;

			_tapeController = new TapeController();

			_tapeController.ShowLogEvent += Show;
			_tapeController.HideLogEvent += Hide;
		}

		/// <summary>
		/// The flag passed to the view tells whether a view was active before. TapeController calls
		/// Hide(true) right before Show, and a forced hide keeps _activeView. So switching between
		/// entries passes true, while the first show after a non-forced hide passes false.
		/// </summary>
		private void Show(BaseEventModel eventModel)
		{
			var view = _viewFactory.GetView(eventModel);

			if(_activeView != null)
				view.Show(true);
			else
				view.Show(false);

			_activeView = view;
		}

		/// <summary>
		/// A forced hide hides the view but keeps the reference, so the following Show knows it
		/// replaces a view. A non-forced hide clears the reference.
		/// </summary>
		private void Hide(bool force)
		{
			if(_activeView != null)
				_activeView.Hide(force);

			if(!force)
				_activeView = null;
		}

		private void OnSwapStarted(BattleFieldSide battleFieldSide)
		{
		}

		private void OnManaChanged(BattleFieldSide battleFieldSide, KeyValuePair<ColorType, int>[] manaInfo)
		{
			var model = new MatchEventModel(battleFieldSide, manaInfo);
			_tapeController.AddEvent(model);
		}

		private void OnUnitCardResolved(BattleFieldSide battleFieldSide, UnitCard unitCard)
		{
			var model = new UnitResolvedEventModel(battleFieldSide, unitCard);
			_tapeController.AddEvent(model);
		}

		private void OnSpellCardResolved(BattleFieldSide battleFieldSide, SpellCard spellCard, List<IUnitModel> targetUnits)
		{
			GameChampion[] champions;
			GameUnit[] guardians;
			ConvertTargets(targetUnits, out champions, out guardians);
			var model = new SpellResolvedEventModel(battleFieldSide, spellCard.GameCard.Spell, champions, guardians, null, EffectType.Common);
			_tapeController.AddEvent(model);
		}

		private void OnSkillResolved(BattleFieldSide battleFieldSide, IUnitModel skillHolder, Skill skill, List<IUnitModel> targetUnits)
		{
			GameChampion[] champions;
			GameUnit[] guardians;
			ConvertTargets(targetUnits, out champions, out guardians);

			SkillResolvedEventModel model;
			// Leaders are logged with their GameChampion and other holders with their GameUnit,
			// which selects the matching model constructor.
			if(skillHolder.IsLeader)
				model = new SkillResolvedEventModel(battleFieldSide, skill, skillHolder.GameChampion, champions, guardians, null, EffectType.Common);
			else
				model = new SkillResolvedEventModel(battleFieldSide, skill, skillHolder.GameUnit, champions, guardians, null, EffectType.Common);
			_tapeController.AddEvent(model);
		}

		private void OnCardCreatedBySpell(BattleFieldSide battleFieldSide, GameSpell spell, GameUnit createdGuardian, GameSpell createdSpell)
		{
			// A missing created card gives a null array rather than an empty one.
			var guardians = createdGuardian != null ? new[] {createdGuardian} : null;
			var spells = createdSpell != null ? new[] {createdSpell} : null;
			var model = new SpellResolvedEventModel(battleFieldSide, spell, null, guardians, spells, EffectType.CreateCard);
			_tapeController.AddEvent(model);
		}

		private void OnCardCreatedBySkill(BattleFieldSide side, IUnitModel skillHolder, Skill actingSkill, GameUnit createdGuardian, GameSpell createdSpell)
		{
			var guardians = createdGuardian != null ? new[] {createdGuardian} : null;
			var spells = createdSpell != null ? new[] {createdSpell} : null;
			SkillResolvedEventModel model;
			if(skillHolder.IsLeader)
				model = new SkillResolvedEventModel(side, actingSkill, skillHolder.GameChampion, null, guardians, spells, EffectType.CreateCard);
			else
				model = new SkillResolvedEventModel(side, actingSkill, skillHolder.GameUnit, null, guardians, spells, EffectType.CreateCard);
			_tapeController.AddEvent(model);
		}

		/// <summary>
		/// Splits targets by IsLeader, keeping input order: leaders give their GameChampion and the
		/// others give their GameUnit. Example: [leader A, unit B, leader C] gives champions [A, C]
		/// and guardians [B].
		/// </summary>
		private void ConvertTargets(List<IUnitModel> targetUnits, out GameChampion[] champions, out GameUnit[] guardians)
		{
			champions = targetUnits.Where(unitModel => unitModel.IsLeader).Select(unitModel => unitModel.GameChampion).ToArray();
			guardians = targetUnits.Where(unitModel => !unitModel.IsLeader).Select(unitModel => unitModel.GameUnit).ToArray();
		}

		private void OnDestroying()
		{
			Dispose();
		}

		private void Dispose()
		{
			_eventSystem.SwapStarted -= OnSwapStarted;
			_eventSystem.ManaChanged -= OnManaChanged;
			_eventSystem.UnitCardResolved -= OnUnitCardResolved;
			_eventSystem.SpellCardResolved -= OnSpellCardResolved;
			_eventSystem.SkillResolved -= OnSkillResolved;
			_eventSystem.CardCreatedBySpell -= OnCardCreatedBySpell;
			_eventSystem.CardCreatedBySkill -= OnCardCreatedBySkill;
			_eventSystem.Destroying -= OnDestroying;

			_tapeController.ShowLogEvent -= Show;
			_tapeController.HideLogEvent -= Hide;
			_tapeController.Dispose();
		}
	}
}
