namespace Braredex.Console.Commands
{
    /// <summary>
    /// The console's command sets: popup previews, custom actions and spell tests.
    /// </summary>
    public enum CommandsEnum
    {
        Standart,
        Custom,
        Custom2
    }
}
