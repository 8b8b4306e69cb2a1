namespace DalroVio.Entities
{
    /// <summary>
    /// What a measure indicator shows; Failed tells the measure could not be evaluated.
    /// </summary>
    public enum MeasureState
    {
        NoSignal,
        Signal,
        Limiter,
        OverLevel,
        Muted,
        Failed
    }
}
