/*
 * Edits a stone board held as the children of a fixed-column GridLayoutGroup, where each child is
 * a Stone and constraintCount consecutive children form one row. Start builds the grid from
 * App.StonesBoardSet, fills the sphere field from it and highlights the rows within the field's
 * height. Clicking a Stone calls SelectStone to open the popup, and ChangeStone applies the
 * choice. SaveSet turns the grid into JSON and GetSet into a two-dimensional SphereItem array.
 */
using System;
using System.Linq;
using Minonix.Client.Battle.SphereField;
using Minonix.Client.Battle.SphereField.Models;
using Minonix.Client.Core;
using Minonix.Common.Models;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.SphereFieldSetEditor
{
    internal class SphereConfig : MonoBehaviour
    {
        public int Id;
        public SphereType Type;
    }

    public class StoneBoardManager : MonoBehaviour
    {
        private const string FieldConfigPath = "FieldConfig.txt";

        [SerializeField] private GridLayoutGroup _gridLayout;
        [SerializeField] private Stone _stonePrefab;
        [SerializeField] private StoneSelectionPopup _stoneSelectionPopup;
        [SerializeField] private BaseSphereField _sphereField;

        private Stone _selectedStone;

        public static StoneBoardManager Instance { get; private set; }

        private void Start()
        {
            // Only the first StoneBoardManager to start becomes Instance and builds the board; a
            // later one returns here, and OnDestroy clears Instance only on the registered one.
            if (Instance != null)
            {
                return;
            }
            Instance = this;
            if (App.StonesBoardSet != null)
            {
                for (var i = 0; i < App.StonesBoardSet.Stones.Length; i++)
                {
                    AddStone(App.StonesBoardSet.Stones[i].Id, App.StonesBoardSet.Stones[i].Type);
                }
            }
            if (_sphereField != null)
            {
                _sphereField.Fill(GetSet());
            }
            var colCount = _gridLayout.constraintCount;
            var rowCount = _sphereField != null ? _sphereField.Height : 0;
            // Highlights the first Height rows of the grid, child indexes 0 to Height × colCount −
            // 1; GetStone returns null past the last child, so a shorter grid highlights only the
            // stones it has.
            for (var i = 0; i < colCount; i++)
            {
                for (var j = 0; j < rowCount; j++)
                {
                    var stone = GetStone(j, i);
                    if (stone != null)
                    {
                        stone.SetActiveHighlight(true);
                    }
                }
            }
        }

        private void OnDestroy()
        {
            if (Instance != this)
            {
                return;
            }
            Instance = null;
        }

        public void AddRow()
        {
            if (_gridLayout.constraint != GridLayoutGroup.Constraint.FixedColumnCount)
            {
                Debug.LogError("Invalid GridLayoutGroup settings.");
                return;
            }

            var colCount = _gridLayout.constraintCount;
            var types = ((SphereType[]) Enum.GetValues(typeof(SphereType)))
                .Where(t => t != SphereType.Heal)
                .ToArray();
            for (var i = 0; i < colCount; i++)
            {
                // Random.Range with int bounds excludes the maximum, so id is 1 to 5; id 1 becomes
                // a Heal stone and 2 to 5 Simple, about one Heal in five.
                var id = UnityEngine.Random.Range(1, 6);
                var type = id == 1 ? SphereType.Heal : SphereType.Simple;
                AddStone(id, type);
            }
        }

        public void RemoveRow()
        {
            var colCount = _gridLayout.constraintCount;
            var totalCount = _gridLayout.transform.childCount;

            // Removes the last colCount children, stopping at index 0: with 7 children and 3
            // columns it destroys 6, 5 and 4, with 2 children both. Destroy takes effect after the
            // current frame, so childCount is unchanged until then.
            for (var i = totalCount - 1; i >= totalCount - colCount && i >= 0; i--)
            {
                var stone = _gridLayout.transform.GetChild(i);
                Destroy(stone.gameObject);
            }
        }

        private void AddStone(int id, SphereType type)
        {
            var stone = Instantiate(_stonePrefab);
            // SetParent with worldPositionStays false keeps the prefab's local values for the
            // layout to place; the new child is last, at the end of the last row.
            stone.transform.SetParent(_gridLayout.transform, false);
            stone.Init(id, type);
        }

        public void SelectStone(Stone stone)
        {
            _selectedStone = stone;
            _stoneSelectionPopup.Show();
        }

        public void ChangeStone(int id, SphereType type)
        {
            // Requires a prior SelectStone; the selection is cleared after the change.
            _selectedStone.Init(id, type);
            _selectedStone = null;
            _stoneSelectionPopup.Hide();
        }

        public void SaveSet()
        {
            if (_gridLayout.constraint != GridLayoutGroup.Constraint.FixedColumnCount)
            {
                Debug.LogError("Invalid GridLayoutGroup settings.");
                return;
            }

            var colCount = _gridLayout.constraintCount;
            var count = _gridLayout.transform.childCount;

            var stones = new StoneConfig[count];
            for (var i = 0; i < count; i++)
            {
                // Every grid child is expected to carry a Stone. Stones are saved in child order
                // together with colCount, and the JSON is passed out only through ExternalCall in
                // the web player.
                var stone = _gridLayout.transform.GetChild(i).GetComponent<Stone>();
                stones[i] = new StoneConfig {Id = stone.Id, Type = stone.Type};
            }

            var set = new StonesBoardSet
            {
                ColCount = colCount,
                Stones = stones
            };

            var config = JsonConvert.SerializeObject(set);
            if (Application.isWebPlayer)
            {
                Application.ExternalCall("saveStonesConfig", config);
            }
        }

        public SphereItem[,] GetSet()
        {
            if (_gridLayout.constraint != GridLayoutGroup.Constraint.FixedColumnCount)
            {
                Debug.LogError("Invalid GridLayoutGroup settings.");
                return null;
            }

            var colCount = _gridLayout.constraintCount;
            // Integer division drops a partial last row: 7 children in 2 columns give 3 rows and
            // child 6 is ignored; constraintCount must be positive.
            var rowCount = _gridLayout.transform.childCount / colCount;

            var stones = new SphereItem[rowCount, colCount];
            var counter = 0;
            // Rows fill from the highest index down, so with 6 children in 2 columns, children 0
            // and 1 go to row 2 and children 4 and 5 to row 0.
            for (var i = rowCount - 1; i >= 0; i--)
            {
                for (var j = 0; j < colCount; j++)
                {
                    var stone = _gridLayout.transform.GetChild(counter++).GetComponent<Stone>();
                    stones[i, j] = new SphereItem(stone.Id, stone.Type);
                }
            }
            return stones;
        }

        public Stone GetStone(int row, int col)
        {
            var colCount = _gridLayout.constraintCount;
            // Row and column map to a child index in grid order, e.g. row 2, column 1 with 3
            // columns is child 7; only indexes past the end return null.
            var index = row * colCount + col;
            if (index >= _gridLayout.transform.childCount)
            {
                return null;
            }
            var stone = _gridLayout.transform.GetChild(index).GetComponent<Stone>();
            return stone;
        }
    }

    /// <summary>
    /// One entry of the JSON SaveSet writes, one per grid child.
    /// </summary>
    public class StoneConfig
    {
        public int Id { get; set; }
        public SphereType Type { get; set; }
    }
}
