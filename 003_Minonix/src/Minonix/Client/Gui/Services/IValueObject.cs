/*
 * Data handed to a view, with a name and a debug flag.
 */
namespace Minonix.Client.Gui.Services
{
    public interface IValueObject
    {
        string Name { get; set; }
        bool IsDebug { get; set; }
    }
}
