/*
 * Moves a thrown card up, scales it to 1 and turns it face-up, then sends the Resolve command to
 * the state machine. When the move tween finishes, it starts a timer that Execute advances each
 * frame. On reconnect, the card jumps straight to its end pose and resolves at once.
 */
using UnityEngine;

namespace Minonix.Client.Battle.Card.State
{
    public class ThrowCardState : CardState
    {
        private const float ResolveCardFlyTime = 0.3f;
        private const float ResolveDelaySlideDown = 0.05f;
        private const float DelayCardResolve = 0.15f;

        private float _currentTime;
        private bool _waitToResolve;

        public ThrowCardState(BaseCard card, BaseCardView cardView) : base(card, cardView) { }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            _waitToResolve = false;
            _currentTime = 0;
            // Pulls the card 10 units toward negative z before either branch, so both the
            // reconnect pose and the tween target keep this z.
            Card.Transform.position += new Vector3(0, 0, -10);

            if (BattleGame.Instance.Reconnect)
            {
                Card.Transform.position = new Vector3(0, Card.Transform.position.y + 6, Card.Transform.position.z);
                Card.Transform.localScale = Vector3.one;
                // The face is chosen from the current y rotation: above 90 degrees the back shows,
                // otherwise the front.
                CardView.BackSetActive(Card.Transform.eulerAngles.y > 90);
                CardView.FrontSetActive(Card.Transform.eulerAngles.y <= 90);
                ResolveCard();
            }
            else
            {
                Go.to(Card.Transform, ResolveCardFlyTime,
                    new GoTweenConfig()
                        .position(new Vector3(0, Card.Transform.position.y + 6, Card.Transform.position.z), false)
                        .scale(1.0f, false)
                        .setEaseType(GoEaseType.Linear)
                        .onComplete(tween =>
                        {
                            StartResolveCard();
                        }));

                // The rotation starts 0.05 s after the move and runs 0.25 s, so it ends at 0.3 s,
                // as the move does. Each update re-checks which face to show as y passes 90
                // degrees.
                Go.to(Card.Transform, 0.25f,
                    new GoTweenConfig()
                        .eulerAngles(Vector3.zero, false)
                        .setDelay(ResolveDelaySlideDown)
                        .setEaseType(GoEaseType.Linear)
                        .onUpdate(tween =>
                        {
                            CardView.BackSetActive(Card.Transform.eulerAngles.y > 90);
                            CardView.FrontSetActive(Card.Transform.eulerAngles.y <= 90);
                        }));
            }
        }

        public override void Execute(float deltaTime)
        {
            base.Execute(deltaTime);

            if (_waitToResolve)
            {
                _currentTime += deltaTime;
                // The check is strict, so resolution waits until the total exceeds 0.15 s: for
                // example, two 0.06 s frames give 0.12 and do not resolve, but a third gives 0.18
                // and does.
                if (DelayCardResolve < _currentTime)
                {
                    ResolveCard();
                }
            }
        }

        private void StartResolveCard()
        {
            _waitToResolve = true;
        }

        private void ResolveCard()
        {
            // Clearing the flag keeps Execute from calling ResolveCard again on later frames.
            _waitToResolve = false;
            StateMachine.Transition(CardStateCommand.Resolve);
        }
    }
}
