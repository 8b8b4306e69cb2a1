namespace DalroVio.Audio.Models.Flexa.Interfaces.Network
{
    /// <summary>
    /// Model capability: the redundant port mode is split between the two ports.
    /// </summary>
    public interface IUseSplitRedundantPortMode
    {
    }
}
