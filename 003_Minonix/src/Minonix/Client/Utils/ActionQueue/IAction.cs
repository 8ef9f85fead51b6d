/*
 * Queued action that executes, raises CompleteEvent with an object, and can be destroyed.
 */
using System;

namespace Minonix.Client.Utils.ActionQueue
{
    public interface IAction
    {
        event Action<object> CompleteEvent;

        void Execute();

        void Destroy();
    }
}
