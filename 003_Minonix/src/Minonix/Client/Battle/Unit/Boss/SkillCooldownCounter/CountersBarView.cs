/*
 * Shows one counter per skill in a centred row, plus a shared skill-info popup. Awake creates the
 * popup hidden. Init, which the controller calls with matching skill and count arrays, loads the
 * counter prefab and builds the row, and later calls update counters by skill. Pressing a counter
 * turns on info mode and shows its info, moving over another counter while pressed switches to
 * that one, and leaving a counter or releasing hides the popup.
 */
namespace Minonix.Client.Battle.Unit.Boss.SkillCooldownCounter
{
	using System.Collections.Generic;
	using Minonix.Client.Common;
	using JetBrains.Annotations;
	using Motor.Model;
	using UnityEngine;
	using Logger = Minonix.Utils.Logger.LogService;
	using LogType = Minonix.Core.Logger.LogType;

    public class CountersBarView : MonoBehaviour
    {
        private const string CounterPrefabPath = "DefaultResources/Prefabs/Battle/ClanBoss/SkillCooldownCounter/Counter.prefab";
        private const string SkillInfoViewPrefabPath = "DefaultResources/Prefabs/Battle/ClanBoss/SkillCooldownCounter/SkillInfoView.prefab";
        /// <summary>
        /// Horizontal distance between neighbouring counters, in the container's local units.
        /// </summary>
        private const float Spacing = 1.3f;

		[SerializeField, UsedImplicitly] private Transform _countersContainer;

		private SkillInfoView _skillInfoView;
		private Dictionary<Skill, CounterView> _skillCounters;

		private bool _skillInfoMode;

		public void Init(Skill[] skills, int[] remainingTurns)
		{
			var counterPrefab = HeroesAssetManager.Instance.GetAsset<CounterView>(CounterPrefabPath);
			// The row is centred on the container: three skills give a width of 2.6 and x
			// positions of -1.3, 0 and 1.3.
			float containerWidth = (skills.Length - 1) * Spacing;

			var counterPosition = new Vector3(-containerWidth / 2, 0, 0);

			// Detaches handlers from the counters of an earlier Init before the dictionary is
			// replaced.
			UnsubscrieCountersEvents();

			_skillCounters = new Dictionary<Skill, CounterView>(skills.Length);
			for (var i = 0; i < skills.Length; i++)
			{
				CounterView counter = Instantiate(counterPrefab);
				counter.transform.SetParent(_countersContainer, false);
				counter.transform.localPosition = counterPosition;

				Skill skill = skills[i];
				int remainingTurn = remainingTurns[i];
				counter.Init(skill, remainingTurn);
				// Add throws if the same skill appears twice in the array.
				_skillCounters.Add(skill, counter);

				counter.OnDown += OnCounterDown;
				counter.OnUp += OnCounterUp;
				counter.OnExit += OnCounterExit;
				counter.OnOver += OnCounterOver;

				counterPosition.x += Spacing;
			}
		}

		public void SetRemainingTurns(Skill skill, int turns)
		{
			CounterView counter;
			// Unknown skills are ignored here, while ShowSkillInfo logs an error for them.
			if (_skillCounters.TryGetValue(skill, out counter))
			{
				counter.RemainingTurns = turns;
			}
		}

		public void Trigger(Skill skill)
		{
			CounterView counter;
			if (_skillCounters.TryGetValue(skill, out counter))
			{
				counter.Triggering();
			}
		}

		public void ShowSkillInfo(Skill skill)
		{
			CounterView counter;
			if (!_skillCounters.TryGetValue(skill, out counter))
			{
				Logger.Error(this, LogType.Skill, "counter not found");
				return;
			}
			// The popup takes the counter's world x and y with a fixed z of -20.
			_skillInfoView.transform.position = new Vector3(counter.transform.position.x, counter.transform.position.y, -20);
			_skillInfoView.Init(skill, counter.RemainingTurns);
			_skillInfoView.Show();
		}

		public void HideSkillInfo()
		{
			_skillInfoView.Hide();
		}

		[UsedImplicitly]
		private void Awake()
		{
			var skillInfoPrefab = HeroesAssetManager.Instance.GetAsset<SkillInfoView>(SkillInfoViewPrefabPath);
			_skillInfoView = Instantiate(skillInfoPrefab);
			_skillInfoView.transform.SetParent(transform, false);
			_skillInfoView.Hide();
		}

		[UsedImplicitly]
		private void OnDestroy()
		{
			UnsubscrieCountersEvents();
		}

		private void UnsubscrieCountersEvents()
		{
			if (_skillCounters != null)
			{
				foreach (KeyValuePair<Skill, CounterView> pair in _skillCounters)
				{
					pair.Value.OnDown -= OnCounterDown;
					pair.Value.OnUp -= OnCounterUp;
					pair.Value.OnExit -= OnCounterExit;
					pair.Value.OnOver -= OnCounterOver;
				}
			}
		}
		private void OnCounterDown(CounterView counter, Skill skill)
		{
			_skillInfoMode = true;
			ShowSkillInfo(skill);
		}

		private void OnCounterUp(CounterView counter, Skill skill)
		{
			_skillInfoMode = false;
			HideSkillInfo();
		}

		private void OnCounterOver(CounterView counter, Skill skill)
		{
			if (_skillInfoMode)
			{
				ShowSkillInfo(skill);
			}
		}

		/// <summary>
		/// Exit hides the popup even in info mode; the following Over on the next counter shows it
		/// again.
		/// </summary>
		private void OnCounterExit(CounterView counter, Skill skill)
		{
			HideSkillInfo();
		}
	}
}
