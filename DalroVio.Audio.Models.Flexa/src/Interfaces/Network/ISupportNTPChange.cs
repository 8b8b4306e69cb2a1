namespace DalroVio.Audio.Models.Flexa.Interfaces.Network
{
    /// <summary>
    /// Model capability: the NTP settings can be changed.
    /// </summary>
    public interface ISupportNTPChange
    {
    }
}
