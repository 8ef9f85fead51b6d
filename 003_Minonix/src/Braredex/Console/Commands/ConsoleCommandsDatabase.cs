using System.Collections.Generic;

namespace Braredex.Console.Commands
{
    /// <summary>
    /// Registered console commands, kept per command set in the order they were added.
    /// </summary>
    public static class ConsoleCommandsDatabase
    {
        private static readonly Dictionary<CommandsEnum, List<ConsoleCommand>> Commands =
            new Dictionary<CommandsEnum, List<ConsoleCommand>>();

        public static void AddCommand(ConsoleCommand command, CommandsEnum type)
        {
            List<ConsoleCommand> list;
            if (!Commands.TryGetValue(type, out list))
            {
                Commands[type] = list = new List<ConsoleCommand>();
            }

            list.Add(command);
        }

        public static bool HasCommands(CommandsEnum type)
        {
            return Commands.ContainsKey(type);
        }

        /// <summary>
        /// An empty list for a set nothing was added to.
        /// </summary>
        public static List<ConsoleCommand> GetCommands(CommandsEnum type)
        {
            List<ConsoleCommand> list;
            return Commands.TryGetValue(type, out list) ? list : new List<ConsoleCommand>();
        }
    }
}
