namespace DalroVio.Entities
{
    /// <summary>
    /// Turns a watched value into an alarm severity.
    /// </summary>
    public delegate AlarmSeverity AlarmEvaluator<in T>(T value);
}
