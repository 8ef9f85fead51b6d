namespace Minonix.Client.Core.Domain
{
    public class BuildData : IBuildData
    {
        public BuildData()
        {
            Release = false;

#if RELEASE
            Release = true;
#endif
        }

        public bool Release { get; private set; }
    }
}
