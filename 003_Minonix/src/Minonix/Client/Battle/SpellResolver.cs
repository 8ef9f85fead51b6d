/*
 * Plays a battle card and waits for it to finish. ResolveCard stores the card and starts
 * ResolveSpell as a coroutine. ResolveSpell subscribes to the battle field's unit and cell
 * selection events, then runs ResolveEffect once per spell effect or PlayUnit for a unit card. The
 * left-side player picks targets and cells through those events; the right side picks
 * automatically. When the card is done, CardResolved fires, the shared fields are reset and the
 * handlers are removed, so only one card should resolve at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Assets.Scripts.Common;
using Assets.Scripts.Tutorials;
using Minonix.Client.Common;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Battle.Models;
using Minonix.Common.Models;
using Minonix.Common.Types;
using HeroesOfPuzzleStone;
using UnityEngine;

namespace Minonix.Client.Battle
{
    /// <summary>
    /// Resolver of playing Cards
    /// </summary>
    [RequireComponent(typeof (AudioSource)), AddComponentMenu("Minonix/Battle/Spell Resolver")]
    public class SpellResolver : MonoBehaviour
    {
        #region Events

        /// <summary>
        /// Card has already resolved
        /// </summary>
        public event Action<BaseCard> CardResolved;

        #endregion

        #region Private fields

        /// <summary>
        /// Card being resolved, set by ResolveCard and cleared at the end of ResolveSpell.
        /// PlayAnimation and the effect code read it, so they only work while a resolution is
        /// running.
        /// </summary>
        private BaseCard _card;
        /// <summary>
        /// Unit chosen for a single-target effect, set by BattleFieldOnUnitSelected or by the right
        /// player's automatic choice. It is reset only when the whole spell ends, so later
        /// OneTarget effects of the same spell reuse the first target.
        /// </summary>
        private Unit _target;
        /// <summary>
        /// Cell picked by BattleFieldOnCellSelected or chosen automatically; -1 means "not chosen
        /// yet" and the waiting loops poll for it.
        /// </summary>
        private int _cellIndex;
        /// <summary>
        /// Ensures the spell's sound and animation play only once per spell, on the first effect
        /// that reaches that step. It is also set early when a Move effect has no valid units,
        /// which skips them.
        /// </summary>
        private bool _wasAnimAndSound;

        #endregion

        #region Public methods

        /// <summary>
        /// Start resolving card
        /// </summary>
        public void ResolveCard(BaseCard card)
        {
            // Only spell cards are recorded in the current player's used spells and used factions;
            // unit cards skip this bookkeeping.
            if (card.GameCard.Type == GameCardType.Spell)
            {
                BattleGame.Instance.CurrentPlayer.UsedSpells.Add(card.GameCard.Spell.Base.Id);
                BattleGame.Instance.CurrentPlayer.AddUsedFaction(card.GameCard.Spell.Base.ManaColor);
            }

            // Overwrites any card still being resolved, so a second call before CardResolved fires
            // would replace the shared state of the first.
            this._card = card;
            StartCoroutine(ResolveSpell(card.GameCard.Spell));
        }

        #endregion

        #region Private methods

        private void PlaySound(string id)
        {
            // Loads the clip from the "sound" bundle, using the id as both asset and bundle name;
            // a missing clip only logs a warning and plays nothing.
            var clip = AssetBundleManager<HeroesAssetBundle>.Instance.GetAsset<AudioClip>(id, id, "sound");

            if (clip != null)
            {
                this.GetComponent<AudioSource>().PlayOneShot(clip);
            }
            else
            {
                Debug.LogWarning("Spell sounds with identifier " + id + " was not found");
            }
        }

        private SpellAnimation PlayAnimation(string id, List<Unit> units)
        {
            // Returns null when no animation asset exists, so callers must check for null before
            // reading EffectDelay.
            var clip = AssetBundleManager<HeroesAssetBundle>.Instance.GetAsset<GameObject>(id, id, "animation");

            if (clip == null)
            {
                return null;
            }

            // Instantiates a copy of the prefab's SpellAnimation so each cast gets its own
            // instance.
            SpellAnimation animation = Instantiate(clip.GetComponent<SpellAnimation>());
            animation.RefreshShader();
            // Passes the caster's champion first and the opposing champion second, followed by the
            // affected units.
            animation.Init(BattleGame.Instance.BattleField.GetChampion(this._card.Player.IsLeftSide),
                           BattleGame.Instance.BattleField.GetChampion(!this._card.Player.IsLeftSide), units);

            return animation;
        }

        /// <summary>
        /// Resolve unit
        /// </summary>
        private IEnumerator PlayUnit()
        {
            // Resets the cell so the loop below waits for a new selection rather than reusing one
            // from an earlier card.
            this._cellIndex = -1;
            if (_card.Player.IsLeftSide)
            {
                // The left player chooses a cell by clicking. If no cell is free, nothing is
                // awaited and _cellIndex stays -1 for CreateUnit.
                int freeCells = BattleGame.Instance.BattleField.HighlightFreeCells(this._card.Player.IsLeftSide);
                if (freeCells > 0)
                {
                    _card.Player.SlideDownCards();
                    // Polls once per frame until BattleFieldOnCellSelected stores an index; the
                    // hand is slid down meanwhile and shown again afterwards.
                    while (_cellIndex == -1)
                    {
                        yield return new WaitForEndOfFrame();
                    }
                    _card.Player.ShowCards();
                }

                BattleGame.Instance.BattleField.ClearCellHighlight(this._card.Player.IsLeftSide);
            }
            else
            {
                // The right side picks automatically. This builds the indices of empty slots; for
                // example, slots [A, null, B, null] give [1, 3].
                Unit[] fieldUnits = this._card.Player.IsLeftSide ? BattleGame.Instance.BattleField.LeftUnits : BattleGame.Instance.BattleField.RightUnits;
                // Sized to the number of empty slots, so the filling loop below exactly fills it.
                int[] freeCellsIdxs = new int[Array.FindAll(fieldUnits, u => u == null).Length];
                int k = 0;
                for (int i = 0; i < fieldUnits.Length; i++)
                {
                    if (fieldUnits[i] == null)
                    {
                        freeCellsIdxs[k++] = i;
                    }
                }

                // Random.Range with ints excludes the upper bound; with no free cell the array is
                // empty and _cellIndex stays -1.
                int randIdx = UnityEngine.Random.Range(0, freeCellsIdxs.Length);
                // In online mode, while the first tutorial session is unfinished, the unit always
                // goes to cell 2, whatever is free.
                if (App.Mode == AppMode.Online && !App.UserInfo.IsTutorialComplete(TutorialGroup.SessionOne))
                {
                    _cellIndex = 2;
                }
                else if (App.Mode == AppMode.Online && !App.UserInfo.IsTutorialComplete(TutorialGroup.SessionThree))
                {
                    // While the third tutorial session is unfinished, cell 1 is used if free,
                    // otherwise cell 2.
                    _cellIndex = freeCellsIdxs.Contains(1) ? 1 : 2;
                }
                else
                {
                    // Normally a random free slot; for the [1, 3] example, randIdx 0 or 1 gives
                    // cell 1 or 3.
                    _cellIndex = freeCellsIdxs.Length > 0 ? freeCellsIdxs[randIdx] : -1;
                }
            }

            // If creation gives no unit, the coroutine ends without sound or animation, and
            // ResolveSpell still makes the card disappear.
            Unit unit = BattleGame.Instance.BattleField.CreateUnit(this._card.GameCard.Unit, this._card.Player.IsLeftSide, this._cellIndex, true);
            if (unit == null)
            {
                yield break;
            }

            // Unit cards always use the fixed sound and animation identifiers below rather than a
            // spell identifier.
            PlaySound("1");
            PlayAnimation("resurrection", new List<Unit>() { unit });
        }

        /// <summary>
        /// Resolve spell effect
        /// </summary>
        /// <param name="effect">Spell effect</param>
        private IEnumerator ResolveEffect(SpellEffect effect)
        {
            // Looks up the effect's static description; only LocationAndSpell effects gather
            // units, so for any other target type the unit list stays empty and unit-based cases
            // do nothing.
            SpellEffectDescription desc = SpellEffectsList.Effects[effect.EffectType];
            List<Unit> units = new List<Unit>();
            if (desc.TargetType == SpellEffectTargetType.LocationAndSpell)
            {
                // Any side other than Opponent includes the caster's units, and any side other
                // than Player includes the enemy's, so a value that is neither takes both.
                if (effect.TargetSide != TargetSide.Opponent)
                {
                    units.AddRange(BattleGame.Instance.BattleField.GetUnits(effect.TargetType, this._card.Player.IsLeftSide));
                }
                if (effect.TargetSide != TargetSide.Player)
                {
                    units.AddRange(BattleGame.Instance.BattleField.GetUnits(effect.TargetType, !this._card.Player.IsLeftSide));
                }

                // Computed before frozen units are removed. For example, if UnitsCount is 6 and 2
                // units were gathered, freeCells is 4.
                int freeCells = BattleGame.Instance.BattleField.UnitsCount - units.Count;
                if (effect.EffectType == SpellEffectType.Move)
                {
                    // Frozen units cannot be moved, so they are dropped; i is stepped back so the
                    // element shifted into the removed slot is still checked.
                    for (int i = 0; i < units.Count; i++)
                    {
                        if (units[i].IsFrozen)
                        {
                            units.RemoveAt(i);
                            i--;
                        }
                    }

                    // Clears the targets when there is nowhere to move. With UnitsCount 3, three
                    // gathered units and two of them frozen, units.Count + freeCells is 1 + 0 = 1,
                    // so a single-target Move is cleared; an all-targets Move needs a total of at
                    // least 3.
                    if ((effect.TargetAmount != TargetAmountType.AllTargets && units.Count + freeCells == 1)
                        || (effect.TargetAmount == TargetAmountType.AllTargets && units.Count + freeCells < 3))
                    {
                        units.Clear();
                    }

                    // With nothing to move, marking the flag skips the spell sound and animation
                    // further down.
                    if (units.Count == 0)
                    {
                        _wasAnimAndSound = true;
                    }
                }

                // For the left player, the matching units are highlighted and the coroutine waits
                // until one is clicked. Only highlighted units are accepted, by
                // BattleFieldOnUnitSelected. The loop exits at once if no unit matches.
                if (effect.TargetAmount == TargetAmountType.OneTarget)
                {
                    if (_target == null)
                    {
                        if (this._card.Player.IsLeftSide)
                        {
                            if (units.Count > 0)
                            {
                                this._card.Player.SlideDownCards();
                            }

                            foreach (Unit unit in units)
                            {
                                unit.IsHighlighted = true;
                            }

                            while (_target == null && units.Count > 0)
                            {
                                yield return new WaitForEndOfFrame();
                            }

                            foreach (Unit unit in units)
                            {
                                unit.IsHighlighted = false;
                            }
                        }
                        else
                        {
                            // The right player chooses through its own selection logic, which
                            // receives the effect type and the candidates.
                            _target = this._card.Player.SelectSpellUnitTarget(effect.EffectType, units);
                        }
                    }

                    // The candidate list is replaced by the single chosen target, or left empty if
                    // none was chosen, so the cases below act only on it.
                    units.Clear();
                    if (_target != null)
                    {
                        units.Add(_target);
                    }
                }
                else if (effect.TargetAmount == TargetAmountType.RandomTarget && units.Count > 0)
                {
                    // Random.Range with ints excludes units.Count, so any index is valid; e.g.
                    // with 3 candidates it returns 0, 1 or 2.
                    Unit unit = units[UnityEngine.Random.Range(0, units.Count)];
                    units.Clear();
                    units.Add(unit);
                }
            }

            // The sound and animation use the spell's identifier and run before the effect is
            // applied.
            if (!_wasAnimAndSound)
            {
                _wasAnimAndSound = true;
                PlaySound(this._card.GameCard.Spell.Base.Identifier);

                Unit champ = BattleGame.Instance.BattleField.GetChampion(this._card.Player.IsLeftSide);
                champ.PlaySpell();
                SpellAnimation anim = PlayAnimation(this._card.GameCard.Spell.Base.Identifier, units);
                // When the animation defines a delay, the effect waits that long so it lands in
                // time with the visual.
                if (anim != null && anim.EffectDelay > 0)
                {
                    yield return new WaitForSeconds(anim.EffectDelay);
                }
            }

            // Logged before the effect is applied, so the logged values are the ones before the
            // change.
            LogToWeb(effect, units);

            switch (effect.EffectType)
            {
                // These effect types only log a warning and change nothing.
                case SpellEffectType.MeteorShower:
                case SpellEffectType.SpellSwap:
                case SpellEffectType.OutOfPlay:
                case SpellEffectType.SacredRevival:
                {
                    Debug.LogWarning("Spell Effect " + effect.EffectType.ToString().ToUpper() + " is not implemented yet!");
                    break;
                }
                case SpellEffectType.DestroyAllSpheres:
                {
                    BattleGame.Instance.SphereField.DestroyAll();
                    break;
                }

                case SpellEffectType.Demage:
                {
                    foreach (Unit unit in units)
                    {
                        // Every unit in the list takes effect.Amount damage; for Heal below, each
                        // unit gains effect.Amount.
                        unit.Damage(effect.Amount, false, false, null);
                    }
                    break;
                }
                case SpellEffectType.Heal:
                {
                    foreach (Unit unit in units)
                    {
                        unit.Heal(effect.Amount);
                    }
                    break;
                }
                case SpellEffectType.Move:
                {
                    if (units.Count == 0)
                    {
                        break;
                    }

                    // For all targets, each unit is sent to a random cell 0 to 2 on its own side;
                    // Random.Range excludes 3.
                    if (units.Count > 0 && effect.TargetAmount == TargetAmountType.AllTargets)
                    {
                        foreach (Unit unit in units)
                        {
                            BattleGame.Instance.BattleField.Move(unit, UnityEngine.Random.Range(0, 3), unit.Player.IsLeftSide);
                        }
                    }
                    else if (!_card.Player.IsLeftSide)
                    {
                        // The right player's single target tries cells in list order and stops at
                        // the first Move that reports success.
                        List<int> indexies = new List<int>() { 0, 1, 2 };
                        indexies.Sort((i1, i2) => (int)UnityEngine.Random.value);
                        for (int i = 0; i < indexies.Count; i++)
                        {
                            bool moved = BattleGame.Instance.BattleField.Move(units[0], indexies[i], units[0].Player.IsLeftSide);
                            if (moved)
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Highlight cells
                        List<Unit> exceptUnits = BattleGame.Instance.BattleField.GetUnits(UnitTargetType.All, units[0].Player.IsLeftSide, u => u != null && u.IsFrozen);
                        // The left player may not choose a cell held by a frozen unit or by the
                        // moving unit itself, so both are excluded from highlighting.
                        exceptUnits.AddRange(units);
                        BattleGame.Instance.BattleField.HighlightUnitCells(units[0].Player.IsLeftSide, exceptUnits);

                        // Wait for player select cell
                        _cellIndex = -1;
                        // Polls each frame until BattleFieldOnCellSelected stores an index, then
                        // clears the highlight and moves the unit there.
                        while (_cellIndex == -1)
                        {
                            yield return new WaitForEndOfFrame();
                        }

                        BattleGame.Instance.BattleField.ClearCellHighlight(units[0].Player.IsLeftSide);
                        BattleGame.Instance.BattleField.Move(units[0], _cellIndex, units[0].Player.IsLeftSide);
                    }

                    break;
                }
                case SpellEffectType.Instigation:
                {
                    foreach (Unit unit in units)
                    {
                        // Each target is ordered to attack, with the caster's side passed along.
                        BattleGame.Instance.BattleField.CommandToAttack(unit, this._card.Player.IsLeftSide);
                    }
                    break;
                }
                case SpellEffectType.AtkUp:
                case SpellEffectType.AtkDown:
                case SpellEffectType.Invacation:
                case SpellEffectType.AntiMagic:
                case SpellEffectType.Freeze:
                {
                    foreach (Unit unit in units)
                    {
                        // Each listed effect type is attached to the unit as a UnitSpellEffect
                        // built from the effect and the value 1.
                        unit.AddUnitSpellEffect(new UnitSpellEffect(effect, 1));
                    }
                    break;
                }

                case SpellEffectType.ChargeUp:
                {
                    // ChargeUp charges the caster's own cards; ChargeDown below passes the negated
                    // amount to the opposing player.
                    _card.Player.ChargeCards(effect.Amount);
                    break;
                }
                case SpellEffectType.ChargeDown:
                {
                    if (_card.Player.IsLeftSide)
                    {
                        BattleGame.Instance.RightPlayer.ChargeCards(-effect.Amount);
                    }
                    else
                    {
                        BattleGame.Instance.LeftPlayer.ChargeCards(-effect.Amount);
                    }
                    break;
                }
                case SpellEffectType.DestroySphere:
                {
                    // Each faction passes a one-element list to DestroyRandom. Nature passes no
                    // list, and any other faction destroys nothing.
                    switch (effect.FactionType)
                    {
                        case FactionType.Fire:
                        {
                            BattleGame.Instance.SphereField.DestroyRandom(effect.Amount, new List<int> { 3 });
                            break;
                        }
                        case FactionType.Water:
                        {
                            BattleGame.Instance.SphereField.DestroyRandom(effect.Amount, new List<int> { 4 });
                            break;
                        }
                        case FactionType.Dark:
                        {
                            BattleGame.Instance.SphereField.DestroyRandom(effect.Amount, new List<int> { 5 });
                            break;
                        }
                        case FactionType.Holy:
                        {
                            BattleGame.Instance.SphereField.DestroyRandom(effect.Amount, new List<int> { 2 });
                            break;
                        }
                        case FactionType.Nature:
                        {
                            BattleGame.Instance.SphereField.DestroyRandom(effect.Amount);
                            break;
                        }
                        default:
                        {
                            break;
                        }
                    }
                    break;
                }
                default:
                    break;
            }
        }

        /// <summary>
        /// Resolve base spell
        /// </summary>
        /// <param name="spell">Spell</param>
        private IEnumerator ResolveSpell(GameSpell spell)
        {
            // The handlers are attached before any effect runs so that selections made during
            // waiting loops reach _target and _cellIndex.
            BattleGame.Instance.BattleField.UnitSelected += BattleFieldOnUnitSelected;
            BattleGame.Instance.BattleField.CellSelected += BattleFieldOnCellSelected;
            if ((_card.GameCard.Type == GameCardType.Spell) && (spell.Base.SpellEffects != null))
            {
                // Each effect runs to completion in order before the next starts, because
                // StartCoroutine is yielded.
                for (int i = 0; i < spell.Base.SpellEffects.Count; i++)
                {
                    yield return StartCoroutine(ResolveEffect(spell.Base.SpellEffects[i]));
                    // The card disappears right after the last effect; the 0.5 second pause still
                    // follows every effect, the last included.
                    if (i == spell.Base.SpellEffects.Count - 1)
                    {
                        _card.Disappear();
                    }
                    yield return new WaitForSeconds(0.5f);
                }
            }

            // Unit cards are placed through PlayUnit and then disappear, whether or not a unit was
            // created.
            if (this._card.GameCard.Type == GameCardType.Unit)
            {
                yield return StartCoroutine(PlayUnit());
                this._card.Disappear();
            }

            // Fired while _card is still set, so handlers receive the resolved card before the
            // fields are cleared.
            if (CardResolved != null)
            {
                CardResolved(_card);
            }

            // ShowCards must come before _card is cleared because it is reached through _card; the
            // reset fields below then let the next card start clean.
            _card.Player.ShowCards();
            this._target = null;
            this._card = null;
            this._wasAnimAndSound = false;
            // Removing the handlers stops clicks made between casts from changing _target or
            // _cellIndex.
            BattleGame.Instance.BattleField.UnitSelected -= BattleFieldOnUnitSelected;
            BattleGame.Instance.BattleField.CellSelected -= BattleFieldOnCellSelected;
            BattleGame.Instance.HideManaPool(1f);
        }

        /// <summary>
        /// Clicks on units that are not highlighted are ignored, which limits targets to the
        /// candidates highlighted in ResolveEffect.
        /// </summary>
        private void BattleFieldOnUnitSelected(Unit unit)
        {
            if (unit.IsHighlighted) this._target = unit;
        }

        /// <summary>
        /// Any cell index is accepted, with no check against highlighting, and it ends the waiting
        /// loops.
        /// </summary>
        private void BattleFieldOnCellSelected(int cellIndex)
        {
            this._cellIndex = cellIndex;
        }

        /// <summary>
        /// Log to web
        /// </summary>
        /// <param name="effect">Spell effect</param>
        /// <param name="units">Units</param>
        private void LogToWeb(SpellEffect effect, List<Unit> units)
        {
            // Logging happens only when running as a web player; otherwise nothing is built.
            if (!Application.isWebPlayer)
            {
                return;
            }

            // One message is built per affected unit. Only AtkUp, AtkDown, Demage and Heal append
            // text; for other effect types the message stays empty and nothing is sent.
            foreach (var unit in units)
            {
                // A champion unit is named by its champion, any other unit by its unit name.
                string name = unit.GameChampion != null ? unit.GameChampion.Name.ToUpper() : unit.GameUnit.Name.ToUpper();
                var message = new StringBuilder();
                switch (effect.EffectType)
                {
                    case SpellEffectType.AtkUp:
                    {
                        message.Append(name.ToUpper());
                        message.Append(" get " + effect.Amount);
                        if (effect.AmountValueType == AmountValueType.Percent) message.Append("%");
                        message.Append(" ATK BONUS from SPELL " + _card.GameCard.Spell.Base.Name + ".");
                        message.Append(" " + name.ToUpper() + " ATK = " + unit.CurrentAtk + " + ");

                        int amount = effect.Amount;
                        if (effect.AmountValueType == AmountValueType.Percent)
                        {
                            // A percentage bonus is based on the unit's base Atk. For example, Atk
                            // 40 at 25 percent gives 40 × 25 × 0.01 = 10; with CurrentAtk 50 the
                            // message ends "50 + 10 = 60".
                            amount = Utilites.RoundToInt(((BaseGameUnit)unit.GameUnit.User).Atk * effect.Amount * 0.01f);
                        }

                        message.Append(amount + " = " + (unit.CurrentAtk + amount));
                        break;
                    }
                    case SpellEffectType.AtkDown:
                    {
                        message.Append(name.ToUpper());
                        message.Append(" get " + effect.Amount);
                        if (effect.AmountValueType == AmountValueType.Percent) message.Append("%");
                        message.Append(" ATK REDUCE from SPELL " + _card.GameCard.Spell.Base.Name + ".");
                        message.Append(" " + name.ToUpper() + " ATK = " + unit.CurrentAtk + " - ");

                        int amount = effect.Amount;
                        if (effect.AmountValueType == AmountValueType.Percent)
                        {
                            amount = Utilites.RoundToInt(((BaseGameUnit)unit.GameUnit.User).Atk * effect.Amount * 0.01f);
                        }

                        // The reduction is worked out the same way; in the same example the
                        // message ends "50 - 10 = 40".
                        message.Append(amount + " = " + (unit.CurrentAtk - amount));
                        break;
                    }
                    case SpellEffectType.Demage:
                    {
                        message.Append(name.ToUpper());
                        message.Append(" get " + effect.Amount + " DMG from SPELL " + _card.GameCard.Spell.Base.Name + ".");
                        message.Append(" " + name.ToUpper() + " HP = " + unit.CurrentHp + " - " + effect.Amount);
                        // The resulting HP is clamped at 0; for example, CurrentHp 5 with 8 damage
                        // logs "5 - 8 = 0".
                        message.Append(" = " + Mathf.Clamp(unit.CurrentHp - effect.Amount, 0, int.MaxValue));
                        break;
                    }
                    case SpellEffectType.Heal:
                    {
                        message.Append(name.ToUpper());
                        message.Append(" get " + effect.Amount + " HP from SPELL " + _card.GameCard.Spell.Base.Name + ".");
                        message.Append(" " + name.ToUpper() + " HP = " + unit.CurrentHp + " + " + effect.Amount);
                        // The resulting HP is capped at MaxHp; for example, CurrentHp 18, MaxHp 20
                        // and a heal of 5 logs "18 + 5 = 20".
                        message.Append(" = " + Mathf.Clamp(unit.CurrentHp + effect.Amount, 0, unit.MaxHp));
                        break;
                    }
                    case SpellEffectType.Move:
                    {
                        break;
                    }
                    case SpellEffectType.Instigation:
                    {
                        break;
                    }
                    case SpellEffectType.OutOfPlay:
                    {
                        break;
                    }
                    case SpellEffectType.Invacation:
                    {
                        break;
                    }
                    case SpellEffectType.AntiMagic:
                    {
                        break;
                    }
                    case SpellEffectType.MeteorShower:
                    {
                        break;
                    }
                    case SpellEffectType.Freeze:
                    {
                        break;
                    }
                    case SpellEffectType.SacredRevival:
                    {
                        break;
                    }
                    case SpellEffectType.SpellSwap:
                    {
                        break;
                    }
                    case SpellEffectType.ChargeUp:
                    {
                        break;
                    }
                    case SpellEffectType.ChargeDown:
                    {
                        break;
                    }
                    case SpellEffectType.DestroySphere:
                    {
                        break;
                    }
                    case SpellEffectType.DestroyAllSpheres:
                    {
                        break;
                    }
                    case SpellEffectType.Locking:
                    {
                        break;
                    }
                    case SpellEffectType.SpellLocking:
                    {
                        break;
                    }
                    case SpellEffectType.Poison:
                    {
                        break;
                    }
                }

                // Empty messages from effect types without logging text are skipped.
                if (message.Length > 0)
                {
                    App.LogToWeb(message.ToString(), LogType.Log);
                }
            }
        }

        #endregion
    }
}
