/*
 * Drag state. Each frame the card follows the mouse in world space, keeping the z of the player's
 * card-down position. After the base tutorial is completed, the card snaps to the selected state
 * once the view's put-in point is at or below the card parent's height. Releasing the left mouse
 * button sends the card to Resolve.
 */
using Minonix.Client.Core.StateMachine;
using UnityEngine;

namespace Minonix.Client.Battle.Card.State
{
    public class MoveCardState : CardState
    {
        private float _dragStartTime;
        private Vector3 _dragOffset;
        private bool _putInPoint;
        private Camera _camera;

        public MoveCardState(BaseCard card, BaseCardView cardView) 
            : base(card, cardView)
        {
            _dragStartTime = Time.time;
            _camera = BattleGame.Instance.View.Camera;
        }

        public override void Execute(float deltaTime)
        {
            // Subtracting the grab offset keeps the point the card was picked by under the cursor.
            var position = (_camera.ScreenToWorldPoint(Input.mousePosition)) - _dragOffset;
            var time = Time.time - _dragStartTime;

            // The Lerp factor time*5 reaches 1 at 0.2 s after _dragStartTime. At 0.1 s the factor
            // is 0.5, so that frame halves the remaining offset.
            _dragOffset = Vector3.Lerp(_dragOffset, Vector3.zero, time * 5);

            position.z = Card.Player.CardDownPosition.z;
            Card.Transform.position = position;

            // Until the base tutorial is completed this snap back is skipped, so the card can only
            // be dropped.
            if (Core.App.Instance.UserInfo.BaseTutorialCompleted)
            {
                if (CardView.PutInPoint.position.y <= Card.Transform.parent.position.y)
                {
                    SelectedCard();
                    return;
                }
            }

            if (!Input.GetMouseButton(0))
            {
                ResolveCard();
            }
        }

        public override void Hide()
        {
            StateMachine.Transition(CardStateCommand.Hide);
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            var position = _camera.ScreenToWorldPoint(Input.mousePosition);
            // Stores how far the card sits from the cursor when the drag starts.
            _dragOffset = position - Card.Transform.position;
            _putInPoint = false;
            // The card is drawn at half scale while dragged, with its skill description hidden.
            Card.Transform.localScale = Vector3.one * 0.5f;
            Card.SetSkillDescVisibility(false);
        }

        private void ResolveCard()
        {
            StateMachine.Transition(CardStateCommand.Resolve);
        }

        private void SelectedCard()
        {
            Card.SetSkillDescVisibility(true);
            Go.killAllTweensWithTarget(Card.Transform);
            // The selected pose uses 0.75 scale, the same value as CardViewSettings.ScaleSelected.
            Card.Transform.localScale = Vector3.one * 0.75f;
            Card.Transform.localPosition = Card.GetSelectedStatePosition();
            StateMachine.Transition(CardStateCommand.Selected);
        }
    }
}
