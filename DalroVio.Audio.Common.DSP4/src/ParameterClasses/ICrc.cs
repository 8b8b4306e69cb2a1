namespace DalroVio.Audio.Common.DSP4.ParameterClasses
{
    /// <summary>
    /// Checksum a device reports for one memory area.
    /// </summary>
    public interface ICrc
    {
        ushort Crc { get; set; }
    }
}
