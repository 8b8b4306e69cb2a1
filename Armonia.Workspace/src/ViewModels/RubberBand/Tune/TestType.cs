namespace Armonia.Workspace.ViewModels.RubberBand.Tune
{
    /// <summary>
    /// The kind of test the test-system band runs; the band only keeps the choice (no member is named by its
    /// callers).
    /// </summary>
    public enum TestType
    {
    }
}
