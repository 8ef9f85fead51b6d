namespace Assets.Scripts.Tutorials
{
    /// <summary>
    /// The glow prefab TutorialBackground.AddGlowTo puts on a highlighted object.
    /// </summary>
    public enum TutorialContentType
    {
        BigGlow,
        SmallGlow
    }
}
