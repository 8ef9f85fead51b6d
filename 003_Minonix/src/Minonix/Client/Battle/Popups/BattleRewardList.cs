/*
 * Shows a battle's reward cards in a horizontal scroll view. Init stores the reward, and it fills
 * the list at once only if the object is active in the hierarchy. Enable either initializes with
 * the stored reward or refills from it. Filling clears the current items and creates one
 * CardRewardElement per new unit, then per spell, then per artifact. Each added item cannot be
 * checked or dragged and gets this list's animation timings. Items are laid out left to right from
 * a running x that resets when the component is disabled.
 */
using UnityEngine;

namespace Minonix.Client.Battle.Popups
{
	public class BattleRewardList : Minonix.Client.Gui.Widgets.tk2d.ScrollView.BaseScrollView<CardRewardElement>
	{
		private const float StartX = 1.5f;
		private const float StartY = -2.25f;

		[SerializeField]
		internal float StepX;

		private BattleReward _reward;
		private bool _inited;
		private bool _filled;

		[SerializeField]
		private float _showBackTime = 0.4f;

		[SerializeField]
		private float _waitBackAnimationTime = 0.3f;

		[SerializeField]
		private float _animationWaitTime = 0.5f;

		/// <summary>
		/// Running x for the next item's left position, advanced by ItemPositioning and reset to
		/// StartX only in OnDisable.
		/// </summary>
		private float _x = StartX;

		public void Enable()
		{
			if (!_inited)
			{
				// Before any Init call this initializes with whatever _reward currently holds;
				// after that, Enable only refills from the stored reward.
				Init( _reward );
			}
			else
			{
				Fill();
			}
		}

		public void Init( BattleReward reward )
		{
			_reward = reward;
			StopAllCoroutines();
			_inited = true;
			_filled = false;
			if ( gameObject.activeInHierarchy )
			{
				Fill();
			}
		}

		private void Fill()
		{
			Clear( true );
			StopAllCoroutines();
			FillAsync();
		}

		private void FillAsync()
		{
			if ( _reward.NewUnits != null && _reward.NewUnits.Count > 0 )
			{
				for ( int index = 0; index < _reward.NewUnits.Count; index++ )
				{
					// The check runs before each add, so the list holds at most four cards; with
					// five units the fifth iteration sees Length 4 and returns, skipping spells,
					// artifacts and the _filled flag.
					if (Items.Length > 3)
					{
						return;
					}

					var cardViewItem = CreateItemInstance();
					cardViewItem.Init( _reward.NewUnits[index] );
					AddItem( cardViewItem );
				}
			}

			if ( _reward.NewSpells != null && _reward.NewSpells.Count > 0 )
			{
				for ( int index = 0; index < _reward.NewSpells.Count; index++ )
				{
					if (Items.Length > 3)
					{
						return;
					}

					var cardViewItem = CreateItemInstance();
					cardViewItem.Init( _reward.NewSpells[index] );
					AddItem( cardViewItem );
				}
			}

			if (_reward.NewArtifacts != null && _reward.NewArtifacts.Count > 0)
			{
				foreach (var artifact in _reward.NewArtifacts)
				{
					if (Items.Length > 3)
					{
						return;
					}

					var cardViewItem = CreateItemInstance();
					// Only each entry's Key is passed on; CardRewardElement uses it as the index
					// into App.BaseArtifacts.
					cardViewItem.Init(artifact.Key);
					AddItem(cardViewItem);
				}
			}

			_filled = true;
		}

		public override void AddItem( CardRewardElement item )
		{
			base.AddItem( item );
			item.IsCheckable = false;
			item.IsDraggable = false;
			item.SetSettings(_showBackTime, _waitBackAnimationTime, _animationWaitTime);
		}

		protected override void ItemPositioning( int viewIndex, int dataIndex = -1 )
		{
			// A dataIndex of -1 (the default) means the item is picked by its view index.
			var item = ( dataIndex == -1 ) ? Items[viewIndex] : Items[dataIndex];
			item.transform.localPosition = new Vector3( _x, StartY, 0 );
			var bottle = item.GetComponent<Collider>().bounds.size;
			// The layout depends on call order, because _x accumulates: with StartX 1.5, a
			// collider width of 2 and StepX 0.5, the next item lands at x = 4.0.
			_x += bottle.x + StepX;
		}

		private void OnDisable()
		{
			_x = StartX;
		}
	}
}
