namespace Minonix.Client.Network.Environment
{
    public sealed class DevEnvironment : EnvironmentBase
    {
        public override string Prefix
        {
            get { return "dev"; }
        }
    }
}
