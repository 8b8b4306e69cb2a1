namespace DalroVio.Audio.Extensions.HealthPlus.ViewModels {
    /// <summary>
    /// What the diagnostics page shows: one item, a comparison of several, or the stored data.
    /// </summary>
    public enum DiagnosticsViewMode {
        Single,
        Compare,
        ViewData
    }
}
