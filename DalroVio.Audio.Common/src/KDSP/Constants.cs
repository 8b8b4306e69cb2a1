namespace DalroVio.Audio.Common.KDSP
{
    /// <summary>
    /// Impedance arrives as a 16-bit count of hundredths of an ohm. So 65535 / 100 = 655.35 marks
    /// an invalid reading, and 65534 / 100 = 655.34 is ignored.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Gets the channel parameters subset.
        /// </summary>
        public const ushort CHANNEL_PARAMETERS_SUBSET = (ushort)ParametersGroupType.Channel;

        /// <summary>
        /// Gets the common parameters subset.
        /// </summary>
        public const ushort COMMON_PARAMETERS_SUBSET = (ushort)ParametersGroupType.Common;

		/// <summary>
		/// It's the max slope allowed for the cross over filter when we are using also an inputEq
		/// The idea is that, since crossover slope is affected by the inputEq xslope,
		/// this max is set low in order to have the possibility to have a coherent slope
		/// (because we have a max +24db of gain for inputEq).
		/// </summary>
		public const double INPUTEQ_XSLOPE_MAX = 40.0; //Slpe Octave 2 Coefficient for Q coefficients

		/// <summary>
		/// The way to calculate the gain for cross over filters when we are using the inputEq inset / outeq
		/// If the xslope of inputeq is set to Max (40db) the filters of crossover have to lose a value of 3 db (because it is max gain of inputeq)
		/// </summary>
		public const short INPUTEQ_XSLOPE_GAINFC = -3;

		/// <summary>
		/// Represents the impedance outofrange value threshold [Ohm].
		/// </summary>
		public const double IMPEDANCE_THRESHOLD = 30.0; //[Ohm]

		/// <summary>
		/// The impedance value to ignore.
		/// </summary>
		public const double IMPEDANCE_LEARNING_THRESHOLD = 65534.0 / 100.0;

        /// <summary>
        /// The impedance value corresponding to an invalid value reading from the DSP.
        /// </summary>
        public const double IMPEDANCE_INVALID_VALUE = 65535.0 / 100.0;
    }
}
