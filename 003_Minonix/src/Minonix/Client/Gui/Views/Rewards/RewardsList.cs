/*
 * Lays out a reward as at most three card elements at preset positions. Init stores the reward and
 * fills the list right away only if the object is active in the hierarchy; otherwise Enable fills
 * it later. Filling clears the list and creates cards in a fixed order: units, spells, artifacts,
 * gems, dust, coins, champions. It stops at the third card, so later kinds are dropped. Each card
 * is placed using the layout chosen by RewardsCount.
 */
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Factory;
using Minonix.Client.Gui.Views.Elements;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using JetBrains.Annotations;
using Motor.Protocol.Messages;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Rewards
{
	public class RewardsList : BaseScrollView<CardRewardElement>
	{
		/// <summary>
		/// Layouts for one, two and three cards; each array is indexed by the card's view position.
		/// </summary>
		[SerializeField]
		private Transform[] _oneItemPositions;

		[SerializeField]
		private Transform[] _twoItemPositions;

		[SerializeField]
		private Transform[] _threeItemPositions;

		/// <summary>
		/// Animation timings passed to every card in AddItem.
		/// </summary>
		[SerializeField]
		private float _showBackTime = 0.4f;

		[SerializeField]
		private float _waitBackAnimationTime = 0.3f;

		[SerializeField]
		private float _animationWaitTime = 0.5f;

		#region Fields

		public BattleReward Reward { get; set; }
		public bool DustAndCoinsAsCards { get; set; }
		public bool Inited { get; set; }

	    [Inject]
	    [UsedImplicitly]
	    public ISettings Settings { get; set; }

        [Inject]
        [UsedImplicitly]
		public IApp App { get; set; }

		/// <summary>
		/// Counts every rewarded entry without the three-card cap. Gems count as one card, and dust
		/// and coins count one each only when shown as cards. For example, two new units plus gems
		/// and dust, with DustAndCoinsAsCards false, give 3.
		/// </summary>
		protected int RewardsCount
		{
			get
			{
				int rewardsCount = (Reward.ArtifactsAddedResult == null ? 0 : Reward.ArtifactsAddedResult.Count) +
						(Reward.NewUnits == null ? 0 : Reward.NewUnits.Count) + 
						(Reward.NewSpells == null ? 0 : Reward.NewSpells.Count) +
						(Reward.NewChampions == null ? 0 : Reward.NewChampions.Count) + (Reward.Gems > 0 ? 1: 0);

				if (DustAndCoinsAsCards)
				{
					rewardsCount += (Reward.Dust > 0 ? 1 : 0) + (Reward.Coins > 0 ? 1 : 0);
				}

				return rewardsCount;
			}
		}

		#endregion


		#region Methods

		public virtual void Enable()
		{
			// An uninitialized list calls Init with whatever Reward holds; an initialized one
			// refills from scratch.
			if (Inited == false)
			{
				Init(Reward);
			}
			else
			{
				Fill();
			}
		}

		/// <summary>
		/// Keeps DustAndCoinsAsCards as set by an earlier call.
		/// </summary>
		public void Init(BattleReward reward)
		{
			Reward = reward;
			Inited = true;

			if (gameObject.activeInHierarchy)
			{
				Fill();
			}
		}

		public void Init(BattleReward reward, bool dustAndCoinsAsCards)
		{
			DustAndCoinsAsCards = dustAndCoinsAsCards;
			Reward = reward;
			Inited = true;

			if (gameObject.activeInHierarchy)
			{
				Fill();
			}
		}

		public override void AddItem(CardRewardElement item)
		{
			base.AddItem(item);

			item.IsCheckable = false;
			item.IsDraggable = false;

			item.SetSettings(_showBackTime, _waitBackAnimationTime, _animationWaitTime);
		}

		protected override void ItemPositioning(int viewIndex, int dataIndex = -1)
		{
			CardRewardElement item = dataIndex == -1 ? Items[viewIndex] : Items[dataIndex];
			Transform[] itemPositions;

			// The layout follows RewardsCount, which can differ from the number of cards created.
			// With four rewards only three cards exist, and the three-slot layout is used; a count
			// of zero also falls to the three-slot layout.
			switch (RewardsCount)
			{
				case 1:
					itemPositions = _oneItemPositions;
					break;

				case 2:
					itemPositions = _twoItemPositions;
					break;

				default:
					itemPositions = _threeItemPositions;
					break;
			}
			
			item.transform.position = itemPositions[viewIndex].position;
			// Rotate applies the slot's angles on top of the card's current rotation rather than
			// replacing it.
			item.transform.Rotate(itemPositions[viewIndex].rotation.eulerAngles);
			item.transform.localScale = itemPositions[viewIndex].localScale;
		}

		protected void Fill()
		{
			Clear();

			FillAsync();
		}

		private void FillAsync()
		{
			if (Reward.NewUnits != null && Reward.NewUnits.Count > 0)
			{
				foreach (UnitAddedResult unitAddedResult in Reward.NewUnits)
				{
					// The three-card cap is checked before each creation; returning ends the whole
					// fill, so every later reward kind is skipped as well.
					if (Items.Length == 3)
					{
						return;
					}

					CardRewardElement gameUnitView = CreateItemInstance();
					GameUnit gameUnit = App.GameFactory.CreateGameUnit(unitAddedResult.Unit.BaseId,
						unitAddedResult.Unit.Evolve, unitAddedResult.Unit.Level);

					//save previous card fragments
					if (unitAddedResult.Fragments != null)
					{
						// The lock view gets the count from before this reward and the count the
						// factory reports; the card then carries the rewarded fragments. For
						// example, a factory count of 10 and a reward of 4 give 6 before.
						gameUnitView.AddLockView(FragmentsCountBefore(gameUnit.Fragments, unitAddedResult.Fragments), gameUnit.Fragments == null ? 0 : (int)gameUnit.Fragments);
						gameUnit.Fragments = unitAddedResult.Fragments;
					}
					else
					{
						// Null fragments mark a full card, which RewardsController opens in a
						// details popup when clicked.
						gameUnit.Fragments = null;
					}

					gameUnitView.Init(gameUnit, unitAddedResult.Dust);

					AddItem(gameUnitView);
				}
			}

			if (Reward.NewSpells != null && Reward.NewSpells.Count >0)
			{
				foreach (SpellAddedResult spellAddedResult in Reward.NewSpells)
				{
					if (Items.Length == 3)
					{
						return;
					}

					CardRewardElement gameSpellView = CreateItemInstance();
					GameSpell gameSpell = App.GameFactory.CreateGameSpell(new SpellGameItem { Evolve = spellAddedResult.Spell.Evolve, Id = spellAddedResult.Spell.BaseId });

					if (spellAddedResult.Fragments != null)
					{
						gameSpellView.AddLockView(FragmentsCountBefore(gameSpell.Fragments, spellAddedResult.Fragments), gameSpell.Fragments == null ? 0 : (int)gameSpell.Fragments);
						gameSpell.Fragments = spellAddedResult.Fragments;
					}
					else
					{
						gameSpell.Fragments = null;
					}
					
					gameSpellView.Init(gameSpell, spellAddedResult.Dust);

					AddItem(gameSpellView);
				}
			}

			if (Reward.ArtifactsAddedResult != null && Reward.ArtifactsAddedResult.Count > 0)
			{
				foreach (ArtifactAddedResult artifact in Reward.ArtifactsAddedResult)
				{
					if (Items.Length == 3)
					{
						return;
					}

					CardRewardElement item = CreateItemInstance();
					// The artifact template is looked up by id in the injected settings.
					item.Init(Settings.BaseArtifacts[artifact.Id], artifact.Amount);

					AddItem(item);
				}
			}

			if (Reward.Gems > 0)
			{
				if (Items.Length == 3)
				{
					return;
				}

				CardRewardElement item = CreateItemInstance();
				item.InitGems(Reward.Gems);

				AddItem(item);
			}

			// Dust and coins appear as cards only when DustAndCoinsAsCards is set, matching how
			// RewardsCount counts them.
			if (Reward.Dust > 0 && DustAndCoinsAsCards)
			{
				if (Items.Length == 3)
				{
					return;
				}

				CardRewardElement item = CreateItemInstance();
				item.InitDust(Reward.Dust);

				AddItem(item);
			}

			if (Reward.Coins > 0 && DustAndCoinsAsCards)
			{
				if (Items.Length == 3)
				{
					return;
				}

				CardRewardElement item = CreateItemInstance();
				item.InitCoins(Reward.Coins);

				AddItem(item);
			}

			if (Reward.NewChampions != null && Reward.NewChampions.Count > 0)
			{
				foreach (ChampionAddedResult championAddedResult in Reward.NewChampions)
				{
					if (Items.Length == 3)
					{
						return;
					}

					CardRewardElement gameChampionView = CreateItemInstance();
					GameChampion gameChampion = App.GameFactory.CreateGameChampion(championAddedResult.Champion.BaseId);

					//save previous card fragments
					if (championAddedResult.Fragments != null)
					{
						gameChampionView.AddLockView(FragmentsCountBefore(gameChampion.Fragments, championAddedResult.Fragments), gameChampion.Fragments == null ? 0 : (int)gameChampion.Fragments);
						gameChampion.Fragments = championAddedResult.Fragments;
					}
					else
					{
						gameChampion.Fragments = null;
					}

					gameChampionView.Init(gameChampion, championAddedResult.Dust);

					AddItem(gameChampionView);
				}
			}
		}

		/// <summary>
		/// Count before the reward: current minus added, with null read as 0 and negatives clamped
		/// to 0. For example, 10 and 4 give 6, and null and 3 give 0.
		/// </summary>
		private int FragmentsCountBefore(int? fragments, int? addedFragments)
		{
			int fragmentsCount = (fragments == null ? 0 : (int)fragments) - (addedFragments == null ? 0 : (int)addedFragments);
			return fragmentsCount < 0 ? 0 : fragmentsCount;
		}

		#endregion
	}
}
