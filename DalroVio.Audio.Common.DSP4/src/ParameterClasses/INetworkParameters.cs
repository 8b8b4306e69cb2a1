namespace DalroVio.Audio.Common.DSP4.ParameterClasses
{
    /// <summary>
    /// Network parameters block: address, mask, gateway and address mode.
    /// </summary>
    public interface INetworkParameters
    {
        string IpAddress { get; set; }
        string NetMask { get; set; }
        string Gateway { get; set; }
        NetworkModeEnum Mode { get; set; }
    }
}
