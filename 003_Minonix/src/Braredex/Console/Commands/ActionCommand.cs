using System;

namespace Braredex.Console.Commands
{
    /// <summary>
    /// Runs the given action.
    /// </summary>
    public class ActionCommand : ConsoleCommand
    {
        private readonly Action _action;

        public ActionCommand(string name, Action action) : base(name)
        {
            _action = action;
        }

        public override void Execute()
        {
            _action();
        }
    }
}
