namespace Armonia.Workspace.ViewModels.RubberBand.Tune
{
    /// <summary>
    /// The signal the test-system band's tone generator plays; each one has its own bands (see <see cref="Bands"/>).
    /// </summary>
    public enum SignalType
    {
        PinkNoise,
        Sine,
        Warble
    }
}
