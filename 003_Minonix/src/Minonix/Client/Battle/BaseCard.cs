/*
 * Drives one battle card's behaviour on top of its BaseCardView. It listens to the view's update,
 * mouse-down and deselect events and re-raises them as its own, and it routes every visual change
 * through a CardStateMachine that holds one state per CardStateCommand. The card starts hidden,
 * and Init binds the game card and player, so Init must run before anything that reads GameCard or
 * Player. Counter holds the mana still needed to charge the card, and IsCharged follows it
 * whenever Init or SetCharge sets it. RemoveCard and Dispose detach the view handlers, with
 * OnDispose as the hook for subclasses.
 */
namespace Minonix.Client.Battle
{
    using System;

    using Minonix.Client.Battle.Card;
    using Minonix.Client.Battle.Card.State;
    using Minonix.Client.Battle.Card.Unit;
    using Minonix.Client.Battle.Models;
    using Minonix.Client.Battle.Players;
    using Minonix.Client.Battle.Type;

    using UnityEngine;

    public abstract class BaseCard
    {
        #region Fields

        protected readonly BaseCardView CardView;

        private readonly Transform _transform;

        private readonly CardStateMachine _stateMachine;

        private int _counter;

        private bool _charged;

        private Vector3 _startDragMousePos;

        #endregion

        #region ctors

        public BaseCard(BaseCardView cardView)
        {
            CardView = cardView;
            CardView.UpdateEvent += OnUpdate;
            CardView.MouseDownEvent += OnMouseDownEvent;
            CardView.DiselectCardEvent += DiselectCard;
            _transform = CardView.transform;

            // The state machine is built on the view's GameObject, and each state receives this
            // card and its view.
            _stateMachine = new CardStateMachine(CardView.gameObject);

            _stateMachine.AddState(CardStateCommand.Wait, new WaitCardState(this, CardView));
            _stateMachine.AddState(CardStateCommand.Move, new MoveCardState(this, CardView));
            _stateMachine.AddState(CardStateCommand.Selected, new SelectedCardState(this, CardView));
            _stateMachine.AddState(CardStateCommand.Resolve, new ResolveCardState(this, CardView));
            _stateMachine.AddState(CardStateCommand.ThrowCard, new ThrowCardState(this, CardView));
            _stateMachine.AddState(CardStateCommand.Appear, new AppearCardState(this, CardView));
            _stateMachine.AddState(CardStateCommand.Dissapear, new DisappearCardState(this, CardView));
            _stateMachine.AddState(CardStateCommand.Hide, new HideCardState(this, CardView));
            _stateMachine.AddState(CardStateCommand.Show, new ShowCardState(this, CardView));
            _stateMachine.AddState(CardStateCommand.SlideDown, new SlidedDownState(this, CardView));
            _stateMachine.AddState(CardStateCommand.ReturnToHand, new ReturnCardState(this, CardView));

            // Every card begins in the Hide state.
            _stateMachine.Transition(CardStateCommand.Hide);
        }

        #endregion

        #region Properties

        public Vector3 OriginPosition
        {
            get { return CardView.OriginPosition; }
            set { CardView.OriginPosition = value; }
        }

        public Transform Transform
        {
            get { return _transform; }
        }

        public GameCard GameCard { get; private set; }

        public IPlayerController Player { get; private set; }

        /// <summary>
        /// Remaining mana before the card becomes charged; negative values are clamped to zero.
        /// </summary>
        public int Counter
        {
            get
            {
                return _counter;
            }
            protected set
            {
                _counter = Mathf.Clamp(value, 0, int.MaxValue);
            }
        }

        /// <summary>
        /// Cards at hand index 0 and 4 use fixed world x positions from the battle view, converted
        /// into the parent's local space. Any other index, including -1 when the card is not in the
        /// hand, keeps the card's origin x.
        /// </summary>
        public Vector3 GetSelectedStatePosition()
        {
            var handIndex = GetHandIndex();
            float x;
            if (handIndex == 0)
            {
                x = _transform.parent.InverseTransformPoint(BattleGame.Instance.View.LeftCardSelectedXPosition, 0f, 0f).x;
            }
            else if (handIndex == 4)
            {
                x = _transform.parent.InverseTransformPoint(BattleGame.Instance.View.RightCardSelectedXPosition, 0f, 0f).x;
            }
            else
            {
                x = CardView.OriginPosition.x;
            }

            return CardView.GetSelectedStatePosition(x);
        }

        private int GetHandIndex()
        {
            // Compares references against the player's hand and returns -1 when this card is not
            // there.
            return Array.FindIndex(Player.HandCards, card => card == this);
        }

        public bool IsEnabled
        {
            get
            {
                return CardView.IsEnabled;
            }

            set
            {
                CardView.IsEnabled = value;
            }
        }

        public bool IsCharged
        {
            get
            {
                return _charged;
            }

            private set
            {
                _charged = value;
                // Reads GameCard.Color, so GameCard must be assigned before this setter runs.
                CardView.Charged(_charged, GameCard.Color);
            }
        }

        public bool IsResolved
        {
            get
            {
                // A card counts as resolved once it has entered either the Dissapear or the
                // Resolve state.
                return _stateMachine.CurrentState == CardStateCommand.Dissapear
                       || _stateMachine.CurrentState == CardStateCommand.Resolve;
            }
        }

        #endregion

        public event Action<BaseCard> CardHideEvent;

        public event Action<BaseCard> OnCardDisappear;

        public event Action<BaseCard> ResolveCardEvent;

        public event Action DiselectCardEvent;

        public event Action<BaseCard> StartMoveEvent;

        /// <summary>
        /// Holds the single one-shot callback passed to Show; OnShowCard invokes it and then clears
        /// it.
        /// </summary>
        private event Action<BaseCard> ShowCardEvent;

        private void DiselectCard()
        {
            if (DiselectCardEvent != null)
            {
                DiselectCardEvent();
            }
        }

        private void OnMouseDownEvent()
        {
            // Dragging cannot start while the effect manager is still processing.
            if (StartMoveEvent != null && !BattleGame.Instance.CardManager.EffectManager.IsProcessing)
            {
                StartMoveEvent(this);
            }
        }

        public void Dispose()
        {
            CardView.UpdateEvent -= OnUpdate;
            CardView.MouseDownEvent -= OnMouseDownEvent;
            CardView.DiselectCardEvent -= DiselectCard;

            OnDispose();
        }

        /// <summary>
        /// Raised by the view's UpdateEvent, so the state machine ticks once per view update.
        /// </summary>
        protected void OnUpdate(float deltaTime)
        {
            if (_stateMachine != null)
            {
                _stateMachine.Update();
            }
        }

        public void SetSkillDescVisibility(bool enable)
        {
            // Only cards bound to a unit have a UnitCardView, so the cast is made only in that
            // case.
            if (GameCard.Unit != null)
            {
                ((UnitCardView)CardView).SetSkillDescVisibility(enable);
            }
        }

        public virtual void Init(GameCard card, IPlayerController player)
        {
            // Counter is set before GameCard, but IsCharged is set after it because its setter
            // reads GameCard.Color; a card with cost 0 starts charged.
            Counter = card.ManaCost;
            GameCard = card;
            Player = player;
            CardView.ChangeManaCost(card.ManaCost);
            IsCharged = Counter <= 0;
            CardView.Init(card, player);
        }

        public void Appear(BattleFieldSide side)
        {
            _stateMachine.Appear();
        }

        public void Show(Action<BaseCard> onShowAction = null)
        {
            // Replaces any callback still pending from an earlier Show.
            ShowCardEvent = onShowAction;
            _stateMachine.Show();
        }

        public void SlideDown()
        {
            _stateMachine.SlideDown();
        }

        public void SetCharge(int amount)
        {
            // Example: a cost of 5 with 3 charged gives Counter 2, not charged; 7 charged gives
            // -2, which is clamped to 0, so the card is charged.
            Counter = GameCard.ManaCost - amount;
            IsCharged = Counter <= 0;
        }

        public void SetChargedAnimation()
        {
            // The charged animation plays only for the left-side player.
            if (IsCharged && Player.BattleFieldSide == BattleFieldSide.Left)
            {
                CardView.PlayChargedAnimation();
            }
        }

        public void ThrowCard()
        {
            _stateMachine.ThrowCard();
        }

        public void Disappear()
        {
            _stateMachine.Disappear();
        }

        public void RemoveCard()
        {
            // Listeners are told before the view's GameObject is destroyed; Unity defers the
            // destroy to the end of the frame, and Dispose then detaches the view handlers.
            if (OnCardDisappear != null)
            {
                OnCardDisappear(this);
            }

            UnityEngine.Object.Destroy(CardView.gameObject);
            Dispose();
        }

        public void ReturnCardToHand()
        {
            _stateMachine.ReturnToHand();
        }

        public void OnCardHide()
        {
            if (CardHideEvent != null)
            {
                CardHideEvent(this);
            }
        }

        public void OnShowCard()
        {
            if (ShowCardEvent != null)
            {
                ShowCardEvent(this);
                ShowCardEvent = null;
            }
        }

        public void ChangeManaCost(int manaCost)
        {
            // Counter and IsCharged are not recomputed here; a later SetCharge works from the new
            // cost.
            GameCard.ManaCost = manaCost;
            CardView.ChangeManaCost(manaCost);

            // The player's hand is redrawn only when the card's view is active.
            if (CardView.gameObject.activeSelf)
            {
                Player.ShowCards();
            }
        }

        public void Hide()
        {
            _stateMachine.Hide();
        }

        protected virtual void OnDispose()
        {
        }

        public void ResolveCard()
        {
            // The battle game handles the resolution before ResolveCardEvent listeners hear of it.
            BattleGame.Instance.ResolveCard(this);

            if (ResolveCardEvent != null)
            {
                ResolveCardEvent(this);
            }
        }
    }
}
