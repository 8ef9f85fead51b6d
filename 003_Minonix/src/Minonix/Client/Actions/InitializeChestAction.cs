/*
 * Declares a queue action with no execution logic of its own, which is built with or without a
 * progress callback for the base Action.
 */
using System;
using Minonix.Client.Common;
using Minonix.Client.Utils.ActionQueue;
using Action = Minonix.Client.Utils.ActionQueue.Action;

namespace Minonix.Client.Actions
{
    public class InitializeChestAction : Action
    {
        public InitializeChestAction() : base(null)
        {
        }

        public InitializeChestAction(Action<float> progressChanged)
            : base(progressChanged)
        {
        }
    }
}
