/// <summary>
/// An object that a Mixer viewer launched or dropped, tagged with that viewer's stats.
/// </summary>
public interface IMixerTaggable
{
    HyperSentinel.Mixer.MixerPlayerStat PlayerStat { get; set; }
}
