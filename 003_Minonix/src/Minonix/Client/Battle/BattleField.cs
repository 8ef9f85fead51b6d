/*
 * Lays out a two-sided battlefield of three guardian slots plus a champion position per side,
 * keeps each side's unit arrays, and turns mouse clicks into unit or cell selection events. Awake
 * builds the two side models with computed positions and cells. Units are then placed through
 * OnCreateUnit, Move and MoveUnitToPosition, which write the Units arrays and ask BattleFieldView
 * to tween. ProcessUnits runs a coroutine that heals, waits for skills and animations to finish,
 * then has each slot attack the opposite slot or the enemy champion before raising
 * ProcessUnitsCompleted. Highlighting cells switches Update into cell-selection mode until
 * ClearCellHighlight hides them again, and a static Dying subscription clears the slots of dead
 * guardians and credits kills.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Battle.Models;
using Assets.Scripts.Tutorials;
using Minonix.Client.Common.Models;
using Minonix.Client.Battle.Type;
using Minonix.Client.Battle.Players;
using Minonix.Client.Battle.Unit;
using UnityEngine;
using Minonix.Client.Core;
using Minonix.Client.Battle.Settings;
using Minonix.Client.Battle.Targets;
using Minonix.Client.Battle.BattleFields;
using Motor.Shared.Enums;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using LogType = Minonix.Core.Logger.LogType;


namespace Minonix.Client.Battle
{
    [AddComponentMenu("Minonix/Battle/Battlefield")]
    public class BattleField : MonoBehaviour, IBattleField
    {
        /// <summary>
        /// Sent through CellSelected when no cell was hit or the selection is cancelled; kept apart
        /// from -1, which Array.IndexOf returns for a unit that is not found.
        /// </summary>
        public const int CellIndexUndefined = -2;
        /// <summary>
        /// Number of guardian slots per side; it sizes each side's Units array and, through
        /// CreateSideModel, its cells.
        /// </summary>
        public const int UnitsCount = 3;
        /// <summary>
        /// Position index of the champion, placed after the guardian slots in UnitPositions and
        /// _scales; this position has no cell.
        /// </summary>
        public const int ChampionIndex = 3;
        private const string CellLayerName = "BattleFieldCell";
        private const string TutorialLayerName = "Tutorial";

        [SerializeField]
        private BattlefieldCell _cellPrefab;

        [SerializeField]
        private Vector2 _cellSize = Vector2.one;

        /// <summary>
        /// Vertical offset of the champion position, in multiples of cell height.
        /// </summary>
        [SerializeField]
        private float _rearShift;

        /// <summary>
        /// Gap between the two sides as a fraction of cell width; CreateSideModel turns it into the
        /// x offset of the slots.
        /// </summary>
        [SerializeField]
        private float _gap = 0.5f;

        /// <summary>
        /// Character scale for each position index, read by MoveUnitToPosition: slot 0 is full
        /// size, slots 1 and 2 are slightly smaller, and the champion at index 3 is full size
        /// again.
        /// </summary>
        private readonly float[] _scales = new float[] { 1f, 0.95f, 0.9f, 1f };

        [SerializeField]
        private float _flangsShift = 0.25f;

        /// <summary>
        /// The bottom flank sits at -height*value and the top flank at height/value, so values
        /// above 1 push the bottom further down and pull the top in.
        /// </summary>
        [SerializeField]
        private float _flangsPerspective = 1f;

        private BattleFieldSideModel _leftSideModel;
        private BattleFieldSideModel _rigthSideModel;

        private BattleFieldView _view;

        private IApp _app;
        private ISettings _settings;
        private BattleGame _battleGame;
        private BattleFieldFactory _battleFieldFactory;


        public event Action<BattleFieldSide> ProcessUnitsCompleted;

        public event Action<UnitController> UnitSelected;

        public event Action DiscardSelected;

        public event Action<int> CellSelected;

        public BattleSpheresProcessor SpheresProcessor { get; private set; }

        public bool Reconnect { get; set; }

        public ITargetManager TargetManager { get; private set; }

        public int MaxSideUnitsCount
        {
            get { return UnitsCount; }
        }

        /// <summary>
        /// True while any cell of either side is active. This is how HighlightFreeCells and
        /// HighlightUnitCells make Update raycast against cells instead of units.
        /// </summary>
        public bool IsCellSelectionMode
        {
            get
            {
                return Array.Exists(_leftSideModel.Cells, cell=>cell!=null && cell.gameObject.activeSelf) 
                    || Array.Exists(_rigthSideModel.Cells, cell=>cell!=null && cell.gameObject.activeSelf);
            }
        }

        public IBattleFieldSideModel GetSideModel(BattleFieldSide battleFieldSide)
        {
            return (battleFieldSide == BattleFieldSide.Left ? _leftSideModel : _rigthSideModel);
        }

        /// <summary>
        /// Returns the slot 0..2 in the unit's own side array, or -1 for a champion or a unit that
        /// is no longer placed.
        /// </summary>
        public int GetUnitIndex(IUnitController unit)
        {
            return Array.IndexOf(GetSideModel(unit.Model.BattleFieldSide).Units, unit);
        }

        /// <summary>
        /// Swaps the unit with whatever occupies the target slot and tweens both, returning false
        /// only when the unit is already there. Example with [A,B,C] and Move(A, 2): slot 0 is
        /// cleared, C is found at 2, written to 0 and tweened there, then A is written to 2.
        /// </summary>
        public bool Move(IUnitController unit, int newIndex)
        {
            IUnitController[] units = GetSideModel(unit.Model.BattleFieldSide).Units;

            int unitIndex = GetUnitIndex(unit);

            if (unitIndex == newIndex)
                return false;

            //Necessary to set null format last position before Tween that.State_OnCompleted will not cause that unit exists twice at one moment
            units[unitIndex] = null;

            // Out-of-range targets are pulled to the nearest slot. If that lands on the unit's own
            // old slot, afterUnit is the null just written and the unit simply goes back there.
            newIndex = Mathf.Clamp(newIndex, 0, units.Length - 1);

            IUnitController afterUnit = units[newIndex];

            if (afterUnit != null)
            {
                units[unitIndex] = afterUnit;
                MoveUnitToPosition(afterUnit, unit.Model.BattleFieldSide, unitIndex);
            }

            units[newIndex] = unit;
            MoveUnitToPosition(unit, unit.Model.BattleFieldSide, newIndex);

            return true;
        }

        /// <summary>
        /// Issues an extra attack against the opposite slot, or the enemy champion when that slot
        /// is empty, with damage from GetDamage. It does nothing for a null unit, an unplaced unit
        /// (index -1), or when the enemy side has no target.
        /// </summary>
        public void CommandToAttack(IUnitController unit)
        {
            if (unit == null)
                return;

            int index = GetUnitIndex(unit);

            AttackDesc attackDesc = GetAttackDesc(unit, index);

            if (attackDesc == null)
                return;

            float damage = GetDamage(attackDesc);

            CommandToAttack(attackDesc, damage);
        }

        /// <summary>
        /// Same targeting as above, but with a slot index and damage given by the caller, so no
        /// color relation is applied here.
        /// </summary>
        public void CommandToAttackDamage(IUnitController unit, int index, float damage)
        {
            AttackDesc attackDesc = GetAttackDesc(unit, index);

            CommandToAttack(attackDesc, damage);
        }

        public void ProcessNewTurn(BattleFieldSide battleFieldSide)
        {
            IUnitController[] units = GetSideModel(battleFieldSide).Units;
            IUnitController champion = GetSideModel(battleFieldSide).Champion;

            // True when the side being processed is the local player's side; for example,
            // IsLeftSide true and side Right gives false.
            bool isAllies = (_battleGame.IsLeftSide == (battleFieldSide == BattleFieldSide.Left));

            // The champion is updated before the guardians and is not null-checked, so a side must
            // have its champion set before turns start.
            champion.ProcessNewTurn(isAllies);

            for (int i = 0; i < units.Length; i++)
            {
                IUnitController unit = units[i];

                if (unit == null)
                    continue;

                unit.ProcessNewTurn(isAllies);
            }
        }

        public void ProcessUnits(bool isLeftSide)
        {
            StartCoroutine(ProcessUnitsCoroutine(isLeftSide));
        }

        /// <summary>
        /// Adds the champion first, then the slots in order. Guardian leaves out the champion and
        /// Champion leaves out the slots. The predicate filters only slot units, never the
        /// champion.
        /// </summary>
        public List<IUnitController> GetUnits(UnitTargetType targetType, BattleFieldSide side, Predicate<IUnitController> match = null)
        {
            List<IUnitController> units = new List<IUnitController>();
            IBattleFieldSideModel model = GetSideModel(side);

            if (targetType != UnitTargetType.Guardian && model.Champion != null)
                units.Add(model.Champion);

            if (targetType != UnitTargetType.Champion)
            {
                for (int i = 0; i < model.Units.Length; i++)
                {
                    IUnitController unit = model.Units[i];

                    if (unit == null)
                        continue;

                    if (match == null || match(unit))
                        units.Add(unit);
                }
            }

            return units;
        }

        public bool IsHighlightedUnitExists()
        {
            // && binds tighter than ||, so each champion is checked for null before its view is
            // read.
            return _leftSideModel.Champion != null && _leftSideModel.Champion.View.IsHighlighted
                                               || _rigthSideModel.Champion != null && _rigthSideModel.Champion.View.IsHighlighted
                                               || Array.Exists(_leftSideModel.Units, unit => unit != null && unit.View.IsHighlighted)
                                               || Array.Exists(_rigthSideModel.Units, unit => unit != null && unit.View.IsHighlighted);
        }

        /// <summary>
        /// Activates the cell of every empty slot, locks all units against interaction so clicks go
        /// to cells, and returns how many cells were shown; zero means there is nowhere to place a
        /// unit.
        /// </summary>
        public int HighlightFreeCells(BattleFieldSide side)
        {
            int count = 0;
            IBattleFieldSideModel model = GetSideModel(side);

            for (int i = 0; i < model.Cells.Length; i++)
            {
                if (model.Units[i] != null)
                    continue;

                model.Cells[i].gameObject.SetActive(true);
                count++;
            }

            InteractebleAllUnits(false);

            return count;
        }

        /// <summary>
        /// Activates the cells of slots whose occupant is not in exceptUnits. Empty slots hold
        /// null, so they are shown too unless the list contains null.
        /// </summary>
        public int HighlightUnitCells(BattleFieldSide side, List<IUnitController> exceptUnits)
        {
            int count = 0;
            IBattleFieldSideModel model = GetSideModel(side);

            for (int i = 0; i < model.Cells.Length; i++)
            {
                if(exceptUnits.Contains(model.Units[i]))
                    continue;

                model.Cells[i].gameObject.SetActive(true);
                count++;
            }

            InteractebleAllUnits(false);

            return count;
        }

        /// <summary>
        /// Hides this side's cells but makes the units of both sides interactable again, so
        /// clearing one side also ends the lock set by highlighting the other.
        /// </summary>
        public void ClearCellHighlight(BattleFieldSide battleFieldSide)
        {
            IBattleFieldSideModel model = GetSideModel(battleFieldSide);

            for (int i = 0; i < model.Cells.Length; i++)
                model.Cells[i].gameObject.SetActive(false);

            InteractebleAllUnits(true);
        }

        /// <summary>
        /// Looks only at the guardian slots; the champion does not count, so a side with no
        /// guardians reports true.
        /// </summary>
        public bool IsAllGuardianDead(BattleFieldSide side)
        {
            IUnitController[] units = GetSideModel(side).Units;

            foreach (IUnitController unit in units)
            {
                if (unit == null)
                    continue;

                return false;
            }

            return true;
        }

        public void RefreshUnits(BattleFieldSide side)
        {
            IUnitController[] units = GetSideModel(side).Units;

            for (int i = 0; i < units.Length; i++)
            {
                if (units[i] == null)
                    continue;

                units[i].Refresh();
            }
        }

        public UnitController CreateUnit(GameUnit gameUnit, IPlayerController player, int position)
        {
            return _battleFieldFactory.CreateUnit(gameUnit, player, position);
        }

        public UnitController CreateChampion(IPlayerController player)
        {
            return _battleFieldFactory.CreateChampion(player);
        }

        /// <summary>
        /// Placement is instant so that the view's scale-up tween in OnCreateUnit starts from the
        /// final position.
        /// </summary>
        public void OnCreateUnit(IUnitController unitController, BattleFieldSide side, int position)
        {
            MoveUnitToPosition(unitController, side, position, true);

            _view.OnCreateUnit(unitController);
        }

        /// <summary>
        /// The cancel index is sent and the cells are hidden only when something listens to
        /// CellSelected; DiscardSelected and the right-side player's card discard run in every
        /// case.
        /// </summary>
        public void DiscardSelection()
        {
            if (CellSelected != null)
            {
                CellSelected(CellIndexUndefined);
                ClearCellHighlight(BattleFieldSide.Left);
                ClearCellHighlight(BattleFieldSide.Right);
            }
            
            if (DiscardSelected != null)
                DiscardSelected();

            _rigthSideModel.Player.DiscardActiveCards();
        }

        /// <summary>
        /// The side models must exist before ClearCellHighlight runs. They are built once from the
        /// serialized layout fields, so changing those fields at run time does not move existing
        /// cells.
        /// </summary>
        private void Awake()
        {
            _app = App.Instance;
            _settings = App.Instance.Settings;
            _battleGame = BattleGame.Instance;

            PvpBattleSettings pvpBattleSettings = App.Instance.BattleSettings as PvpBattleSettings;
            if (pvpBattleSettings != null)
                Reconnect = pvpBattleSettings.Reconnect;
            
            _battleFieldFactory = new BattleFieldFactory(this, transform);

            SpheresProcessor = new BattleSpheresProcessor(_app, _settings, _battleGame, this);

            _view = GetComponent<BattleFieldView>();

            TargetManager = new TargetManager(this, App.Instance.BattleSettings);

            _leftSideModel = CreateSideModel(BattleFieldSide.Left);
            _rigthSideModel = CreateSideModel(BattleFieldSide.Right);

            // Cells come from the prefab in whatever active state it has; hiding them here starts
            // the field outside cell-selection mode.
            ClearCellHighlight(BattleFieldSide.Left);
            ClearCellHighlight(BattleFieldSide.Right);

            // Dying is a static event, so the handler is removed in OnDestroy to stop a destroyed
            // battlefield from receiving deaths.
            UnitController.Dying += UnitDyingHandler;
        }

        private void InteractebleAllUnits(bool interacteble)
        {
            InteractebleUnits(GetSideModel(BattleFieldSide.Left).Units, interacteble);
            InteractebleUnits(GetSideModel(BattleFieldSide.Right).Units, interacteble);
        }

        private void InteractebleUnits(IUnitController[] units, bool interacteble)
        {
            for (int i = 0; i < units.Length; i++)
            {
                if (units[i] != null)
                    units[i].Interacteble = interacteble;
            }
        }

        /// <summary>
        /// Builds mirrored positions, with sourceVector -1 for Left and 1 for Right. Example with
        /// cellSize (1,1), _gap 0.5, _flangsShift 0.25 and _flangsPerspective 1: xOffset = 0.5*1.5
        /// = 0.75 and the flank offset is 0.25. Left then gets slot 0 at (-1, -1, -5), slot 1 at
        /// (-0.75, 0), slot 2 at (-1, 1, 5) and the champion at (-1.75, _rearShift).
        /// </summary>
        private BattleFieldSideModel CreateSideModel(BattleFieldSide side)
        {
            int sourceVector = (side == BattleFieldSide.Left ? -1 : 1);

            float xOffset = _cellSize.x * 0.5f * (1f + _gap);
            float xFlangsOffset = _cellSize.x * _flangsShift;

            Vector3[] unitPositions = new Vector3[ChampionIndex + 1];

            unitPositions[0] = new Vector3(sourceVector * (xOffset + xFlangsOffset), -_cellSize.y * _flangsPerspective, -5f);
            unitPositions[1] = new Vector3(sourceVector * xOffset, 0.0f);
            unitPositions[2] = new Vector3(sourceVector * (xOffset + xFlangsOffset), _cellSize.y / _flangsPerspective, 5f);
            unitPositions[3] = new Vector3(sourceVector * (xOffset + _cellSize.x), _cellSize.y * _rearShift, 1f);

            // One cell per guardian slot; the champion position at the end gets none.
            BattlefieldCell[] cells = new BattlefieldCell[unitPositions.Length - 1];

            for (int i = 0; i < cells.Length; i++)
            {
                BattlefieldCell cell = Instantiate(_cellPrefab);
                cell.Index = i;
                cell.name = "cell " + side + i;

                cell.transform.parent = this.transform;
                // Cells sit one unit deeper in z than their slot position; their yaw is 0 for Left
                // and 180 for Right.
                cell.transform.localPosition = unitPositions[i] + new Vector3(0, 0, 1);
                cell.transform.eulerAngles = new Vector3(0, 90 + sourceVector * 90, 0);

                cells[i] = cell;
            }

            return new BattleFieldSideModel(cells, unitPositions, UnitsCount);
        }

        private void UnitDyingHandler(UnitController unit)
        {
            IUnitModel unitModel = unit.Model;
            // Kills are credited to the side opposite the dying unit's; a leader's death removes no
            // slot and adds no kill.
            BattleFieldSide ownerSide = unit.Model.BattleFieldSide.GetOpponentSide();
            IPlayerController owner = GetSideModel(ownerSide).Player;
            
            if (unitModel.IsLeader == false)
            {
                // Only guardians are removed from the slot array, which lets IsAllGuardianDead and
                // the attack lookups treat the slot as empty.
                IUnitController[] units = GetSideModel(unit.Model.BattleFieldSide).Units;
                int unitIndex = Array.IndexOf(units, unit);

                if (unitIndex != -1)
                {
                    units[unitIndex] = null;
                }
                else
                {
                    LogService.Error(this, LogType.Game, "Game unit is not found in units array.");
                }
                
                if (unitModel.GameUnit == null)
                {
                    LogService.Error(this, LogType.Game, "Game unit is null.");
                    return;
                }
                
                owner.AddKilledEnemyUnits(unitModel.GameUnit.Id);
            }
        }

        private void OnDestroy()
        {
            UnitController.Dying -= UnitDyingHandler;

            TargetManager.Dispose();
        }

        /// <summary>
        /// Handles left-button presses only. In cell-selection mode the ray hits only the cell and
        /// tutorial layers; otherwise it hits every layer except Unity's built-in Ignore Raycast
        /// layer (2).
        /// </summary>
        private void Update()
        {
            if (!Input.GetMouseButtonDown(0))
                return;

            Ray ray = _battleGame.View.Camera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            bool cellSelectionMode = IsCellSelectionMode;
            int layerMask = cellSelectionMode ? LayerMask.GetMask(CellLayerName, TutorialLayerName) : ~(1 << 2);

            if (!Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask))
            {
                // A miss sends the cancel index in cell mode if anything listens. Otherwise,
                // including cell mode with no listeners, it clears the unit selection with null.
                if (cellSelectionMode && CellSelected != null)
                {
                    CellSelected(CellIndexUndefined);
                }
                else
                {
                    if(UnitSelected != null)
                        UnitSelected(null);
                }

                return;
            }

            if (cellSelectionMode)
            {
                BattlefieldCell cell = hit.collider.GetComponent<BattlefieldCell>();
                // A hit on a tutorial-layer object that has no cell component also yields the
                // cancel index.
                int index = (cell != null ? cell.Index : CellIndexUndefined);

                if (CellSelected != null)
                    CellSelected(index);
            }
            else
            {
                // Null when the collider has no UnitController, which listeners receive as a
                // deselect.
                UnitController unit = hit.collider.GetComponent<UnitController>();

                if (UnitSelected != null)
                    UnitSelected(unit);
            }
        }

        /// <summary>
        /// Editor preview of the same layout as CreateSideModel, without depth: blue boxes for the
        /// guardian slots and red boxes for the champion positions.
        /// </summary>
        private void OnDrawGizmos()
        {
            Gizmos.color = new Color(0.25f, 0.25f, 0.75f);

            Matrix4x4 m = Gizmos.matrix;
            m.SetTRS(transform.position, transform.rotation, transform.lossyScale);
            Gizmos.matrix = m;

            float xOffset = _cellSize.x * 0.5f * (1f + _gap);
            float xFlangsOffset = _cellSize.x * _flangsShift;

            Gizmos.DrawWireCube(new Vector3(-xOffset - xFlangsOffset, -_cellSize.y * _flangsPerspective), _cellSize);
            Gizmos.DrawWireCube(new Vector3(-xOffset, 0.0f), _cellSize);
            Gizmos.DrawWireCube(new Vector3(-xOffset - xFlangsOffset, _cellSize.y / _flangsPerspective), _cellSize);

            Gizmos.DrawWireCube(new Vector3(xOffset + xFlangsOffset, -_cellSize.y * _flangsPerspective), _cellSize);
            Gizmos.DrawWireCube(new Vector3(xOffset, 0.0f), _cellSize);
            Gizmos.DrawWireCube(new Vector3(xOffset + xFlangsOffset, _cellSize.y / _flangsPerspective), _cellSize);

            Gizmos.color = new Color(0.75f, 0.25f, 0.25f);
            Gizmos.DrawWireCube(new Vector3(-xOffset - _cellSize.x, _cellSize.y * _rearShift), _cellSize);
            Gizmos.DrawWireCube(new Vector3(xOffset + _cellSize.x, _cellSize.y * _rearShift), _cellSize);
        }
        
        /// <summary>
        /// Runs one side's automatic phase. It heals, waits until nothing else is animating or
        /// resolving, then attacks slot by slot, with each attack waiting for the previous one to
        /// end.
        /// </summary>
        private IEnumerator ProcessUnitsCoroutine(bool isLeftSide)
        {
            IBattleFieldSideModel sideModel = GetSideModel(isLeftSide ? BattleFieldSide.Left : BattleFieldSide.Right);

            IBattleFieldSideModel opponentModel = GetSideModel(isLeftSide ? BattleFieldSide.Right : BattleFieldSide.Left);

            IUnitController[] allies = sideModel.Units;
            IUnitController[] opponents = opponentModel.Units;
            IUnitController opponentLeader = opponentModel.Champion;

            bool areHealingUnitsExist = false;

            for (int i = 0; i < allies.Length; i++)
            {
                if(allies[i]==null)
                    continue;

                if (allies[i].Model.HealAmount > 0)
                {
                    areHealingUnitsExist = true;
                }
            }

            if (areHealingUnitsExist)
            {
                for (int i = 0; i < allies.Length; i++)
                {
                    IUnitController unit = allies[i];

                    if (unit == null || unit.Model.HealAmount <= 0)
                        continue;
                    
                    unit.HealFromHealAmount();
                }
            }


            // Holds back the attacks until the skill resolver is idle and no unit on either side
            // is still attacking, so heals and skills settle first.
            while (_battleGame.SkillResolver.IsProcessing ||
                   Array.Exists(_leftSideModel.Units, u => (u != null) && u.View.IsAttacking) ||
                   Array.Exists(_rigthSideModel.Units, u => (u != null) && u.View.IsAttacking))
            {
                yield return null;
            }

            for (int i = 0; i < allies.Length; i++)
            {
                IUnitController unit = allies[i];

                if (unit == null || unit.Model.AttackAmount <= 0d)
                    continue;

                IUnitModel unitModel = unit.Model;

                AttackDesc attackDesc = new AttackDesc();

                //during the tutorial missions, attack with no crits
                if (_app.Mode == AppMode.MissionTest && _app.MissionTestResponse.IsTutorialMode
                    || _app.Mode == AppMode.Online && !_app.UserInfo.IsTutorialComplete(TutorialGroup.StartFirstMission)
                    || _app.Mode == AppMode.Online && !_app.UserInfo.IsTutorialComplete(TutorialGroup.StartSecondMission))
                {
                    attackDesc.IsCritical = false;
                }
                else //otherwise, calculate if crit will be done.
                {
                    // A crit happens when a roll from BattleRandom.Next(1, 100) is at or below the
                    // unit's CurrentCriticalHitChance.
                    attackDesc.IsCritical = BattleRandom.Instance.Next(1, 100) <= unitModel.CurrentCriticalHitChance;
                }

                attackDesc.Attacker = unit;
                // Each slot attacks the opposite slot with the same index, and the enemy champion
                // takes the hit when that slot is empty. When both are missing, or the target has
                // no HP left, the slot skips its attack.
                attackDesc.Target = opponents[i];

                if (attackDesc.Target == null)
                    attackDesc.Target = opponentLeader;

                if (attackDesc.Target == null)
                    continue;

                IUnitModel targetUnitModel = attackDesc.Target.Model;

                if (targetUnitModel.CurrentHp <= 0)
                    continue;

                // Champions take raw damage, while guardians take damage scaled by the color
                // relation; for example, AttackAmount 10 with a relation of 1.5 gives 15 after
                // rounding.
                double damage = unitModel.AttackAmount;

                if (!targetUnitModel.IsLeader)
                    damage *= _settings.GetColorRelation(unitModel.ColorType, targetUnitModel.ColorType);

                attackDesc.Damage = Utilites.RoundToInt(damage);
                attackDesc.WithParticles = true;

                unit.Attack(attackDesc);

                // Waits for this attack's animation to end before the next slot acts.
                while (unit.View.IsAttacking)
                    yield return new WaitForEndOfFrame();
            }

            SpheresProcessor.Reset();

            // Raised after the spheres are reset, with the side that just acted.
            if (ProcessUnitsCompleted != null)
                ProcessUnitsCompleted(isLeftSide ? BattleFieldSide.Left : BattleFieldSide.Right);
        }

        /// <summary>
        /// Reads the target position and its scale from _scales by the same index, so newIndex must
        /// be 0..3; isInstant skips the tween.
        /// </summary>
        private void MoveUnitToPosition(IUnitController unitController, BattleFieldSide side, int newIndex, bool isInstant = false)
        {
            IBattleFieldSideModel sideModel = GetSideModel(side);

            Vector3 unitPosition = sideModel.UnitPositions[newIndex];

            IUnitController afterUnit = (sideModel.Units.Length < newIndex ? sideModel.Units[newIndex] : null);

            // Unit can not move on self position
            if (afterUnit != unitController)
                _view.TweenUnitToPosition(unitController, unitPosition, _scales[newIndex], isInstant);
        }

        /// <summary>
        /// Chooses the target for extra attacks: the opposite slot at index, falling back to the
        /// enemy champion. It returns null for a null unit, index -1 or no target, and IsExtra
        /// marks the attack as separate from the regular phase.
        /// </summary>
        private AttackDesc GetAttackDesc(IUnitController unit, int index)
        {
            if (unit == null)
                return null;

            if (index == -1)
                return null;

            IBattleFieldSideModel opponentModel = GetSideModel(unit.Model.BattleFieldSide.GetOpponentSide());
            IUnitController opponent = opponentModel.Units[index];

            if (opponent == null)
                opponent = opponentModel.Champion;

            if (opponent == null)
                return null;

            AttackDesc attackDesc = new AttackDesc { Attacker = unit, Target = opponent, IsExtra = true };
            return attackDesc;
        }

        private void CommandToAttack(AttackDesc attackDesc, float damage)
        {
            attackDesc.Damage = Utilites.RoundToInt(damage);

            attackDesc.Attacker.Attack(attackDesc);
        }

        /// <summary>
        /// Uses CurrentAtk, multiplied by the attacker-to-target color relation unless the target
        /// is a leader.
        /// </summary>
        private float GetDamage(AttackDesc attackDesc)
        {
            IUnitModel attackerModel = attackDesc.Attacker.Model;
            IUnitModel targetModel = attackDesc.Target.Model;

            float damage = attackerModel.CurrentAtk;
            
            if (!targetModel.IsLeader)
                damage *= _settings.GetColorRelation(attackerModel.ColorType, targetModel.ColorType);

            return damage;
        }
    }



    namespace BattleFields
    {
        /// <summary>
        /// Holds one side's state: three cells, four positions (three slots, then the champion),
        /// and a slot array sized by count, with the champion and player kept outside that array.
        /// </summary>
        public class BattleFieldSideModel : IBattleFieldSideModel
        {
            public BattleFieldSideModel(BattlefieldCell[] cells, Vector3[] unitPositions, int count)
            {
                Cells = cells;
                // Slots start empty; null marks a free slot throughout BattleField.
                Units = new IUnitController[count];
                UnitPositions = unitPositions;
            }

            public Vector3[] UnitPositions { get; private set; }

            public BattlefieldCell[] Cells { get; private set; }

            public IUnitController Champion { get; set; }

            public IUnitController[] Units { get; set; }

            public IPlayerController Player { get; set; }
        }
    }
}
