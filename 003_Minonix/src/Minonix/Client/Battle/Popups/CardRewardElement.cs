/*
 * A single reward slot that builds a card view for a unit, spell or artifact and then plays a flip
 * reveal. Each Init overload stores its model and instantiates the matching prefab as a child,
 * keeping that card's GameObject in _card. The unit and spell overloads also record a dust amount.
 * Show flips the card back to 90° about Y, then shows either the dust animation (and hides the
 * card) or the "new" animation, and finally calls OnClick. ShowTutorial splits the same reveal
 * into a flip-only step 0 and a dust-only step 1. OnDisable resets the animations and the back's
 * rotation so the reveal can run again.
 */
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Gui.Views.New;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Minonix.Common.Models;

using Artifact = Minonix.Common.Models.Artifact;

namespace Minonix.Client.Battle.Popups
{
	public class CardRewardElement : BaseScrollViewItem
	{
		[SerializeField]
		private GuardianCardView _guardianCardPrefab;

		[SerializeField]
		private SpellCardView _spellCardPrefab;

		[SerializeField]
		private ArtifactCardView _artifactCardPrefab;

		[SerializeField]
		private Text _dustText;

		[SerializeField]
		private GameObject _showNewAnimation;

		[SerializeField]
		private GameObject _showDustAnimation;

		[Header( "Card Back" ), SerializeField]
		private tk2dSprite _cardBack;

		private int _dustValue;

		internal GameUnit GameUnit { get; set; }
		internal GameSpell GameSpell { get; set; }

		internal Artifact ArtifactModel { get; set; }

		private int _currentArtifactCount;
		private GameObject _card;

		/// <summary>
		/// Every created card view is scaled to 64% of its prefab size inside the slot.
		/// </summary>
		private readonly Vector3 _cardScale = new Vector3(0.64f, 0.64f, 0.64f);

		/// <summary>
		/// These are defaults; SetSettings replaces them, and BattleRewardList passes 0.4, 0.3 and
		/// 0.5 seconds.
		/// </summary>
		private float _showBackTime = 0.2f;
		private float _waitBackAnimation = 0.1f;
		private float _animationWaitTime = 0.3f;

		internal bool IsCardForDust
		{
			get
			{
				// The artifact Init never sets _dustValue, so any artifact slot counts here
				// regardless of dust.
				return _dustValue != 0 || ArtifactModel != null;
			}
		}

		public void Show()
		{
			StartCoroutine( Animate() );
		}

		private IEnumerator Animate()
		{
			Go.to( _cardBack.transform, _showBackTime,
			              new GoTweenConfig()
			              	.localRotation( new Vector3( 0f, 90f, 0f ) )
			              	.setEaseType( GoEaseType.Linear ) );
			yield return new WaitForSeconds(_waitBackAnimation);

			if ( _dustValue != 0 )
			{
				_showDustAnimation.SetActive( true );
				_dustText.text = _dustValue.ToString();
				// In the dust case the card hides halfway through the wait: with 0.5 it vanishes
				// after 0.25 s, and OnClick follows 0.5 s later.
				yield return new WaitForSeconds( _animationWaitTime/2 );
				_card.SetActive( false );
			}
			else
			{
				_showNewAnimation.SetActive( true );
			}
			yield return new WaitForSeconds(_animationWaitTime);
			OnClick();
		}

		public void ShowTutorial(int step)
		{
			if (step == 0)
			{
				AnimateFirst();
			}
			if (step == 1)
			{
				StartCoroutine(AnimateSecond());
			}
		}

		private void AnimateFirst()
		{
			Go.to( _cardBack.transform, _showBackTime,
			              new GoTweenConfig()
			              	.localRotation( new Vector3( 0f, 90f, 0f ) )
			              	.setEaseType( GoEaseType.Linear ) );
		}

		private IEnumerator AnimateSecond()
		{
			_showDustAnimation.SetActive( true );
			_dustText.text = _dustValue.ToString();
			yield return new WaitForSeconds( _animationWaitTime / 2 );
			_card.SetActive(false);
		}

		private void OnDisable()
		{
			_showNewAnimation.SetActive( false );
			_showDustAnimation.SetActive(false);
			// Turning the back to zero rotation lets the next reveal start from a closed card.
			_cardBack.transform.localRotation = Quaternion.Euler( Vector3.zero );
		}

		public void SetSettings(float showBackTime, float firstWaitTime, float animationWaitTime)
		{
			_showBackTime = showBackTime;
			_waitBackAnimation = firstWaitTime;
			_animationWaitTime = animationWaitTime;
		}

		public void Init( UnitAddedResult result )
		{
			GameUnit = GameUnit.Create( result.Unit, null );
			_dustValue = result.Dust;

			var card = CreateItemInstace<GuardianCardView>();
			card.Init(GameUnit);
			_card = card.gameObject;
		}

		public void Init( SpellAddedResult result )
		{
			GameSpell = GameSpell.Create( result.Spell );
			_dustValue = result.Dust;

			var card = CreateItemInstace<SpellCardView>();
			card.Init(GameSpell);
			_card = card.gameObject;
		}

		public void Init(int artifactId)
		{
			// The id indexes App.BaseArtifacts directly; dust is left at its current value, which
			// is 0 on a fresh instance.
			ArtifactModel = App.BaseArtifacts[artifactId];

			var card = CreateItemInstace<ArtifactCardView>();
			card.Init(ArtifactModel);
			_card = card.gameObject;
		}

		private T CreateItemInstace<T>() where T : BaseScrollViewItem
		{
			T card = null;

			// The three type checks are independent, and only one can match; any other T leaves
			// card null, which logs an error and returns null.
			if (typeof (T) == typeof (GuardianCardView))
			{
				card = Instantiate(_guardianCardPrefab) as T;
			}

			if (typeof(T) == typeof(SpellCardView))
			{
				card = Instantiate(_spellCardPrefab) as T;
			}

			if (typeof(T) == typeof(ArtifactCardView))
			{
				card = Instantiate(_artifactCardPrefab) as T;
			}

			if (card != null)
			{
				// Parenting to this slot and zeroing local position puts the card exactly over the
				// slot and its card back.
				card.transform.parent = transform;
				card.transform.localPosition = Vector3.zero;
				card.transform.localScale = _cardScale;
			}
			else
			{
				Debug.LogError("Invalid type.");
			}

			return card;
		}
	}
}
