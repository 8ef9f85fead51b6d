namespace Minonix.Client.Network.Environment
{
    public sealed class DesignEnvironment : EnvironmentBase
    {
        public override string Prefix
        {
            get { return "dsn"; }
        }
    }
}
