namespace DalroVio.Audio.Common.DSP4.ParameterClasses
{
    /// <summary>
    /// MAC address a device reports or is given.
    /// </summary>
    public interface IMacAddressParameters
    {
        string MacAddress { get; }
    }
}
