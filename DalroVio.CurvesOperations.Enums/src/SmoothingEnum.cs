namespace DalroVio.CurvesOperations.Enums {
    /// <summary>
    /// Smoothing applied to a curve before it is drawn: each point becomes the average of the
    /// points within a band around its frequency, one 1/N octave wide for the fractional-octave
    /// members; Percentage99 keeps a narrow band of +-1% of the frequency (99% to 101%), a soft
    /// smoothing that only takes the spikes off a spectrum. Each member has a fixed value, since
    /// the value is what is stored; new members take new numbers.
    /// </summary>
    public enum SmoothingEnum {
        /// <summary>
        /// No smoothing
        /// </summary>
        None = 0,

        /// <summary>
        /// One octave
        /// </summary>
        Octave = 1,

        /// <summary>
        /// 1/3 octave
        /// </summary>
        OctaveOver3 = 2,

        /// <summary>
        /// 1/6 octave
        /// </summary>
        OctaveOver6 = 3,

        /// <summary>
        /// 1/12 octave
        /// </summary>
        OctaveOver12 = 4,

        /// <summary>
        /// 1/24 octave
        /// </summary>
        OctaveOver24 = 5,

        /// <summary>
        /// 1/48 octave
        /// </summary>
        OctaveOver48 = 6,

        /// <summary>
        /// +-1% of the frequency
        /// </summary>
        Percentage99 = 7
    }
}
