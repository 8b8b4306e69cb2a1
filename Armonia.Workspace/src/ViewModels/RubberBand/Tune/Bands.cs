namespace Armonia.Workspace.ViewModels.RubberBand.Tune
{
    /// <summary>
    /// The bands of the test-system band's tone generator: a band belongs to the <see cref="SignalType"/> its name
    /// starts with (pink, sine, warble), which is how the band and its converter pick them.
    /// </summary>
    public enum Bands
    {
        PinkNoise,
        Sine,
        Warble
    }
}
