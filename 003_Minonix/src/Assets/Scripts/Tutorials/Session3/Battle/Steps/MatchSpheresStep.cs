/*
 * Battle tutorial step that teaches one sphere swap on the stone board. Init lifts the two
 * configured stones and any extra highlighted ones above the tutorial background, draws an arrow
 * from the first stone to the second, and restricts swaps to that pair. The first match hides the
 * background and the NPC. The step then counts left-side turn completions and raises completion on
 * the next right-side turn completion after at least one left turn. If the battle ends first, all
 * handlers are removed and completion carries the battle result.
 */
namespace Assets.Scripts.Tutorials.Session3.Battle.Steps
{
    using Minonix.Client.Battle;
    using Minonix.Client.Battle.Players;
    using Minonix.Client.Battle.StoneBoard;
    using Minonix.Client.Core;
    using Minonix.Utils.Logger;
    using UnityEngine;
    using UnityEngine.UI;

    public class MatchSpheresStep : BaseTutorialStep
    {
        [SerializeField]
        protected IPlayerController PlayerController;

        [SerializeField]
        private StoneBoardView _stoneBoardView;

        [SerializeField]
        private Vector2 _spherePosition1;

        [SerializeField]
        private Vector2 _spherePosition2;

        [SerializeField]
        private int _mainSphere;

        [SerializeField]
        private bool _showDialog;

        [SerializeField]
        private bool _playNextDialog;

        [SerializeField]
        private Vector2[] _highlightSpheres;

        [SerializeField]
        private float _windowShift;

        private SpellCard _spellCard;

        private UnitCard _unitCard;

        private IStoneView stone1;

        /// <summary>
        /// Number of left-side turn completions seen; a right-side completion finishes the step
        /// only when this is above zero.
        /// </summary>
        private int _counter;

        private GridPosition _gridPosition1;

        private GridPosition _gridPosition2;

        public override void Run(System.Action action = null)
        {
            this.TutorialBackground.Collider.enabled = true;
            if (this._showDialog)
            {
                // The vertical shift offsets the app's battle shift: with BattleShift.y = 2 and
                // _windowShift = 0.5 the window shift is -1.5.
                DialoguePlayer.SetWindowModePosition(Minonix.Client.Dialogues.DialoguePlayer.WindowNpcPosition.Middle, 0f - App.Instance.BattleShift.y + this._windowShift, false);
            }

            // GridPosition is built with the vector's y first and x second, so a vector (3, 1)
            // gives GridPosition(1, 3).
            this._gridPosition1 = new GridPosition((int)this._spherePosition1.y, (int)this._spherePosition1.x);
            this._gridPosition2 = new GridPosition((int)this._spherePosition2.y, (int)this._spherePosition2.x);

            this.Init();
        }

        private void BattleGameOnInputEnable()
        {
            this.Init();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            BattleGame.Instance.OnBattleEnd -= this.BattleEndHandler;
            BattleGame.Instance.OnTurnCompelte -= this.TurnCompletedHandler;
            this._stoneBoardView.Matching -= this.StoneBoardViewOnMatching;
        }

        protected virtual void Init()
        {
            if (this._showDialog)
            {
                if (this._playNextDialog)
                {
                    DialoguePlayer.PlayNextFrame();
                }

                DialoguePlayer.ShowNpc();
            }
            
            var positions = new[] { this._gridPosition1, this._gridPosition2 };

            for (var i = 0; i < positions.Length; i++)
            {
                // GetStone returns an IStoneView, so each stone is cast to MonoBehaviour to reach
                // its transform.
                this.TutorialBackground.AddObjToTop(new[] { ((MonoBehaviour)this._stoneBoardView.GetStone(positions[i])).transform }, false);
            }

            this.HighlightSecondarySpheres();

            this.stone1 = this._stoneBoardView.GetStone(positions[0]);
            var stone2 = this._stoneBoardView.GetStone(positions[1]);

            this.TutorialBackground.AddArrow(((MonoBehaviour)this.stone1).transform.position, ((MonoBehaviour)stone2).transform.position, Vector2.zero);

            // The board controller receives the same two positions the arrow connects.
            BattleGame.Instance.StoneBoardController.SetSwapRestriction(this._gridPosition1, this._gridPosition2);

            this.TutorialBackground.Show(0.3f);
            // The handlers are added in Init, and OnDestroy removes all three in case the step is
            // destroyed before completing.
            BattleGame.Instance.OnTurnCompelte += this.TurnCompletedHandler;
            BattleGame.Instance.OnBattleEnd += this.BattleEndHandler;
            this._stoneBoardView.Matching += this.StoneBoardViewOnMatching;

            // Overwrites PlayerController with the left side's player, replacing any value set in
            // the inspector.
            this.PlayerController = BattleGame.Instance.BattleField.GetSideModel (Minonix.Client.Battle.Type.BattleFieldSide.Left).Player;
        }

        private void StoneBoardViewOnMatching(bool isCascade, Match match)
        {
            if (this._showDialog)
            {
                DialoguePlayer.HideNpc(true, true);
            }

            // The handler removes itself, so only the first match hides the background and NPC and
            // clears stone1.
            this._stoneBoardView.Matching -= this.StoneBoardViewOnMatching;
            this.stone1 = null;
            this.TutorialBackground.Hide(0.3f, true);
        }

        private void TurnCompletedHandler(bool isLeft, int round)
        {
            // Example: a left turn ends (counter 1), then a right turn ends, so completion is
            // raised; a right turn before any left turn only returns.
            if (!isLeft)
            {
                if (this._counter > 0)
                {
                    this.RaiseCompletedEvent(true);
                    BattleGame.Instance.OnTurnCompelte -= this.TurnCompletedHandler;
                }

                return;
            }

            this._counter++;
        }

        private void BattleEndHandler(bool won)
        {
            BattleGame.Instance.OnTurnCompelte -= this.TurnCompletedHandler;
            BattleGame.Instance.OnBattleEnd -= this.BattleEndHandler;
            this._stoneBoardView.Matching -= this.StoneBoardViewOnMatching;
            this.TutorialBackground.Collider.enabled = false;
            // The battle result is passed on, so a lost battle completes the step with false.
            this.RaiseCompletedEvent(won);
        }

        private void HighlightSecondarySpheres()
        {
            // The array has one slot per configured position; an empty list passes an empty array
            // to AddObjToTopWB.
            var transforms = new Transform[this._highlightSpheres.Length];
            for (int i = 0; i < this._highlightSpheres.Length; i++)
            {
                var spherePos = this._highlightSpheres[i];
                // Same y-then-x order as in Run: a vector (3, 1) reads the stone at (1, 3).
                var stone = this._stoneBoardView.GetStone((int)spherePos.y, (int)spherePos.x);
                transforms[i] = ((MonoBehaviour)stone).transform;
            }

            this.TutorialBackground.AddObjToTopWB(transforms);
        }
    }
}
