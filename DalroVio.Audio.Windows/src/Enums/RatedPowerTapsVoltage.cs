namespace DalroVio.Audio.Windows.Enums
{
    /// <summary>
    /// Rated power version populated by taps data
    /// </summary>
    public enum RatedPowerTapsVoltage
    {
        /// <summary>
        /// The v100
        /// </summary>
        V100 = 100,
        /// <summary>
        /// The v70
        /// </summary>
        V70 = 70,
        /// <summary>
        /// The v25
        /// </summary>
        V25 = 25
    }
}
