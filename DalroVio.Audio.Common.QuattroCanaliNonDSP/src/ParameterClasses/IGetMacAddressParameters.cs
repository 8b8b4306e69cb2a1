namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.ParameterClasses
{
    /// <summary>
    /// MAC address of the device, as text.
    /// </summary>
    public interface IGetMacAddressParameters
    {
        string MacAddress { get; }
    }
}
