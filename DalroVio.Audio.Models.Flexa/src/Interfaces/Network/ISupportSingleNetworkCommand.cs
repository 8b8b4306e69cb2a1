namespace DalroVio.Audio.Models.Flexa.Interfaces.Network
{
    /// <summary>
    /// Model capability: the whole network configuration can be sent in one command, from the
    /// firmware version the model names.
    /// </summary>
    public interface ISupportSingleNetworkCommand
    {
        bool SupportsSingleNetworkCommand(string firmwareVersion);
    }
}
