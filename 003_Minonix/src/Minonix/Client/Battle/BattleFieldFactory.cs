/*
 * Builds unit and champion game objects for one battlefield. Each creation instantiates the shared
 * unit prefab and attaches a health bar and a debug/skill view. It then parents the object under
 * the given transform and registers it with the battlefield before initialising it with its player
 * and game data. Units go into one of three side slots, either chosen by the caller or taken from
 * the first null slot. A side holds one champion, registered at index 3. The unit and debug-view
 * prefabs are loaded once in the constructor and reused for every creation.
 */
using Minonix.Client.Battle.BattleFields;
using Minonix.Client.Battle.Players;
using Minonix.Client.Battle.Type;
using Minonix.Client.Battle.Unit;
using Minonix.Client.Battle.Unit.View;
using Minonix.Client.Common;
using Minonix.Client.Common.Models;
using UnityEngine;

namespace Minonix.Client.Battle
{
    public class BattleFieldFactory
    {
        /// <summary>
        /// Every prefab path below is this folder, then a name, then ".prefab".
        /// </summary>
        private const string DefaultPath = "DefaultResources/Prefabs/Battle/";
        private const string UnitHealth = "UnitHealthBar";
        private const string ClanBossHelath = "ClanBossHealthBar";

        /// <summary>
        /// Both units and champions are instantiated from this one prefab, loaded in the
        /// constructor.
        /// </summary>
        private UnitController _unitPrefab;
        private UnitDebugView _unitDebugView;
        private IBattleField _battleField;
        private Transform _transform;

        public BattleFieldFactory(IBattleField battleField, Transform transform)
        {
            _battleField = battleField;
            _transform = transform;

            _unitPrefab = HeroesAssetManager.Instance.GetAsset<UnitController>(DefaultPath + "Unit.prefab");
            _unitDebugView = HeroesAssetManager.Instance.GetAsset<UnitDebugView>(DefaultPath + "UnitDebugView.prefab");
        }

        /// <summary>
        /// Places a unit in a side slot and returns its controller. It returns null with a warning
        /// when the slot is invalid or taken. Position -1 means the first null slot; 0 to 2 name a
        /// slot directly.
        /// </summary>
        public UnitController CreateUnit(GameUnit gameUnit, IPlayerController player, int position = -1)
        {
            // Only -1, 0, 1 and 2 pass this check; for example 3 or -2 are rejected before the
            // side model is read.
            if (position >= 3 || position < -1)
            {
                Debug.LogWarning("Battlefield position " + position + " is out of range " + 3);
                return null;
            }

            var units = _battleField.GetSideModel(player.BattleFieldSide).Units;
            if (position > -1)
            {
                // An explicit slot may be reused when its occupant has no HP left; the old
                // controller is then overwritten in the array.
                if (units[position] != null && units[position].Model.CurrentHp > 0)
                {
                    Debug.LogWarning("Battlefield position " + player.BattleFieldSide + " " + position + " is not empty, it is " + units[position]);
                    return null;
                }
            }
            else
            {
                // Automatic placement skips any non-null slot, even one holding a dead unit. With
                // slots [A, null, B] the new unit goes to 1.
                for (var i = 0; i < 3; i++)
                {
                    if (units[i] != null)
                    {
                        continue;
                    }
                    position = i;
                    break;
                }

                if (position == -1)
                {
                    Debug.LogWarning("Battlefield has no an empty position");
                    return null;
                }
            }

            // The slot is written before OnCreateUnit and Init run, so the side model already
            // lists the controller when the battlefield is notified.
            var unitController = HeroesAssetManager.Instantiate(_unitPrefab);
            units[position] = unitController;
            unitController.name = player.BattleFieldSide + "Unit " + position;
            var unitView = unitController.GetComponent<UnitView>();
            unitView.HealthBar = CreateHealthBar<UnitHealthBar>(UnitHealth);

            // OnCreateUnit runs before Init, so Init gets a controller whose SkillInfo and parent
            // are already set.
            OnCreateUnit(player, unitController, position);
            unitController.Init(player, gameUnit);
            return unitController;
        }

        /// <summary>
        /// Creates the single champion for the player's side, or returns null with a warning if
        /// that side already has one.
        /// </summary>
        public UnitController CreateChampion(IPlayerController player)
        {
            var battleSide = _battleField.GetSideModel(player.BattleFieldSide);
            if (battleSide.Champion != null)
            {
                Debug.LogWarning("Battlefield already has a leader in this side");
                return null;
            }

            var unitController = HeroesAssetManager.Instantiate(_unitPrefab);
            unitController.name = player.BattleFieldSide + " Leader ";
            ((BattleFieldSideModel)battleSide).Champion = unitController;

            // turn identifier
            var turnIndicatorPath = DefaultPath + "TurnIdentifier/TurnIdentifier" + player.BattleFieldSide + ".prefab";
            // The turn indicator prefab path depends on the side; when the asset lookup gives
            // null, the champion is built without an indicator.
            var turnIndicator = HeroesAssetManager.Instance.GetAsset<TurnIdentifier>(turnIndicatorPath);
            if (turnIndicator != null)
            {
                var turnIndicatorGo = HeroesAssetManager.Instantiate(turnIndicator);
                turnIndicatorGo.name = turnIndicator.name;
                turnIndicatorGo.transform.parent = unitController.transform;
                unitController.View.TurnIdentifier = turnIndicatorGo;
            }

            // Life
            var unitView = unitController.GetComponent<UnitView>();
            
            // Clan boss champions get their own health bar prefab; every other champion uses the
            // regular unit bar.
            if (player.Champion is ClanGameChampion)
            {
                unitView.HealthBar = CreateHealthBar<ClanBossHelathBar>(ClanBossHelath);
            }
            else
            {
                unitView.HealthBar = CreateHealthBar<UnitHealthBar>(UnitHealth);
            }
            
            // Champions are registered at index 3, one past the three unit slots CreateUnit
            // accepts.
            OnCreateUnit(player, unitController, 3);

            if (player.InPvp)
            {
                var rolePvpStats =
                    Object.Instantiate(HeroesAssetManager.Instance.GetAsset<PlayerPvpStats>(DefaultPath + "PlayerPvpStats.prefab"));
                rolePvpStats.transform.SetParent(unitController.Transform, false);
                // The stats panel is mirrored by side: x is +0.169 on the left and -0.169 on the
                // right, with the same height and depth; SetParent with false makes these local
                // offsets.
                var xCoord = (player.BattleFieldSide == BattleFieldSide.Left) ? 0.169f : -0.169f;
                rolePvpStats.transform.localPosition = new Vector3(xCoord, -0.74f, -0.2f);
                unitController.View.PlayerPvpStats = rolePvpStats;
            }

            unitController.Init(player, player.Champion);
            return unitController;
        }

        /// <summary>
        /// Shared by both creation paths. It gives the unit a fresh debug view, moves it under the
        /// factory's transform and lets the battlefield record it at the given position.
        /// </summary>
        private void OnCreateUnit(IPlayerController player, IUnitController unitController, int position)
        {
            var skillInfo = Object.Instantiate(_unitDebugView);
            skillInfo.transform.SetParent(unitController.Transform, false);
            skillInfo.Init(player, unitController);
            unitController.SkillInfo = skillInfo;
            unitController.Transform.parent = _transform;
            _battleField.OnCreateUnit(unitController, player.BattleFieldSide, position);
        }

        /// <summary>
        /// Loads the named health bar prefab and returns a new instance; T must match the component
        /// type the prefab is fetched as.
        /// </summary>
        private T CreateHealthBar<T>(string healthBarName) where T : HealthBar
        {
            var healthBarPrefab = HeroesAssetManager.Instance.GetAsset<T>(DefaultPath + healthBarName + ".prefab");
            var healthBarGo = HeroesAssetManager.Instantiate(healthBarPrefab);
            return healthBarGo;
        }
    }
}
