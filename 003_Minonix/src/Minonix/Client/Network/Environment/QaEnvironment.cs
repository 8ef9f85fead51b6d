namespace Minonix.Client.Network.Environment
{
    public sealed class QaEnvironment : EnvironmentBase
    {
        public override string Prefix
        {
            get { return "qa"; }
        }
    }
}
