/*
 * Declares an empty class with no fields or methods.
 */
namespace Minonix.Client.Scripts.Core.Services
{
    public class BattleProxy
    {
    }
}
