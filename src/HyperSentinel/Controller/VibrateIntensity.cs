namespace HyperSentinel.Controller
{
    /// <summary>
    /// Weakest first; values 0-2 are also picked at random by DestructSequence.
    /// </summary>
    public enum VibrateIntensity
    {
        Gentle,
        Moderate,
        Strong,
        Extreme
    }
}
