namespace DalroVio.Audio.Common.Adau
{
    /// <summary>
    /// How a readback GPIO line is read: as a measured value or as an alarm flag.
    /// </summary>
    public enum GpioType : byte
    {
        Measure = 0,
        Alarm = 1,
    }
}
