/*
 * Decides per card whether it passes a filter; the contravariant T accepts base card types.
 */
namespace Minonix.Client.Gui.Views.New.DeckBuilder.Filters
{
    public interface ICardFilterStrategy<in T>
    {
        bool Available(T card);
    }
}
