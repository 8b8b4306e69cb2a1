namespace DalroVio.Network
{
    /// <summary>
    /// The application that holds the network settings the protocol handlers and plugins run with. The
    /// program exports its host under this contract; no caller asks it for a member.
    /// </summary>
    public interface INetworkSettingsHost
    {
    }
}
