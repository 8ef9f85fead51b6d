/*
 * Declares a public proxy class that has no members at all.
 */
using Heroes.Client.Network;

namespace Assets.Scripts.Network.Proxy
{
    public class StoreProxy
    {
    }
}
