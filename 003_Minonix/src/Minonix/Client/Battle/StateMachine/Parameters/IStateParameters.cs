/*
 * Parameter objects carry the State they belong to.
 */
namespace Minonix.Client.Battle.StateMachine.Parameters
{
    public interface IStateParameters
    {
        State State { get; }
    }
}
