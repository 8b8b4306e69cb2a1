/*
 * Declares a contract that reports magnitude and phase at a given frequency.
 */
namespace DalroVio.Audio.Common.Equalizers.Interfaces
{
    public interface IFilterCoefficients
    {
        /// <summary>
        /// Both results return through out parameters; the method returns nothing.
        /// </summary>
        void GetOutputSamples(double frequency, out double magnitude, out double phase);
    }
}
