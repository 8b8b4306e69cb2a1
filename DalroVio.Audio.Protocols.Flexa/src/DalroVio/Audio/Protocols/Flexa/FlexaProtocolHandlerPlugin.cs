using System.Collections.Generic;
using DalroVio.Network;
using DalroVio.Plugins;

namespace DalroVio.Audio.Protocols.Flexa
{
    /// <summary>
    /// Hands the Flexa protobuf protocol handler to the host's protocol manager. Written because
    /// nothing else registers the handler; the plug-in finder creates it through its host
    /// constructor.
    /// </summary>
    [PluginInformation("6B0E2C4D-3A57-4F1E-9C0B-7D1A8E5F2C63", "Flexa Protocol", typeof(ProtocolHandlerPlugin), Description = "Flexa protobuf protocol handler", LoadPriority = 130, Version = "1.0.0.0")]
    public class FlexaProtocolHandlerPlugin : ProtocolHandlerPlugin
    {
        private static readonly IProtocolHandler m_Handler = new FlexaProtocolHandlerV1();

        public override IEnumerable<IProtocolHandler> Handlers
        {
            get
            {
                yield return m_Handler;
            }
        }

        protected FlexaProtocolHandlerPlugin(IProtocolHandlerPluginHost host) : base(host) { }
    }
}
