namespace DalroVio.Entities.Enums
{
    /// <summary>
    /// Transport format of an audio source.
    /// </summary>
    public enum SourceFormat
    {
        Analog,
        Aes3,
        Aes3E,
        Dante,
        Aes67,
        AudioVideoBridging,
        // Formats the Flexa zone sources name (values not given by the sources).
        Live,
        Generator,
        Internal,
        Wult,
        Unknown
    }
}
