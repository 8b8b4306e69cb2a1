namespace DalroVio.Audio.Common.DSP4.ParameterClasses
{
    /// <summary>
    /// Sample values read from the device (frequency/impedance arrays).
    /// </summary>
    public interface ISampleParameters
    {
        double[] SamplesValues { get; set; }
    }
}
