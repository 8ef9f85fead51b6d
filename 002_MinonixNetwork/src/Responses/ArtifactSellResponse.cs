/*
 * Carries one coin count under the ArtifactSell code.
 */
namespace Minonix.Network.Responses
{
    public class ArtifactSellResponse : ResponseBase
    {
	    public override int Event
	    {
		    get { return Events.ArtifactSell; }
	    }

	    public int Coins { get; set; }
    }
}
