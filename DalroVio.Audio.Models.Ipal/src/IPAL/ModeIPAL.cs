namespace DalroVio.Audio.Models.Ipal.IPAL
{
    /// <summary>
    /// Working mode of an IPAL channel. The channel sends Speaker as the protocol's speaker mode and
    /// every other mode as the non-speaker one; a reply in the non-speaker mode reads back as
    /// Pressure. Normal is the mode a new channel starts with (values not given by the sources).
    /// </summary>
    public enum ModeIPAL
    {
        Normal,
        Speaker,
        Pressure
    }
}
