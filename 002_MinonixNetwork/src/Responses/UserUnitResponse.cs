/*
 * Carries coin, dust and gem counts plus the upgraded unit, sent with the GetUserUnit code.
 */
using Minonix.Common.Models;

namespace Minonix.Network.Responses
{
    public class UserUnitResponse : ResponseBase
    {
        public override int Event
        {
            get { return Events.GetUserUnit; }
        }

        public int Coins { get; set; }

        public int Dust { get; set; }

        public int Gems { get; set; }

        public UserUnit UpgradedUnit { get; set; }
    }
}
