namespace DalroVio.Audio.Models.Flexa.Interfaces.Network
{
    /// <summary>
    /// Model capability: the device's IP address can be changed from the device list in one step
    /// (the quick IP change dialog takes only entities whose model has it).
    /// </summary>
    public interface ISupportPrivomexQuickIp
    {
    }
}
