/*
 * Battle states; Idle comes first and is the default.
 */
namespace Minonix.Client.Battle.StateMachine
{
    public enum State
    {
        Idle,
        Wait,
        ActorChanged,
        Battle,
        SwapStones,
    }
}
