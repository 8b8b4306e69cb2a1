namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.ParameterClasses
{
    /// <summary>
    /// Maximum output voltage read back from the device, one value per channel.
    /// </summary>
    public interface IGetMaxOutputVoltageParameters
    {
        int Channels { get; }
        double[] MaxOutputVoltage { get; }
    }
}
