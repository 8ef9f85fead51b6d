/*
 * Produces a model of type TModel; the covariant out lets it serve as a mapper for base types.
 */
using Minonix.Client.Network;

namespace Minonix.Client.Gui.Views.WorldBoss
{
    public interface IDataMapper<out TModel>
    {
        TModel GetData();
    }
}
