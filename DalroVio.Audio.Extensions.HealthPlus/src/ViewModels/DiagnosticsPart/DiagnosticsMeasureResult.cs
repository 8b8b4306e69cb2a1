namespace DalroVio.Audio.Extensions.HealthPlus.ViewModels.DiagnosticsPart;

/// <summary>
/// Rating of a diagnostic measure. The order matters: the overall rating of several measures is
/// the highest one, and the value is stored as an integer in the measure status.
/// </summary>
public enum DiagnosticsMeasureResult
{
    /// <summary>Not measured yet</summary>
    Ready,
    Pass,
    Warning,
    Fail,
    /// <summary>The measure could not be taken</summary>
    Invalid
}
