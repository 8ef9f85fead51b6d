/*
 * Empty class with no members, so its instances carry no data.
 */
namespace Motor.Protocol.Authentication
{
    public class Metadata
    {
    }
}
