namespace DalroVio.Audio.Extensions.EQCurves.Curves
{
    /// <summary>
    /// A curve that shows a live measurement of a Smaart analyzer, with the delay settings of that
    /// measurement.
    /// </summary>
    public interface ISmaartLiveCurve : CurvesOperations.Interfaces.ICustomCurve
    {
        /// <summary>
        /// Gets a value indicating whether the analyzer tracks the measurement's delay.
        /// </summary>
        bool DelayTracking { get; }

        /// <summary>
        /// Gets the delay compensation of the measurement.
        /// </summary>
        double DelayCompensation { get; }

        /// <summary>
        /// Gets the name of the analyzer tab holding the measurement.
        /// </summary>
        string SmaartTabName { get; }
    }
}
