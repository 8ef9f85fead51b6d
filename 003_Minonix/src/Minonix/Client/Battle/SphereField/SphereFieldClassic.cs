/*
 * Match-three field variant: the player picks two adjacent spheres by clicking or dragging, or
 * PerformMove names them, and SwapSpheres exchanges their grid positions with a tween. After
 * SwapTime, CheckSwaped measures the same-Id runs through both spheres; if neither reaches
 * CountToMatch the pair is swapped back, otherwise the spheres are queued for checking.
 * OnSpheresCheck groups qualifying runs among the spheres it is given into MatchCombo objects
 * numbered by _combosCount, which OnMatchCompleted resets. _firstSphere and _secondSphere hold the
 * pending swap and are shared by selection, drag, PerformMove and CheckSwaped, which clears both.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Minonix.Client.Battle.AI;
using Minonix.Client.Battle.Enums.Essences;
using Minonix.Client.Battle.SphereField.Models;
using Minonix.Client.Core.Controllers;
using UnityEngine;

namespace Minonix.Client.Battle.SphereField
{
    using GridPosition = Models.GridPosition;
    using Random = UnityEngine.Random;

    [AddComponentMenu("Minonix/Battle/SphereField/Classic")]
    public class SphereFieldClassic : BaseSphereField
    {
        /// <summary>
        /// Built in Awake from Width, Height and CountToMatch; later changes to CountToMatch do not
        /// reach it.
        /// </summary>
        private MovesFinder _movesFinder;
        /// <summary>
        /// The sphere selected first, or the first of a pending swap; null when nothing is
        /// selected.
        /// </summary>
        private Sphere _firstSphere;
        /// <summary>
        /// Set once a swap partner is chosen; while it is non-null, drag input is ignored.
        /// </summary>
        private Sphere _secondSphere;
        /// <summary>
        /// Ordinal given to each MatchCombo, counting from 0 within a match.
        /// </summary>
        private int _combosCount;

        /// <summary>
        /// Scratch counts of combo spheres per column (_xCount) and per row (_yCount), cleared and
        /// refilled for each combo.
        /// </summary>
        private readonly Dictionary<int, int> _xCount = new Dictionary<int, int>();
        private readonly Dictionary<int, int> _yCount = new Dictionary<int, int>();

        [SerializeField]
        private AudioSource _audioSourceBomb;

        [SerializeField]
        private AudioSource _audioSourceMatch;

        [SerializeField]
        private AudioSource _audioSourceMatchBreak;

        [SerializeField]
        private float _audioMatchBreakDelay = 1f;

        [SerializeField]
        private tk2dTextMesh _comboNumberPrefab;

        [SerializeField]
        private ComboIndicator _comboIndicator;

        [SerializeField]
        private AudioClip _bombAudio;

        [SerializeField]
        private AudioClip[] _matchComboAudios;

        [SerializeField]
        private AudioClip[] _matchBreakAudios;

        /// <summary>
        /// Minimum run length for a match, used both by the run checks here and by MovesFinder.
        /// </summary>
        public int CountToMatch = 3;

        /// <summary>
        /// When false, selecting neither starts a swap nor enlarges the sphere.
        /// </summary>
        public bool SelectionSwapEnabled { get; set; }

        /// <summary>
        /// Find moves on current moment
        /// </summary>
        /// <param name="blowIfNull">Blow all if null</param>
        /// <returns>All moves</returns>
        public List<MoveResult> FindMoves(bool blowIfNull = false)
        {
            List<MoveResult> res = _movesFinder.Find(_spheres);

            if (res.Count == 0 && blowIfNull)
            {
                DestroyAll();
            }

            return res;
        }

        /// <summary>
        /// Perform move by moving sphere from first to second
        /// </summary>
        /// <param name="first">First GridPosition</param>
        /// <param name="second">Second GridPosition</param>
        public void PerformMove(GridPosition first, GridPosition second)
        {
            // Positions more than one cell apart on either axis are rejected before any sphere is
            // looked up.
            if ((Mathf.Abs(first.X - second.X) > 1) || (Mathf.Abs(first.Y - second.Y) > 1))
            {
                Debug.LogWarning("Can't perform this match!");
                return;
            }

            _firstSphere = GetSphere(first);
            _secondSphere = GetSphere(second);

            if ((_firstSphere == null) || (_secondSphere == null))
            {
                Debug.LogWarning("Can't get sphere!");
                return;
            }

            // The swap happens at once; whether it stands is decided by CheckSwaped after
            // SwapTime.
            SwapSpheres(_firstSphere, _secondSphere);

            StartCoroutine(Delayed(SwapTime, CheckSwaped));
        }

        protected override void Awake()
        {
            base.Awake();

            SelectionSwapEnabled = true;
            _movesFinder = new MovesFinder(Width, Height, CountToMatch);
        }

        /// <summary>
        /// For each sphere not yet in a combo, measures its horizontal and vertical runs of same-Id
        /// spheres that are not InCombo, and merges every run of at least CountToMatch into one
        /// group. Example: three across and three down sharing a corner give two runs of 3, and
        /// Union drops the shared sphere, giving a 5-sphere combo.
        /// </summary>
        protected override void OnSpheresCheck(List<Sphere> spheres)
        {
            foreach (var sphere in spheres)
            {
                // Spheres marked by an earlier combo are skipped here and also stop the run walks,
                // so a sphere joins at most one combo in a pass.
                if (sphere == null || sphere.InCombo)
                {
                    continue;
                }

                var localSpheres = new List<Sphere> {sphere};
                var hSpheres = new List<Sphere> {sphere};
                var vSpheres = new List<Sphere> {sphere};

                CheckSphere(sphere, hSpheres, vSpheres);

                if (vSpheres.Count >= CountToMatch)
                {
                    // Union removes the duplicate starting sphere, which both lists contain.
                    localSpheres = Enumerable.Union(localSpheres, vSpheres).ToList();
                }

                if (hSpheres.Count >= CountToMatch)
                {
                    localSpheres = Enumerable.Union(localSpheres, hSpheres).ToList();
                }

                // Marked before the size test so these spheres are excluded from later run checks;
                // the else branch clears the mark when no combo forms.
                foreach (var s in localSpheres)
                {
                    s.InCombo = true;
                }

                // With CountToMatch above 1 this fails only when neither run qualified, leaving
                // just the starting sphere.
                if (localSpheres.Count >= CountToMatch)
                {
                    var pos = Vector3.zero;

                    _xCount.Clear();
                    _yCount.Clear();

                    foreach (var localSphere in localSpheres)
                    {
                        if (!_xCount.ContainsKey(localSphere.GridPosition.X))
                        {
                            _xCount.Add(localSphere.GridPosition.X, 0);
                        }

                        _xCount[localSphere.GridPosition.X]++;

                        if (!_yCount.ContainsKey(localSphere.GridPosition.Y))
                        {
                            _yCount.Add(localSphere.GridPosition.Y, 0);
                        }

                        _yCount[localSphere.GridPosition.Y]++;
                    }

                    // Orders the spheres by their GridPosition.GetIndex value, which decides First
                    // and Last in the straight-line case.
                    localSpheres.Sort((s1, s2) => GridPosition.GetIndex(s1.GridPosition, Width).CompareTo(GridPosition.GetIndex(s2.GridPosition, Width)));

                    // Two or more distinct columns and rows mean the group has both a horizontal
                    // and a vertical run, as in an L, T or cross.
                    if ((_xCount.Count > 1) && (_yCount.Count > 1))
                    {
                        int cx = 0, cy = 0;
                        int maxX = 0, maxY = 0;

                        // Picks the column and row holding the most spheres; with strict
                        // greater-than, a tie keeps the first entry met. Example: an L at (0,0),
                        // (1,0), (2,0), (0,1), (0,2) counts column 0 and row 0 three times each,
                        // so the position comes from the corner sphere (0,0).
                        foreach (var i in _xCount)
                        {
                            if (i.Value > maxX)
                            {
                                maxX = i.Value;
                                cx = i.Key;
                            }
                        }

                        foreach (var i in _yCount)
                        {
                            if (i.Value > maxY)
                            {
                                maxY = i.Value;
                                cy = i.Key;
                            }
                        }

                        pos = GetSphere(new GridPosition(cx, cy)).transform.position;
                    }
                    else
                    {
                        // A straight run uses the midpoint between the first and last sorted
                        // spheres.
                        pos = Vector3.Lerp(localSpheres.First().transform.position, localSpheres.Last().transform.position, .5f);
                    }

                    AddCombo(new MatchCombo(localSpheres, _combosCount, pos));
                    // Incremented after AddCombo so the first combo of a match gets Index 0.
                    _combosCount++;
                }
                else
                {
                    // Reset InCombo state
                    foreach (var s in localSpheres)
                    {
                        s.InCombo = false;
                    }
                }
            }
        }

        /// <summary>
        /// Clicking a neighbour of the selected sphere (GridPosition.GetDistance of 1) swaps them;
        /// clicking the selected sphere again deselects it; clicking any other sphere moves the
        /// selection there.
        /// </summary>
        protected override void OnSelectSphere(Sphere selected)
        {
            base.OnSelectSphere(selected);

            if (_firstSphere != null && SelectionSwapEnabled)
            {
                int distance = GridPosition.GetDistance(_firstSphere.GridPosition, selected.GridPosition);

                if (distance == 1)
                {
                    _secondSphere = selected;

                    SwapSpheres(_firstSphere, _secondSphere);

                    // _firstSphere stays set because CheckSwaped reads both spheres.
                    StartCoroutine(Delayed(SwapTime, CheckSwaped));

                    return;
                }
                else
                {
                    // Restores the old selection's original scale before the selection changes or
                    // is cleared.
                    TweenSphereSwap(_firstSphere);

                    if (distance == 0)
                    {
                        _firstSphere = null;
                        return;
                    }
                }
            }

            _firstSphere = selected;
            _secondSphere = null;

            if (_firstSphere != null && SelectionSwapEnabled)
            {
                TweenSelected(_firstSphere);
            }
        }

        protected override void OnBlowSphere(Sphere sphere)
        {
            if (sphere.IsBomb)
            {
                _audioSourceBomb.PlayOneShot(_bombAudio);
            }
        }

        /// <summary>
        /// Turns a drag past the edge of the selected sphere's cell into a swap with the neighbour
        /// on that side.
        /// </summary>
        protected override void OnDragSphere(Sphere selected)
        {
            if (_secondSphere != null)
            {
                return;
            }

            // The z distance from camera to field makes ScreenToWorldPoint land on the field's
            // plane; subtracting the field position gives coordinates comparable with
            // GetPositionFromGridPosition.
            var mp = _camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,
                                                            Input.mousePosition.y,
                                                            (transform.position.z - _camera.transform.position.z))) -
                     transform.position;

            var to = GetPositionFromGridPosition(selected.GridPosition);

            // Cell bounds around the sphere's centre: c.y is the top edge and the negative height
            // makes c.y + c.height the bottom edge. Example: CellSize (1, 1) and centre (2, 3)
            // give x from 1.5 to 2.5 and y from 3.5 down to 2.5, so a pointer at x 2.7 is past the
            // right edge.
            var c = new Rect(to.x - .5f * CellSize.x, to.y + .5f * CellSize.y, CellSize.x, -CellSize.y);

            Sphere s = null;

            // Null allows every direction; otherwise a direction is used only if its unit vector
            // is listed.
            var dragRest = selected.DragRestriction;

            if (mp.x > c.x + c.width)
            {
                if (dragRest == null || Array.Exists(dragRest, v => v == Vector2.right))
                {
                    s = GetSphere(GridPosition.GetRight(selected.GridPosition));
                }
            }
            else if (mp.x < c.x)
            {
                if (dragRest == null || Array.Exists(dragRest, v => v == Vector2.left))
                {
                    s = GetSphere(GridPosition.GetLeft(selected.GridPosition));
                }
            }

            // Tested after the horizontal check, so when the pointer is past a corner the vertical
            // neighbour replaces the horizontal one.
            if (mp.y < c.y + c.height)
            {
                if (dragRest == null || Array.Exists(dragRest, v => v == Vector2.down))
                {
                    s = GetSphere(GridPosition.GetLower(selected.GridPosition));
                }
            }
            else if (mp.y > c.y)
            {
                if (dragRest == null || Array.Exists(dragRest, v => v == Vector2.up))
                {
                    s = GetSphere(GridPosition.GetUpper(selected.GridPosition));
                }
            }

            // No neighbour on that side, no selection, or a neighbour still tweening means no swap
            // and no state change.
            if (s == null || _firstSphere == null || Go.tweensWithTarget(s.transform).Count > 0)
            {
                return;
            }

            _secondSphere = s;

            SwapSpheres(_firstSphere, _secondSphere);

            StartCoroutine(Delayed(SwapTime, CheckSwaped));
        }

        /// <summary>
        /// Empty: this field plays no select or release tween; selection feedback comes from
        /// TweenSelected.
        /// </summary>
        protected override void TweenSphereSelect(Sphere sphere)
        {
        }

        protected override void TweenSphereRelease(Sphere sphere)
        {
        }

        /// <summary>
        /// After the base tween, scales the sphere back to OriginalScale over ReleaseTime, undoing
        /// the enlargement from TweenSelected.
        /// </summary>
        protected override void TweenSphereSwap(Sphere sphere)
        {
            base.TweenSphereSwap(sphere);

            Go.to(sphere.gameObject.transform, ReleaseTime,
                  new GoTweenConfig()
                      .scale(sphere.OriginalScale)
                      .setEaseType(ReleaseTweenType));
        }

        protected override void TweenSphereBlow(Sphere sphere)
        {
            sphere.TweenBlow(BlowTime, BlowTweenType);
        }

        protected override void OnMatchCompleted()
        {
            // Reset before the base call so combos of the next match are numbered from 0 again.
            _combosCount = 0;
            base.OnMatchCompleted();
        }

        /// <summary>
        /// The method has no yield, so its body runs when it is called, before the returned base
        /// enumerator is started.
        /// </summary>
        protected override IEnumerator OnBlowCombo(MatchCombo combo)
        {
            if (!_isEditMode)
            {
                // Outside edit mode the combo is credited to LeftPlayer or RightPlayer according
                // to IsLeftSide.
                var bg = BattleGame.Instance;
                var p = bg.IsLeftSide ? bg.LeftPlayer : bg.RightPlayer;
                p.ComboCount++;
            }

            // Clamps the combo's Index to the last clip: with 5 clips, Index 7 plays clip 4. The
            // same index selects the break clip.
            var index = combo.Index < _matchComboAudios.Length ? combo.Index : _matchComboAudios.Length - 1;

            if (_audioSourceMatch != null)
            {
                _audioSourceMatch.PlayOneShot(_matchComboAudios[index]);
            }

            if (_audioSourceMatchBreak != null)
            {
                _audioSourceMatchBreak.clip = _matchBreakAudios[index];
                // The break sound starts _audioMatchBreakDelay seconds after the match sound.
                _audioSourceMatchBreak.PlayDelayed(_audioMatchBreakDelay);
            }

            // The indicator is only shown when IsLeftSide is true.
            if (_comboIndicator != null && BattleGame.Instance.IsLeftSide)
            {
                _comboIndicator.Show(combo);
            }

            return base.OnBlowCombo(combo);
        }

        /// <summary>
        /// The caller seeds both lists with the sphere itself; this appends the left then right
        /// neighbours to hSpheres and the upper then lower ones to vSpheres.
        /// </summary>
        private void CheckSphere(Sphere sphere, List<Sphere> hSpheres, List<Sphere> vSpheres)
        {
            CheckSphereLeft(sphere, hSpheres);
            CheckSphereRight(sphere, hSpheres);
            CheckSphereUp(sphere, vSpheres);
            CheckSphereDown(sphere, vSpheres);
        }

        /// <summary>
        /// Walks left recursively, stopping at an empty cell, a sphere already in a combo or a
        /// different Id; the other three walks work the same way in their directions.
        /// </summary>
        private void CheckSphereLeft(Sphere sphere, List<Sphere> hSpheres)
        {
            var leftSphere = GetSphere(GridPosition.GetLeft(sphere.GridPosition));

            if (leftSphere == null || leftSphere.InCombo || leftSphere.Id != sphere.Id)
            {
                return;
            }

            hSpheres.Add(leftSphere);

            CheckSphereLeft(leftSphere, hSpheres);
        }

        private void CheckSphereRight(Sphere sphere, List<Sphere> hSpheres)
        {
            var rightSphere = GetSphere(GridPosition.GetRight(sphere.GridPosition));

            if (rightSphere == null || rightSphere.InCombo || rightSphere.Id != sphere.Id)
            {
                return;
            }

            hSpheres.Add(rightSphere);

            CheckSphereRight(rightSphere, hSpheres);
        }

        private void CheckSphereUp(Sphere sphere, List<Sphere> vSpheres)
        {
            var upperSphere = GetSphere(GridPosition.GetUpper(sphere.GridPosition));

            if (upperSphere == null || upperSphere.InCombo || upperSphere.Id != sphere.Id)
            {
                return;
            }

            vSpheres.Add(upperSphere);

            CheckSphereUp(upperSphere, vSpheres);
        }

        private void CheckSphereDown(Sphere sphere, List<Sphere> vSpheres)
        {
            var lowerSphere = GetSphere(GridPosition.GetLower(sphere.GridPosition));

            if (lowerSphere == null || lowerSphere.InCombo || lowerSphere.Id != sphere.Id)
            {
                return;
            }

            vSpheres.Add(lowerSphere);

            CheckSphereDown(lowerSphere, vSpheres);
        }

        /// <summary>
        /// Runs SwapTime after a swap, with both spheres at their new cells; a side matches when
        /// its horizontal or vertical run reaches CountToMatch.
        /// </summary>
        private void CheckSwaped()
        {
            bool _firstHasMatch = false, _secondHasMatch = false;
            var hSpheres1 = new List<Sphere> {_firstSphere};
            var vSpheres1 = new List<Sphere> {_firstSphere};
            CheckSphere(_firstSphere, hSpheres1, vSpheres1);
            _firstHasMatch = ((hSpheres1.Count >= CountToMatch) || (vSpheres1.Count >= CountToMatch));

            var hSpheres2 = new List<Sphere> {_secondSphere};
            var vSpheres2 = new List<Sphere> {_secondSphere};
            CheckSphere(_secondSphere, hSpheres2, vSpheres2);
            _secondHasMatch = ((hSpheres2.Count >= CountToMatch) || (vSpheres2.Count >= CountToMatch));

            if (!_firstHasMatch && !_secondHasMatch) // swapped back
            {
                // Swapping the same pair again returns both to their original cells.
                SwapSpheres(_firstSphere, _secondSphere);
                _secondSphere = null;
                _firstSphere = null;
            }
            else
            {
                // With _delayedCheck set, the whole field is queued instead of the two spheres,
                // and the flag is cleared.
                if (!_delayedCheck)
                {
                    AddSphereToCheck(_firstSphere);
                    AddSphereToCheck(_secondSphere);
                }
                else
                {
                    AddAllSpheresToCheck();
                    _delayedCheck = false;
                }

                // Both cleared so the next selection starts a new pair.
                _secondSphere = null;
                _firstSphere = null;
            }
        }

        private void SwapSpheres(Sphere first, Sphere second)
        {
            if (first == null || second == null)
            {
                return;
            }

            // Raised for SwapTime while the swap tween runs, then cleared by the delayed callback.
            _isSwaped = true;

            // Exchanges the logical positions first, then moves each sphere to its new cell
            // through SetSphereGridPosition.
            var gp = second.GridPosition;
            second.GridPosition = first.GridPosition;
            first.GridPosition = gp;

            SetSphereGridPosition(first, first.GridPosition);
            SetSphereGridPosition(second, second.GridPosition);

            TweenSphereSwap(first);
            TweenSphereSwap(second);

            StartCoroutine(Delayed(SwapTime, () => { _isSwaped = false; }));
        }

        /// <summary>
        /// Enlarges the sphere to OriginalScale times SelectedScaleMultiplier over SelectTime.
        /// </summary>
        private void TweenSelected(Sphere sphere)
        {
            // Tween Scale and Position
            Go.to(sphere.gameObject.transform, SelectTime,
                  new GoTweenConfig()
                      .scale(sphere.OriginalScale * SelectedScaleMultiplier)
                      .setEaseType(SelectTweenType));

            // Applied at once rather than tweened, and added to the current z instead of set.
            sphere.transform.localPosition += new Vector3(0, 0, SelectedZOffset);
        }
    }
}
