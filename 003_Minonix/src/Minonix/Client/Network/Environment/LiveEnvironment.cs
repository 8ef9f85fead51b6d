namespace Minonix.Client.Network.Environment
{
    public sealed class LiveEnvironment : EnvironmentBase
    {
        public override string Prefix
        {
            get { return "live"; }
        }
    }
}
