/*
 * Lists card state commands; each of the seven commands from ThrowCard onward has a corresponding
 * ICardState method, while Wait, Move, Resolve and Selected have none.
 */
namespace Minonix.Client.Battle.Card.State
{
    public enum CardStateCommand
    {
        Wait,
        Move,
        Resolve,
        Selected,
        ThrowCard,
        SlideDown,
        ReturnToHand,
        Dissapear,
        Show,
        Hide,
        Appear
    }

    public interface ICardState
    {
        void ThrowCard();

        void SlideDown();

        void ReturnToHand();

        void Disappear();

        void Show();

        void Hide();

        void Appear();

        string CardName { get; }
    }
}
