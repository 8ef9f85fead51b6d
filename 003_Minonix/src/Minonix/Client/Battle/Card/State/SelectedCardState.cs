/*
 * Selected state. On entry it shows the mana pools with the card's colour and cost and puts the
 * view into its selected pose. Each frame, releasing the mouse plays the deselect animation. When
 * that animation finishes, the state moves to Wait, reactivates the stone board and shows the
 * player's cards. A drag that is long enough, steep enough and high enough moves the card to Move
 * instead.
 */
using Minonix.Client.Core.StateMachine;
using UnityEngine;

namespace Minonix.Client.Battle.Card.State
{
    public class SelectedCardState : CardState
    {
        private Vector3 _startDragMousePos;
        /// <summary>
        /// Set once Wait begins so the deselect animation is not restarted every frame while it
        /// plays.
        /// </summary>
        private bool _waitTransition;
        private Camera _camera;

        public SelectedCardState(BaseCard card, BaseCardView cardView) 
            : base(card, cardView)
        {
            _camera = BattleGame.Instance.View.Camera;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            _waitTransition = false;
            _startDragMousePos = Input.mousePosition;

            BattleGame.Instance.View.SetManaPoolsVisibility(true);
            BattleGame.Instance.View.ShowManaPoolsCounter(Card.GameCard.Color, Card.GameCard.ManaCost);
            CardView.Selected(true, Card.GetSelectedStatePosition());
        }

        public override void Execute(float deltaTime)
        {
            base.Execute(deltaTime);

            if (!_waitTransition)
            {
                if (!Input.GetMouseButton(0))
                {
                    Wait();
                    return;
                }

                // The drag distance is measured in world space, while the angle below is measured
                // in screen space from the press position.
                var startDrag = _camera.ScreenToWorldPoint(_startDragMousePos);
                var endDrag = _camera.ScreenToWorldPoint(Input.mousePosition);

                var distance = Vector3.Distance(startDrag, endDrag);
                var delta = Input.mousePosition - _startDragMousePos;

                // Vector3.Angle returns 0 to 180 degrees, where 0 is a straight upward drag and 90
                // is sideways.
                var angle = Vector3.Angle(delta, Vector3.up);

                var putInPoint = CardView.transform.parent.position.y - 2f;

                if (distance >= CardView.PullOffDistance && angle <= CardView.PullOffAngle)
                {
                    if (endDrag.y > putInPoint)
                    {
                        Move();
                    }
                }
            }
        }

        public override void Hide()
        {
            StateMachine.Transition(CardStateCommand.Hide);
        }

        private void Wait()
        {
            _waitTransition = true;
            CardView.Selected(false, Vector3.zero, () => { 
                StateMachine.Transition(CardStateCommand.Wait);
                Card.Player.ActiveStoneBoard(true);
                Card.Player.ShowCards();

            });

        }

        private void Move()
        {
            StateMachine.Transition(CardStateCommand.Move);
        }
    }
}
