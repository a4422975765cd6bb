namespace HyperSentinel.Controller
{
    /// <summary>
    /// One vibration map per intensity for a platform's controllers.
    /// </summary>
    public interface IPlatformVibration
    {
        VibrationMap Extreme { get; }
        VibrationMap Strong { get; }
        VibrationMap Moderate { get; }
        VibrationMap Gentle { get; }
    }
}
