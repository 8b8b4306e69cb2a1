namespace Armonia.Workspace.ViewModels.RubberBand.Tune.Enums
{
    /// <summary>
    /// The section the channel strip shows for each channel (its controllers: gain and mute, delay and polarity,
    /// equalizer, headroom); the strip's templates are keyed by it.
    /// </summary>
    public enum Mode
    {
        GainMute,
        DelayPolarity,
        EQ,
        Headroom
    }
}
