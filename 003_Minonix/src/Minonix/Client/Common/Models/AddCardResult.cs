/*
 * Lists the three outcomes of adding a card: added, replaced or skipped.
 */
namespace Minonix.Client.Common.Models
{
    public enum AddCardResult
    {
        Added,
        Replaced,
        Skipped        
    }
}
