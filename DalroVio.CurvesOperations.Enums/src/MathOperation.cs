namespace DalroVio.CurvesOperations.Enums {
    /// <summary>
    /// Operation that builds a new curve out of the selected curves (magnitude in dB, phase in
    /// degrees). Each member has a fixed value, since the value is what is stored.
    /// </summary>
    public enum MathOperation {
        /// <summary>
        /// No operation: a copy of the first curve (a live curve shows it as it changes)
        /// </summary>
        Nop = 0,

        /// <summary>
        /// Average of the curves, optionally weighted by their coherence
        /// </summary>
        Average = 1,

        /// <summary>
        /// The first curve below a frequency and the second above it, crossfaded over a bandwidth
        /// </summary>
        Merge = 2,

        /// <summary>
        /// Product of the curves (magnitudes in dB add, phases add), times a number
        /// </summary>
        Multiply = 3,

        /// <summary>
        /// The curve divided by a number
        /// </summary>
        Divide = 4,

        /// <summary>
        /// The curve shifted so that its average magnitude is 0 dB
        /// </summary>
        Normalize = 5,

        /// <summary>
        /// Sum of the curves as complex values, magnitude and phase of the sum
        /// </summary>
        AbsoluteValue = 6
    }
}
