using Minonix.Client.Battle.Unit;

namespace Minonix.Client.Test.Effects
{
    /// <summary>
    /// The unit view of the effect test scene: a plain unit view on a sample unit that no battle
    /// drives.
    /// </summary>
    public class TestUnitView : UnitView
    {
    }
}
