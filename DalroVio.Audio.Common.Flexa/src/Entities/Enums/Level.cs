namespace DalroVio.Audio.Common.Flexa.Entities.Enums
{
    /// <summary>
    /// Reference level of a hub's master output: 0 dB or +24 dB (the device sends 0 for the first).
    /// </summary>
    public enum Level
    {
        Level0db,
        Level24db,
    }
}
