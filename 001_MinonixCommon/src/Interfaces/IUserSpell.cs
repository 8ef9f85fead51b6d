/*
 * Minimal spell-instance contract: an int BaseId and a string Id.
 */
namespace Minonix.Common.Interfaces
{
    public interface IUserSpell
    {
        int BaseId { get; set; }

        string Id { get; set; }
    }
}
