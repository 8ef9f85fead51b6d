/*
 * Orders two cards with a comparison result, like IComparer; the contravariant T accepts base
 * types.
 */
namespace Minonix.Client.Gui.Views.New.DeckBuilder.Sorting
{
    public interface ICardComparer<in T>
    {
        int Compare(T first, T second);
    }
}
