namespace Braredex.Console.Commands
{
    /// <summary>
    /// A console command: the console lists it by Name and runs Execute when it is chosen.
    /// </summary>
    public abstract class ConsoleCommand
    {
        protected ConsoleCommand(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public abstract void Execute();
    }
}
