namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.ParameterClasses
{
    /// <summary>
    /// Attenuation read back from the device, one value per channel.
    /// </summary>
    public interface IGetAttenuationParameters
    {
        int Channels { get; }
        double[] Attenuation { get; }
    }
}
