/*
 * Runs a grid match board of Sphere objects: it builds the board from random prefabs or a preset
 * layout, lets the player pick and drag spheres with the mouse, and drives the blow, fall and
 * re-check loop. The board lives in _spheres, keyed by cell, where an emptied cell keeps its key
 * with a null value, so almost every loop skips nulls. Spheres queued in _needToCheck go to the
 * abstract OnSpheresCheck once no Go tween is running; combos it registers through AddCombo are
 * blown one after another, raising Combo and BlowAdditional, and then FallSpheres runs.
 * CompleteMatch, which raises MatchCompleted, is reached when a check finds no combos, or right
 * after the fall when CheckAfterFall is false. The public Destroy methods blow chosen spheres
 * outside that loop and return at once while a check or tween is in progress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Assets.Scripts.Client.Sphere;
using Assets.Scripts.Tutorials;
using Minonix.Client.Battle.SphereField.Models;
using Minonix.Client.Core;
using Minonix.Client.SphereFieldSetEditor;
using Newtonsoft.Json;
using UnityEngine;

namespace Minonix.Client.Battle.SphereField
{
    [AddComponentMenu("")]
    public abstract partial class BaseSphereField : MonoBehaviour
    {
        // - EVENTS

        public event Action<MatchCombo> Combo;
        /// <summary>
        /// Raised with the spheres that the special blow rules pulled into a combo's blast, when
        /// there are any.
        /// </summary>
        public event Action<List<Sphere>> BlowAdditional;
        /// <summary>
        /// Raised when a check finds no combos, unless the chain was started by a DestroyRandom
        /// overload.
        /// </summary>
        public event Action MatchCompleted;

        // -- PUBLIC METHODS

        public void SetAllSpheresActive(bool active)
        {
            // Colliders are what the mouse raycast in PickSelectedSphere hits, so turning them off
            // blocks picking.
            foreach (var sphere in Spheres.Values)
            {

                if (sphere == null)
                {
                  continue;
                }

                sphere.GetComponent<Collider>().enabled = active;
            }
        }

        public void SetSphereActive(GridPosition position, bool active)
        {
            Sphere sphere;
            // A cell with no key logs a warning; a key holding null is not guarded here.
            if (Spheres.TryGetValue(position, out sphere) == false)
            {
                Debug.LogWarning("wrong position");
                return;
            }

            sphere.GetComponent<Collider>().enabled = active;
        }

        // -- MONOBEHAVIOUR

        [SerializeField] protected bool _isEditMode;

        public Vector2 CellSize = Vector2.one;

        public int Width;
        public int Height;

        public GoEaseType SwapTweenType;

        public float SwapTime = 0.1f;

        public GoEaseType FallTweenType;

        public float FallTime = 0.25f;

        public GoEaseType ReleaseTweenType;

        public float ReleaseTime = 0.1f;

        public GoEaseType BlowTweenType;

        public float BlowTime = 0.25f;

        public float BetweenComboTime = 0.25f;

        public GoEaseType SelectTweenType;

        public float SelectTime = 0.15f;

        public float SelectedScaleMultiplier = 1.25f;

        public float SelectedZOffset = -0.01f;

        public bool CheckAfterFall = true;

        [SerializeField]
        protected Sphere[] _spherePrefabs;

        [SerializeField]
        protected SphereChance[] _sphereChances;

        /// <summary>
        /// Running totals of the chance of each prefab's type, in prefab order; CreateSphere picks
        /// a prefab by drawing a number below the last total.
        /// </summary>
        private int[] _sphereChancesSteps;

        [SerializeField]
        [Tooltip("Used for user input. If not specified, the main camera is used.")]
        protected Camera _camera;

        [Tooltip("Darkens field in an inactive state.")]
        [SerializeField]
        protected GameObject _shadow;

        private bool _isEnabled;

        /// <summary>
        /// Preset layout, rows by columns, that Fill(SphereItem[,]) reads from; _fieldSetCursor
        /// holds, per column, the next row to read, or -1 when that column is used up.
        /// </summary>
        protected Models.SphereItem[,] _fieldSet;
        protected int[] _fieldSetCursor;

        /// <summary>
        /// Spheres waiting for the next match check; Update passes them to CheckSpheres only after
        /// every tween has stopped.
        /// </summary>
        private readonly List<Sphere> _needToCheck = new List<Sphere>();
        protected readonly Dictionary<GridPosition, Sphere> _spheres = new Dictionary<GridPosition, Sphere>();
        /// <summary>
        /// Combos found by the current check; cleared at the start of each CheckSpheres and filled
        /// by AddCombo.
        /// </summary>
        private readonly List<MatchCombo> _combos = new List<MatchCombo>();

        private Sphere _selectedSphere;
        private Vector2 _dragOffset;
        /// <summary>
        /// Set by the DestroyRandom overloads so that the next CompleteMatch skips MatchCompleted
        /// once.
        /// </summary>
        private bool _destroying;
        protected int _fallsCount;
        protected bool _delayedCheck;
        /// <summary>
        /// Set to the combo count of the first check in a chain and lowered by one per check that
        /// finds combos; IsCascade reads it.
        /// </summary>
        private int _firstMatchComboCount;
        protected Action<string> _logCallback;
        /// <summary>
        /// While true, Update stops reading mouse input.
        /// </summary>
        protected bool _isSwaped;

        private readonly List<int> _ignoreIds = new List<int>();
        /// <summary>
        /// Ids of the prefabs in prefab order, filled in Awake; index i here matches
        /// _spherePrefabs[i].
        /// </summary>
        private readonly List<int> _sphereIds = new List<int>();

        public virtual bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                _isEnabled = value;
                if (_shadow == null) { return; }
                // The shadow is shown while the field is disabled and hidden while it is enabled.
                _shadow.SetActive(!_isEnabled);
                
            }
        }

        public bool IsAnimating
        {
            // True while any sphere still has a Go tween on its transform; checks and the Destroy
            // methods wait on this.
            get { return _spheres.Values.Any(b => b != null && Go.tweensWithTarget(b.transform, false).Count > 0); }
        }

        public bool IsChecking { get; private set; }

        public bool IsConstructMode { get; private set; }

        public int ConstructSphereIndex { get; private set; }

        public bool IsCascade
        {
            // Example: a first check with 2 combos sets the counter to 2 and lowers it to 1
            // (false); the next check lowers it to 0, and IsCascade turns true.
            get { return _firstMatchComboCount <= 0; }
        }

        public virtual void EnableConstructMode(int sphereIndex)
        {
            IsConstructMode = true;
            ConstructSphereIndex = sphereIndex;
        }

        public virtual void DisableConstructMode()
        {
            IsConstructMode = false;
            // -1 means no index to paint; PickSelectedSphere only replaces spheres when the index
            // is above -1.
            ConstructSphereIndex = -1;
        }

        public void SetLogCallback(Action<string> callback)
        {
            _logCallback = callback;
        }

        public void AddIdToIgnore(int id, bool withClear = false)
        {
            if (withClear)
            {
                _ignoreIds.Clear();
            }

            if (_ignoreIds.Contains(id) == false)
            {
                _ignoreIds.Add(id);
            }
            // Pushes the new list onto every sphere's IsIgnored flag right away.
            ApplyIgnored();
        }

        public void RemoveIdToIgnore(int id)
        {
            if (_ignoreIds.Contains(id))
            {
                _ignoreIds.Remove(id);
                ApplyIgnored();
            }
        }

        public void ClearIgnoreIds()
        {
            _ignoreIds.Clear();
            ApplyIgnored();
        }

        public void DestroyAll()
        {
            if (IsChecking || IsAnimating)
            {
                return;
            }

            foreach (Sphere sphere in _spheres.Values)
            {
                if (sphere != null)
                {
                    // Blown without an additional list, so the spheres' special blow rules are not
                    // applied.
                    BlowSphere(sphere);
                }
            }

            // After the blow tweens finish, the board is refilled with random prefab ids;
            // CreateSphere also blows any sphere it still finds in a cell.
            StartCoroutine(Delayed(BlowTime, () =>
            {
                Fill(_sphereIds);
            }));
        }

        /// <summary>
        /// Destroy random amount of spheres which match predicate.
        /// </summary>
        /// <param name="amount">Amount of spheres to destroy. When it is 0, destroy all spheres.</param>
        /// <param name="match">Spheres which match this predicate will be destroyed. When it is null, any spheres is selected.</param>
        public void Destroy(Predicate<Sphere> match, int amount, bool blowCombos)
        {
            if (IsChecking || IsAnimating)
            {
                return;
            }

            // Zero or less blows every sphere that passes the predicate instead of a random count.
            if (amount <= 0)
            {
                foreach (Sphere sphere in _spheres.Values)
                {
                    if (sphere == null || (match != null && !match(sphere)))
                    {
                        continue;
                    }

                    BlowSphere(sphere);
                }
            }
            else
            {
                // Shuffles by sorting on a fresh random value per sphere, then takes at most
                // amount; fewer matches just blow all of them.
                List<Sphere> selected = _spheres.Values
                    .Where(e => e != null && (match == null || match(e)))
                    .OrderBy(s => UnityEngine.Random.value)
                    .Take(amount).ToList();

                foreach (Sphere sphere in selected)
                {
                    BlowSphere(sphere);
                }
            }

            // Waits for the blow tweens before letting the spheres above fall into the gaps.
            StartCoroutine(Delayed(BlowTime, () =>
            {
                _delayedCheck = true;
                FallSpheres();
            }));
        }

        public void DestroyRandom(int amount)
        {
            if (IsChecking || IsAnimating)
            {
                return;
            }

            // Random pick: shuffled by Random.value, then the first amount are taken; an amount
            // above the count takes every sphere.
            List<Sphere> selected = _spheres.Values
                    .Where(s => s != null)
                    .OrderBy(s => UnityEngine.Random.value)
                    .Take(amount).ToList();
            foreach (Sphere sphere in selected)
            {
                BlowSphere(sphere);
            }

            // Marks this as a forced destruction so that the chain's CompleteMatch does not raise
            // MatchCompleted.
            _destroying = true;

            StartCoroutine(Delayed(BlowTime, () =>
            {
                // Reuses the combo coroutine, which ends in FallSpheres, so the field settles as
                // after a normal match.
                StartCoroutine(BlowCombos());
            }));
        }

        public void DestroyRandom(int amount, List<SphereType> types)
        {
            if (IsChecking || IsAnimating)
            {
                return;
            }

            // Same as DestroyRandom(int), limited to spheres whose type is in types.
            List<Sphere> selected = _spheres.Values
                .Where(s => s != null && types.Contains(s.Type))
                .OrderBy(s => UnityEngine.Random.value)
                .Take(amount).ToList();

            foreach (Sphere sphere in selected)
            {
                BlowSphere(sphere);
            }

            _destroying = true;

            StartCoroutine(Delayed(BlowTime, () =>
            {
                StartCoroutine(BlowCombos());
            }));
        }

        public void DestroyRandom(int amount, List<int> ids)
        {
            if (IsChecking || IsAnimating)
            {
                return;
            }

            // Same as DestroyRandom(int), limited to spheres whose id is in ids.
            List<Sphere> selected = _spheres.Values
                .Where(s => s != null && ids.Contains(s.Id))
                .OrderBy(s => UnityEngine.Random.value)
                .Take(amount).ToList();

            foreach (Sphere sphere in selected)
            {
                BlowSphere(sphere);
            }

            _destroying = true;

            StartCoroutine(Delayed(BlowTime, () =>
            {
                StartCoroutine(BlowCombos());
            }));
        }

        public void DestroyRandom(int amount, List<SphereType> types, List<int> ids)
        {
            if (IsChecking || IsAnimating)
            {
                return;
            }

            // A sphere qualifies only if both its type and its id are listed.
            List<Sphere> selected = _spheres.Values
                .Where(s => s != null && types.Contains(s.Type) && ids.Contains(s.Id))
                .OrderBy(s => UnityEngine.Random.value)
                .Take(amount).ToList();

            foreach (Sphere sphere in selected)
            {
                BlowSphere(sphere);
            }

            _destroying = true;

            StartCoroutine(Delayed(BlowTime, () =>
            {
                StartCoroutine(BlowCombos());
            }));
        }

        public int GetSphereChance(SphereType type)
        {
            // FindLast means that when a type is listed twice, the later entry wins.
            var chance = Array.FindLast(_sphereChances, sc => sc.Type == type);
            // A type with no entry gets 0, and negative chances are raised to 0, so running totals
            // never go down.
            return chance == null ? 0 : Mathf.Clamp(chance.Chance, 0, int.MaxValue);
        }

        public void SetSphereChance(SphereType type, int chance)
        {
            var sphereChance = Array.FindLast(_sphereChances, sc => sc.Type == type);

            if (sphereChance == null)
            {
                // A type with no entry is appended as a new element at the end of the array.
                Array.Resize(ref _sphereChances, _sphereChances.Length + 1);
                _sphereChances[_sphereChances.Length - 1] = new SphereChance
                {
                    Type = type,
                    Chance = chance
                };
            }
            else
            {
                sphereChance.Chance = chance;
            }

            // Totals are rebuilt at once so the next random sphere uses the new chance.
            CalculateSphereChancesSteps();
        }

        // -- PRIVATE METHODS

        protected abstract void OnSpheresCheck(List<Sphere> spheres);

        protected virtual void Awake()
        {
            if (_camera == null)
            {
                _camera = Camera.main;
            }


            // Without prefabs nothing can be created, so setup stops before totals, enabling and
            // filling.
            if (_spherePrefabs == null || _spherePrefabs.Length == 0)
            {
                Debug.LogWarning("Sphere Prefabs should be setted!");
                return;
            }

            for (int i = 0; i < _spherePrefabs.Length; i++)
            {
                _sphereIds.Add(_spherePrefabs[i].Id);
            }

            CalculateSphereChancesSteps();

            IsEnabled = true;

            // Edit mode leaves the board empty and skips marking spheres visible.
            if (_isEditMode) { return; }
            if (App.UserInfo.IsAllTutorialCompleted || App.Mode != AppMode.Online)
            {
                Fill(_sphereIds);
            }
            else
            {
                // Until the tutorials are done in online mode, a fixed layout is loaded from
                // Resources, chosen by whether the first tutorial group is complete.
                string setName = !App.UserInfo.IsTutorialComplete(TutorialGroup.SessionOne) ? "FieldConfig1" : "FieldConfig2";

                TextAsset stonesSetFile = Resources.Load<TextAsset>(setName);
                StonesBoardSet setFieldConfig = JsonConvert.DeserializeObject<StonesBoardSet>(stonesSetFile.text);
                Resources.UnloadAsset(stonesSetFile);

                // converting Editor json structure to Sphere Item[,]
                int rowsCount = Mathf.CeilToInt((float) setFieldConfig.Stones.Length/setFieldConfig.ColCount);

                // Example: 45 stones with ColCount 7 give 7 rows, since 45/7 = 6.43 rounds up.
                var fieldSet = new Models.SphereItem[rowsCount ,Width];
                int i = 0;
                int j = Width - 1;
                // Stones are read from last to first and laid into rows from row 0, each row
                // filled from the rightmost column leftward; with Width 7 the last stone lands at
                // [0,6] and the eighth from last at [1,6].
                for (int k = setFieldConfig.Stones.Length-1; k >=0 ; k--)
                {
                    // After a full row of Width stones, the next row starts again at the rightmost
                    // column.
                    if (j < 0)
                    {
                        i++;
                        j = Width -1;
                    }

                    fieldSet[i, j] = new Models.SphereItem(setFieldConfig.Stones[k].Id, setFieldConfig.Stones[k].Type);
                    j--;
                }

                // Cells the stones did not reach stay null, and Fill creates no sphere for them.
                Fill(fieldSet);
            }

            MarkVisibleSpheres();
        }

        protected virtual void Update()
        {
            // Input is ignored during a swap, while disabled, and while combos are being resolved.
            if (!_isSwaped && IsEnabled && !IsChecking)
            {
                PickSelectedSphere();
                DragSelectedSphere();
            }

            // The check waits until falls and blows finish so that it sees spheres in their final
            // cells.
            if (_needToCheck.Count > 0 && !IsAnimating)
            {
                CheckSpheres();
                _needToCheck.Clear();
            }
        }

        protected virtual void OnDrawGizmos()
        {
            Gizmos.color = Color.gray;
            Matrix4x4 mat = Gizmos.matrix;
            // Draws in the field's own space, so the cells follow its position, rotation and
            // scale.
            mat.SetTRS(transform.position, transform.rotation, transform.lossyScale);
            Gizmos.matrix = mat;
            for (int y = 0; y < Height; y++)
            {
                for (int x = 0; x < Width; x++)
                {
                    // One outline per cell at the centre that GetPositionFromGridPosition gives.
                    Gizmos.DrawWireCube(GetPositionFromGridPosition(new GridPosition(x, y)), new Vector3(CellSize.x, CellSize.y, 0));
                }
            }
        }

        private void MarkVisibleSpheres()
        {
            // Called after the first fill and after every completed match, so newly fallen spheres
            // are flagged too.
            foreach (var sphere in Spheres)
            {
                if (sphere.Value != null)
                {
                    sphere.Value.IsVisible = true;
                }
            }
        }

        protected string GetSpheresMatrix(string headerText)
        {
            var sb = new StringBuilder(headerText + '\n');
            for (int y = 0; y < Height; y++)
            {
                sb.Append("[");
                for (int x = 0; x < Width; x++)
                {
                    // The indexer needs a key for every cell of the board; empty cells print as
                    // XX.
                    Sphere sphere = _spheres[new GridPosition(x, y)];
                    sb.Append(sphere == null ? "XX" : sphere.FullId);

                    if (x < Width - 1)
                    {
                        sb.Append(" ");
                    }
                }
                sb.Append("]\n");
            }

            return sb.ToString();
        }

        protected IEnumerator Delayed(float delay, Action action)
        {
            // Helper coroutine used to run a step after a tween has had time to finish.
            yield return new WaitForSeconds(delay);
            action();
        }

        #region Fill

        /// <summary>
        /// Fill field using random spheres
        /// </summary>
        /// <param name="sphereIds">Spheres will be generated from there sphere ids.</param>
        protected virtual void Fill(List<int> sphereIds)
        {
            // Gives each cell the sphere type to create, from the cell and the board height.
            var fallFillNotifier = new StartFieldUtil(Height * Width);

            // Cells already holding one of a pair of equal ids made in this pass; a third equal id
            // beside them is then forbidden.
            var filledCells = new HashSet<GridPosition>();

            const int ArraySize = 3;

            // Up to three ids barred for the current cell: the left neighbour's when it is part of
            // a pair, the upper neighbour's when it is part of a pair, and the id shared by left
            // and upper.
            var notIncludedIdForPosition = new int[ArraySize];

            for (int y = 0; y < Height; y++)
            {
                for (int x = 0; x < Width; x++)
                {
                    var position = new GridPosition(x, y);

                    Sphere leftSphere = GetSphere(GridPosition.GetLeft(position));
                    Sphere upperSphere = GetSphere(GridPosition.GetUpper(position));

                    // Example: (0,0) and (1,0) both get id 3 and are recorded as a pair; at (2,0)
                    // the left sphere is in filledCells, so 3 is barred and no row of three
                    // appears.
                    notIncludedIdForPosition[0] = (leftSphere != null && filledCells.Contains(leftSphere.GridPosition)) ? leftSphere.Id : -1;
                    notIncludedIdForPosition[1] = (upperSphere != null && filledCells.Contains(upperSphere.GridPosition)) ? upperSphere.Id : -1;
                    notIncludedIdForPosition[2] = ((leftSphere != null) && (upperSphere != null) && (leftSphere.Id == upperSphere.Id)) ? leftSphere.Id : -1;

                    // Except also drops duplicate ids; at least one id must stay allowed, or the
                    // lookup below has no element to read.
                    int[] wantedIds = sphereIds.Except(notIncludedIdForPosition).ToArray();
                    // Random.Range(int, int) excludes its upper bound, so idx covers every index
                    // of wantedIds.
                    int idx = UnityEngine.Random.Range(0, wantedIds.Length);
                    int id = wantedIds[idx];

                    // The start row y - Height puts the sphere above the board; example: Height 8
                    // and y 3 start it at row -5, and it falls into row 3.
                    CreateSphere(x, y, y - Height, id, fallFillNotifier.GetTypeByPosition(x, y, Height));

                    // Only the new cell and the neighbour it matches are recorded, so a later cell
                    // can bar that id.
                    if (leftSphere != null && id == leftSphere.Id)
                    {
                        filledCells.Add(position);
                        filledCells.Add(leftSphere.GridPosition);
                    }
                    else if (upperSphere != null && id == upperSphere.Id)
                    {
                        filledCells.Add(position);
                        filledCells.Add(upperSphere.GridPosition);
                    }
                }
            }
        }

        /// <summary>
        /// Fill field using spheres recieved from server.
        /// </summary>
        /// <param name="set">Spheres for creation.</param>
        /// In ui version 2.1 the stone matrix filling change from bottom to top format.
        public virtual void Fill(Models.SphereItem[,] set)
        {
            int rowCount = set.GetLength(0);
            int colCount = set.GetLength(1);

            // A mismatched width only logs a warning; columns beyond the field are never read, and
            // field columns beyond the set get no spheres.
            if (colCount != Width)
            {
                Debug.LogWarning(string.Format("Field width = {0}, set width = {1}.", Width, colCount));
            }

            // The set and cursors are kept so that later calls to GetNextItemInSet continue from
            // where this fill stopped.
            _fieldSet = set;

            // remembering drawof the next element
            _fieldSetCursor = new int[colCount > Width ? Width : colCount];
            for (int i = 0; i < _fieldSetCursor.Length; i++)
            {
                // Each column reads from the bottom row of the set upward.
                _fieldSetCursor[i] = rowCount - 1;
            }

            // The board is filled from the bottom row up, so the field's bottom row takes the
            // set's last row; example: 10 set rows with Height 8 use rows 9 down to 2 and leave
            // rows 1 and 0 for later.
            for (int y = Height - 1; y >= 0; y--)
            {
                for (int x = 0; x < Width; x++)
                {
                    Models.SphereItem item = GetNextItemInSet(x);

                    if (item != null)
                    {
                        CreateSphere(x, y, y - Height, item.ColorId, item.Type);
                    }
                }
            }
        }

        public virtual void UpdateSet(Models.SphereItem[,] set)
        {
            _fieldSet = set;
            int colCount = set.GetLength(1);
            int rowCount = set.GetLength(0);
        }

        private static Dictionary<GridPosition, Sphere> SortByGridPositionY(IEnumerable<KeyValuePair<GridPosition, Sphere>> balls, bool ascending = true)
        {
            // Sorts a copy of the pairs by row, downward or upward, and rebuilds a dictionary from
            // them.
            var pairs = balls.ToList();
            if (ascending)
            {
                pairs.Sort((firstPair, nextPair) => firstPair.Key.Y.CompareTo(nextPair.Key.Y));
            }
            else
            {
                pairs.Sort((firstPair, nextPair) => nextPair.Key.Y.CompareTo(firstPair.Key.Y));
            }
            return pairs.ToDictionary(key => key.Key, value => value.Value);
        }

        /// <summary>
        /// Returns the next element in the set falling out by column
        /// </summary>
        protected Models.SphereItem GetNextItemInSet(int col)
        {
            // Returns null when no set is loaded, the column is outside the set, or that column is
            // used up.
            if (_fieldSet == null || _fieldSetCursor == null || col >= _fieldSetCursor.Length || _fieldSetCursor[col] == -1)
            {
                return null;
            }

            // Reads the cursor's row and then moves the cursor up one; example: cursor 2 returns
            // row 2 and leaves 1, and after row 0 it holds -1.
            Models.SphereItem result = _fieldSet[_fieldSetCursor[col]--, col];
            return result;
        }

        protected Sphere CreateSphere(int x, int y, int startY, int id = -1, SphereType? type = null)
        {
            // A live sphere already in the target cell is blown and destroyed after BlowTime so
            // the new one can take the cell.
            Sphere beheadSphere = GetSphere(new GridPosition(x, y));

            if (beheadSphere != null && beheadSphere.IsBlowed == false)
            {
                TweenSphereBlow(beheadSphere);
                beheadSphere.IsBlowed = true;
                StartCoroutine(DestroySphere(beheadSphere));
            }

            int chosenSpherePrefabIndex = 0;

            // With no id, a prefab is drawn by the chance totals; example: totals [10, 40, 100]
            // and a draw of 45 pick index 2, the first total above it.
            if (id == -1)
            {
                if (_sphereChancesSteps == null)
                {
                    // Plain uniform choice, used only when there are no totals.
                    chosenSpherePrefabIndex = UnityEngine.Random.Range(0, _spherePrefabs.Length);
                }
                else
                {
                    // When every total is 0, no total exceeds the draw and index 0 stays chosen.
                    int chance = UnityEngine.Random.Range(0, _sphereChancesSteps[_sphereChancesSteps.Length - 1]);

                    for (int i = 0; i < _sphereChancesSteps.Length; i++)
                    {
                        if (chance < _sphereChancesSteps[i])
                        {
                            chosenSpherePrefabIndex = i;
                            break;
                        }
                    }
                }
            }
            else if (type == null)
            {
                // With an id but no type, the first prefab with that id is used; the id must be
                // among the prefab ids.
                chosenSpherePrefabIndex = _sphereIds.IndexOf(id);
            }
            else
            {
                // With both id and type, the prefab must match on both.
                chosenSpherePrefabIndex = Array.FindIndex(_spherePrefabs,
                                                          e => e.Id == id && e.Type == type.Value);
            }

           
            Sphere sphere = Instantiate(_spherePrefabs[chosenSpherePrefabIndex]);

            sphere.Index = chosenSpherePrefabIndex;
            // Placed first at the start row so that the fall tween moves it from there to its real
            // cell.
            sphere.GridPosition = new GridPosition(x, startY);
            sphere.transform.parent = transform;
            sphere.transform.localPosition = GetPositionFromGridPosition(sphere.GridPosition);
            sphere.transform.localRotation = new Quaternion();

            var gridPos = new GridPosition(x, y);

            // it is necessary to set sphere grid position before this call
            ChangeSphereGridPosition(sphere, gridPos, SphereChangePositionType.Fall);

            return sphere;
        }

        protected Sphere CreateSphereFromIndex(int x, int y, int sphereIndex)
        {
            Sphere beheadSphere = GetSphere(new GridPosition(x, y));

            if (beheadSphere != null && beheadSphere.IsBlowed == false)
            {
                TweenSphereBlow(beheadSphere);
                beheadSphere.IsBlowed = true;
                StartCoroutine(DestroySphere(beheadSphere));
            }

            int selectedPrefabIndex = Mathf.Clamp(sphereIndex, 0, _spherePrefabs.Length - 1);
            Sphere sphere = Instantiate(_spherePrefabs[selectedPrefabIndex]);
            sphere.Index = selectedPrefabIndex;
            sphere.GridPosition = new GridPosition(x, y);
            sphere.transform.parent = transform;
            sphere.transform.localPosition = GetPositionFromGridPosition(sphere.GridPosition);
            sphere.transform.localRotation = new Quaternion();

            // Written straight into the dictionary with no tween, so the replacement shows in
            // place at once.
            _spheres[sphere.GridPosition] = sphere;

            return sphere;
        }

        /// <summary>
        /// Returns the position by passing the cell grid
        /// </summary>
        /// <param name="gridPosition">Position on the cell grid</param>
        /// <returns>Real world position</returns>
        protected Vector3 GetPositionFromGridPosition(GridPosition gridPosition)
        {
            // Cells are centred on the field's origin, with X rising to the right and Y rising
            // downward; example: Width 8, Height 8, CellSize 1 put cell (0,0) at (-3.5, 3.5), and
            // row -5 at y 8.5, above the board.
            return new Vector3(CellSize.x * (-Width * 0.5f + gridPosition.X + 0.5f),
                               CellSize.y * (Height * 0.5f - gridPosition.Y - 0.5f),
                               0);
        }

        #endregion

        protected Sphere GetSphere(GridPosition gridPosition)
        {
            // Cells outside the board have no key and give null, so neighbour scans can step past
            // the edges.
            return _spheres.ContainsKey(gridPosition) ? _spheres[gridPosition] : null;
        }

        protected enum SphereChangePositionType
        {
            Fall,
            Swap
        }

        /// <summary>
        /// Changes sphere position on the cell grid
        /// </summary>
        /// <param name="sphere">Sphere to change position</param>
        /// <param name="gridPosition">New position on the cell grid</param>
        protected void ChangeSphereGridPosition(Sphere sphere, GridPosition gridPosition, SphereChangePositionType type)
        {
            // The old cell keeps its key but is set to null, which is why the dictionary holds
            // empty entries.
            if (_spheres.ContainsKey(sphere.GridPosition))
            {
                _spheres[sphere.GridPosition] = null;
            }

            sphere.GridPosition = gridPosition;

            if (type == SphereChangePositionType.Fall)
            {
                // The tween targets the new cell, so the grid position must be set before it
                // starts.
                TweenSphereFall(sphere);
            }
            else if (type == SphereChangePositionType.Swap)
            {
                TweenSphereSwap(sphere);
            }

            // The sphere is recorded in its new cell only after the old cell has been cleared.
            SetSphereGridPosition(sphere, gridPosition);
        }

        protected void SetSphereGridPosition(Sphere sphere, GridPosition gridPosition)
        {
            _spheres[gridPosition] = sphere;
        }

        protected void AddSphereToCheck(Sphere sphere)
        {
            _needToCheck.Add(sphere);
        }

        protected void AddSpheresToCheck(IEnumerable<Sphere> spheres)
        {
            _needToCheck.AddRange(spheres);
        }

        protected void AddAllSpheresToCheck()
        {
            // Includes the null values of empty cells, so OnSpheresCheck can receive nulls.
            _needToCheck.AddRange(_spheres.Values);
        }

        protected void AddCombo(MatchCombo combo)
        {
            _combos.Add(combo);
        }

        #region Animations

        protected virtual void TweenSphereFall(Sphere sphere)
        {
            // Go.to starts a tween on the transform; IsAnimating watches these tweens to hold off
            // checks.
            Go.to(sphere.gameObject.transform, FallTime,
                  new GoTweenConfig()
                      .localPosition(GetPositionFromGridPosition(sphere.GridPosition))
                      .setEaseType(FallTweenType));
        }

        protected virtual void TweenSphereSwap(Sphere sphere)
        {
            Go.to(sphere.gameObject.transform, SwapTime,
                              new GoTweenConfig()
                                  .localPosition(GetPositionFromGridPosition(sphere.GridPosition))
                                  .setEaseType(SwapTweenType));
        }

        protected virtual void TweenSphereRelease(Sphere sphere)
        {
            // Moves the sphere back to its cell centre and, in a second tween, back to its
            // original scale; the target position has z 0, which undoes the select Z offset.
            Go.to(sphere.gameObject.transform, ReleaseTime,
                              new GoTweenConfig()
                                  .localPosition(GetPositionFromGridPosition(sphere.GridPosition))
                                  .setEaseType(ReleaseTweenType));
            Go.to(sphere.gameObject.transform, ReleaseTime,
                              new GoTweenConfig()
                                  .scale(sphere.OriginalScale)
                                  .setEaseType(ReleaseTweenType));
        }

        protected virtual void TweenSphereBlow(Sphere sphere)
        {
            Go.to(sphere.gameObject.transform, BlowTime,
                  new GoTweenConfig().scale(Vector3.zero).setEaseType(BlowTweenType));
        }

        protected virtual void TweenSphereSelect(Sphere sphere)
        {
            Go.to(sphere.gameObject.transform, SelectTime,
                  new GoTweenConfig()
                      .scale(sphere.OriginalScale * SelectedScaleMultiplier)
                      .setEaseType(SelectTweenType));

            // The depth offset is applied at once, not tweened, so the picked sphere draws apart
            // from its neighbours.
            sphere.transform.localPosition += new Vector3(0f, 0f, SelectedZOffset);
        }

        #endregion

        #region Event behaviours

        protected virtual void OnSelectSphere(Sphere selected)
        {
        }

        protected virtual void OnDragSphere(Sphere selected)
        {
            Vector3 currentPosition = _selectedSphere.transform.position;
            // Converts the mouse to world space at the sphere's depth from the camera, then
            // subtracts the grab offset so the grabbed point stays under the pointer.
            _selectedSphere.transform.position = _camera.ScreenToWorldPoint(
              new Vector3(Input.mousePosition.x,
                          Input.mousePosition.y,
                          currentPosition.z - _camera.transform.position.z)) - new Vector3(_dragOffset.x, _dragOffset.y);
        }

        protected virtual void OnReleaseSphere(Sphere selected)
        {
        }

        protected virtual void OnBlowSphere(Sphere sphere)
        {
        }

        protected virtual IEnumerator OnBlowCombo(MatchCombo combo)
        {
            var additional = new List<Sphere>();

            // Each sphere of the combo gets the shared additional list, so its special blow rules
            // can pull in more spheres.
            foreach (Sphere sphere in combo.Spheres)
            {
                BlowSphere(sphere, additional);
            }

            if (Combo != null)
            {
                Combo(combo);
            }

            if (additional.Count > 0 && BlowAdditional != null)
            {
                BlowAdditional(additional);
            }

            // Pause before the next combo is blown.
            yield return new WaitForSeconds(BetweenComboTime);
        }

        protected virtual IEnumerator OnBlowCombos(List<MatchCombo> combos)
        {
            for (int i = 0; i < combos.Count; i++)
            {
                yield return StartCoroutine(OnBlowCombo(combos[i]));
            }
            // Each combo already waited BetweenComboTime, so this tops the last wait up to
            // BlowTime; with the defaults of 0.25 and 0.25 it adds nothing.
            yield return new WaitForSeconds(BlowTime - BetweenComboTime);
        }

        protected virtual void OnMatchCompleted()
        {
            MarkVisibleSpheres();
        }

        #endregion

        private void PickSelectedSphere()
        {
            // Construct mode acts on every frame the button is held, so dragging paints several
            // cells.
            if (IsConstructMode)
            {
                if (Input.GetMouseButton(0) == false)
                {
                    return;
                }
            }
            else
            {
                // Letting go of the button drops the held sphere before anything new can be
                // picked.
                if (_selectedSphere != null && Input.GetMouseButtonUp(0))
                {
                    ReleaseSelectedSphere();
                    return;
                }

                // A new pick only starts on the frame the button goes down while nothing is held.
                if (_selectedSphere != null || Input.GetMouseButtonDown(0) == false)
                {
                    return;
                }
            }

            Ray ray = _camera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            // The ray reaches 10 units past the field's depth from the camera.
            if (Physics.Raycast(ray, out hit, transform.position.z -
                                              _camera.transform.position.z + 10))
            {
                _selectedSphere = hit.collider.GetComponent<Sphere>();

                if (_selectedSphere == null)
                {
                    return;
                }

                if (IsConstructMode)
                {
                    // Only cells holding a different prefab are replaced; the new sphere is marked
                    // visible at once.
                    if (ConstructSphereIndex > -1 && _selectedSphere.Index != ConstructSphereIndex)
                    {
                        Sphere newSphere = CreateSphereFromIndex(_selectedSphere.GridPosition.X, _selectedSphere.GridPosition.Y, ConstructSphereIndex);
                        newSphere.IsVisible = true;
                    }

                    // Construct mode never keeps a held sphere.
                    _selectedSphere = null;
                }
                else
                {
                    // Offset from the sphere's centre to the hit point, used by OnDragSphere.
                    _dragOffset = hit.point - _selectedSphere.transform.position;

                    TweenSphereSelect(_selectedSphere);

                    OnSelectSphere(_selectedSphere);
                }

            }
        }

        private void DragSelectedSphere()
        {
            if (_selectedSphere == null)
            {
                return;
            }

            OnDragSphere(_selectedSphere);
        }

        protected void ReleaseSelectedSphere()
        {
            // Does nothing when no sphere is held, so callers need not check first.
            if (_selectedSphere == null)
            {
                return;
            }

            TweenSphereRelease(_selectedSphere);

            OnReleaseSphere(_selectedSphere);

            _selectedSphere = null;
        }

        #region CheckSpheres

        private void CheckSpheres()
        {
            // OnSpheresCheck must register its matches through AddCombo during this call, since
            // the count is read right after.
            _combos.Clear();

            OnSpheresCheck(_needToCheck);

            _needToCheck.Clear();

            if (_fallsCount == 0)
            {
                // Only the first check of a chain sets the counter IsCascade reads.
                _firstMatchComboCount = _combos.Count;
            }

            if (_combos.Count == 0)
            {
                // No match ends the chain: both counters reset and the match completes.
                _firstMatchComboCount = _fallsCount = 0;
                CompleteMatch();
            }
            else
            {
                // start iteration
                IsChecking = true;

                // StartCoroutine runs the coroutine up to its first yield right away, so the first
                // Combo event is raised before the counters below change.
                StartCoroutine(BlowCombos());

                if (_logCallback != null)
                {
                    _logCallback(GetSpheresMatrix("STONES " + _fallsCount + " CASCADE:"));
                }

                _fallsCount++;
                _firstMatchComboCount--;
            }
        }

        public bool IsFell { get;protected set; }

        private void CompleteMatch()
        {
            // Clearing the flag lets Update resume reading input.
            IsChecking = false;

            // A chain started by DestroyRandom clears the flag and ends without raising
            // MatchCompleted.
            if (_destroying)
            {
                _destroying = false;
            }
            else
            {
                IsFell = false;

                OnMatchCompleted();

                if (MatchCompleted != null)
                {
                    MatchCompleted();
                }
            }

            // Frees assets left unused after the destroyed spheres.
            Resources.UnloadUnusedAssets();
        }

        private void ApplyIgnored()
        {
            foreach (Sphere sphere in _spheres.Values)
            {
                // Cells left null are skipped.
                if (sphere == null)
                {
                    continue;
                }

                // A sphere is flagged when its id is in the list and unflagged otherwise, so
                // removals take effect too.
                sphere.IsIgnored = _ignoreIds.Contains(sphere.Id);
            }
        }

        private void BlowSphere(Sphere sphere, List<Sphere> additional = null)
        {
            // The IsBlowed guard stops the chain rules below from blowing a sphere twice or
            // looping.
            if (sphere.IsBlowed)
            {
                return;
            }

            TweenSphereBlow(sphere);

            OnBlowSphere(sphere);

            sphere.IsBlowed = true;

            // The GameObject is destroyed after BlowTime, while its dictionary entry remains;
            // Unity's equality then makes that entry compare equal to null, so the null checks
            // skip it.
            StartCoroutine(DestroySphere(sphere));

            // Without a list, as from the Destroy methods, the chain rules are skipped.
            if (additional == null)
            {
                return;
            }

            if (sphere.Rules.BlowRadius > 0)
            {
                // Scans a square of side 2r+1 centred on the sphere; example: radius 1 covers the
                // 3 by 3 cells around it, and the sphere itself is skipped because it is already
                // blown.
                int beginX = sphere.GridPosition.X - sphere.Rules.BlowRadius;
                int beginY = sphere.GridPosition.Y - sphere.Rules.BlowRadius;

                for (int i = 0; i < sphere.Rules.BlowRadius * 2 + 1; i++)
                {
                    for (int j = 0; j < sphere.Rules.BlowRadius * 2 + 1; j++)
                    {
                        Sphere neighbour = GetSphere(new GridPosition(beginX + i, beginY + j));

                        // Spheres in a combo are left for that combo to blow, and each chained
                        // sphere applies its own rules in turn.
                        if (neighbour == null || neighbour.IsBlowed || neighbour.InCombo)
                        {
                            continue;
                        }

                        additional.Add(neighbour);

                        BlowSphere(neighbour, additional);
                    }
                }
            }

            if (sphere.Rules.BlowHorizontal)
            {
                // Takes the whole row the sphere sits in.
                for (int x = 0; x < Width; x++)
                {
                    Sphere neighbour = GetSphere(new GridPosition(x, sphere.GridPosition.Y));

                    if (neighbour == null || neighbour.IsBlowed || neighbour.InCombo)
                    {
                        continue;
                    }

                    additional.Add(neighbour);

                    BlowSphere(neighbour, additional);
                }
            }

            if (sphere.Rules.BlowVertical)
            {
                // Takes the whole column the sphere sits in.
                for (int y = 0; y < Height; y++)
                {
                    Sphere neighbour = GetSphere(new GridPosition(sphere.GridPosition.X, y));

                    if (neighbour == null || neighbour.IsBlowed || neighbour.InCombo)
                    {
                        continue;
                    }

                    additional.Add(neighbour);

                    BlowSphere(neighbour, additional);
                }
            }

            if (sphere.Rules.BlowRandomWithSameId > 0)
            {
                // Candidates with the same id are shuffled once, before any of them are blown, and
                // up to the rule's count are taken.
                Sphere[] selected = _spheres.Values
                    .Where(s => s != null && !s.IsBlowed && !s.InCombo && s.Id == sphere.Id)
                    .OrderBy(s => UnityEngine.Random.value).ToArray();

                for (int i = 0; i < sphere.Rules.BlowRandomWithSameId; i++)
                {
                    if (i > selected.Length - 1)
                    {
                        break;
                    }

                    additional.Add(selected[i]);

                    BlowSphere(selected[i], additional);
                }
            }

            if (sphere.Rules.BlowRandom > 0)
            {
                // Same as above, with any id.
                Sphere[] selected = _spheres.Values
                    .Where(s => s != null && !s.IsBlowed && !s.InCombo)
                    .OrderBy(s => UnityEngine.Random.value).ToArray();

                for (int i = 0; i < sphere.Rules.BlowRandom; i++)
                {
                    if (i > selected.Length - 1)
                    {
                        break;
                    }

                    additional.Add(selected[i]);

                    BlowSphere(selected[i], additional);
                }
            }
        }

        public Dictionary<GridPosition, Sphere> Spheres { get { return _spheres; }}

        /// <summary>
        /// Totals follow prefab order; two prefabs of one type each add that type's full chance.
        /// </summary>
        private void CalculateSphereChancesSteps()
        {
            int sum = 0;
            _sphereChancesSteps = new int[_spherePrefabs.Length];

            for (int i = 0; i < _spherePrefabs.Length; i++)
            {
                sum += GetSphereChance(this._spherePrefabs[i].Type);
                _sphereChancesSteps[i] = sum;
            }
            
            // Only an empty prefab list yields no totals; CreateSphere then picks prefabs
            // uniformly.
            if (_sphereChancesSteps.Length == 0)
            {
                _sphereChancesSteps = null;
            }

            if (_sphereChancesSteps == null)
            {
                Debug.LogWarning("Sphere Field has not sphere chances. Spheres will be created randomly!");
            }
        }

        private IEnumerator BlowCombos()
        {
            yield return StartCoroutine(OnBlowCombos(_combos));

            // After every combo has been blown, the spheres above fall into the gaps.
            FallSpheres();

            // With CheckAfterFall off, the match completes once the fall tween time has passed;
            // otherwise completion waits for a check that finds no combos.
            if (CheckAfterFall == false)
            {
                yield return new WaitForSeconds(FallTime);

                CompleteMatch();
            }
        }

        private IEnumerator DestroySphere(Sphere sphere)
        {
            // Matches the blow tween length, so the sphere shrinks to zero before it is removed.
            yield return new WaitForSeconds(BlowTime);
            Destroy(sphere.gameObject);
        }

        #endregion
    }
}
