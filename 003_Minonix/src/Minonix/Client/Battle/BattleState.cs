namespace Minonix.Client.Battle
{
    /// <summary>
    /// States of the battle flow. Wait is the idle state in which the acting side may move;
    /// callers name it Idle, None or Default as well.
    /// </summary>
    public enum BattleState
    {
        Wait = 0,
        Idle = Wait,
        None = Wait,
        Default = Wait,
        ActorChanged,
        Battle,
        SwapStones
    }
}
