namespace DalroVio.Audio.Common.Adau
{
    /// <summary>
    /// Readback lines of a module: ADC clip, pilot tone detection on input voltage, output voltage
    /// and output current, and the thermal (Tf) line.
    /// </summary>
    public enum ReadbackGpio : byte
    {
        ClipAdc = 0,
        PtDetectVIn = 1,
        PtDetectVOut = 2,
        PtDetectIOut = 3,
        Tf = 4,
    }
}
