namespace DalroVio.Audio.Common.DSP4.ParameterClasses
{
    /// <summary>
    /// One block of firmware bytes read from the device.
    /// </summary>
    public interface IFirmwarePart
    {
        byte[] Data { get; set; }
    }
}
