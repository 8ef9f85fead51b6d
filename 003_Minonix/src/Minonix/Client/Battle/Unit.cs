/*
 * Drives one battlefield creature, either a regular unit or a player's leader champion, and ties
 * its combat numbers to its skeletal animation, sounds, floating texts and health bar. One of the
 * two Init overloads must run first: it loads the animation and sound assets, sets HP and attack
 * stats, and ends in CommonInit, which places the texts and bar using the body height bone. An
 * attack stores its AttackDesc and starts the attack animation, and the animation's damage event
 * then calls Damage on the target, which applies crits, deflect, protection and immortality before
 * lowering HP. Spell effects change bonuses when added and are undone as ProcessNewTurn counts
 * their duration down. Reaching zero HP raises the static Dying event. Update then either chains
 * the two death animations or, once the fallback death effect and its sound have finished,
 * destroys the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Assets.Scripts.Battle;
using Assets.Scripts.Battle.Models;
using Minonix.Client.Battle.AttackEffects;
using Minonix.Client.Battle.Models;
using Minonix.Client.Common;
using Minonix.Client.Common.Models;
using Minonix.Client.Common.ModelsExt;
using Minonix.Client.Common.Resolvers;
using Minonix.Client.Core;
using Minonix.Common.Models;
using Minonix.Common.Types;
using DragonBones;
using Heroes.Common.Resolvers;
using HeroesOfPuzzleStone;
using UnityEngine;
using BattleGame = Minonix.Client.Battle.BattleGame;

namespace Minonix.Client.Battle
{
	/// <summary>
	/// The required Collider is what lets Unity deliver the OnMouse callbacks below, and the
	/// required AudioSource is fetched in Awake and used for every sound this unit plays.
	/// </summary>
	[AddComponentMenu("Minonix/Battle/Unit")]
	[RequireComponent(typeof(Collider), typeof(AudioSource))]
	public class Unit : MonoBehaviour
	{
		#region Fields

		/// <summary>
		/// Animation names looked up in the loaded DragonBones asset, so they must match the names
		/// authored in each unit's animation data.
		/// </summary>
		private const string ATTACK_ANIM = "attack";
		private const string HIT_ANIM = "hit";
		/// <summary>
		/// Death plays as a begin/end pair, and only when the armature defines both names;
		/// otherwise the shared death effect is used instead.
		/// </summary>
		private const string DEATH_BEGIN_ANIM = "death_02";
		private const string DEATH_END_ANIM = "death_03";
		private const string IDLE_ANIM = "idle";
		private const string IDLE_SPECIAL_ANIM = "idle_special";
		/// <summary>
		/// PlaySpell picks one of these two cast animations at random.
		/// </summary>
		private const string SPELL_CAST_ANIM_1 = "cast1";
		private const string SPELL_CAST_ANIM_2 = "cast2";

		[SerializeField]
		private UnitAttackFontParameters _attackFontParameters;

		[SerializeField]
		private Common.DynamicTk2dText _attackText;

		[SerializeField]
		private Common.DynamicTk2dText _healText;

		[SerializeField]
		private tk2dTextMesh _damageText;

		[SerializeField]
		private float _holdTime = 1.0f;

		/// <summary>
		/// Backing field for CurrentHp, whose setter keeps it within 0..MaxHp.
		/// </summary>
		private int _currentHP;
		/// <summary>
		/// Pending attack value shown above the unit; setting AttackAmount to a positive value
		/// shows the text and zero hides it.
		/// </summary>
		private double _attackAmount;
		/// <summary>
		/// Pending heal, capped by the HealAmount setter at the HP the unit is missing, and applied
		/// by HealFromHealAmount.
		/// </summary>
		private float _healAmount;
		/// <summary>
		/// Counter rather than flag so stacked Immortal effects work: two effects give 2, and
		/// removing one still leaves the unit immortal.
		/// </summary>
		private int _immortal;
		/// <summary>
		/// Protection and deflect accumulators changed only through ChangeProtection and
		/// ChangeDeflect and read by Damage; the percent and flat variants are applied separately.
		/// </summary>
		private int _percentProtection;
		private int _amountProtection;
		private int _percentDeflect;
		private int _amountDeflect;
		private bool _isDark;
		/// <summary>
		/// Active timed spell effects in the order they were added; ProcessNewTurn counts them down
		/// and GetSpellEffect returns the newest one of a type.
		/// </summary>
		private readonly List<UnitSpellEffect> _spellEffects = new List<UnitSpellEffect>();

		[SerializeField]
		private DBPlayer _dbUnit;

		[SerializeField]
		private DBPlayer _dbChargeEffect;

		[SerializeField]
		private DBPlayer _dbDeathEffect;

		[SerializeField]
		private tk2dUIProgressBar _healthBar;
		
		[SerializeField]
		private tk2dBaseSprite _healthBarFaction;

		[SerializeField]
		private tk2dSprite _shadow;

		[SerializeField]
		private ParticleSystem _highlight;

		[SerializeField]
		private GameObject _frozen;

		[SerializeField]
		private GameObject _debug;

		[SerializeField]
		private UnityEngine.UI.Text _statsText;

		[SerializeField]
		private Canvas _skillCanvas;

		[SerializeField]
		private UnityEngine.UI.Text _skillInfo;

		private UnitAudioDesc _attackAudio;

		private UnitAudioDesc _hitAudio;

		private UnitAudioDesc _deathAudio;

		private UnitAudioDesc _idleSpecialAudio;

		private UnitAudioDesc _cast1Audio;

		private UnitAudioDesc _cast2Audio;

		/// <summary>
		/// Attack stored by Attack and consumed by the "damage" animation event, which then sets it
		/// back to null.
		/// </summary>
		private AttackDesc _attackDesc;

		/// <summary>
		/// Real time of the last mouse press, compared with _holdTime to tell a tap from a hold.
		/// </summary>
		private float _holdStartTime;

		private AudioSource _audioSource;

		#endregion

		#region Events

		/// <summary>
		/// Raised with the unit and whether the death is a fake kill, once when HP first reaches
		/// zero through Damage or Kill.
		/// </summary>
		public static event Action<Unit, bool> Dying;

		/// <summary>
		/// Notifies Dying listeners first, then removes the unit from the skill resolver so no
		/// further skill effects are tracked for it.
		/// </summary>
		private static void InvokeHpAtZero(Unit unit, bool isFakeKill)
		{
			if (Dying != null)
				Dying(unit, isFakeKill);
			if (BattleGame.Instance.SkillResolver != null)
				BattleGame.Instance.SkillResolver.UnregisterUnit(unit);
		}

		/// <summary>
		/// Raised at the end of the regular-unit Init, after the unit has registered with the skill
		/// resolver.
		/// </summary>
		public static event Action<Unit> Summoning;

		/// <summary>
		/// Raised by HealFromHealAmount before the pending heal is added to HP.
		/// </summary>
		public static event Action<Unit> StoneHealing;

		/// <summary>
		/// Raised by Attack when the attack being started is critical.
		/// </summary>
		public static event Action<Unit> CriticalHitting;

		/// <summary>
		/// Raised by the attacker after its "damage" animation event has applied a critical hit to
		/// the target.
		/// </summary>
		public static event Action<Unit> CriticalHitted;

		#endregion

		#region Properties

		public ParticleSystem Highlight
		{
			get { return _highlight; }
		}
		#endregion

		#region MonoBehaviour-related methods

		/// <summary>
		/// The highlight particle is stopped here so OnMouseOver and OnMouseExit do not treat the
		/// unit as highlighted from the start.
		/// </summary>
		private void Awake()
		{
			IsHighlighted = false;

			// Outside debug builds the debug panel is destroyed and _statsText is cleared, so
			// every later block that checks _statsText is skipped.
			if (!App.IsDebug && _debug != null)
			{
				_statsText = null;
				Destroy(_debug);
			}

			// In debug builds the panel stays but starts hidden until a long press shows it.
			if (_statsText != null)
			{
				_debug.gameObject.SetActive(false);
			}

			_audioSource = GetComponent<AudioSource>();

			if (_skillCanvas != null)
				_skillCanvas.gameObject.SetActive(false);
		}

		private void Update()
		{
			// When death_02 ends, death_03 starts; when death_03 ends it is played again, so a
			// dead unit keeps its final death pose.
			if (!_dbUnit.IsPlaying && _dbUnit.AnimationName == DEATH_BEGIN_ANIM)
				_dbUnit.Play(DEATH_END_ANIM);
			if (!_dbUnit.IsPlaying && _dbUnit.AnimationName == DEATH_END_ANIM)
				_dbUnit.Play(DEATH_END_ANIM);

			// Only the fallback death path activates _dbDeathEffect; the object is destroyed once
			// that animation and any sound on the AudioSource, such as the death cry, have
			// finished.
			if (_dbDeathEffect.gameObject.activeSelf && !_dbDeathEffect.IsPlaying)
			{
				if (_audioSource == null || !_audioSource.isPlaying)
				{
					Destroy(gameObject);
					return;
				}
			}
			// A dead unit must not go back to idle, which would override the death animations
			// above.
			if (CurrentHp == 0)
				return;
			// Any non-looping animation such as attack, hit or cast returns to idle once it ends.
			if (!_dbUnit.IsPlaying)
				PlayIdle();
		}

		/// <summary>
		/// Records press time so OnMouseUpAsButton and OnMouseOver can measure how long the button
		/// has been held.
		/// </summary>
		private void OnMouseDown()
		{
			_holdStartTime = Time.realtimeSinceStartup;
		}

		/// <summary>
		/// A press held longer than _holdTime opens no popup, because that hold was used for the
		/// debug panel.
		/// </summary>
		private void OnMouseUpAsButton()
		{
			if (Time.realtimeSinceStartup - _holdStartTime > _holdTime)
				return;
			BattleGame.Instance.ShowUnitPopup(this);
		}

		/// <summary>
		/// While the left button is held past _holdTime, rebuilds the debug panel every frame with
		/// stats, enemy leader cards and active skill effects; releasing the button hides it.
		/// </summary>
		private void OnMouseOver()
		{
			if (IsHighlighted)
				return;
			// Show debug panel while the left button is held
			if (Input.GetMouseButton(0) && Time.realtimeSinceStartup - _holdStartTime > _holdTime)
			{
				if (_statsText != null)
				{
					_debug.gameObject.SetActive(true);
					// Shows current versus base values, for example "ATK: 45/40" when AtkBonus is
					// 5.
					_statsText.text = "ATK: " + CurrentAtk + "/" + BaseAtk +
						"\nHP: " + CurrentHp + "/" + MaxHp +
						"\nRVV: " + Rvv;

					// Only for the right-side leader: the panel grows to 130 and then 40 more for
					// each non-null card, each added line showing a card color and counter.
					if (App.IsDebug && IsLeader && !Player.IsLeftSide && Player.Cards != null)
					{
						var rt = _debug.GetComponent<RectTransform>();
						rt.sizeDelta = new Vector2(rt.sizeDelta.x, 130);
						// add cards debug:
						foreach (var card in Player.Cards)
						{
							if (card != null)
							{
								rt.sizeDelta = new Vector2(rt.sizeDelta.x, rt.sizeDelta.y + 40);
								_statsText.text += "\n " + card.GameCard.Color + " " + card.Counter;
							}								
						}
					}
					
					// Lists the effects the skill resolver currently tracks for this unit, one
					// line per effect.
					var skillsEffects = BattleGame.Instance.SkillResolver.GetUnitEffects(this);
					if (skillsEffects.Count > 0)
					{
						_statsText.text += "\n<size=20></size>\n-=[ Effects ]=-";
						foreach (var effect in skillsEffects)
						{
							var effectsSpell = effect.SkillEvent.Skill.SkillEffects[effect.EffectIndex];
							// Amount uses the format "+#;-#;0", so 15 becomes "+15" and -5 becomes
							// "-5"; a percentage adds "%", and an effect with no duration shows
							// "∞" in place of the remaining turns, e.g. "+15% (2)".
							_statsText.text += string.Format("\n• {0} {1}{2} ({3})", effectsSpell.EffectType,
								effectsSpell.Amount != 0 ? effectsSpell.Amount.ToString("+#;-#;0") : string.Empty,
								effectsSpell.Amount != 0 && effectsSpell.AmountValueType == AmountValueType.Percentage
									? "%"
									: string.Empty, effectsSpell.Duration > 0 ? effect.RemainingDuration.ToString() : "∞");
						}
					}
				}
			}
			else if (!Input.GetMouseButton(0) && _statsText != null)
			{
				// Hides the panel as soon as the button is released, even while the pointer stays
				// over the unit.
				_debug.gameObject.SetActive(false);
			}

		}

		/// <summary>
		/// A highlighted unit keeps the panel in whatever state it is in, matching the early return
		/// in OnMouseOver.
		/// </summary>
		private void OnMouseExit()
		{
			if (IsHighlighted)
				return;
			if (_statsText != null)
			{
				_debug.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Stops tweens still targeting the shadow, the animation player and the damage text so
		/// none of them run against destroyed components.
		/// </summary>
		private void OnDestroy()
		{
			Go.killAllTweensWithTarget(_shadow);
			Go.killAllTweensWithTarget(_dbUnit);
			Go.killAllTweensWithTarget(_damageText);
			Go.killAllTweensWithTarget(_damageText.transform);
		}

		#endregion

		#region Init

		/// <summary>
		/// Sets up a regular unit: loads animation and sounds, sets stats, runs CommonInit, applies
		/// element fonts and tints, then registers with the skill resolver and raises Summoning. A
		/// null unit leaves the component untouched.
		/// </summary>
		public void Init(Player player, GameUnit unit)
		{
			if (unit == null)
				return;
			Player = player;
			GameUnit = unit;
			// Asset key is the base identifier plus the evolve level joined by a dash, so
			// identifier 12 at evolve 3 gives "12-3".
			var animationName = unit.Base.Identifier + "-" + unit.User.Evolve;

			var assetAnimations = AssetBundleManager<HeroesAssetBundle>.Instance.GetAsset<DBAsset>(animationName, animationName, "animation");
			// Without the animation asset the method returns before stats, CommonInit and resolver
			// registration, leaving Player and GameUnit set but HP at zero.
			if (assetAnimations == null)
			{
				Debug.Log("Can't find unit animation " + animationName);
				return;
			}

			assetAnimations.RefreshShader();
			_dbUnit.Asset = assetAnimations;
			_dbUnit.AnimationEvent += DbPlayerOnAnimationEvent;

			// Sounds come from the same bundle as the animation but are named by the bare
			// identifier; a missing asset only logs and leaves every sound unset, and
			// PlayUnitAudio then skips it.
			var assetSounds = AssetBundleManager<HeroesAssetBundle>.Instance.GetAsset<UnitAudioAsset>(animationName, unit.Base.Identifier.ToString(), "sound");
			if (assetSounds != null)
			{
				_attackAudio = assetSounds.AttackDesc;
				if (_attackAudio.AudioClip == null)
					Debug.Log("Can't find unit attack sound " + unit.Base.Identifier);

				_hitAudio = assetSounds.HitDesc;
				if (_hitAudio.AudioClip == null)
					Debug.Log("Can't find unit hit sound " + unit.Base.Identifier);

				_deathAudio = assetSounds.DeathDesc;
				if (_deathAudio.AudioClip == null)
					Debug.Log("Can't find unit death sound " + unit.Base.Identifier);

				_idleSpecialAudio = assetSounds.IdleSpecialDesc;
				if (_idleSpecialAudio.AudioClip == null)
					Debug.Log("Can't find unit idle special sound " + unit.Base.Identifier);
			}
			else
				Debug.Log("Can't find unit audio asset " + unit.Base.Identifier);

			BaseAtk = GameUnit.User.Atk;
			// MaxHp must be set before CurrentHp, because the CurrentHp setter clamps to MaxHp and
			// would otherwise store zero.
			MaxHp = GameUnit.User.Hp;
			CurrentHp = MaxHp;
			// Base crit chance comes from the unit's current evolve stage;
			// CurrentCriticalHitChance adds the bonus and clamps it to 0..100.
			BaseCriticalHitChance = GameUnit.GetCurrentEvolve().CriticalHit;

			// CommonInit positions texts and bar, and reads Player and HP, so it must follow the
			// assignments above.
			CommonInit(animationName);
			// Faction sprite name comes from the element, e.g. Red gives "pb_f_red".
			_healthBarFaction.SetSprite("pb_f_" + unit.Base.Element.ToString().ToLower());

			// Attack text font follows the element; elements other than these four keep the
			// serialized font.
			switch (unit.Base.Element)
			{
				case ColorType.Yellow: _attackText.TextMesh.font = _attackFontParameters._yellow; break;
				case ColorType.Red: _attackText.TextMesh.font = _attackFontParameters._red; break;
				case ColorType.Green: _attackText.TextMesh.font = _attackFontParameters._green; break;
				case ColorType.Blue: _attackText.TextMesh.font = _attackFontParameters._blue; break;
			}
			_attackText.TextMesh.Commit();

			// The charge effect starts hidden and is tinted toward the element color;
			// ShowChargeEffect plays it later.
			if (_dbChargeEffect != null)
			{
				_dbChargeEffect.gameObject.SetActive(false);

				switch (unit.Base.Element)
				{
					case ColorType.Yellow: _dbChargeEffect.Color = new Color(1.0f, 1.0f, 0.75f); break;
					case ColorType.Red: _dbChargeEffect.Color = new Color(1.0f, 0.75f, 0.75f); break;
					case ColorType.Green: _dbChargeEffect.Color = new Color(0.75f, 1.0f, 0.75f); break;
					case ColorType.Blue: _dbChargeEffect.Color = new Color(0.5f, 0.75f, 1.0f); break;
				}
			}

			if (BattleGame.Instance.SkillResolver != null)
				BattleGame.Instance.SkillResolver.RegisterUnit(this);
			if (Summoning != null)
				Summoning(this);
		}

		/// <summary>
		/// Sets up a leader; unlike the unit overload it sets no attack or crit stats, does not
		/// register with the skill resolver and raises no Summoning event.
		/// </summary>
		public void Init(Player player, GameChampion champion)
		{
			Player = player;
			GameChampion = champion;
			var name = GameChampion.FullIdentifier;
			// A champion built from a unit loads its sound asset under the part of FullIdentifier
			// before the first dash, e.g. "12-3" gives "12", and gets no cast sounds, which
			// matches PlaySpell skipping cast audio for it.
			if (GameChampion.IsFromUnit)
			{
				var asset = AssetBundleManager<HeroesAssetBundle>.Instance.GetAsset<DBAsset>(name, name, "animation");
				if (asset == null)
				{
					Debug.LogError("Can't find unit animation " + name);
					return;
				}
				asset.RefreshShader();
				_dbUnit.Asset = asset;

				var assetAudio = AssetBundleManager<HeroesAssetBundle>.Instance.GetAsset<UnitAudioAsset>(name, name.Split('-')[0], "sound");
				if (assetAudio != null)
				{
					_hitAudio = assetAudio.HitDesc;
					if (_hitAudio.AudioClip == null)
						Debug.Log("Can't find unit hit sound " + name);

					_deathAudio = assetAudio.DeathDesc;
					if (_deathAudio.AudioClip == null)
						Debug.Log("Can't find unit death sound " + name);

					_idleSpecialAudio = assetAudio.IdleSpecialDesc;
					if (_idleSpecialAudio.AudioClip == null)
						Debug.Log("Can't find unit idle special sound " + name);
				}
				else
					Debug.Log("Can't find unit audio asset " + name);
			}
			else
			{
				var asset = AssetBundleManager<HeroesAssetBundle>.Instance.GetAsset<DBAsset>(name, name, "animation");
				if (asset == null)
				{
					Debug.LogError("Can't find champion animation " + name);
					return;
				}
				asset.RefreshShader();
				_dbUnit.Asset = asset;

				// Other champions load sounds under the full name and also get the two cast sounds
				// that PlaySpell plays.
				var assetAudio = AssetBundleManager<HeroesAssetBundle>.Instance.GetAsset<UnitAudioAsset>(name, name, "sound");
				if (assetAudio != null)
				{
					_hitAudio = assetAudio.HitDesc;
					if (_hitAudio.AudioClip == null)
						Debug.Log("Can't find champion hit sound " + name);

					_deathAudio = assetAudio.DeathDesc;
					if (_deathAudio.AudioClip == null)
						Debug.Log("Can't find champion death sound " + name);

					_idleSpecialAudio = assetAudio.IdleSpecialDesc;
					if (_idleSpecialAudio.AudioClip == null)
						Debug.Log("Can't find champion idle special sound " + name);

					_cast1Audio = assetAudio.Cast1Desc;
					if (_cast1Audio.AudioClip == null)
						Debug.Log("Can't find champion cast1 sound " + name);

					_cast2Audio = assetAudio.Cast2Desc;
					if (_cast2Audio.AudioClip == null)
						Debug.Log("Can't find champion cast2 sound " + name);
				}
				else
					Debug.Log("Can't find champion audio asset " + name);
			}
			// Subscribed only after the asset loaded, since both branches return early on a
			// missing animation.
			_dbUnit.AnimationEvent += DbPlayerOnAnimationEvent;

			// Same order as for units: MaxHp first so the clamping CurrentHp setter keeps the full
			// value.
			MaxHp = GameChampion.User.Stats.HP;
			CurrentHp = MaxHp;

			CommonInit(name);
		}

		#endregion

		#region Properties

		public GameUnit GameUnit
		{
			get;
			private set;
		}

		public GameChampion GameChampion
		{
			get;
			private set;
		}

		/// <summary>
		/// A Unit is a leader exactly when the champion overload of Init set GameChampion.
		/// </summary>
		public bool IsLeader
		{
			get { return GameChampion != null; }
		}

		public int MaxHp
		{
			get;
			private set;
		}

		public int CurrentHp
		{
			get { return _currentHP; }
			// Clamping means over-heal stops at MaxHp and overkill stops at 0; Damage and Kill
			// rely on the 0 floor to detect the first death.
			private set { _currentHP = Mathf.Clamp(value, 0, MaxHp); }
		}

		public int BaseAtk
		{
			get;
			private set;
		}

		public int AtkBonus
		{
			get;
			private set;
		}

		/// <summary>
		/// AtkBonus may be negative through debuffs, so CurrentAtk can fall below BaseAtk.
		/// </summary>
		public int CurrentAtk
		{
			get { return BaseAtk + AtkBonus; }
		}

		/// <summary>
		/// Leaders have no Rvv value of their own and report 0.
		/// </summary>
		public int Rvv
		{
			get { return IsLeader ? 0 : GameUnit.User.Rvv; }
		}

		public int BaseCriticalHitChance
		{
			get;
			private set;
		}

		public int CriticalHitChanceBonus
		{
			get;
			private set;
		}

		/// <summary>
		/// Base 20 with bonus 90 gives 100, and base 20 with bonus -30 gives 0.
		/// </summary>
		public int CurrentCriticalHitChance
		{
			get { return Mathf.Clamp(BaseCriticalHitChance + CriticalHitChanceBonus, 0, 100); }
		}

		public bool IsFrozen
		{
			get;
			private set;
		}

		/// <summary>
		/// True while at least one Immortal effect is active.
		/// </summary>
		public bool IsImmortal
		{
			get { return _immortal > 0; }
		}

		/// <summary>
		/// True while the attack animation plays; it ends when the animation finishes and Update
		/// returns to idle.
		/// </summary>
		public bool IsAttacking
		{
			get { return _dbUnit.IsAnimationPlaying(ATTACK_ANIM); }
		}

		/// <summary>
		/// Highlight state is the particle system's playing state, so setting it starts or stops
		/// the particles.
		/// </summary>
		public bool IsHighlighted
		{
			get { return _highlight.isPlaying; }
			set { if (value) _highlight.Play(); else _highlight.Stop(); }
		}

		/// <summary>
		/// Setting a positive value shows it rounded in the attack text; zero or less hides the
		/// text.
		/// </summary>
		public double AttackAmount
		{
			get { return _attackAmount; }
			set
			{
				_attackAmount = value;
				if (_attackAmount > 0)
					ShowAttackText(Minonix.Client.Core.Utilites.RoundToInt(_attackAmount));
				else
					HideAttackText();
			}
		}

		/// <summary>
		/// Clamped to the HP the unit is missing before display.
		/// </summary>
		public float HealAmount
		{
			get { return _healAmount; }
			set
			{
				// With MaxHp 100 and CurrentHp 80, setting 50 stores 20; a full-health unit always
				// stores 0 and hides the text.
				_healAmount = Mathf.Clamp(value, 0, MaxHp - CurrentHp);
				if (_healAmount > 0)
					ShowHealText(Minonix.Client.Core.Utilites.RoundToInt(_healAmount));
				else
					HideHealText();
			}
		}

		/// <summary>
		/// Reads the x scale only, but writes a uniform scale to all three axes.
		/// </summary>
		public float CharacterScale
		{
			get { return _dbUnit.transform.localScale.x; }
			set { _dbUnit.transform.localScale = Vector3.one * value; }
		}

		/// <summary>
		/// Vertical anchor for effects placed above the unit; CommonInit sets it to 3.5, then the
		/// body height bone, then the health bar's local y when a bar exists.
		/// </summary>
		public float Height
		{
			get;
			private set;
		}

		public Player Player
		{
			get;
			private set;
		}

		#endregion

		#region Public methods

		/// <summary>
		/// While dragged the animation pauses and the shadow vanishes; on release the animation
		/// resumes and the shadow scales back in over 0.25 s.
		/// </summary>
		public void SetDragged(bool dragged)
		{
			if (dragged)
			{
				_dbUnit.Pause();
				_shadow.transform.localScale = Vector3.zero;
			}
			else
			{
				_dbUnit.Resume();
				Go.to(_shadow.transform, 0.25f, new GoTweenConfig()
						.scale(Vector3.one, false)
						.setEaseType(GoEaseType.ExpoOut));
			}
		}

		/// <summary>
		/// Tracks the requested bar state so repeated Show or Hide calls don't start overlapping
		/// tweens.
		/// </summary>
		private bool _healthbarVisible;

		/// <summary>
		/// A dead unit never shows its bar; otherwise the bar is activated and pops from its
		/// current scale to full with a back-out ease.
		/// </summary>
		public void ShowHealthbar()
		{
			if (_healthBar == null || _healthbarVisible || CurrentHp <= 0)
				return;

			_healthbarVisible = true;
			_healthBar.gameObject.SetActive(true);
			Go.to(_healthBar.transform, 0.35f, new GoTweenConfig()
					.scale(1.0f, false)
					.setEaseType(GoEaseType.BackOut));
		}

		/// <summary>
		/// Shrinks the bar to zero over 0.15 s.
		/// </summary>
		public void HideHealthbar()
		{
			if (_healthBar == null || !_healthbarVisible)
				return;

			_healthbarVisible = false;
			Go.to(_healthBar.transform, 0.15f, new GoTweenConfig()
					.scale(0.0f, false)
					.setEaseType(GoEaseType.Linear)
					.onComplete(tween =>
					{
						_healthBar.gameObject.SetActive(true);
					}));
		}

		/// <summary>
		/// Shows the bar now and starts HideHealthbar after delay seconds on this object's
		/// coroutine.
		/// </summary>
		public void ShowAndHideHealthbar(float delay = 1.0f)
		{
			ShowHealthbar();
			StartCoroutine(Delayed(delay, HideHealthbar));
		}

		/// <summary>
		/// Stores the attack and starts the attack animation; damage lands later, when the
		/// animation fires its "damage" event.
		/// </summary>
		public void Attack(AttackDesc attackDesc)
		{
			if (attackDesc.IsCritical && CriticalHitting != null)
				CriticalHitting(this);

			// Records the attacking unit's element with the owning player; this reads GameUnit,
			// which only the unit overload of Init sets.
			Player.AddUsedFaction(GameUnit.Base.Element);

			_attackDesc = attackDesc;
			
			PlayAttack();
		}

		/// <summary>
		/// The text shows the HP actually gained after clamping: at 90 of 100, healing 30 shows 10.
		/// The bar follows after the text's 0.75 s.
		/// </summary>
		public void Heal(int amount)
		{
			var prevHp = CurrentHp;
			CurrentHp += amount;
			ShowAndHideHealText(CurrentHp - prevHp, 0.75f);
			StartCoroutine(Delayed(0.75f, () => ChangeHealthBar(0.5f)));
		}

		/// <summary>
		/// Applies the pending HealAmount rounded, then sets it to 0 so the same heal cannot be
		/// applied twice.
		/// </summary>
		public void HealFromHealAmount()
		{
			if (StoneHealing != null)
				StoneHealing(this);
			CurrentHp += Minonix.Client.Core.Utilites.RoundToInt(HealAmount);
			HideHealText();
			ChangeHealthBar(0.5f);
			HealAmount = 0;
		}

		/// <summary>
		/// Resolves incoming damage in a fixed order: crit multiplier, Deflect spell effect,
		/// reflection to the attacker, percent protection, flat protection, floor at 0,
		/// immortality. Then it lowers HP and plays hit feedback.
		/// </summary>
		public void Damage(int amount, bool withHitParticles = true, bool isCritical = false, Unit attacker = null)
		{
			if (isCritical)
			{
				// Critical damage is scaled by the client settings' multiplier before any
				// reduction, e.g. 100 with multiplier 1.5 becomes 150.
				amount =
					Minonix.Client.Core.Utilites.RoundToInt(Minonix.Client.Core.App.Settings.ClientGameSettings.CriticalHitMultiplier *
					                                    amount);
			}
			var logSb = new StringBuilder();
			logSb.AppendFormat("Damage {0}", amount);
			if (isCritical)
			{
				logSb.Append(" (critical)");
			}

			// Uses only the most recently added Deflect effect.
			var deflect = GetSpellEffect(SpellEffectType.Deflect);
			if (deflect != null)
			{
				int deflectAmount = 0;
				if (deflect.Effect.AmountValueType == AmountValueType.Percentage)
				{
					// Percentage deflect removes that share: 150 damage with 20% deflects 30,
					// leaving 120.
					deflectAmount = Minonix.Client.Core.Utilites.RoundToInt(amount * deflect.Effect.Amount * 0.01f);
				}
				else if (deflect.Effect.AmountValueType == AmountValueType.Constant)
				{
					// Constant deflect subtracts the effect amount from the damage, then the clamp
					// below takes that result back off: 150 damage with amount 40 deflects 110 and
					// leaves 40, and an amount above the damage leaves the damage unchanged.
					deflectAmount = amount - deflect.Effect.Amount;
				}

				amount = Mathf.Clamp(amount - deflectAmount, 0, amount);
				logSb.AppendFormat(" | Deflect {0}{1}", deflect.Effect.Amount,
					deflect.Effect.AmountValueType == AmountValueType.Percentage
						? string.Format("% = {0}", deflectAmount)
						: string.Empty);
			}
			
			// Reflection is computed from the damage left after the Deflect effect but before
			// protection, and only when an attacker is given.
			if (attacker != null)
			{
				var reflectAmount = 0;

				if (_percentDeflect > 0)
				{
					var deflectFromDamage = Minonix.Client.Core.Utilites.RoundToInt(amount * _percentDeflect * 0.01f);
					reflectAmount += deflectFromDamage;
					logSb.AppendFormat(" | Deflect {0}% = {1} DMG.", _percentDeflect, deflectFromDamage);
				}
				if (_amountDeflect > 0)
				{
					reflectAmount += _amountDeflect;
					logSb.AppendFormat(" | Deflect {0} DMG.", _amountDeflect);
				}

				if (reflectAmount > 0)
				{
					// The reflected hit passes no attacker, so it cannot be reflected back again.
					attacker.Damage(reflectAmount, true);
				}
			}
			// Percent protection is capped at 100: 120 damage with 25% blocks 30, leaving 90.
			if (_percentProtection > 0)
			{
				var protectionPercent = Mathf.Clamp(_percentProtection, 0, 100);
				var protected2 = Minonix.Client.Core.Utilites.RoundToInt(amount * protectionPercent * 0.01f);
				logSb.AppendFormat(" | Protection {0}%, blocked {1} DMG.", _percentProtection, protected2);
				amount -= protected2;
			}
			// Flat protection is subtracted after the percentage, so 90 damage with 10 flat
			// protection leaves 80.
			if (_amountProtection > 0)
			{
				var amountIsPositive = _amountProtection >= 0 ? _amountProtection : 0;
				logSb.AppendFormat(" | Protection {0} DMG, blocked {1} DMG", _amountProtection, amountIsPositive);
				amount -= amountIsPositive;
			}
			// Protection can push the result below zero, which would otherwise heal through the HP
			// setter.
			if (amount < 0)
				amount = 0;
			// Immortality is checked last, so deflect still reflects damage to the attacker even
			// when the unit takes none.
			if (IsImmortal)
			{
				logSb.Append(" | Immortal");
				amount = 0;
			}
			
			logSb.AppendFormat(" | Result damage: {0}", amount);
			Debug.Log(logSb);

			// CurrentHp clamps at 0, so the zero-HP event fires only on the hit that brings HP
			// down to 0.
			var wasAlive = CurrentHp > 0;
			// HP clamps at 0, so an overkill leaves HP at 0 rather than negative.
			CurrentHp -= amount;
			if (wasAlive && CurrentHp == 0)
				InvokeHpAtZero(this, false);
			// Hit particles need an attacker because the effect is played from attacker to target.
			if(withHitParticles && attacker != null)
				AttackEffectsManager.Play(attacker, this, isCritical);
			PlayHit();
			ShowDamageText(amount, isCritical, deflect != null);
			// The bar follows after 0.5 s so it moves once the damage number has appeared.
			StartCoroutine(Delayed(0.5f, () => ChangeHealthBar(0.5f)));
			
			if (isCritical)
			{
				BattleGame.Instance.ShakeCamera();
			}
		}

		/// <summary>
		/// Forces HP to 0, raising the zero-HP event and playing hit and death sound; an already
		/// dead unit is ignored, so the event can't fire twice.
		/// </summary>
		public void Kill(bool isFakeKill = false)
		{
			if (CurrentHp <= 0)
				return;
			
			CurrentHp = 0;
			if (CurrentHp == 0)
				InvokeHpAtZero(this, isFakeKill);
			PlayHit();
		}

		/// <summary>
		/// Plays the charge animation once, and it disables itself at the end; units without a
		/// charge effect skip it.
		/// </summary>
		public void ShowChargeEffect()
		{
			if (_dbChargeEffect == null)
				return;

			_dbChargeEffect.gameObject.SetActive(true);
			_dbChargeEffect.Play(DBAnimationType.OnceAndDisable);
		}

		/// <summary>
		/// Applies the effect's stat change at once and keeps it so ProcessNewTurn can undo it when
		/// its duration runs out.
		/// </summary>
		public void AddUnitSpellEffect(UnitSpellEffect effect)
		{
			SetSpellEffect(effect.Effect);
			_spellEffects.Add(effect);
		}

		/// <summary>
		/// Each call takes one turn off every effect; an effect added with DurationLeft 1 is undone
		/// on the next call.
		/// </summary>
		public void ProcessNewTurn()
		{
			for (int i = 0; i < _spellEffects.Count; i++)
			{
				UnitSpellEffect effect = _spellEffects[i];
				effect.DurationLeft--;
				if (effect.DurationLeft <= 0)
				{
					UnSetSpellEffect(effect.Effect);
					_spellEffects.RemoveAt(i);
					// Stepping back after RemoveAt keeps the next effect, which shifted into slot
					// i, from being skipped.
					i--;
				}
			}
		}

		/// <summary>
		/// Random.Range with integers excludes the upper bound, so i is 1 or 2 with equal odds and
		/// chooses cast1 or cast2.
		/// </summary>
		public void PlaySpell()
		{
			int i = UnityEngine.Random.Range(1, 3);
			_dbUnit.Play(i == 1 ? SPELL_CAST_ANIM_1 : SPELL_CAST_ANIM_2);

			// Cast sounds play only for champions not built from a unit, the only ones whose Init
			// loads them.
			if (GameChampion != null && !GameChampion.IsFromUnit)
			{
				UnitAudioDesc desc = i == 1 ? _cast1Audio : _cast2Audio;
				PlayUnitAudio(desc);
			}
		}

		public void ChangeAtkBonus(int delta)
		{
			AtkBonus += delta;
		}

		public void ChangeCriticalHitChanceBonus(int delta)
		{
			CriticalHitChanceBonus += delta;
		}

		/// <summary>
		/// Deltas add up, so a buff is removed by passing the negated delta; both forms are read by
		/// Damage.
		/// </summary>
		public void ChangeProtection(int delta, bool isPercent)
		{
			if (isPercent)
				_percentProtection += delta;
			else
				_amountProtection += delta;
		}

		/// <summary>
		/// Percent deflect reflects a share of the damage taken, flat deflect adds a fixed amount;
		/// Damage reflects the sum of both.
		/// </summary>
		public void ChangeDeflect(int delta, bool isPercent)
		{
			if (isPercent)
				_percentDeflect += delta;
			else
				_amountDeflect += delta;
		}

		/// <summary>
		/// Freezing stops the animation, and PlayIdle refuses to run while frozen, so Update leaves
		/// the unit still until it is unfrozen.
		/// </summary>
		public void SetFrozen(bool isEnabled)
		{
			IsFrozen = isEnabled;
			if (_frozen != null)
				_frozen.SetActive(isEnabled);

			if (isEnabled)
				_dbUnit.Stop();
		}
		#endregion

		#region Private methods

		/// <summary>
		/// Shared end of both Init overloads: hides floating texts and effects, places them at the
		/// body height, and sets the bar to current HP without animation.
		/// </summary>
		private void CommonInit(string id)
		{
			// Small stuff:
			_attackText.gameObject.SetActive(false);
			_dbDeathEffect.gameObject.SetActive(false);
			_damageText.gameObject.SetActive(false);
			_healText.gameObject.SetActive(false);
			// Heal text markers go on the outer side: after the number for left-side units, before
			// it for right-side units.
			if (Player.IsLeftSide)
				_healText.Postfix = "+";
			else
				_healText.Prefix = "+";
			if (_frozen != null)
				_frozen.SetActive(false);

			// Unit height:		
			Height = 3.5f;
			// Height defaults to 3.5 when the armature has no body_height bone.
			var bodyHeight = _dbUnit.Armature.GetBone("body_height");
			if (bodyHeight == null)
			{
				Debug.LogWarning("Unit " + id + " hasn't body_height bone");
			}
			else
			{
				// Attack, damage and heal texts are moved to the bone's height while keeping their
				// own x and z.
				_attackText.transform.localPosition = new Vector3(_attackText.transform.localPosition.x, bodyHeight.Position.y, _attackText.transform.localPosition.z);
				_damageText.transform.localPosition = new Vector3(_damageText.transform.localPosition.x, bodyHeight.Position.y, _damageText.transform.localPosition.z);
				_healText.transform.localPosition = new Vector3(_healText.transform.localPosition.x, bodyHeight.Position.y, _healText.transform.localPosition.z);

				Height = bodyHeight.Position.y;
				if (_healthBar != null)
				{
					Vector3 hbPosition = _healthBar.transform.localPosition;
					hbPosition.y = bodyHeight.Position.y;
					_healthBar.transform.localPosition = hbPosition;
				}
				// The charge effect sits at half the body height, roughly mid-body.
				if (_dbChargeEffect != null)
				{
					Vector3 cePosition = _dbChargeEffect.transform.localPosition;
					cePosition.y = bodyHeight.Position.y * 0.5f;
					_dbChargeEffect.transform.localPosition = cePosition;
				}
			}

			// A zero duration sets the bar to the current HP ratio at once.
			ChangeHealthBar(0);
			if (_healthBar != null)
				Height = _healthBar.transform.localPosition.y;
		}

		/// <summary>
		/// Chooses the next idle animation; a frozen unit plays nothing.
		/// </summary>
		private void PlayIdle()
		{
			if (IsFrozen)
				return;
			// The special idle needs the animation to exist, the battle to be in its default state
			// with no field check running, and a roll of 10 from Random.Range(0, 20), which gives
			// 0..19, so about 1 in 20 idle restarts.
			if (_dbUnit.Armature.GetAnimation(IDLE_SPECIAL_ANIM) != null && BattleGame.Instance.State == BattleState.Default &&
			    !BattleGame.Instance.SphereField.IsChecking && UnityEngine.Random.Range(0, 20) == 10)
			{
				_dbUnit.Play(IDLE_SPECIAL_ANIM);
				PlayUnitAudio(_idleSpecialAudio);
			}
			else
				_dbUnit.Play(IDLE_ANIM);
		}

		/// <summary>
		/// Attack sound starts with the animation; any delay in its descriptor is handled by
		/// PlayUnitAudio.
		/// </summary>
		private void PlayAttack()
		{
			_dbUnit.Play(ATTACK_ANIM);
			PlayUnitAudio(_attackAudio);
		}

		/// <summary>
		/// Plays the hit animation; once HP is 0, the death sound is also queued on the AudioSource
		/// after its delay.
		/// </summary>
		private void PlayHit()
		{
			_dbUnit.Play(HIT_ANIM);
			if (CurrentHp <= 0)
			{
				Debug.Log("HP <= 0");
				// The death sound is set as the source's main clip, not played one-shot, so
				// Update's isPlaying check waits for it before destroying the object.
				if (_audioSource != null &&
					_deathAudio != null && _deathAudio.AudioClip != null)
				{
					_audioSource.clip = _deathAudio.AudioClip;
					StartCoroutine(Delayed(_deathAudio.Delay, () => _audioSource.Play()));
				}
			}
			PlayUnitAudio(_hitAudio);
		}

		/// <summary>
		/// Missing source, descriptor or clip means silence; a positive delay plays the clip later
		/// through a coroutine.
		/// </summary>
		private void PlayUnitAudio(UnitAudioDesc audioDesc)
		{
			if (_audioSource == null || audioDesc == null || audioDesc.AudioClip == null)
				return;
		   
			if (audioDesc.Delay > 0)
				StartCoroutine(Delayed(audioDesc.Delay, () => _audioSource.PlayOneShot(audioDesc.AudioClip, audioDesc.Volume)));
			else
				_audioSource.PlayOneShot(audioDesc.AudioClip, audioDesc.Volume);
		}

		/// <summary>
		/// Shows the final damage number, popping it in over 0.25 s and fading it out over 0.3 s
		/// after a 0.5 s hold.
		/// </summary>
		private void ShowDamageText(int amount, bool isCritical, bool isDeflected)
		{
			_damageText.gameObject.SetActive(true);
			_damageText.text = amount.ToString();

			// Crit "&" and deflect "%" markers follow the heal text's rule: after the number on
			// the left side, before it on the right.
			if (isCritical)
			{
				if (Player.IsLeftSide)
				{
					_damageText.text += "&";
				}
				else
				{
					_damageText.text = "&" + _damageText.text;
				}
			}

			if (isDeflected)
			{
				if (Player.IsLeftSide)
				{
					_damageText.text += "%";
				}
				else
				{
					_damageText.text = "%" + _damageText.text;
				}
			}

			// Resets scale and alpha each time so a new hit restarts the pop even if the previous
			// fade is still running.
			_damageText.transform.localScale = Vector3.zero;
            _damageText.color = Color.white;
			
			// The fade's completion deactivates the text, which the next ShowDamageText activates
			// again.
			Go.to(_damageText, 0.3f, new GoTweenConfig()
					.addTweenProperty(new ColorTweenProperty("color", new Color(1, 1, 1, 0), false))
					.setDelay(0.5f)
					.onComplete(tween => _damageText.gameObject.SetActive(false)));
			Go.to(_damageText.transform, 0.25f, new GoTweenConfig()
					.scale(Vector3.one, false)
					.setEaseType(GoEaseType.BackOut));
		}

		/// <summary>
		/// A new value updates the number even when the text is already visible; the fade-in and
		/// scale-up only run when it was hidden.
		/// </summary>
		private void ShowHealText(int amount)
		{
			if (amount <= 0)
				return;
			
			_healText.Value = amount;
			if (_healText.gameObject.activeSelf)
				return;
			_healText.transform.localScale = Vector3.one * 0.5f;
			_healText.gameObject.SetActive(true);
			Go.to(_healText, 0.5f, new GoTweenConfig()
				.addTweenProperty(new ColorTweenProperty("Color", new Color(_healText.Color.r, _healText.Color.g, _healText.Color.b, 1), false))
				.setEaseType(GoEaseType.ExpoOut));
			Go.to(_healText.transform, 0.5f, new GoTweenConfig()
				.scale(Vector3.one, false)
				.setEaseType(GoEaseType.ExpoOut));
			// If attack text is showing - move it up
			if (!_attackText.gameObject.activeSelf)
				return;
			Vector3 position = _attackText.transform.position;
			position.y = _healText.transform.position.y + (_healText.gameObject.activeSelf ? 0.6f : 0f);
			Go.to(_attackText.transform, 0.5f, new GoTweenConfig()
				.position(position, false)
				.setEaseType(GoEaseType.ExpoOut));
		}

		/// <summary>
		/// Fades out and shrinks to half scale over 0.5 s, then deactivates; a hidden text is left
		/// alone.
		/// </summary>
		private void HideHealText()
		{
			if (!_healText.gameObject.activeSelf)
				return;

			Go.to(_healText, 0.5f, new GoTweenConfig()
					.addTweenProperty(new ColorTweenProperty("Color", new Color(_healText.Color.r, _healText.Color.g, _healText.Color.b, 0), false))
					.setEaseType(GoEaseType.ExpoOut)
					.onComplete(tween => _healText.gameObject.SetActive(false)));
			Go.to(_healText.transform, 0.5f, new GoTweenConfig()
					.scale(0.5f, false)
					.setEaseType(GoEaseType.ExpoOut));
		}

		/// <summary>
		/// Skips non-positive values and an unchanged value, so repeated sets don't restart the
		/// tween.
		/// </summary>
		private void ShowAttackText(int amount)
		{
			if (amount <= 0 || _attackText.Value == amount)
				return;

			_attackText.Value = amount;
			// A ">" marker, placed on the outer side, shows while the attack bonus is negative;
			// otherwise both markers are cleared.
			if (AtkBonus < 0)
			{
				if (Player.IsLeftSide)
				{
					_attackText.Postfix = ">";
				}
				else
				{
					_attackText.Prefix = ">";
				}
			}
			else
				_attackText.Postfix = _attackText.Prefix = String.Empty;

			// An already visible text only updates its value and markers.
			if (_attackText.gameObject.activeSelf)
				return;

			_attackText.transform.localScale = Vector3.one * 0.5f;
			_attackText.gameObject.SetActive(true);
			Go.to(_attackText, 0.5f, new GoTweenConfig()
					.addTweenProperty(new ColorTweenProperty("Color", new Color(_attackText.Color.r, _attackText.Color.g, _attackText.Color.b, 1), false))
					.setEaseType(GoEaseType.ExpoOut));
			Go.to(_attackText.transform, 0.5f, new GoTweenConfig()
					.scale(Vector3.one, false)
					.setEaseType(GoEaseType.ExpoOut));
			// If heal text is showing - move it up
			if (!_healText.gameObject.activeSelf)
				return;
			Vector3 position = _attackText.transform.position;
			position.y = _attackText.transform.position.y + (_attackText.gameObject.activeSelf ? 0.6f : 0f);
			Go.to(_attackText.transform, 0.5f, new GoTweenConfig()
					.position(position, false)
					.setEaseType(GoEaseType.ExpoOut));
		}

		/// <summary>
		/// Clears the shown value, then fades and shrinks the text before deactivating it.
		/// </summary>
		private void HideAttackText()
		{
			if (!_attackText.gameObject.activeSelf)
				return;
			_attackText.Clear(0, true);
			Go.to(_attackText, 0.5f, new GoTweenConfig()
					.addTweenProperty(new ColorTweenProperty("Color", new Color(_attackText.Color.r, _attackText.Color.g, _attackText.Color.b, 0), false))
					.setEaseType(GoEaseType.ExpoOut)
					.onComplete(tween => _attackText.gameObject.SetActive(false)));
			Go.to(_attackText.transform, 0.5f, new GoTweenConfig()
					.scale(0.5f, false)
					.setEaseType(GoEaseType.ExpoOut));
		}

		/// <summary>
		/// Shows the heal number and hides it again after delay seconds.
		/// </summary>
		private void ShowAndHideHealText(int amount, float delay = 1.0f)
		{
			ShowHealText(amount);
			StartCoroutine(Delayed(delay, HideHealText));
		}

		/// <summary>
		/// Ratio uses the same HP source Init used for MaxHp: 30 of 120 gives 0.25, tweened
		/// linearly over time seconds.
		/// </summary>
		private void ChangeHealthBar(float time = 1)
		{
			float healthNormalized = (float) CurrentHp / (float) (IsLeader ? GameChampion.User.Stats.HP : GameUnit.User.Hp);
			if (_healthBar != null)
				Go.to(_healthBar, time, new GoTweenConfig()
						.floatProp("Value", healthNormalized, false)
						.setEaseType(GoEaseType.Linear));
		}

		/// <summary>
		/// Applies a spell effect's stat change; UnSetSpellEffect mirrors each case so adding and
		/// removing the same effect leaves stats unchanged.
		/// </summary>
		private void SetSpellEffect(SpellEffect effect)
		{
			switch (effect.EffectType)
			{
				case SpellEffectType.AtkBuff:
					// Percentage buffs are based on the unit's stored Atk, not current attack: Atk
					// 40 with 25% adds 10.
					if (effect.AmountValueType == AmountValueType.Constant)
						AtkBonus += effect.Amount;
					else if (effect.AmountValueType == AmountValueType.Percentage)
						AtkBonus += Minonix.Client.Core.Utilites.RoundToInt(GameUnit.User.Atk * effect.Amount * 0.01f);
					break;
				case SpellEffectType.AtkDebuff:
					if (effect.AmountValueType == AmountValueType.Constant)
						AtkBonus -= effect.Amount;
					else if (effect.AmountValueType == AmountValueType.Percentage)
						AtkBonus -= Minonix.Client.Core.Utilites.RoundToInt(GameUnit.User.Atk * effect.Amount * 0.01f);
					break;
				// Freezing stops the animation in place; PlayIdle then keeps Update from
				// restarting it.
				case SpellEffectType.Frozen:
					IsFrozen = true;
					if (_frozen != null)
						_frozen.SetActive(true);
					_dbUnit.Stop();
					break;
				// Each Immortal effect adds one to the counter that IsImmortal tests.
				case SpellEffectType.Immortal:
					++_immortal;
					break;
			}
		}

		/// <summary>
		/// Reverses SetSpellEffect; percentage amounts are recomputed from the same stored Atk, so
		/// the bonus returns to its earlier value.
		/// </summary>
		private void UnSetSpellEffect(SpellEffect effect)
		{
			switch (effect.EffectType)
			{
				case SpellEffectType.AtkBuff:
					if (effect.AmountValueType == AmountValueType.Constant)
						AtkBonus -= effect.Amount;
					else if (effect.AmountValueType == AmountValueType.Percentage)
						AtkBonus -= Minonix.Client.Core.Utilites.RoundToInt(GameUnit.User.Atk * effect.Amount * 0.01f);
					break;
				case SpellEffectType.AtkDebuff:
					if (effect.AmountValueType == AmountValueType.Constant)
						AtkBonus += effect.Amount;
					else if (effect.AmountValueType == AmountValueType.Percentage)
						AtkBonus += Minonix.Client.Core.Utilites.RoundToInt(GameUnit.User.Atk * effect.Amount * 0.01f);
					break;
				case SpellEffectType.Frozen:
					IsFrozen = false;
					if (_frozen != null)
						_frozen.SetActive(false);
					break;
				case SpellEffectType.Immortal:
					--_immortal;
					break;
			}
		}

		/// <summary>
		/// Newest effect of the type, or null when none is active.
		/// </summary>
		private UnitSpellEffect GetSpellEffect(SpellEffectType type)
		{
			return _spellEffects.FindLast(effect => effect.Effect.EffectType == type);
		}

		/// <summary>
		/// Handles events fired by the unit's own animation: "damage" lands the pending attack and
		/// "death" starts the death sequence.
		/// </summary>
		private void DbPlayerOnAnimationEvent(DBPlayer dbPlayer, string eventName)
		{
			switch (eventName)
			{
				// With no pending attack only the attack text is cleared; a stored attack is used
				// once and then dropped.
				case "damage":
					if (_attackDesc != null)
					{
						if (_attackDesc.Target != null)
						{
							_attackDesc.Target.Damage(_attackDesc.Damage, _attackDesc.WithParticles, _attackDesc.IsCritical, _attackDesc.Attacker);
							if (_attackDesc.IsCritical && CriticalHitted != null)
								CriticalHitted(this);

							// A melee unit hitting a leader jumps to 3 units short of the target
							// on the side it came from, then returns after 0.5 s.
							if (_attackDesc.Target.IsLeader && !GameUnit.GetCurrentEvolve().IsRangeAttack)
							{
								var start = transform.position;
								var pos = start;
								pos.x = start.x > _attackDesc.Target.transform.position.x ?
									_attackDesc.Target.transform.position.x + 3 :
									_attackDesc.Target.transform.position.x - 3;
								transform.position = pos;
								StartCoroutine(Delayed(0.5f, () => { transform.position = start; }));
							}
						}

						// Cleared even when there was no target, so a later damage event can't
						// replay this attack.
						_attackDesc = null;
					}
					// The attack value shown above the unit is used up once the hit lands.
					AttackAmount = 0;
					break;
				// Ignored while HP is above 0, so a death event in an animation played by a living
				// unit does nothing.
				case "death":
					if (CurrentHp != 0)
						break;

					// The two-part death runs only when both animations exist; Update then plays
					// the second one after the first.
					bool hasBeginAnim = Array.Exists(_dbUnit.Armature.AnimationNames, s => s == DEATH_BEGIN_ANIM);
					bool hasEndAnim = Array.Exists(_dbUnit.Armature.AnimationNames, s => s == DEATH_END_ANIM);
					if (hasBeginAnim && hasEndAnim)
					{
						_dbUnit.Play(DEATH_BEGIN_ANIM);
					}
					else
					{
						// Fallback: plays the shared death_neutral effect while fading the unit
						// and its shadow to transparent; Update destroys the object once it ends.
						_dbDeathEffect.gameObject.SetActive(true);
						DBAnimation animation = _dbDeathEffect.Armature.GetAnimation("death_neutral");
						// Fade lasts half the effect: a Duration of 48 with FrameRate 24 gives 48
						// * 0.5 / 24 = 1 second.
						float duration = animation.Duration * 0.5f / _dbDeathEffect.Asset.FrameRate;
						Go.to(_dbUnit, duration, new GoTweenConfig()
								.addTweenProperty(new ColorTweenProperty("Color", new Color(1, 1, 1, 0), false)));
						Go.to(_shadow, duration, new GoTweenConfig()
								.addTweenProperty(new ColorTweenProperty("color", new Color(1, 1, 1, 0), false)));
						_dbDeathEffect.Play(animation.Name);
					}
					break;
			}
		}

		/// <summary>
		/// Runs action after delay seconds; it is started on this component, so it stops if the
		/// object is destroyed first.
		/// </summary>
		protected IEnumerator Delayed(float delay, Action action)
		{
			yield return new WaitForSeconds(delay);
			action();
		}

		/// <summary>
		/// Clears the pending attack value and hides the attack and heal texts.
		/// </summary>
		public void Refresh()
		{
			AttackAmount = 0;
			HideHealText();
			HideAttackText();
		}

		#endregion

		#region Sub-classes

		/// <summary>
		/// Per-element attack text fonts, chosen by element in the unit overload of Init.
		/// </summary>
		[Serializable]
		private class UnitAttackFontParameters
		{
			public tk2dFontData _red;
			public tk2dFontData _green;
			public tk2dFontData _blue;
			public tk2dFontData _yellow;
		}

		/// <summary>
		/// Serializable record of an attack effect with its attack type and a position.
		/// </summary>
		[Serializable]
		private class AttackEffectEntry
		{
			public AttackEffect Effect;
			public UnitAttackType AttackType;
			public Vector3 Position;
		}

		#endregion
	}
}
