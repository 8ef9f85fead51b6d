/*
 * Exposes the localization key for an element used by the FindIt views.
 */
namespace Minonix.Client.Gui.Views.New.FindIt.Domain
{
    public interface IFindElementIn
    {
        string LocalizedKey { get; }
    }
}
