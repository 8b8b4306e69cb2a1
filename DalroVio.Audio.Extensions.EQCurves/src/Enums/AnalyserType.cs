namespace DalroVio.Audio.Extensions.EQCurves.Enums
{
    /// <summary>
    /// The type of the analyser to perform the EQ.
    /// </summary>
    public enum AnalyserType
    {
        /// <summary>
        /// No analyser selected.
        /// </summary>
        None,
        /// <summary>
        /// Smaart v8.
        /// </summary>
        SmaartV8
    }
}
