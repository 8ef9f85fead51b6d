namespace Minonix.Client.Sounds
{
    /// <summary>
    /// The groups of the game's audio mixer, matching its Master, Music and SFX volumes.
    /// </summary>
    public enum HopAudioMixerGroup
    {
        Master,
        Music,
        SFX
    }
}
