using System;

namespace DalroVio.Mathematics
{
    /// <summary>
    /// Value conversions.
    /// </summary>
    public static partial class ConversionHelper
    {
        /// <summary>
        /// Converts a value into another form of the same type (e.g. linear to dB).
        /// </summary>
        public delegate T ConversionFunction<T>(T value);

        /// <summary>
        /// Reference voltage (RMS) of 0 dBu.
        /// </summary>
        private const double DBU_REFERENCE_VOLTAGE = 0.775;

        /// <summary>
        /// Linear (amplitude) to dB and back, as an <see cref="IMathematicalFormula" />.
        /// </summary>
        public static IMathematicalFormula LinearToDbFormula { get; } = new FormulaWrapper(LinearToDB, DbToLinear);

        /// <summary>
        /// Amplitude ratio in dB to linear: 0 dB is 1, -6.02 dB is 0.5.
        /// </summary>
        public static double DbToLinear(this double db) => Math.Pow(10.0, db / 20.0);

        /// <summary>
        /// Linear amplitude ratio to dB: 1 is 0 dB, 0 is negative infinity.
        /// </summary>
        public static double LinearToDB(this double linear) => 20.0 * Math.Log10(linear);

        /// <summary>
        /// Power ratio in dB to linear: 10 dB is 10.
        /// </summary>
        public static double DbToPower(double db) => Math.Pow(10.0, db / 10.0);

        /// <summary>
        /// Linear power ratio to dB: 10 is 10 dB.
        /// </summary>
        public static double PowerToDb(double power) => 10.0 * Math.Log10(power);

        /// <summary>
        /// Attenuation in dB (positive) to the linear gain it leaves: 6.02 dB is 0.5.
        /// </summary>
        public static double AttenuationDbToLinearGain(double attenuationDb) => DbToLinear(-attenuationDb);

        /// <summary>
        /// Linear gain to the attenuation in dB (positive) it causes: 0.5 is 6.02 dB.
        /// </summary>
        public static double LinearGainToAttenuationDb(double gain) => -LinearToDB(gain);

        /// <summary>
        /// Voltage (RMS) to dBu, against 0.775 V.
        /// </summary>
        public static double LinearVToDbu(double volts) => LinearToDB(volts / DBU_REFERENCE_VOLTAGE);

        /// <summary>
        /// dBu to voltage (RMS), against 0.775 V.
        /// </summary>
        public static double DbuVToLinear(double dbu) => DbToLinear(dbu) * DBU_REFERENCE_VOLTAGE;

        /// <summary>
        /// A level in dB (against 1 V RMS of a sine) to the dBu of its peak voltage: 0 dB gives about 5.22 dBu.
        /// </summary>
        public static double DbToDbuPeak(double db) => LinearVToDbu(VRmsToVPeak(DbToLinear(db)));

        /// <summary>
        /// Peak voltage of a sine to its RMS voltage.
        /// </summary>
        public static double VPeakToVRms(double peak) => peak / Math.Sqrt(2.0);

        /// <summary>
        /// RMS voltage of a sine to its peak voltage.
        /// </summary>
        public static double VRmsToVPeak(double rms) => rms * Math.Sqrt(2.0);

        public static double SecondsToMilliseconds(double seconds) => seconds * 1000.0;

        public static double MillisecondsToSeconds(double milliseconds) => milliseconds / 1000.0;

        public static double DegreeToRadiant(double degrees) => degrees * Math.PI / 180.0;

        public static double RadiantToDegree(double radiants) => radiants * 180.0 / Math.PI;

        /// <summary>
        /// Phase in degrees of the complex number <paramref name="real" /> + i <paramref name="imaginary" />.
        /// </summary>
        public static double RadiantToDegree2(double real, double imaginary) => RadiantToDegree(Math.Atan2(imaginary, real));
    }
}
