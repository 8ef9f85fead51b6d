/*
 * Carries one coin count under the SpellSell code.
 */
namespace Minonix.Network.Responses
{
    public class SpellSellResponse : ResponseBase
    {
	    public override int Event
	    {
		    get { return Events.SpellSell; }
	    }

	    public int Coins { get; set; }
    }
}
