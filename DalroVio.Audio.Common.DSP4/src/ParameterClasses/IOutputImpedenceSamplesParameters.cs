/*
 * Read-write contract holding an output impedance sample count and its accompanying spare byte
 * array.
 */
namespace DalroVio.Audio.Common.DSP4.ParameterClasses
{
    using DalroVio.Entities;

    public interface IOutputImpedenceSamplesParameters
    {
        int NumberOfSamples
        {
            get;
            set;
        }
        
        byte[] OutputImpedenceSpare
        {
            get;
            set;
        }
    }
}
