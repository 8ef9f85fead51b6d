/*
 * Carries no data; only the UserName event code is sent.
 */
namespace Minonix.Network.Responses
{
    public class UserNameResponse : ResponseBase
    {
        public override int Event
        {
            get { return Events.UserName; }
        }
    }
}
