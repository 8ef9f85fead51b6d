/*
 * Distinguishes spell cards from unit cards.
 */
namespace Minonix.Client.Battle.Models
{
    public enum GameCardType
    {
        Spell,
        Unit
    }
}
