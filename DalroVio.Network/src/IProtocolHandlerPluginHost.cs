using DalroVio.Plugins;

namespace DalroVio.Network
{
    /// <summary>
    /// The host of protocol handler plug-ins: their handlers join its protocol manager.
    /// </summary>
    public interface IProtocolHandlerPluginHost : IPluginHost
    {
        ProtocolManager ProtocolManager { get; }
    }
}
