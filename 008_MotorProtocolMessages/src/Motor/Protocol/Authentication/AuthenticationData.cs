/*
 * Abstract credential base. Declaring ToString abstract forces every subclass to supply its own.
 */
namespace Motor.Protocol.Authentication
{
    public abstract class AuthenticationData
    {
        public abstract override string ToString();
    }
}
