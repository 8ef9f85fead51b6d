namespace Com.Client.Common.Build
{
    /// <summary>
    /// Store platform the build is made for; Unknown is the editor/standalone build.
    /// </summary>
    public enum PlatformType
    {
        Unknown,
        Android,
        iOS,
        Amazon
    }
}
